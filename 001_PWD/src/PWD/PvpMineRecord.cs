/*
 * Holds a player's state at one mine point: the group id as document id, the league, pending
 * reward strings, the point name and a saved leaderboard.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class PvpMineRecord
    {
        [Member(1)]
        [BsonId]
        public string CurrentGroupId;

        [Member(2)]
        public League League;

        [Member(3)]
        public string[] PendingReward;

        [Member(4)]
        public string PointName;

        [Member(5)]
        public List<MiningLeaderboardEntry> SavedLeaderboard;
    }
}
