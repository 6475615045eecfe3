/*
 * Describes weighted loot buckets and what each one yields. A LootBucket pairs an id and weight
 * parameters with a BucketContentSettings. Both types can be cloned, so a bucket can be copied
 * under a new id without sharing its settings object. LootException is a plain exception type with
 * no message.
 */
using PWD;
using UnityEngine.Assertions;

namespace BELVANEX
{
    public class BucketContentSettings: System.ICloneable
    {
        public LootContentType Type;
        
        public LootCardType CardType;
        public string CardId;

        public int Rarity;

        public int UseCount;
        public int? MinFuseLevel;
        public int? MaxFuseLevel;
        public int? MinFuseAtTopLevel;
        public int? MaxFuseAtTopLevel;
        public System.Func<int, int> GetFuseLevelFunc;

        public uint MinFoilLevel;
        public uint MaxFoilLevel;
    
        public int MinShards;
        public int MaxShards;

        public ResourceTypes ResourceType;
        public SecureInt MinResource;
        public SecureInt MaxResource;
        public int? MinResourceAtTopLevel;
        public int? MaxResourceAtTopLevel;

        public EssenceTypes? EssenceType;
        public int EssenceQuality;

        public int? MinPlayerLevel;
        public int? MaxPlayerLevel;
        
        public RuneSlots[] RuneSlots;

        public string[] CardList;

        /// <summary>
        /// MemberwiseClone is a shallow copy, so the clone shares the RuneSlots and CardList arrays
        /// and the GetFuseLevelFunc delegate with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
    
    public class LootBucket: System.ICloneable
    {
        public float BaseWeight;
        public float WeightGrowth;

        public bool CanReceiveLockedContent;

        public string Id;
        public BucketContentSettings Content;

        /* Dynamic weight */
        public float OldContentWeight;
        public float NewContentStartBaseWeight;
        public float NewContentEndBaseWeight;
        public float NewContentStartWeightGrowth;
        public float NewContentEndWeightGrowth;
        public float MinigameValue;
        /* End Dynamic weight */

        public int Version;

        /// <summary>
        /// Only Id is set here, and Content stays null until assigned.
        /// </summary>
        public LootBucket(string id)
        {
            Id = id;
        }

        public object Clone()
        {
            var clone = MemberwiseClone() as LootBucket;
            // Content is cloned on its own so that changes to the clone's settings don't reach the
            // original; this throws if Content is null.
            clone.Content = Content.Clone() as BucketContentSettings;
            return clone;
        }

        /// <summary>
        /// Copies through Clone() and then replaces only Id.
        /// </summary>
        public LootBucket Clone(string newId)
        {
            var clone = Clone() as LootBucket;
            clone.Id = newId;
            return clone;
        }
    }

    public class LootException : System.Exception
    {
        #region Construction

        public LootException()
        {
        }
        #endregion
    }
}
