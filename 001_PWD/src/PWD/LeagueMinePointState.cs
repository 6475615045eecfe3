/*
 * A map point state for league mines that carries a PvP mine record and a mining league group and
 * always reports the PvpLeague session mode. Its map level is held apart from the base's stored
 * field: the property setter is ignored, and only SetGeneratedMapLevel changes the value. Battle
 * difficulty comes from the current player's entry on the group leaderboard. FetchPvpDataResult
 * carries the player's PvP mine records and the mining groups keyed by string.
 */
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
    public class LeagueMinePointState : MapPointState
    {
        [Member(10)]
        public PvpMineRecord Record;

        [Member(11)]
        public MiningLeagueGroup Group;

        private MapLevel _generatedMapLevel;


        public LeagueMinePointState()
        {
        }

        public LeagueMineState MineState { get; set; }

        public override MapLevel MapLevel
        {
            get { return _generatedMapLevel; }
            set { }
        }

        public void SetGeneratedMapLevel(MapLevel mapLevel)
        {
            _generatedMapLevel = mapLevel;
        }

        /// <summary>
        /// With a leaderboard present this is the player's entry's mine level, or 0 when the player
        /// is not on it. With no group or no leaderboard it is 1. Assignments are ignored.
        /// </summary>
        public override int BattleDifficulty
        {
            get
            {
                if (Group != null && Group.GroupLeaderboard != null)
                {
                    MiningLeaderboardEntry entry =
                        Group.GroupLeaderboard.FirstOrDefault(e => e.ClientId == Core.Client.PlayerId);
                    return entry == null ? 0 : entry.MineLevel;
                }
                return 1;
            }
            set { }
        }

        public override void FillStatisticContext(Dictionary<string, object> context)
        {
            base.FillStatisticContext(context);
            context["mine_resource"] = CachedInfo.MineResource.CurrencyType;

            if (Group != null && Group.GroupLeaderboard!= null)
            {
                context["league_name"] = Group.League.ToString();
                // FindIndex gives -1 when the player is missing, so lb_position is then 0; the
                // first entry gives 1. The group's leaderboard is preferred over the record's
                // saved one.
                context["lb_position"] = Group.GroupLeaderboard.FindIndex(e => e.ClientId == Core.Client.PlayerId) + 1;
            }
            else if (Record != null && Record.SavedLeaderboard != null)
            {
                context["league_name"] = Record.League.ToString();
                context["lb_position"] = Record.SavedLeaderboard.FindIndex(e => e.ClientId == Core.Client.PlayerId) + 1;
            }

        }

        public override SessionMode SessionMode
        {
            get { return SessionMode.PvpLeague; }
        }
    }

    public class FetchPvpDataResult
    {
        [Member(1)]
        public List<PvpMineRecord> PlayerPvpProgress;

        [Member(2)]
        public Dictionary<string, MiningLeagueGroup> MiningGroups;
    }
}
