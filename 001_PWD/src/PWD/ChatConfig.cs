/*
 * Holds chat settings stored as one MongoDB document under the fixed id chat_config: an active
 * flag, a host, prefixes for announce and regional channel names, rarity values for card and rune
 * announcements and an announce list string.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class ChatConfig
    {
        [BsonIgnore]
        public const string IdString = "chat_config";

        [Member(1)]
        public bool Active;

        [BsonId]
        public string Id = IdString;

        [Member(2)] 
        public string Host = "localhost";
        
        [Member(3)] 
        public string AnnounceChannelPrefix = "announce_";
        
        [Member(4)] 
        public string RegionalChannelPrefix  = "global_";

        [Member(5)] 
        public int AnnounceRarityCard = 1;

        [Member(6)] 
        public int AnnounceRarityRune = 2;

        [Member(7)] 
        public string AnnounceList = string.Empty;
    }
}
