/*
 * Stores a league group's leaderboard as a MongoDB document and decides where a player's rank puts
 * them at the end of a run. CalculateRewardState reads rank straight from list position, so
 * entries are expected to be ordered with Sort before it is called. The clientId overload looks
 * the entry up first and then hands off to the entry overload.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;
using System.Linq;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class MiningLeagueGroup
    {
        [BsonId, Member(1)]
        public string Id;

        [Member(2)]
        public string PointName;

        [Member(4)]
        public List<MiningLeaderboardEntry> GroupLeaderboard = new List<MiningLeaderboardEntry>();
        
        [Member(5)]
        public int MapSeed;
        [Member(6)]
        public League League;
        [Member(7)]
        public DateTime RunEndTime;
        
        public override string ToString()
        {
            return String.Format("League group id {0}\n" +
                                 "PointName {1}\n" +
                                 "GroupLeaderboard count: {2}\n" +
                                 "MapSeed: {3}\n" +
                                 ",League {4}\n" +
                                 " RunEndTime: {5}\n", Id,
                PointName,
                GroupLeaderboard == null ? "null" : GroupLeaderboard.Count.ToString(),
                MapSeed, League, RunEndTime
                );
        }
    }
    
    [BsonIgnoreExtraElements]
    public class MiningLeaderboardEntry
    {
        [Member(1)] public uint ClientId;

        [Member(2)] public int MineLevel;

        [Member(3)] public DateTime RecordTime;

        [Member(4)]
        public string Name;

        /// <summary>
        /// Id and name used for filler entries. Because the id is 0, CalculateRewardState also
        /// matches these entries by Name.
        /// </summary>
        public const uint FakeEntryId = 0;
        public const string FakeEntryName = "FakeEntry";

        /// <summary>
        /// Comparison for List.Sort: higher MineLevel comes first, and on equal levels the earlier
        /// RecordTime comes first. For example, levels 5 and 3 give -1, so the level 5 entry sorts
        /// ahead.
        /// </summary>
        public static int Sort(MiningLeaderboardEntry left, MiningLeaderboardEntry right)
        {
            if (left.MineLevel != right.MineLevel) return left.MineLevel > right.MineLevel ? -1 : 1;

            return left.RecordTime.CompareTo(right.RecordTime);
        }


        public static LeagueRewardState CalculateRewardState(uint clientId, List<MiningLeaderboardEntry> sortedLeaderboard, PvpConfig config, bool useServerRewardSettings)
        {
            // Null when the id is absent, which the entry overload turns into None.
            var miningLeaderboardEntry = sortedLeaderboard.FirstOrDefault(e => e.ClientId == clientId);
            
            return CalculateRewardState(miningLeaderboardEntry, sortedLeaderboard, config, useServerRewardSettings);
        }
        
        /// <summary>
        /// Returns None for missing input or an entry not found in the list. With too few members
        /// (below SufficientGroupMembersCount, or fewer than the promote and degrade counts
        /// together) it returns the config's NonCompetitiveRewardState when useServerRewardSettings
        /// is set, otherwise DontChange.
        /// </summary>
        public static LeagueRewardState CalculateRewardState(MiningLeaderboardEntry entry, List<MiningLeaderboardEntry> sortedLeaderboard, PvpConfig config, bool useServerRewardSettings = false)
        {
            if (entry == null || sortedLeaderboard == null || config == null)
            {
                return LeagueRewardState.None;
            }
            
            var clientId = entry.ClientId;

            var leagueSize = sortedLeaderboard.Count;
            var deactivateCount = config.PlayersToDegradeCount;
            var activateCount = config.PlayersToPromoteCount;
            // The second test keeps the promote zone at the top and the degrade zone at the bottom
            // from overlapping.
            if (leagueSize<config.SufficientGroupMembersCount || leagueSize < deactivateCount + activateCount)
            {
                if (useServerRewardSettings)
                {
                    return config.NonCompetitiveRewardState;
                }
                else
                {
                    return LeagueRewardState.DontChange;
                }
            }
            //searching by position
            var miningLeaderboardEntry = clientId != 0 ? sortedLeaderboard.FindIndex(p => p.ClientId == clientId) : sortedLeaderboard.FindIndex(p => p.ClientId == clientId && p.Name == entry.Name);
            if (miningLeaderboardEntry < 0)
            {
                //not found for some reason
                return LeagueRewardState.None;
            }

            // Example with 10 entries, PlayersToPromoteCount 3 and PlayersToDegradeCount 2:
            // indices 0 to 2 give ToNext, 8 and 9 give ToPrev, and 3 to 7 give DontChange.
            if (miningLeaderboardEntry < activateCount)
            {
                return LeagueRewardState.ToNext;
            }

            if (miningLeaderboardEntry >= leagueSize - deactivateCount && miningLeaderboardEntry < leagueSize)
            {
                return LeagueRewardState.ToPrev;
            }

            return LeagueRewardState.DontChange;
        }
    }
}
