using System;

using MongoDB.Bson.Serialization.Attributes;

using static Spark;

namespace PWD
{
    /// <summary>
    /// Настройки таймеров, сбрасывающих таймеры игроков.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TimeOfferSettings
    {
        /// <summary>
        /// Reset time for daily offers.
        /// </summary>
        [Member(1)]
        public DateTime DailyOffersEndTime;
        /// <summary>
        /// Hour of the day at which the day is treated as over.
        /// </summary>
        [Member(2)]
        public int DayEndHour;
        /// <summary>
        /// Reset time for weekly offers.
        /// </summary>
        [Member(3)]
        public DateTime WeeklyOffersEndTime;
        /// <summary>
        /// Day on which the week is treated as over.
        /// </summary>
        [Member(4)]
        public DayOfWeek WeekEndDay;

        /// <summary>
        /// Редактируется только операторами и ресетается им же
        /// </summary>
        [Member(5)]
        public DateTime OperatorEditTime = new DateTime();
    }
}
