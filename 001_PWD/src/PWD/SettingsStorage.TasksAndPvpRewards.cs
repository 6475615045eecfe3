/*
 * Holds the quest, achievement and job task tables and the PvP reward tables, with the lookups
 * that read them and the private Add helpers that fill them. AddQuest and AddAchieve reject tasks
 * whose condition is Empty, and AddJob turns one entity into several numbered tasks. PvP rewards
 * are keyed by rank in separate weekday and weekend tables, plus a league table. Reward adders log
 * duplicates and skip them, while the task adders throw on a duplicate name. InitializePvpRewards
 * creates the reward dictionaries, so the reward getters depend on it having run first.
 */
using System;
using System.Collections.Generic;

namespace PWD {
    public static partial class SettingsStorage {
        public static Dictionary<string, TaskSettings> QuestDictionary { get { return _questDictionary; } }

        public static Dictionary<string, TaskSettings> AchieveDictionary { get { return _achieveDictionary; } }

        public static Dictionary<string, TaskSettings> JobDictionary { get { return _jobDictionary; } }

        /// <summary>
        /// Scans every job in dictionary order and returns the first whose Data and Quality both
        /// match, or null if none does.
        /// </summary>
        public static TaskSettings GetJobSettingsForCardId(string cardId, int quality) {
            foreach (var question in JobDictionary.Values) {
                if (question.Data == cardId && question.Quality == quality) {
                    return question;
                }
            }
            return null;
        }

        public static Dictionary<int, PvPRewardSettings> PvPRewardDictionary { get { return _pvpRewardDictionary; } }

        public static Dictionary<int, PvPRewardSettings> PvPRewardWeekendDictionary { get { return _pvpRewardWeekendDictionary; } }

        public static Dictionary<League, PvPRewardSettings> LeaguePvpRewardDictionary { get { return _leaguePvpRewardDictionary; } }

        /// <summary>
        /// The rank must match a key exactly; there is no nearest-rank search. Keys 1 and 3 are
        /// registered, so rank 2 returns null in both tables.
        /// </summary>
        public static PvPRewardSettings GetPvPRewardSetting(int rank, bool isWeekendReward) {
            PvPRewardSettings rewardSetting;
            var dictionary = isWeekendReward ? _pvpRewardWeekendDictionary : _pvpRewardDictionary;
            if (dictionary.TryGetValue(rank, out rewardSetting)) {
                return rewardSetting;
            }

            return null;
        }

        /// <summary>
        /// Returns null when no reward was registered for the league through AddLeaguePvPReward.
        /// </summary>
        public static PvPRewardSettings GetLeaguePvPRewardSetting(League rank)
        {
            PvPRewardSettings rewardSetting;
            if (_leaguePvpRewardDictionary.TryGetValue(rank, out rewardSetting))
            {
                return rewardSetting;
            }

            return null;
        }

        private static void AddQuest(TaskSettings qs) {
            if (qs.QuestCondition == QuestCondition.Empty) {
                throw new Exception("Empty quest: " + qs.Name);
            }

            // Dictionary.Add throws on a name that is already present, so a duplicate quest name
            // stops loading.
            _questDictionary.Add(qs.Name, qs);
        }

        private static void AddAchieve(TaskSettings qs) {
            if (qs.QuestCondition == QuestCondition.Empty) {
                throw new Exception("Empty Achieve: " + qs.Name);
            }

            // The condition is appended before the index is set and the entry is stored.
            AchieveConditions.Add(qs.QuestCondition);

            // The index is the count before insertion, so the first achievement gets 0 and the
            // second gets 1.
            qs.Index = _achieveDictionary.Count;
            _achieveDictionary.Add(qs.Name, qs);
        }

        private static void AddWeekPvPReward(int rating, int rewardCount, string title) {
            // Weekday rewards carry no card ids, no loot ids, isShard false and rarity 0.
            AddPvPReward(rating, false, rewardCount, null, null, false, title, 0);
        }

        private static void AddWeekEndPvPReward(int rating, int rewardCount, string cardTypeId,
            string secondCardTypeId, bool isShard, string title, int rarity, string lootId = null, string evenLootId = null) {
            AddPvPReward(rating, true,
                    rewardCount, cardTypeId, secondCardTypeId, isShard, title, rarity, lootId, evenLootId);
        }

        private static void AddPvPReward(int rank, bool isWeekendReward,
            int rewardCount, string cardTypeId,
            string secondCardTypeId, bool isShard, string title, int rarity, string lootId = null, string evenLootId = null) {

            // The duplicate check only looks at the target table, so one rank may have both a
            // weekday and a weekend reward.
            if((_pvpRewardDictionary.ContainsKey(rank) && !isWeekendReward) ||
                (_pvpRewardWeekendDictionary.ContainsKey(rank) && isWeekendReward)) {

                // A duplicate is logged and ignored, and the first registration for that rank is
                // kept.
                Log.Error(LogChannels.GName, "Validate pvp reard error: reward with rating {0} and isWeekene = {1} already exist.", rank, isWeekendReward);
                return;
            }

            var rs = new PvPRewardSettings(isWeekendReward,
                rewardCount, cardTypeId, secondCardTypeId, isShard,
                title, rarity, lootId, evenLootId);

            // The isWeekendReward flag chooses both the target table and the value stored in the
            // settings object.
            if(isWeekendReward) {

                _pvpRewardWeekendDictionary[rank] = rs;
            }
            else {

                _pvpRewardDictionary[rank] = rs;
            }
        }

