/*
 * Tracks a player's state on a timed offer: category, maximum and remaining buys, and whether it
 * was seen. It looks up the offer's setting by OfferId on first use.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;


namespace PWD
{
    [BsonIgnoreExtraElements]
    public class TimeOfferState
    {
        [Member(1)]
        public string OfferId;

        [Member(2)]
        public TimeOfferCategory Category;

        [Member(3)]
        public int MaxBuyCount;

        [Member(4)]
        public int BuyCountLeft;

        [Member(5)]
        public bool WasSeen;

        private ContextOfferSetting _setting;

        public TimeOfferState()
        {
        }
        
        public TimeOfferState(string id, TimeOfferRecord record)
        {
            OfferId = id;
            Category = record.Category;
            // Both counts start at the record's BuyCountLimit, so a new state has every buy left.
            BuyCountLeft = record.BuyCountLimit;
            MaxBuyCount = record.BuyCountLimit;
        }

        public ContextOfferSetting Setting
        {
            get
            {
                // The setting is kept once a lookup returns non-null; a null result is looked up
                // again on the next read.
                if (_setting == null)
                {
                    _setting = SettingsStorage.GetContextOfferSetting(OfferId);
                }
                return _setting;
            }
        }
    }
}
