/*
 * Serializable payload that carries a list of time offer records together with the
 * TimeOfferSettings sent alongside them.
 */
using System.Collections.Generic;

using MongoDB.Bson.Serialization.Attributes;

using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class TimeOffersUpdate
    {
        [Member(1)]
        public List<TimeOfferRecord> TimeOfferRecords;
        [Member(2)]
        public TimeOfferSettings Settings;
    }
}
