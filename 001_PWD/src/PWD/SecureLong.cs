/*
 * Struct holding a long with implicit conversions both ways, so it reads and assigns like a long.
 * Ordering, equality, hashing and formatting all defer to the wrapped long, and the default value
 * wraps 0.
 */
using System;

namespace PWD
{
	public struct SecureLong : IComparable, IComparable<SecureLong>, IEquatable<SecureLong>
	{
		private long _value;

		public SecureLong(long value)
		{
			_value = value;
		}

		public static implicit operator SecureLong(long value)
		{
			return new SecureLong(value);
		}

		public static implicit operator long(SecureLong value)
		{
			return value._value;
		}

		public static SecureLong operator ++(SecureLong value)
		{
			// Returns a new value. In the default unchecked context, long.MaxValue + 1 wraps to
			// long.MinValue.
			return new SecureLong(value._value + 1);
		}

		public static SecureLong operator --(SecureLong value)
		{
			return new SecureLong(value._value - 1);
		}

		public int CompareTo(SecureLong other)
		{
			return _value.CompareTo(other._value);
		}

		public int CompareTo(object obj)
		{
			// A non-SecureLong goes to long.CompareTo(object): null gives 1, a boxed long
			// compares, and any other type throws ArgumentException.
			return obj is SecureLong ? CompareTo((SecureLong)obj) : _value.CompareTo(obj);
		}

		public bool Equals(SecureLong other)
		{
			return _value.Equals(other._value);
		}

		public override bool Equals(object obj)
		{
			return obj is SecureLong && Equals((SecureLong)obj);
		}

		public override int GetHashCode()
		{
			return _value.GetHashCode();
		}

		public override string ToString()
		{
			return _value.ToString();
		}

		public string ToString(string format)
		{
			return _value.ToString(format);
		}
	}
}