        private static void AddLeaguePvPReward(League league, int rewardCount, string title) {
            // A league that is already registered is logged and skipped rather than overwritten.
            if (_leaguePvpRewardDictionary.ContainsKey(league)) {
                Log.Error(LogChannels.GName, "Validate league pvp reard error: reward with league {0} already exist.", league);
                return;
            }

            // League rewards are built like weekday rewards: not weekend, no card or loot ids, and
            // rarity 0.
            var rs = new PvPRewardSettings(false, rewardCount, null, null, false, title, 0, null, null);

            _leaguePvpRewardDictionary[league] = rs;
        }

        private static void AddJob(string entityName, int minPlayerLevel, int maxPlayerLevel, JobCondition jobCondition, params int[] maxProgress) {
            // An unknown entity logs an error and returns without creating any job entries.
            if (!_entitySettings.ContainsKey(entityName)) {
                Log.Error(LogChannels.GName, "Validate job error: invalid entity name: {0}", entityName);
                return;
            }

            // Each maxProgress value becomes its own task. For example, "x" with {5, 10} yields
            // "x_0" with 5 and "x_1" with 10. An empty array adds nothing.
            for (var i = 0; i < maxProgress.Length; i++) {
                var name = entityName + "_" + i;
                var taskSettings = new TaskSettings(name, minPlayerLevel, maxPlayerLevel, jobCondition,
                        entityName, maxProgress[i], i);
                // Add throws if a name such as "x_0" already exists.
                _jobDictionary.Add(name, taskSettings);
            }
        }

        private static void InitializePvpRewards() {
            // Creating new dictionaries discards any earlier entries, so a second call rebuilds
            // the tables from scratch.
            _pvpRewardDictionary = new Dictionary<int, PvPRewardSettings>();
            _pvpRewardWeekendDictionary = new Dictionary<int, PvPRewardSettings>();
            _leaguePvpRewardDictionary = new Dictionary<League, PvPRewardSettings>();

            // The weekday table is filled in increasing rank order. Each rank maps to a reward
            // count and a title key.
            AddWeekPvPReward(1, 30, "pvpmission_daily_name_11");

            AddWeekPvPReward(3, 26, "pvpmission_daily_name_10");

            AddWeekPvPReward(DEFAULT_TOWER_BASE_MAX_USE_COUNT, 23, "pvpmission_daily_name_9");

            AddWeekPvPReward(30, 20, "pvpmission_daily_name_8");

            AddWeekPvPReward(80, 17, "pvpmission_daily_name_7");

            AddWeekPvPReward(250, 14, "pvpmission_daily_name_6");

            AddWeekPvPReward(700, 12, "pvpmission_daily_name_5");

            AddWeekPvPReward(2000, DEFAULT_TOWER_BASE_MAX_USE_COUNT, "pvpmission_daily_name_4");

            AddWeekPvPReward(6500, 8, "pvpmission_daily_name_3");

            AddWeekPvPReward(20000, 6, "pvpmission_daily_name_2");

            AddWeekPvPReward(60000, 4, "pvpmission_daily_name_1");

            AddWeekPvPReward(200000, 3, "pvpmission_daily_name_0");

            // Only the three lowest weekend ranks pass loot ids; the rest use the null defaults.
            AddWeekEndPvPReward(1, 4, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_11", 6, "PvPRewardsLootTowers", "PvPRewardsLootMagic");

            AddWeekEndPvPReward(3, 2, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_10", 6, "PvPRewardsLootTowers", "PvPRewardsLootMagic");

            AddWeekEndPvPReward(DEFAULT_TOWER_BASE_MAX_USE_COUNT, 1, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_9", 6, "PvPRewardsLootTowers", "PvPRewardsLootMagic");

            AddWeekEndPvPReward(30, 200, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_8", 4);

            AddWeekEndPvPReward(80, 100, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_7", 4);

            AddWeekEndPvPReward(250, 50, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_6", 4);

            AddWeekEndPvPReward(700, 25, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_5", 4);

            AddWeekEndPvPReward(2000, 50, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_4", 3);

            AddWeekEndPvPReward(6500, 25, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_3", 3);

            AddWeekEndPvPReward(20000, 13, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_2", 3);

            AddWeekEndPvPReward(60000, 20, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_1", 2);

            AddWeekEndPvPReward(200000, DEFAULT_TOWER_BASE_MAX_USE_COUNT, "use_enchant_tower", "use_enchant_magic", true,
                "pvpmission_weekly_name_0", 2);
        }
    }
}
