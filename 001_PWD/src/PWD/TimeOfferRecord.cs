/*
 * Stores a timed offer's schedule, keyed by Id as the document id: enabled flag, activation time,
 * an integer ReactivationTime, reschedule stop time, product, buy limit and category.
 * TimeOfferState copies Category and BuyCountLimit from it.
 */
using System;
using System.Linq;
using static Spark;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;


namespace PWD
{
    [BsonIgnoreExtraElements]
    public class TimeOfferRecord
    {
        [BsonId]
        [Member(1)]
        public string Id;

        [Member(2)]
        public bool IsEnabled;

        [Member(3)]
        public DateTime ActivationTime;

        [Member(4)]
        public int ReactivationTime;

        [Member(5)]
        public DateTime RescheduleStopTime;

        [Member(6)]
        public string ProductId;

        [Member(7)]
        public int BuyCountLimit;

        [Member(8)]
        public TimeOfferCategory Category;

        public string ToLogString()
        {
            // Builds one comma-separated line of labelled fields. Id is not printed, and the
            // ProductId entry carries the label ContextOfferRecord.
            return string.Join(", ", new string[]
            {
                "ContextOfferRecord " + this.ProductId,
                "Enabled " + this.IsEnabled,
                "ActivationTime " + this.ActivationTime,
                "ReactivationTime " + this.ReactivationTime,
                "RescheduleStopTime " + this.RescheduleStopTime,
                "BuyCountLimit " + this.BuyCountLimit,
                "BuyCountLimit " + this.BuyCountLimit,
                "Category " +  this.Category,
            });
        }
    }
}
