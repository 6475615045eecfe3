/*
 * Holds a booster's Id and Price, numbered for Spark; extra BSON fields are ignored on read.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace SharedTypes
{
    [BsonIgnoreExtraElements]
    public class EventBoosterItem
    {
        [Member(1)]
        public string Id;
        [Member(2)]
        public int Price;
    }
}
