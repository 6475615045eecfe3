/*
 * Holds PvP league tuning stored as one MongoDB document and derives league moves, bounds and
 * prices from it. LeagueSettings, keyed by League, gives each league's mine base level;
 * MapPointSettings, keyed by the part of a point name before its first '/', gives the league range
 * each point allows. PopulateWithDefaultData fills both dictionaries and the numeric settings, and
 * Validate reports the first missing or null league entry. GetNextLeague and
 * GetDefaultLeagueForPoint clamp or default a player's league for a point. The two price methods
 * scale by a league factor that rises linearly from LeagueMinCoeff toward LeagueMaxCoeff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    /// <summary>
    /// Unknown stored fields are skipped on load, so extra settings in the stored document do not
    /// stop it from being read.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class PvpConfig
    {
        [BsonId]
        [Member(1)]
        public string Id = "pvp_config";

        [Member(2)] 
        public Dictionary<League, LeagueSettings> LeagueSettings = new Dictionary<League, LeagueSettings>();

        /// <summary>
        /// A point with no entry, or a null entry, makes the league lookups below fall back to
        /// defaults instead of clamping.
        /// </summary>
        [Member(3)] 
        public Dictionary<string,LeagueMineSettings> MapPointSettings = new Dictionary<string, LeagueMineSettings>();

        /// <summary>
        /// Length of a run in minutes; the default data sets two days, which is 2880.
        /// </summary>
        [Member(4)] 
        public int RunTime;

        [Member(5)] 
        public int MaxGroupMembersCount;

        [Member(6)] 
        public int SufficientGroupMembersCount;

        [Member(7)] 
        public int PlayersToPromoteCount;

        [Member(8)] 
        public int PlayersToDegradeCount;

        [Member(10)]
        public int DeamonActivityPeriodMinutes = 5;

        [Member(11)]
        public int LockTime = 120;

        [Member(12)]
        public uint NonCompetitiveRewardNumber = 3;

        /// <summary>
        /// Applies when the resource is prime or not given; EssenceCoeff applies to any other
        /// resource type.
        /// </summary>
        [Member(13)] 
        public float SilverCoeff;

        [Member(14)]
        public float EssenceCoeff;

        /// <summary>
        /// League value 1 gets LeagueMinCoeff, and each higher league value adds an equal step
        /// toward LeagueMaxCoeff.
        /// </summary>
        [Member(15)] 
        public float LeagueMinCoeff;

        [Member(16)]
        public float LeagueMaxCoeff;

        [Member(17)]
        public int LeaguePreliminaryFinishLevelBonus = 30;

        [Member(18)]
        public float LeagueStartCurrencyCoeff = 1.5f;

        [Member(19)]
        public float PrimeRewardCoeff = 1.5f;

        [Member(20)] 
        public float LootRerollCoeff = 1f;

        /// <summary>
        /// Casts NonCompetitiveRewardNumber to a reward state only when the enum has at least that
        /// many values, so the default 3 needs three or more; otherwise DontChange.
        /// </summary>
        public LeagueRewardState NonCompetitiveRewardState
        {
            get
            {
                if (Enum.GetValues(typeof (LeagueRewardState)).Length >= NonCompetitiveRewardNumber)
                    return (LeagueRewardState) NonCompetitiveRewardNumber;
                return LeagueRewardState.DontChange;
            }
        }

        /// <summary>
        /// With no entry for the point, or a null one, every league counts as the maximum and true
        /// is returned.
        /// </summary>
        public bool IsMaxLeagueForPoint(string pointName, League currentLeague)
        {
            LeagueMineSettings settings;
            if (MapPointSettings.TryGetValue(pointName.Split('/')[0], out settings) && settings != null)
                return currentLeague >= settings.MaxLeague;
            return true;
        }

        /// <summary>
        /// Example: a league with MineBaseLevel 20 and the default bonus 30 gives 1 + 20 + 30 = 51;
        /// a league with no settings gives 31.
        /// </summary>
        public int GetPreliminaryFinishBound(League lg)
        {
            return 1 + GetDefaultBonusForLeague(lg) + LeaguePreliminaryFinishLevelBonus;
        }

        /// <summary>
        /// Scales prime and rounds to the nearest multiple of 5, ties going up: with coefficient
        /// 1.5, prime 7 gives 10.5, remainder 0.5, so 10; prime 9 gives 13.5, remainder 3.5, raised
        /// by 1.5 to 15; prime 5 gives 7.5, remainder exactly 2.5, raised to 10.
        /// </summary>
        public int CalcStartBattlePrime(int prime)
        {
            float extra = prime * LeagueStartCurrencyCoeff;
            float remainder = extra % 5;
            bool isRemainderFloored = remainder < 2.5f;
            float remainderToRound = isRemainderFloored ? remainder : 5f - remainder;
            extra = isRemainderFloored ? extra - remainderToRound : extra + remainderToRound;
            return (int)extra;
        }

        /// <summary>
        /// Replaces both dictionaries and resets the numeric tuning; Id,
        /// DeamonActivityPeriodMinutes, LockTime and PrimeRewardCoeff keep their current values.
        /// </summary>
        public void PopulateWithDefaultData()
        {
            var allLeagues = Enum.GetValues(typeof(League)).Cast<League>().ToArray();

            // Every League value is looked up here below, so each one needs an entry or the loop
            // throws KeyNotFoundException.
            var leagueBaseLevels = new Dictionary<League, int>
            {
                {League.None, 0},
                {League.Stone3, 5},
                {League.Stone2, 10},
                {League.Stone1, 15},
                {League.Bronze3, 20},
                {League.Bronze2, 30},
                {League.Bronze1, 40},
                {League.Silver3, 50},
                {League.Silver2, 60},
                {League.Silver1, 70},
                {League.Gold3, 80},
                {League.Gold2, 90},
                {League.Gold1, 100},
                {League.Legend3, 120},
                {League.Legend2, 140},
                {League.Legend1, 160}
            };

            LeagueSettings = new Dictionary<League, LeagueSettings>();
            foreach (var league in allLeagues)
            {
                LeagueSettings[league] = new LeagueSettings
                {
                    MineBaseLevel = leagueBaseLevels[league]
                };
            }

            MapPointSettings = new Dictionary<string, LeagueMineSettings>();
            // Each range from ConstantData gives the minimum league at index 0 and the maximum at
            // index 1.
            var allMineNames = ConstantData.LeaguesRangeForPoint.Keys.ToList();
            foreach (var mineName in allMineNames)
            {
                MapPointSettings[mineName] = new LeagueMineSettings
                {
                    MinLeague = ConstantData.LeaguesRangeForPoint[mineName][0],
                    MaxLeague = ConstantData.LeaguesRangeForPoint[mineName][1]
                };
            }
            RunTime = (int)new TimeSpan(2, 0, 0, 0).TotalMinutes;
            MaxGroupMembersCount = 12;
            SufficientGroupMembersCount = 1;
            PlayersToPromoteCount = 3;
            PlayersToDegradeCount = 3;
            NonCompetitiveRewardNumber = 3;
            SilverCoeff = 5;
            EssenceCoeff = 1;
            LeagueMinCoeff = 0.8f;
            LeagueMaxCoeff = 1.5f;
            LeaguePreliminaryFinishLevelBonus = 30;
            LeagueStartCurrencyCoeff = 1.5f;
            LootRerollCoeff = 1;
        }

        /// <summary>
        /// True only when the leaderboard reaches both SufficientGroupMembersCount and the promote
        /// plus degrade counts; with the defaults of 1 and 3 + 3, six entries are needed, and a
        /// null list counts as 0.
        /// </summary>
        public bool IsCompetitivePlayersCount(List<MiningLeaderboardEntry> lb)
        {
            int count = lb != null ? lb.Count : 0;
            return !(count < SufficientGroupMembersCount || count < PlayersToDegradeCount + PlayersToPromoteCount);
        }

        /// <summary>
        /// Stops at the first problem and puts its message in error; MapPointSettings is checked
        /// only for null, not for its content.
        /// </summary>
        public bool Validate(out string error)
        {
            error = string.Empty;

            var allLeagues = Enum.GetValues(typeof(League)).Cast<League>();
            if (LeagueSettings == null)
            {
                error = "LeagueSettings dict is empty";
                return false;
            }
            foreach (var league in allLeagues)
            {
                if (!LeagueSettings.ContainsKey(league))
                {
                    error = $"LeagueSettings for {league} league are not set.";
                    return false;
                }
            }
            foreach (var pair in LeagueSettings)
            {
                if (pair.Value == null)
                {
                    error = $"LeagueSettings for {pair.Key} league are null.";
                    return false;
                }
            }
            if (MapPointSettings == null)
            {
                error = "MapPointSettings dict is empty";
                return false;
            }

            return true;
        }

        /// <summary>
        /// A missing or null entry yields the league with numeric value 1, and a result of None
        /// becomes Stone3.
        /// </summary>
        public League GetDefaultLeagueForPoint(string pointName)
        {
            LeagueMineSettings settings;
            MapPointSettings.TryGetValue(pointName.Split('/')[0], out settings);
            var r = (League) (settings == null ? 1 : (int) settings.MinLeague);
            if (r == League.None)
                r = League.Stone3;
            return r;
        }

        /// <summary>
        /// Moves up one league for ToNext or down one for ToPrev, leaves other states as they are,
        /// then clamps into MinLeague..MaxLeague; numeric league 6 with ToNext and MaxLeague 6
        /// stays 6, and if MinLeague exceeds MaxLeague the result is MaxLeague.
        /// </summary>
        internal League GetNextLeague(string pointName, League currentLeague, LeagueRewardState rewardState)
        {
            LeagueMineSettings settings;
            if (MapPointSettings.TryGetValue(pointName.Split('/')[0], out settings) && settings != null)
            {
                var tmp = (int) currentLeague;
                switch (rewardState)
                {
                    case LeagueRewardState.ToNext:
                        tmp++;
                        break;
                    case LeagueRewardState.ToPrev:
                        tmp--;
                        break;
                }
                tmp = Math.Min(Math.Max(tmp, (int) settings.MinLeague), (int) settings.MaxLeague);
                return (League) tmp;
            }
            // Without settings for the point nothing is clamped, and the point's default league is
            // returned whatever the reward state.
            return GetDefaultLeagueForPoint(pointName);
        }

        /// <summary>
        /// Returns 0 rather than throwing when the dictionary, the entry or its value is missing.
        /// </summary>
        public int GetDefaultBonusForLeague(League league)
        {
            if (LeagueSettings == null || !LeagueSettings.ContainsKey(league) || LeagueSettings[league] == null)
                return 0;
            return LeagueSettings[league].MineBaseLevel;
        }

        /// <summary>
        /// Multiplies the mine level's base cost by the currency coefficient and the league factor,
        /// then truncates toward zero.
        /// </summary>
        public int CalcBattleCost(League league, int mineLevel, PlayerResourceType resourceType)
        {
            int minLeague = 1;
            // Two enum names are left out of the count, so the factor reaches LeagueMaxCoeff at
            // numeric league 1 + leaguesCount; with a count of 14 and the defaults 0.8 and 1.5,
            // league 8 gives 0.8 + 7 * 0.7 / 14 = 1.15.
            int leaguesCount = Enum.GetNames(typeof (League)).Length - 2;
            bool isPrime = resourceType == null || resourceType.Type == ResourceTypes.Prime;

            var battleCost = ConstantData.GetSessionEntryBaseCost(mineLevel)
                             *(isPrime
                                 ? SilverCoeff
                                 : EssenceCoeff)*(LeagueMinCoeff +
                                                  ((int) league - minLeague)*
                                                  (LeagueMaxCoeff - LeagueMinCoeff)/
                                                  leaguesCount);

            return (int) battleCost;
        }

        /// <summary>
        /// The base price starts at 20 and grows by 5 per earlier reroll, then scales by
        /// LootRerollCoeff, the league factor and the currency coefficient; 2 rerolls with
        /// coefficient 1, factor 0.8 and SilverCoeff 5 give 30 * 0.8 * 5, about 120, truncated to
        /// an int.
        /// </summary>
        public int GetLeagueLootRerollPrice(int rerollCount, League league, PlayerResourceType resourceType)
        {
            bool isPrime = resourceType == null || resourceType.Type == ResourceTypes.Prime;
            int minLeague = 1;
            int leaguesCount = Enum.GetNames(typeof (League)).Length - 2;

            float cost = (20 + rerollCount*5)*LootRerollCoeff*
                         (LeagueMinCoeff +
                          ((int) league - minLeague)*
                          (LeagueMaxCoeff - LeagueMinCoeff)/
                          leaguesCount)*
                         (isPrime ? SilverCoeff : EssenceCoeff);

            return (int) cost;
        }
    }
}
