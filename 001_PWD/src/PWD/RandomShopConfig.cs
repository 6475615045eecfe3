/*
 * Holds the random shop settings as one MongoDB document under a fixed id. These are discount
 * settings per spender group and loot tables split by player level band, each band by default
 * holding six slot entries per spender group. GetLoot picks the band containing a player's level,
 * then the group's slot array, then one slot. Validate checks the loaded structure for nulls and
 * reversed level ranges. Slot entries expose their currency as an enum parsed from a stored
 * string.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class RandomShopConfig
    {
        [BsonId]
        public string Id = "random_shop_config";

        /// <summary>
        /// Keyed by the enum itself, unlike Loot below, which uses group names as strings. By
        /// default each of the six groups has an entry with default discount values.
        /// </summary>
        [Member(1)]
        public Dictionary<SharedTypes.SpenderGroup, RandomShopDiscountParams> Discounts = new Dictionary<SharedTypes.SpenderGroup, RandomShopDiscountParams>()
        {
            { SharedTypes.SpenderGroup.NP, new RandomShopDiscountParams() },
            { SharedTypes.SpenderGroup.I, new RandomShopDiscountParams() },
            { SharedTypes.SpenderGroup.II, new RandomShopDiscountParams() },
            { SharedTypes.SpenderGroup.III, new RandomShopDiscountParams() },
            { SharedTypes.SpenderGroup.IV, new RandomShopDiscountParams() },
            { SharedTypes.SpenderGroup.V, new RandomShopDiscountParams() }
        };

        /// <summary>
        /// The default bands cover levels 0 to 80 with no gaps, both ends inclusive, and level 80
        /// has a band of its own.
        /// </summary>
        [Member(2)]
        public RandomShopLootParams[] LootParams = new RandomShopLootParams[]
        {
            new RandomShopLootParams(0, 7),
            new RandomShopLootParams(8, 14),
            new RandomShopLootParams(15, 23),
            new RandomShopLootParams(24, 32),
            new RandomShopLootParams(33, 41),
            new RandomShopLootParams(42, 50),
            new RandomShopLootParams(51, 60),
            new RandomShopLootParams(61, 70),
            new RandomShopLootParams(71, 79),
            new RandomShopLootParams(80, 80),
        };
        
        /// <summary>
        /// Example: level 20, group II, slot 3 finds band 15 to 23 and returns Loot["II"][3]. Null
        /// comes back for a level in no band (81 with the defaults), a group name missing from
        /// Loot, or a slot outside the array. With default arrays the slot itself is also null
        /// until it is filled.
        /// </summary>
        public RandomShopSlotLootParams GetLoot(int playerLevel, SharedTypes.SpenderGroup group, int slot)
        {
            RandomShopSlotLootParams[] loot;
            // The first matching band wins, so with overlapping bands the earlier one is used.
            var lootParams = LootParams.FirstOrDefault(lp => lp.LevelRange.Include(playerLevel));
            // Loot is keyed by enum member name, so a stored key must spell the group exactly as
            // ToString gives it.
            if (lootParams != null && lootParams.Loot.TryGetValue(group.ToString(), out loot) && slot >= 0 && slot < loot.Length)
            {
                return loot[slot];
            }
            return null;
        }

        public bool Validate(out string error)
        {
            // Starts empty rather than null; the loop relies on error being empty after each
            // passing element.
            error = string.Empty;
            
            if (Discounts == null)
            {
                error = "Discounts dict is empty";
                return false;
            }
            
            foreach (var kv in Discounts)
            {
                if (kv.Value == null)
                {
                    error = string.Format("{0} spender group discount is empty", kv.Key);
                    return false;
                }
            }
            
            if (LootParams == null || LootParams.Length == 0)
            {
                error = "LootParams array is empty";
                return false;
            }
            
            // Stops at the first bad element and reports its index.
            for (var i = 0; i < LootParams.Length; ++i)
            {
                var lootParams = LootParams[i];
                if (lootParams == null)
                {
                    error = string.Format("LootParams[{0}] is empty", i);
                }
                else if (lootParams.LevelRange == null)
                {
                    error = string.Format("LootParams[{0}].LevelRange is empty", i);
                }
                else if (!lootParams.LevelRange.Validate(out error))
                {
                    error = string.Format("Invalid LootParams[{0}].LevelRange: {1}", i, error);
                }
                else if (lootParams.Loot == null)
                {
                    error = string.Format("LootParams[{0}].Loot dict is empty", i);
                }
                
                if (!string.IsNullOrEmpty(error))
                {
                    return false;
                }
            }
            
            return true;
        }
        
    }
    
    [BsonIgnoreExtraElements]
    public class RandomShopLootParams
    {
        /// <summary>
        /// Stays 0 to 0 when built through the parameterless constructor.
        /// </summary>
        [Member(1)]
        public IntRange LevelRange = new IntRange();

        // Dict[spenderGroupName, Array[6]]
        [Member(2)]
        public Dictionary<string, RandomShopSlotLootParams[]> Loot = new Dictionary<string, RandomShopSlotLootParams[]>()
        {
            { SharedTypes.SpenderGroup.NP.ToString(), new RandomShopSlotLootParams[6] },
            { SharedTypes.SpenderGroup.I.ToString(), new RandomShopSlotLootParams[6] },
            { SharedTypes.SpenderGroup.II.ToString(), new RandomShopSlotLootParams[6] },
            { SharedTypes.SpenderGroup.III.ToString(), new RandomShopSlotLootParams[6] },
            { SharedTypes.SpenderGroup.IV.ToString(), new RandomShopSlotLootParams[6] },
            { SharedTypes.SpenderGroup.V.ToString(), new RandomShopSlotLootParams[6] }
        };

        public RandomShopLootParams() { }
        /// <summary>
        /// Only the level range comes from the arguments; Loot keeps its default six empty slots
        /// per group.
        /// </summary>
        public RandomShopLootParams(int minLevel, int maxLevel)
        {
            LevelRange = new IntRange(minLevel, maxLevel);
        }
    }
    
    [BsonIgnoreExtraElements]
    public class RandomShopSlotLootParams
    {
        [Member(1)]
        public bool Enabled;

        [Member(2)]
        public string LootId;
        
        [Member(3)]
        public float Multiplier = 1f;

        [Member(4)]
        public string CurrencyStr;
        
        /// <summary>
        /// Not stored. Parses CurrencyStr by ResourceTypes member name each time it is read. Null
        /// or empty text, and any text Enum.Parse rejects, give null instead of an exception.
        /// </summary>
        public ResourceTypes? Currency {
            get {
                if (!string.IsNullOrEmpty(CurrencyStr))
                {
                    try
                    {
                        return (ResourceTypes)Enum.Parse(typeof(ResourceTypes), CurrencyStr);
                    }
                    catch {}
                }
                
                return null;
            }
        }
    }

    [BsonIgnoreExtraElements]
    public class RandomShopDiscountParams
    {
        [Member(1)]
        public bool Enabled;

        [Member(2)]
        public int PriceLimit = 1000;

        [Member(3)]
        public float Chance;

        [Member(4)]
        public float Discount = .5f;
    }
}
