/*
 * Struct holding a double that converts implicitly to and from it, so it stands in for a double in
 * arithmetic and comparison. The default value wraps 0. Equality, hashing, ordering and text all
 * defer to the wrapped double.
 */
using System;

namespace PWD
{
	public struct SecureDouble : IComparable, IComparable<SecureDouble>, IEquatable<SecureDouble>
	{
		private double _value;

		public SecureDouble(double value)
		{
			_value = value;
		}

		public static implicit operator SecureDouble(double value)
		{
			return new SecureDouble(value);
		}

		public static implicit operator double(SecureDouble value)
		{
			return value._value;
		}

		/// <summary>
		/// Builds a new value one greater; the operand is left as it was. Above 2^53, adding 1 to a
		/// double can leave it unchanged.
		/// </summary>
		public static SecureDouble operator ++(SecureDouble value)
		{
			return new SecureDouble(value._value + 1);
		}

		public static SecureDouble operator --(SecureDouble value)
		{
			return new SecureDouble(value._value - 1);
		}

		public int CompareTo(SecureDouble other)
		{
			return _value.CompareTo(other._value);
		}

		public int CompareTo(object obj)
		{
			// Other types go to double.CompareTo(object): null gives 1, a boxed double compares by
			// value, and anything else throws ArgumentException.
			return obj is SecureDouble ? CompareTo((SecureDouble)obj) : _value.CompareTo(obj);
		}

		public bool Equals(SecureDouble other)
		{
			// double.Equals treats NaN as equal to NaN, so two NaN values are equal here and share
			// a hash code.
			return _value.Equals(other._value);
		}

		public override bool Equals(object obj)
		{
			return obj is SecureDouble && Equals((SecureDouble)obj);
		}

		public override int GetHashCode()
		{
			return _value.GetHashCode();
		}

		public override string ToString()
		{
			// Formats with the current culture, so the decimal separator depends on the machine's
			// locale.
			return _value.ToString();
		}

		public string ToString(string format)
		{
			return _value.ToString(format);
		}
	}
}
