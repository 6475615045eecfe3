/*
 * Holds the stored settings of one offer as a MongoDB document keyed by Id. It covers levels,
 * hours, targeted spender groups, a group, a purchase count, repeat flags and the item content in
 * ItemSetting. Apart from the log formatter, the fields are plain data with zero, false or null
 * defaults.
 */
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class ContextOfferRecord
    {
        /// <summary>
        /// Special offer ID. Mongo DB element ID.
        /// </summary>
        [BsonId, Member(1)]
        public string Id = null;

        [Member(2)]
        public bool Enabled = false;

        [Member(3)]
        public int AppearLevel = 0;

        [Member(4)]
        public int DisappearLevel = 0;

        [Member(5)]
        public SharedTypes.SpenderGroup[] ForSpenders = null;

        [Member(6)]
        public int ActivateStartHour = 0;

        [Member(7)]
        public int ActivateEndHour = 0;

        [Member(8)]
        public SharedTypes.OfferGroup Group;

        [Member(9)]
        public int BuyCount = 0;

        [Member(10)]
        public bool Repeatable = false;

        [Member(11)]
        public bool Rebuyable = false;

        [Member(12)]
        public OfferItemRecord ItemSetting;

        [Member(13)]
        public PremiumShopLocationGroup LocationGroup;

        /// <summary>
        /// Builds one comma-joined line from the fields. A null ForSpenders or ItemSetting becomes
        /// empty text instead of throwing, and ItemSetting adds its own ToLogString output.
        /// LocationGroup is not included in the line.
        /// </summary>
        public string ToLogString()
        {
            return string.Join(", ", new[]
            {
                "ContextOfferRecord " + Id,
                "Enabled " + Enabled,
                "AppearLevel " + AppearLevel,
                "DisappearLevel " + DisappearLevel,
                "ActivateStart " + ActivateStartHour,
                "ActivateEnd " + ActivateEndHour,
                "Group " + Group,
                "BuyCount " + BuyCount,
                "Repeatable " + Repeatable,
                "Rebuyable " + Rebuyable,
                "ForSpenders " + (ForSpenders != null ? string.Join(",", ForSpenders.Select(s => s.ToString()).ToArray()) : string.Empty),
                "ItemSetting " + (ItemSetting != null ? ItemSetting.ToLogString() : string.Empty),
            });
        }
    }
}
