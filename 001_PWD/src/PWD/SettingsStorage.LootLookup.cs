/*
 * Answers lookups on the shared _lootSettings table: whether a loot id is present, and the largest
 * resource amount any bucket of a given resource type can hold across every loot range.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

namespace PWD
{
    public static partial class SettingsStorage
    {
        public static bool DoesLootExist(string lootId)
        {
            return _lootSettings.ContainsKey(lootId);
        }

        public static int GetMaxLootResource(ResourceTypes resourceType)
        {
            // Stays 0 when no bucket matches or the table is empty, so callers get 0 rather than
            // an error.
            int maxlootValue = 0;

            foreach (var loot in _lootSettings.Values)
            {
                for (int i = 0; i < loot.Ranges.Length; i++)
                {
                    foreach (var bucket in loot.Ranges[i].Buckets)
                    {
                        if (bucket.Content.ResourceType == resourceType)
                        {
                            SecureInt bucketAmount = bucket.Content.MaxResource;
                            // A bucket's top-level bonus adds to its base maximum, so a base of 50
                            // with a bonus of 20 counts as 70.
                            if (bucket.Content.MaxResourceAtTopLevel != null)
                            {
                                bucketAmount += bucket.Content.MaxResourceAtTopLevel.Value;
                            }

                            if (bucketAmount > maxlootValue)
                            {
                                maxlootValue = (int)bucketAmount;
                            }
                        }
                    }
                }
            }
            return maxlootValue;
        }
    }
}
