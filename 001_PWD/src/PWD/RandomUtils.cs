/*
 * Weighted random helpers over lists. Each one goes through GetRandomIndex, which falls back to
 * equal weights when the weights sum to zero or less. When no generator is passed, a shared
 * System.Random is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace PWD
{
    public static class RandomUtils
    {
        /// <summary>
        /// One generator shared by every call that passes no Random. System.Random instances are
        /// not thread-safe, so concurrent callers should pass their own.
        /// </summary>
        private static readonly Random SharedRandom = new Random();

        public static int GetRandomIndex<T>(IList<T> items, Func<T, double> weight, Random random = null)
        {
            // If the weights are 0, 0 and 0, each item is reweighted to 1, which makes the pick
            // uniform instead of leaving the roll with nothing to land on.
            if (items.Sum(weight) <= 0d)
            {
                weight = item => 1d;
            }

            // The extension receives a NextDouble roll in [0, 1) together with the possibly
            // replaced weight function.
            return items.GetRandomIndex(weight, (random ?? SharedRandom).NextDouble());
        }

        public static int ChanceFloat(IList<float> weights, Random random = null)
        {
            return GetRandomIndex(weights, weight => weight, random);
        }

        public static T GetRandomItem<T>(this IList<T> items, Func<T, double> weight, Random random = null)
        {
            return items[GetRandomIndex(items, weight, random)];
        }

        public static T GetRandomItemOrDefault<T>(this IList<T> items, Random random = null)
        {
            return items.GetRandomItemOrDefault(item => 1d, random);
        }

        public static T GetRandomItemOrDefault<T>(this IList<T> items, Func<T, double> weight, Random random = null)
        {
            // An empty list yields default(T) instead of indexing into nothing.
            return items.Count == 0 ? default(T) : items.GetRandomItem(weight, random);
        }

        /// <summary>
        /// Fisher–Yates shuffle in place. Next(i, Count) excludes Count, so each slot swaps with
        /// itself or a later element. The last slot needs no step, and random must not be null.
        /// </summary>
        public static void Shuffle<T>(this IList<T> items, Random random)
        {
            for (int i = 0; i < items.Count - 1; i++)
            {
                int index = random.Next(i, items.Count);
                T item = items[i];
                items[i] = items[index];
                items[index] = item;
            }
        }

        public static T[] GetRandomItems<T>(IEnumerable<T> items, int count, Func<T, double> weight, bool unique, Random random = null)
        {
            List<T> source = items.ToList();
            List<T> result = new List<T>();
            // Stops at count or when the pool runs dry. Unique draws remove the picked item and so
            // return at most the source size. Non-unique draws may repeat items. Weights are
            // summed again on every draw.
            while (result.Count < count && source.Count > 0)
            {
                int index = GetRandomIndex(source, weight, random);
                result.Add(source[index]);
                if (unique)
                {
                    source.RemoveAt(index);
                }
            }

            return result.ToArray();
        }
    }
}
