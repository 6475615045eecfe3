/*
 * Abstract base for card definitions. Id, EntityId and UniqueNumber are fixed at construction,
 * while the tuning fields are set afterwards. Localisation keys and default image names are built
 * from Id. Rarity and shard helpers clamp their inputs into the configured ranges.
 */
using System;

namespace PWD
{
    public abstract class CardType
    {
        public readonly string Id;
        public readonly string EntityId;
        public readonly uint UniqueNumber;

        public int BaseRarity;
        public int BaseFoilLevel;
        public CardRole Role;
        public string GroupTag;
        public bool NotUsed;

        public int BaseUseCount;
        public int BaseMaxUseCount;
        public int MaxUseCountBonus;

        public int ShardsForAssemble;
        public bool ShardsDependFromRarity;
        public int[] RarityShardsForAssemble;

        public string[] DeckExclusive;
        public string[] Counters;
        public UseCategories Category;

        public string DefaultSmallImage;
        public string DefaultLargeImage;

        protected CardType(string id, string entityId, uint uniqueNumber)
        {
            Id = id;
            EntityId = entityId;
            UniqueNumber = uniqueNumber;
        }

        public string TitleKey { get { return Id + "_title"; } }
        public string DescriptionKey { get { return Id + "_description"; } }
        public string ShortDescriptionKey { get { return Id + "_short_description"; } }

        /// <summary>
        /// DefaultSmallImage wins when it is set; otherwise Id "fire" gives "fire_small".
        /// </summary>
        public string SmallImage { get { return DefaultSmallImage ?? Id + "_small"; } }
        public string LargeImage { get { return DefaultLargeImage ?? Id + "_large"; } }

        public virtual bool IsUnlockedAsContent { get { return false; } }
        /// <summary>
        /// A subclass that overrides IsUnlockedAsContent to true is never treated as new.
        /// </summary>
        public bool CanBeNew { get { return !IsUnlockedAsContent; } }

        /// <summary>
        /// This is true when the flat count is positive, or when the per-rarity flag is set even
        /// without an array.
        /// </summary>
        public bool AssembledFromShards { get { return ShardsForAssemble > 0 || ShardsDependFromRarity; } }

        public int GetNearRarity(int rarity)
        {
            // The rarity is clamped between BaseRarity and Final: with BaseRarity 3, a rarity of 1
            // gives 3 and a rarity of 9 gives 6.
            return Math.Min(Math.Max(rarity, BaseRarity), CardRarity.Final);
        }

        public int GetShardsForAssemble(int rarity)
        {
            // The index is clamped, so with a 4-element array a rarity of 7 reads index 3 and -2
            // reads index 0; with the flag off or no array, the flat count is used.
            if (ShardsDependFromRarity && RarityShardsForAssemble != null)
                return RarityShardsForAssemble[Math.Min(Math.Max(rarity, 0), RarityShardsForAssemble.Length - 1)];
            return ShardsForAssemble;
        }
    }
}
