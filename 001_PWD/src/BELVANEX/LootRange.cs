/*
 * Groups loot buckets with a minimum and maximum count, and can repair duplicate bucket ids within
 * the range.
 */
using System;
using System.Collections.Generic;

namespace BELVANEX
{
    [Serializable]
    public class LootRange
    {
        #region Register/Load

        #endregion

        #region Props
        #endregion

        #region Init
        public LootRange(int minNumber, int maxNumber, params LootBucket[] buckets)
        {
            MinNumber = minNumber;
            MaxNumber = maxNumber;
            Buckets = buckets;
        }

        /// <summary>
        /// MinNumber and MaxNumber stay 0 with this constructor.
        /// </summary>
        public LootRange(params LootBucket[] buckets)
        {
            Buckets = buckets;
        }

        public LootRange()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Buckets is null after the parameterless constructor unless it is assigned, and the loop
        /// then throws.
        /// </summary>
        public void Validate(Action<string> onInvalid)
        {
            var bucketIds = new HashSet<string>();
            foreach (var val in Buckets)
            {
                // Appends "_renamed" until the id is unique, reporting each step through onInvalid
                // and changing the bucket itself; for three buckets with id "a", the third becomes
                // "a_renamed_renamed".
                while (bucketIds.Contains(val.Id))
                {
                    var newName = val.Id + "_renamed";
                    onInvalid("Bucket " + val.Id + " already exists in loot range, RENAMED to " + newName);
                    val.Id = newName;
                }

                bucketIds.Add(val.Id);
            }
        }

        #endregion

        #region Fields  
        public int MinNumber;
        public int MaxNumber;
        public LootBucket[] Buckets;
        #endregion

        #region Bindings
        #endregion
    }
}
