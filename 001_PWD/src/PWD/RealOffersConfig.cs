/*
 * Plain stored types used by offer settings: an offer's displayed content and loot ids, a weight
 * and counter pair, and an integer range used for level bands. IntRange is the only type with
 * logic; it checks its own order and tests whether a value falls inside it.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class OfferItemRecord
    {
        [Member(1)]
        public string[] Loot;

        [Member(2)]
        public string Title;

        [Member(3)]
        public string Description;

        [Member(4)]
        public string Caption;

        [Member(5)]
        public string IconName;
        
        [Member(6)]
        public OfferPreviewMode Preview;
        
        [Member(7)]
        public bool ForFbShare;

        /// <summary>
        /// A null Loot is logged as empty text; other null strings also appear empty through
        /// string.Format.
        /// </summary>
        public string ToLogString()
        {
            return string.Format("Title {0}, Description {1}, Caption {2}, IconName {3}, Preview {4}, ForFbShare {5}, Loot {6}",
                Title, Description, Caption, IconName, Preview, ForFbShare, Loot != null ? string.Join(",", Loot) : string.Empty);
        }
    }

    [BsonIgnoreExtraElements]
    public class OfferGroupState
    {
        [Member(1)]
        public int Weight = 100;

        [Member(2)]
        public int Counter = 0;        
    }

    [BsonIgnoreExtraElements]
    public class IntRange
    {
        [Member(1)]
        public int MinValue;

        [Member(2)]
        public int MaxValue;

        public IntRange() { }

        public IntRange(int min, int max)
        {
            MinValue = min;
            MaxValue = max;
        }

        /// <summary>
        /// Equal bounds are valid and give a one-value range, such as 80 to 80.
        /// </summary>
        public bool Validate(out string error)
        {
            if (MinValue > MaxValue)
            {
                error = "Min value GT max value";
                return false;
            }
            error = string.Empty;
            return true;
        }

        /// <summary>
        /// With topPartPercent 0 or less, the test is MinValue &lt;= value &lt;= MaxValue, so
        /// IntRange(8, 14) includes 8 and 14 but not 15. A positive percent replaces the lower
        /// bound with the value ConstantData.Lerp gives from MaxValue and MinValue at percent/100,
        /// cast to int, which truncates toward zero.
        /// </summary>
        public bool Include(int value, int topPartPercent = 0)
        {
            var lowerBound = topPartPercent > 0 ? (int)ConstantData.Lerp(MaxValue, MinValue, topPartPercent / 100d) : MinValue;
            return lowerBound <= value && value <= MaxValue;
        }
    }
}
