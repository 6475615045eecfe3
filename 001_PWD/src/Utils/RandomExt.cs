/*
 * Helpers that turn a random number supplied by the caller into a choice: a weighted list index,
 * an integer in a half-open range, or a normalized weight array. None of them draws randomness
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    public static class RandomExt
    {
        /// <summary>
        /// Builds running totals of the weights and returns the first index whose total is above
        /// randomValue times the sum. Example: weights 1 and 3 give totals 1 and 4, and randomValue
        /// 0.5 gives 2, so the result is index 1.
        /// </summary>
        public static int GetRandomIndex<T>(this IList<T> list, Func<T, double> probabilityFunc, double randomValue)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            if (list.Count == 0) {
                throw new ArgumentOutOfRangeException("list");
            }

            if (probabilityFunc == null)
            {
                throw new ArgumentNullException("probabilityFunc");
            }

            if (randomValue < 0) {
                throw new ArgumentOutOfRangeException("randomValue");
            }

            var probabilities = new double[list.Count];
            var sum = 0d;
            for (var i = 0; i < list.Count; i++)
            {
                var probability = probabilityFunc(list[i]);
                sum += probability;
                probabilities[i] = sum;
            }

            var randomSum = randomValue * sum;
            for (var i = 0; i < list.Count - 1; i++)
            {
                if (randomSum < probabilities[i])
                {
                    return i;
                }
            }

            // The last index is returned without a test, which covers rounding and randomValue at
            // or above 1.
            return list.Count - 1;
        }

        public static int Peek(int min, int max, double value)
        {
            if (max <= min)
            {
                throw new ArgumentOutOfRangeException("max");
            }

            if (value < 0d || value >= 1d)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            // Example: min 0, max 6 and value 0.99 give 0 + (int)5.94 = 5. The clamp below keeps
            // the result under max.
            var result = min + (int) (value * (max - min));
            if (result >= max)
            {
                result = max - 1;
            }

            return result;
        }

        public static float[] Normalize(float[] probabilities)
        {
            var sum = probabilities.Sum();
            // A zero or negative sum gives an all-zero array of the same length instead of
            // dividing by zero.
            if (sum <= 0f)
            {
                return new float[probabilities.Length];
            }

            var result = probabilities.Select(p => p / sum).ToArray();
            return result;
        }
    }
}
