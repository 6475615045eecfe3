/*
 * Tracks one context offer for a player, holding its status, time, trigger count and purchase
 * count. It looks up the offer's setting by Id on first use and keeps it in the instance.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class ContextOfferState
    {
        [Member(1)]
        public string Id;

        [Member(2)]
        public ContextOfferStatus Status;

        [Member(3)]
        public DateTime Time;

        [Member(4)]
        public int TriggerCounter;

        [Member(5)]
        public int BoughtCount;

        private ContextOfferSetting _setting;

        public ContextOfferState()
        {
        }
        
        public ContextOfferState(string id)
        {
            Id = id;
        }

        public ContextOfferSetting Setting
        {
            get
            {
                // The setting is kept once a lookup returns non-null; a null result is looked up
                // again on the next read.
                if (_setting == null)
                {
                    _setting = SettingsStorage.GetContextOfferSetting(Id);
                }
                return _setting;
            }
        }

        public bool Reusable
        {
            // A BuyCount of 0 means no limit. Otherwise, with BuyCount 3 this is true for
            // BoughtCount 0 and 1 and false from 2 on, so it is true only while another purchase
            // still leaves room.
            get { return Setting.BuyCount == 0 || BoughtCount + 1 < Setting.BuyCount; }
        }

        public bool IsActive
        {
            get { return Status == ContextOfferStatus.Active || Status == ContextOfferStatus.NewActive; }
        }
    }
}
