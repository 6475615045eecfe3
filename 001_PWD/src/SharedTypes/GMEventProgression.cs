/*
 * Keeps one player's progress in a GM event, with Currency, Counter and CounterEx held as
 * SecureInt and set, compared and read back through int conversions. Create fills in the id, type,
 * starting currency and counter, and leaves the param arrays empty. The currency methods add,
 * subtract and compare amounts directly. The two Normalize methods fit the per-item arrays to the
 * length a caller gives, and the ToString methods turn those arrays into comma-separated text.
 */
using System;
using System.Linq;
using PWD;
using static Spark;

namespace SharedTypes
{
    /// <summary>
    /// A player's state in one GM event: the event's currency, a counter and its companion, the time of
    /// the last watched ad, and per-item counts (IntParams) and flags (BoolParams).
    /// </summary>
    public class GMEventProgression
    {
        [Member(1)]
        public int EventId;
        [Member(2)]
        public string EventType;
        [Member(3)]
        public SecureInt Currency = 0;
        [Member(4)]
        public SecureInt Counter = 0;
        [Member(5)]
        public SecureInt CounterEx = 0;
        [Member(6)]
        public DateTime AdWatchTimeStamp;
        [Member(7)]
        public int[] IntParams = new int[0];
        [Member(8)]
        public bool[] BoolParams = new bool[0];

        public static GMEventProgression Create(int eventId, string eventType, int currency, int counter)
        {
            return new GMEventProgression { EventId = eventId, EventType = eventType, Currency = currency, Counter = counter };
        }

        public int GetCurrencyValue()
        {
            return (int)Currency;
        }

        public bool HasEnoughCurrency(int amount)
        {
            return Currency >= amount;
        }

        public void IncreaseCurrency(int amount)
        {
            Currency += amount;
        }

        public void DecreaseCurrency(int amount)
        {
            Currency -= amount;
        }

        public void IncreaseCounter()
        {
            Counter += 1;
        }

        /// <summary>
        /// Keeps the leading values and zero-fills any new slots, returning whether the array was
        /// replaced. For example, {4, 7} with length 3 becomes {4, 7, 0} and returns true; with
        /// length 1 it becomes {4}; a null array becomes all zeros; an equal length returns false
        /// and keeps the same array.
        /// </summary>
        public bool NormalizeIntParams(int length)
        {
            if (IntParams != null && IntParams.Length == length)
                return false;
            var values = new int[length];
            if (IntParams != null)
                Array.Copy(IntParams, values, Math.Min(IntParams.Length, length));
            IntParams = values;
            return true;
        }

        public bool NormalizeBoolParams(int length)
        {
            if (BoolParams != null && BoolParams.Length == length)
                return false;
            var values = new bool[length];
            if (BoolParams != null)
                Array.Copy(BoolParams, values, Math.Min(BoolParams.Length, length));
            BoolParams = values;
            return true;
        }

        public string IntParamsToString()
        {
            // Gives text such as "4,7,0". It throws if IntParams is null, so a null array needs
            // NormalizeIntParams first.
            return string.Join(",", IntParams.Select(v => v.ToString()).ToArray());
        }

        public string BoolParamsToString()
        {
            // Each bool prints as True or False, giving text such as "True,False".
            return string.Join(",", BoolParams.Select(v => v.ToString()).ToArray());
        }
    }
}
