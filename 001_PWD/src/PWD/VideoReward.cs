/*
 * Holds per-spender-group switches for video rewards as one MongoDB document under a fixed id.
 * Each spender group maps to a set of six flags. Each lookup method reads one flag for a group and
 * answers false when the group has no entry, so a missing group has every feature off. Validate
 * checks the dictionary and its values for null; the lookups read a found value's flag directly
 * and cannot handle a null entry.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class VideoRewardConfig
    {
        [BsonId]
        public string Id = "video_reward_config";

        /// <summary>
        /// By default every group has an entry whose flags are all false.
        /// </summary>
        [Member(1)]
        public Dictionary<SharedTypes.SpenderGroup, VideoContentParams> Content = new Dictionary<SharedTypes.SpenderGroup, VideoContentParams>()
        {
            { SharedTypes.SpenderGroup.NP, new VideoContentParams() },
            { SharedTypes.SpenderGroup.I, new VideoContentParams() },
            { SharedTypes.SpenderGroup.II, new VideoContentParams() },
            { SharedTypes.SpenderGroup.III, new VideoContentParams() },
            { SharedTypes.SpenderGroup.IV, new VideoContentParams() },
            { SharedTypes.SpenderGroup.V, new VideoContentParams() }
        };

        /// <summary>
        /// Returns false with a message for a null dictionary or for the first group whose params
        /// are null. Reaching the end means every present group has params.
        /// </summary>
        public bool Validate(out string error)
        {
            error = string.Empty;
            
            if (Content == null)
            {
                error = "BoosterEnabled dict is empty";
                return false;
            }
            
            foreach (var kv in Content)
            {
                if (kv.Value == null)
                {
                    error = string.Format("{0} spender group content params is empty", kv.Key);
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Example: if the stored Content lacks group V, BattleRerollEnabled(V) returns false
        /// whatever the other groups hold. The other lookups follow the same pattern, each for its
        /// own flag.
        /// </summary>
        public bool BattleRerollEnabled(SharedTypes.SpenderGroup group)
        {
            VideoContentParams content;
            if (Content.TryGetValue(group, out content))
            {
                return content.BattleRerollEnabled;
            }
            return false;
        }

        public bool ActivateMapPointEnabled(SharedTypes.SpenderGroup group)
        {
            VideoContentParams content;
            if (Content.TryGetValue(group, out content))
            {
                return content.ActivateMapPointEnabled;
            }
            return false;
        }

        public bool BoosterEnabled(SharedTypes.SpenderGroup group)
        {
            VideoContentParams content;
            if (Content.TryGetValue(group, out content))
            {
                return content.BoosterEnabled;
            }
            return false;
        }
        
        public bool CardShardsEnabled(SharedTypes.SpenderGroup group)
        {
            VideoContentParams content;
            if (Content.TryGetValue(group, out content))
            {
                return content.CardShardsEnabled;
            }
            return false;
        }

        public bool BuyStarsEnabled(SharedTypes.SpenderGroup group)
        {
            VideoContentParams content;
            if (Content.TryGetValue(group, out content))
            {
                return content.BuyStarsEnabled;
            }
            return false;
        }

        public bool ChestSlotEnabled(SharedTypes.SpenderGroup group) 
        {
            VideoContentParams content;
            if (Content.TryGetValue(group, out content))
            {
                return content.ChestSlotEnabled;
            }
            return false;
        }
    }

    /// <summary>
    /// All six flags default to false, so a freshly built params object enables nothing.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class VideoContentParams
    {
        [Member(1)]
        public bool BoosterEnabled;
        
        [Member(2)]
        public bool BattleRerollEnabled;
        
        [Member(3)]
        public bool CardShardsEnabled;

        [Member(4)]
        public bool ChestSlotEnabled;

        [Member(5)] 
        public bool BuyStarsEnabled;

        [Member(6)] 
        public bool ActivateMapPointEnabled;
    }
}
