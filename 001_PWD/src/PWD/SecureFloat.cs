/*
 * Struct holding a float that converts implicitly to and from it, letting it take a float's place
 * in arithmetic and comparison. Equality, hashing, ordering and formatting all defer to the
 * wrapped float, and the default value wraps 0.
 */
using System;

namespace PWD
{
	public struct SecureFloat : IComparable, IComparable<SecureFloat>, IEquatable<SecureFloat>
	{
		private float _value;

		public SecureFloat(float value)
		{
			_value = value;
		}

		public static implicit operator SecureFloat(float value)
		{
			return new SecureFloat(value);
		}

		public static implicit operator float(SecureFloat value)
		{
			return value._value;
		}

		public static SecureFloat operator ++(SecureFloat value)
		{
			// Returns a new value. From 2^24 up, adding 1 leaves a float unchanged: 16777216f + 1
			// stays 16777216f.
			return new SecureFloat(value._value + 1);
		}

		public static SecureFloat operator --(SecureFloat value)
		{
			return new SecureFloat(value._value - 1);
		}

		public int CompareTo(SecureFloat other)
		{
			return _value.CompareTo(other._value);
		}

		public int CompareTo(object obj)
		{
			// A non-SecureFloat argument goes to float.CompareTo(object): null gives 1, a boxed
			// float compares, and any other type throws ArgumentException.
			return obj is SecureFloat ? CompareTo((SecureFloat)obj) : _value.CompareTo(obj);
		}

		public bool Equals(SecureFloat other)
		{
			// float.Equals counts NaN equal to NaN, unlike the == operator on floats.
			return _value.Equals(other._value);
		}

		public override bool Equals(object obj)
		{
			return obj is SecureFloat && Equals((SecureFloat)obj);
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
