using System;
using System.Collections.Generic;
using UnityEngine;

namespace SharedTypes {
	/// <summary>
	/// Weighted randomizer.
	/// </summary>
	public class WeightedRandomizer<T> {
		/// <summary>
		/// Random.
		/// </summary>
		private static System.Random _Random = new System.Random();
		/// <summary>
		/// Weights.
		/// </summary>
		private Dictionary<object, double> m_weights = new Dictionary<object, double>();
		private Dictionary<object, string> m_names = new Dictionary<object, string>();

		public double GetWeightSum() {
			double sum = 0;
			foreach(double weight in m_weights.Values) {
				sum += weight;
			}
			return sum;
		}

		public Dictionary<object, double> Data {
			get {
				return m_weights;
			}
		}

		public int Count {
			get { return m_weights.Count; }
		}

		/// <summary>
		/// Sets the weight.
		/// </summary>
		/// <param name='item'>
		/// Item.
		/// </param>
		/// <param name='weight'>
		/// Weight.
		/// </param>
		public bool Set(T item, double weight, string name = "") {
			if (weight == 0) {
				if (m_weights.ContainsKey(item)) {
					Remove(item);
				}
				return true;
			}
			m_weights[item] = weight;
			m_names[item] = name;
			return true;
		}

		/// <summary>
		/// Gets the weight.
		/// </summary>
		/// <returns>
		/// The weight.
		/// </returns>
		/// <param name='item'>
		/// Item.
		/// </param>
		public double GetWeight(T item) {
			if (!m_weights.ContainsKey(item)) {
				return 0;
			}
			return m_weights[item];
		}
		public string GetName(T item) {
			if (!m_names.ContainsKey(item)) {
				return string.Empty;
			}
			return m_names[item];
		}
		/// <summary>
		/// Remove the specified item.
		/// </summary>
		/// <param name='item'>
		/// Item.
		/// </param>
		public bool Remove(T item) {
			if (!m_weights.ContainsKey(item)) {
				return false;
			}
			m_weights.Remove(item);
			m_names.Remove(item);
			return true;
		}

		/// <summary>
		/// Next this instance from all variants.
		/// </summary>
		/// <returns>
		/// The next.
		/// </returns>
		public T Next() {
			double rand = _Random.NextDouble();
			double sum = GetWeightSum();
			double cur = 0;
			foreach(KeyValuePair<object, double> pair in m_weights) {
				cur += pair.Value;
				if ( rand <= cur / sum) {
					return (T) pair.Key;
				}
			}
			return default(T);
		}

		public WeightedRandomizer<T> GetCopy() {
			return new WeightedRandomizer<T> {
				m_weights = new Dictionary<object, double>(m_weights),
				m_names = new Dictionary<object, string>(m_names),
			};
		}

		public override string ToString ()
		{
			var result = string.Empty;
			foreach (var pair in m_weights) {
				result += string.Format("{0} ({1})\n", pair.Value, pair.Key);
			}
			result += "\n";
			return result;
		}
	}

}
