/*
 * Plain data types for Steam responses and item details: a user's country and currency codes, an
 * order and transaction id pair for a purchase, and a product id with its description and language
 * code. They hold no logic.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class SteamUserInfoResponse
    {
        [Member(1)]
        public string CountryCode;

        [Member(2)]
        public string CurrencyCode;        
    }

    [BsonIgnoreExtraElements]
    public class SteamPurchaseResponse
    {
        [Member(1)]
        public ulong OrderId;

        [Member(2)]
        public ulong TransactionId;        
    }

    [BsonIgnoreExtraElements]
    public class SteamItemInfo
    {
        [Member(1)]
        public string ProductId;

        [Member(2)]
        public string Description;

        [Member(3)]
        public string LanguageCode;        
    }    
}
