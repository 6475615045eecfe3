/*
 * Describes one loot task line: an item key, whether the item is required, the count needed and
 * the task text.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace SharedTypes
{
    [BsonIgnoreExtraElements]
    public class LootTaskItem
    {
        [Member(1)]
        public string ItemKey;
        [Member(2)]
        public bool ItemRequired;
        [Member(3)]
        public int CountRequired;
        [Member(4)]
        public string TaskText;
    }
}
