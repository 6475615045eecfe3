/*
 * Struct holding an int with implicit conversions both ways, so it is read and assigned like an
 * int. Comparison, equality, hashing and text defer to the wrapped int, and the default value
 * wraps 0.
 */
using System;

namespace PWD
{
	public struct SecureInt : IComparable, IComparable<SecureInt>, IEquatable<SecureInt>
	{
		private int _value;

		public SecureInt(int value)
		{
			_value = value;
		}

		public static implicit operator SecureInt(int value)
		{
			return new SecureInt(value);
		}

		public static implicit operator int(SecureInt value)
		{
			return value._value;
		}

		public static SecureInt operator ++(SecureInt value)
		{
			// Returns a new value. In the default unchecked context, int.MaxValue + 1 wraps to
			// int.MinValue.
			return new SecureInt(value._value + 1);
		}

		public static SecureInt operator --(SecureInt value)
		{
			// Likewise int.MinValue - 1 wraps to int.MaxValue unless overflow checking is on.
			return new SecureInt(value._value - 1);
		}

		public int CompareTo(SecureInt other)
		{
			return _value.CompareTo(other._value);
		}

		public int CompareTo(object obj)
		{
			// A non-SecureInt goes to int.CompareTo(object): null gives 1, a boxed int compares,
			// and any other type throws ArgumentException.
			return obj is SecureInt ? CompareTo((SecureInt)obj) : _value.CompareTo(obj);
		}

		public bool Equals(SecureInt other)
		{
			return _value.Equals(other._value);
		}

		public override bool Equals(object obj)
		{
			return obj is SecureInt && Equals((SecureInt)obj);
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
