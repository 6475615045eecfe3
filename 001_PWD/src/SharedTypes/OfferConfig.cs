/*
 * Holds the offer configuration stored through MongoDB, with defaults for spender groups, offer
 * caps, cooldowns, follower groups and time offer settings. The OfferConfigEx extensions validate
 * a loaded config and map a spending amount to a spender group through SpenderGroupRange.
 * InSpenderGroup can widen a group's range by SpenderGroupTopPartPercent. The remaining classes
 * carry time offer and shop offer settings.
 */
using System;
using System.Collections.Generic;
using SharedTypes;
using PWD;
using MongoDB.Bson.Serialization.Attributes;

namespace SharedTypes
{
    public static class OfferConfigEx
    {
        /// <summary>
        /// Stops at the first problem and leaves its message in error; on success error is empty.
        /// Validation fails on a null range dictionary or a null follower dictionary, and on any
        /// range or follower list that fails its own check.
        /// </summary>
        public static bool Validate(this OfferConfig config, out string error)
        {
            error = string.Empty;
            if (config.SpenderGroupRange == null)
            {
                error = "Spender group range dict is empty";

                return false;
            }
            foreach (var item in config.SpenderGroupRange)
            {
                if (item.Value.Validate(out error) == false)
                {
                    return false;
                }
            }

            if (config.OfferGroupFollowers == null)
            {
                error = "Offer group followers dict is empty";

                return false;
            }
            foreach (var item in config.OfferGroupFollowers)
            {
                if (OfferConfig.ValidateOfferGroupFollowers(item.Key, item.Value, out error) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the first group whose range includes the amount with no widening, or NP when
        /// none does. With the default ranges 750 gives II, and an amount such as 50 gives NP.
        /// </summary>
        public static SpenderGroup GetSpenderGroup(this OfferConfig config, int amount)
        {
            foreach (var pair in config.SpenderGroupRange)
            {
                if (pair.Value.Include(amount, 0))
                {
                    return pair.Key;
                }
            }

            return SpenderGroup.NP;
        }

        /// <summary>
        /// A group missing from the dictionary never matches. With topPart the range is widened by
        /// SpenderGroupTopPartPercent; otherwise the widening is 0.
        /// </summary>
        public static bool InSpenderGroup(this OfferConfig config, SpenderGroup group, int amount, bool topPart = false)
        {
            PWD.IntRange range;
            if (config.SpenderGroupRange.TryGetValue(group, out range) == false)
            {
                return false;
            }
            var extendPercent = topPart ? config.SpenderGroupTopPartPercent : 0;
            return range.Include(amount, extendPercent);
        }
    }
}

namespace SharedTypes
{
    /// <summary>
    /// BsonIgnoreExtraElements lets stored documents carry fields with no matching member here
    /// without failing deserialization.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TimeOfferSettings
    {
        /// <summary>
        /// TimeOfferManager copies the daily and weekly end times into its expiry properties and
        /// into the profile's refresh times.
        /// </summary>
        [Spark.Member(1)]
        public DateTime DailyOffersEndTime;
        [Spark.Member(2)]
        public int DayEndHour;
        [Spark.Member(3)]
        public DateTime WeeklyOffersEndTime;
        [Spark.Member(4)]
        public DayOfWeek WeekEndDay;
        /// <summary>
        /// Compared during the TimeOfferManager sync; any change clears both daily and weekly
        /// offers.
        /// </summary>
        [Spark.Member(5)]
        public DateTime OperatorEditTime = default(DateTime);
    }

    /// <summary>
    /// Carries time offer records together with the settings they belong to.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TimeOffersUpdate
    {
        [Spark.Member(1)]
        public List<TimeOfferRecord> TimeOfferRecords;
        [Spark.Member(2)]
        public TimeOfferSettings Settings;
    }

    [BsonIgnoreExtraElements]
    public class ShopOfferItem
    {
        [Spark.Member(1)]
        public string OfferId;
        [Spark.Member(2)]
        public string BannerUrlKey;
    }

    [BsonIgnoreExtraElements]
    public class ShopOfferGroup
    {
        [Spark.Member(1)]
        public int MinLevel;
        [Spark.Member(2)]
        public List<ShopOfferItem> Offers;
    }

    [BsonIgnoreExtraElements]
    public class ShopOfferSettings
    {
        [Spark.Member(1)]
        public List<ShopOfferGroup> OfferGroups;
    }

    [BsonIgnoreExtraElements]
    public class OfferConfig
    {
        /// <summary>
        /// BsonId maps this to the document's _id, so the default names a single config document.
        /// </summary>
        [BsonId]
        public string Id = "offer_config";
        /// <summary>
        /// Default widening used by InSpenderGroup when topPart is requested.
        /// </summary>
        [Spark.Member(1)]
        public int SpenderGroupTopPartPercent = 50;
        /// <summary>
        /// донатит персонаж может находиться в более высокой группе на этот период. действует только на вход в более высокую группу
        /// <para>но на выход при окончании выплат</para>
        /// </summary>
        [Spark.Member(2)]
        public int GreaterSpenderGroupCooldownMinutes = 5760; 
        /// <summary>
        /// Default ranges for the amounts that GetSpenderGroup and InSpenderGroup test.
        /// </summary>
        [Spark.Member(3)]
        public Dictionary<SpenderGroup, PWD.IntRange> SpenderGroupRange = new Dictionary<SpenderGroup, PWD.IntRange>()
        {
            {SpenderGroup.I, new IntRange(99, 499)},
            {SpenderGroup.II, new IntRange(500, 999)},
            {SpenderGroup.III, new IntRange(1000, 2999)},
            {SpenderGroup.IV, new IntRange(3000, 9999)},
            {SpenderGroup.V, new IntRange(10000, int.MaxValue)},
        };
        [Spark.Member(4)]
        public int ContextOffersMaxCount = 2;
        [Spark.Member(5)]
        public int OtherOffersMaxCount = 2;
        /// <summary>
        /// from trigger
        /// </summary>
        [Spark.Member(6)]
        public int BaseCooldownMinutes = 600; 
        /// <summary>
        /// extended by context showing
        /// </summary>
        [Spark.Member(7)]
        public int AdditionalCooldownMinutes = 30;
        /// <summary>
        /// after buy
        /// занчение 4320 минут = + 3 дня можно купить еще через 3 дня после первой покупки
        /// </summary>
        [Spark.Member(8)]
        public int AfterBuyCooldownMinutes = 72 * 60; 
        [Spark.Member(9)]
        public int OfferGroupMinWeightCount = 2;
        /// <summary>
        /// Every default group has an empty follower list, which passes
        /// ValidateOfferGroupFollowers; Context is not listed and may not be.
        /// </summary>
        [Spark.Member(10)]
        public Dictionary<OfferGroup, OfferGroup[]> OfferGroupFollowers = new Dictionary<OfferGroup, OfferGroup[]>()
        {
            {OfferGroup.Card, new OfferGroup[0]},
            {OfferGroup.Rune, new OfferGroup[0]},
            {OfferGroup.Count, new OfferGroup[0]},
            {OfferGroup.Feeder, new OfferGroup[0]},
            {OfferGroup.Currency, new OfferGroup[0]},
            {OfferGroup.Key, new OfferGroup[0]},
            {OfferGroup.Essence, new OfferGroup[0]},
        };
        /// <summary>
        /// The default of 60 * 24 minutes is one day.
        /// </summary>
        [Spark.Member(11)]
        public int ActiveOfferLifeTimeMinutes = 60 * 24;
        [Spark.Member(12)]
        public TimeOfferSettings TimeOfferSettings;
        [Spark.Member(13)]
        public ShopOfferSettings ShopOfferSettings;

        /// <summary>
        /// An empty follower array is valid, but null fails. The Context group fails with any list,
        /// and so does any list that names Context or the group itself. Example: Card with [Rune]
        /// passes, while Card with [Card] fails.
        /// </summary>
        public static bool ValidateOfferGroupFollowers(OfferGroup group, OfferGroup[] followers, out string error)
        {
            if (group == OfferGroup.Context)
            {
                error = "Context offers can not have followers";

                return false;
            }

            if (followers == null)
            {
                error = string.Format("Offer group {0} followers is null", group);

                return false;
            }

            if (followers.Length > 0) // if has element
            {
                for (int k = 0; k < followers.Length; k++)
                {
                    // Context group can not be for followers
                    if (followers[k] == OfferGroup.Context)
                    {
                        error = string.Format("Offer group {0} followers contains Context group", group);

                        return false;
                    }
                    if (followers[k] == group)
                    {
                        error = string.Format("Offer group {0} followers contains same group", group);

                        return false;
                    }
                }
            }
            error = string.Empty;

            return true;
        }
    }
}
