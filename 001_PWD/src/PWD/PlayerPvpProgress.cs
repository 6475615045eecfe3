/*
 * Stores one player's PvP mine records as a document keyed by the player id, skipping unknown
 * stored fields.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class PlayerPvpProgress
    {
        [Member(1)]
        [BsonId]
        public uint PlayerId;

        [Member(2)]
        public List<PvpMineRecord> PvpMineRecords = new List<PvpMineRecord>();
    }
}
