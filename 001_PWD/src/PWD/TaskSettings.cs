/*
 * Describes one quest, job or achievement definition and turns it into a localized description
 * string. Each constructor fills the subset of properties its kind uses and fixes Type; the rest
 * stay at their defaults. GetLocalizedDescription then uses QuestCondition or JobCondition to pick
 * a localization key, with MaxProgress and Data supplying the format arguments. The chaining
 * methods at the end reassign QuestCondition, and sometimes Data, on an existing instance and
 * return it. IntData parses Data into a cached integer.
 */
using UnityEngine;
using System;

namespace PWD
{
    public class TaskSettings
    {
        public string Name { get; private set; }
        public string AchieveLocalizationKey { get; private set; }
        public QuestCondition QuestCondition { get; private set; }
        public JobCondition JobCondition { get; private set; }

        /// <summary>
        /// Progress targets, level bounds, quality and reward are SecureInt and are assigned from
        /// plain ints in the constructors.
        /// </summary>
        public SecureInt MaxProgress { get; private set; }
        public SecureInt MinPlayerLevel { get; private set; }
        public SecureInt MaxPlayerLevel { get; private set; }
        public int Chance { get; private set; }
        public TaskType Type { get; private set; }
        public SecureInt Quality { get; private set; }
        public string Group { get; private set; }
        public SecureInt Reward { get; private set; }
        public int Index;
        /// <summary>
        /// Payload whose meaning depends on the condition: a creep or event name from the chaining
        /// methods, the digit compared for card rarity, the value shown for rarity and difficulty
        /// texts, or the entity name for jobs.
        /// </summary>
        public string Data { get; private set; }
        /// <summary>
        /// Cache for IntData; null means Data has not been parsed yet.
        /// </summary>
        private int? _intData;
        public int IntData
        {
            get
            {
                // Parses on first read only. Later reads return the stored value without looking
                // at Data again.
                if (_intData == null)
                {
                    int n;
                    // TryParse fails on null or non-numeric Data, and that case stores 0. For
                    // example, Data "12" gives 12 and Data "abc" gives 0.
                    if (!int.TryParse(Data, out n))
                        n = 0;
                    _intData = n;
                }
                return _intData.Value;
            }
        }

        /// <summary>
        /// Исупользуется для заданий с полем "Condition" == JOB 
        /// </summary>
        public TaskSettings(string jobName, int minPlayerLevel, int maxPlayerLevel, JobCondition condition, string entityName,
                            int maxProgress, int quality)
        {
            // Job entries keep the entity name in Data, which GetLocalizedDescription turns into
            // Data + "_title". QuestCondition, Chance, Group and Reward are not set by this
            // constructor.
            Name = jobName;
            Data = entityName;
            JobCondition = condition;
            // Type Job sends GetLocalizedDescription to the JobCondition switch instead of the
            // QuestCondition one.
            Type = TaskType.Job;
            MaxProgress = maxProgress;
            Quality = quality;                                 
            MinPlayerLevel = minPlayerLevel;
            MaxPlayerLevel = maxPlayerLevel;
        }

        /// <summary>
        /// Исупользуется для заданий с полем "Condition" == WIN_LEVEL 
        /// </summary>
        public TaskSettings(string questName, int minPlayerLevel, int maxQuestProgress, int chance)
        {
            // This overload assigns no QuestCondition, so the enum keeps its default until a
            // chaining method such as WinLevel sets one. MaxPlayerLevel and Data are also left
            // unset.
            Name = questName;
            MinPlayerLevel = minPlayerLevel;
            MaxProgress = maxQuestProgress;
            Chance = chance;
            Type = TaskType.Quest;
        }

        /// <summary>
        /// Исупользуется для заданий с полем "Condition" == KILL_CREEPS 
        /// </summary>
        public TaskSettings(string questName, int minPlayerLevel, int maxQuestProgress, int chance, QuestCondition condition)
        {
            // Same as the four-argument quest constructor plus an explicit condition;
            // MaxPlayerLevel is still not assigned.
            Name = questName;
            MinPlayerLevel = minPlayerLevel;
            MaxProgress = maxQuestProgress;
            Chance = chance;
            QuestCondition = condition;
            Type = TaskType.Quest;
        }

        /// <summary>
        /// Исупользуется для заданий с полем "Condition" == KILL_CREEPS 
        /// </summary>
        public TaskSettings(string questName, int minPlayerLevel, int maxPlayerLevel, int maxQuestProgress, int chance, QuestCondition condition)
        {
            // The only quest overload that also sets MaxPlayerLevel.
            Name = questName;
            MinPlayerLevel = minPlayerLevel;
            MaxPlayerLevel = maxPlayerLevel;
            MaxProgress = maxQuestProgress;
            Chance = chance;
            QuestCondition = condition;
            Type = TaskType.Quest;
        }

        /// <summary>
        /// Исупользуется для заданий с полем "Condition" == ACHIEVEMENT 
        /// </summary>
        public TaskSettings(string achievementName, string achieveLocalizationKey, int maxAchieveProgress, QuestCondition condition,
                            string group, int quality, int reward, string data = "")
        {
            // Achievements share the quest condition switch in GetLocalizedDescription.
            // MinPlayerLevel is fixed at 0, and Chance and MaxPlayerLevel are not set.
            Name = achievementName;
            AchieveLocalizationKey = achieveLocalizationKey;
            MinPlayerLevel = 0;
            MaxProgress = maxAchieveProgress;
            QuestCondition = condition;
            Type = TaskType.Achievment;
            Quality = quality;
            Group = group;
            Reward = reward;
            // IntData reads 0 here unless a numeric data value is passed.
            Data = data;
        }

        /// <summary>
        /// Picks a localization key from Type and the active condition, appends the suffix, and
        /// formats it through TextManager. Kinds or job conditions that match no case return
        /// string.Empty.
        /// </summary>
        public string GetLocalizedDescription(string sufix = null)
        {
            // A null suffix becomes empty so the plain key is used. A suffix S turns
            // "quest_condition_win_pvp" into "quest_condition_win_pvp" + S, and the same holds for
            // every key below.
            if (sufix == null)
                sufix = string.Empty;

            // Quests and achievements share one switch; only the fallback text in the default case
            // differs between them.
            if (Type == TaskType.Quest ||
                Type == TaskType.Achievment)
            {
                switch (QuestCondition)
                {
                    // Conditions tied to a named entity pass Data with "_title" appended as a
                    // second format argument after MaxProgress.
                    case QuestCondition.KillCreeps:
                        return TextManager.ParseAndFormat("quest_condition_kill_creeps" + sufix, MaxProgress, Data + "_title");
                    case QuestCondition.WinLevel:
                        return TextManager.ParseAndFormat("quest_condition_win_level" + sufix, MaxProgress);
                    case QuestCondition.WinSpecificLevel:
                        return TextManager.ParseAndFormat("quest_condition_win_specific_level" + sufix, MaxProgress, Data + "_title");
                    case QuestCondition.WinPVP:
                        return TextManager.ParseAndFormat("quest_condition_win_pvp" + sufix, MaxProgress);
                    case QuestCondition.WinEPVE:
                        return TextManager.ParseAndFormat("quest_condition_win_epve" + sufix, MaxProgress);
                    case QuestCondition.PlayPVP:
                        return TextManager.ParseAndFormat("quest_condition_play_pvp" + sufix, MaxProgress);
                    case QuestCondition.PlayRPVE:
                        return TextManager.ParseAndFormat("quest_condition_play_rpve" + sufix, MaxProgress);
                    case QuestCondition.AssignBossOnMine:
                        return TextManager.ParseAndFormat("quest_condition_assign_boss" + sufix, MaxProgress);
                    case QuestCondition.GetPrimeFromMine:
                        return TextManager.ParseAndFormat("quest_condition_collect_prime" + sufix, MaxProgress);
                    case QuestCondition.OpenChest:
                        return TextManager.ParseAndFormat("quest_condition_open_chest" + sufix, MaxProgress);
                    case QuestCondition.Fuse:
                        return TextManager.ParseAndFormat("quest_condition_fuse" + sufix, MaxProgress);
                    case QuestCondition.CompleteJobs:
                        return TextManager.ParseAndFormat("quest_condition_complete_jobs" + sufix, MaxProgress);
                    case QuestCondition.OpenCards:
                        return TextManager.ParseAndFormat("quest_condition_buy_cards" + sufix, MaxProgress);
                    case QuestCondition.GetEssenceFromMine:
                        return TextManager.ParseAndFormat("quest_condition_collect_essence" + sufix, MaxProgress);
                    case QuestCondition.WinRaidPVE:
                        return TextManager.ParseAndFormat("quest_condition_win_raid" + sufix, MaxProgress);
                    case QuestCondition.WinRPVE:
                        return TextManager.ParseAndFormat("quest_condition_win_rpve" + sufix, MaxProgress);
                    case QuestCondition.WinEasyPve:
                        return TextManager.ParseAndFormat("quest_condition_win_easy_pve" + sufix, MaxProgress);
                    case QuestCondition.WinNormalPve:
                        return TextManager.ParseAndFormat("quest_condition_win_normal_pve" + sufix, MaxProgress);
                    case QuestCondition.WinHardPve:
                        return TextManager.ParseAndFormat("quest_condition_win_hard_pve" + sufix, MaxProgress);
                    case QuestCondition.LevelUp:
                        return TextManager.ParseAndFormat("quest_condition_levelup" + sufix, MaxProgress);
                    case QuestCondition.UseMagic:
                        return TextManager.ParseAndFormat("quest_condition_usemagic" + sufix, MaxProgress);
                    case QuestCondition.BuildTower:
                        return TextManager.ParseAndFormat("quest_condition_buildtower" + sufix, MaxProgress);
                    case QuestCondition.UpgradeTower:
                        return TextManager.ParseAndFormat("quest_condition_upgradetower" + sufix, MaxProgress);
                    case QuestCondition.GainPrime:
                        return TextManager.ParseAndFormat("quest_condition_gainprime" + sufix, MaxProgress);
                    case QuestCondition.GainSilver:
                        return TextManager.ParseAndFormat("quest_condition_gainsilver" + sufix, MaxProgress);
                    case QuestCondition.GainTowerRarity:
                        // The rarity conditions pass Data in place of MaxProgress, so their text
                        // shows the stored value rather than a count.
                        return TextManager.ParseAndFormat("quest_condition_gaintowerrarity" + sufix, Data);
                    case QuestCondition.GainMagicRarity:
                        return TextManager.ParseAndFormat("quest_condition_gainmagicrarity" + sufix, Data);
                    case QuestCondition.GainRuneRarity:
                        return TextManager.ParseAndFormat("quest_condition_gainrunerarity" + sufix, Data);
                    case QuestCondition.GainCardsBaseRarity:
                        // Data picks one of five keys. "1" to "4" select their own key, and any
                        // other value, including null or "5", falls to the rarity5 key.
                        if (Data == "1")
                            return TextManager.ParseAndFormat("quest_condition_gaincardsbaserarity1" + sufix, MaxProgress);
                        else if (Data == "2")
                            return TextManager.ParseAndFormat("quest_condition_gaincardsbaserarity2" + sufix, MaxProgress);
                        else if (Data == "3")
                            return TextManager.ParseAndFormat("quest_condition_gaincardsbaserarity3" + sufix, MaxProgress);
                        else if (Data == "4")
                            return TextManager.ParseAndFormat("quest_condition_gaincardsbaserarity4" + sufix, MaxProgress);
                        else
                            return TextManager.ParseAndFormat("quest_condition_gaincardsbaserarity5" + sufix, MaxProgress);
                    case QuestCondition.CompleteQuests:
                        return TextManager.ParseAndFormat("quest_condition_completequests" + sufix, MaxProgress);
                    case QuestCondition.TowerDamage:
                        return TextManager.ParseAndFormat("quest_condition_towerdamage" + sufix, MaxProgress);
                    case QuestCondition.MagicDamage:
                        return TextManager.ParseAndFormat("quest_condition_magicdamage" + sufix, MaxProgress);
                    case QuestCondition.KillBoss:
                        return TextManager.ParseAndFormat("quest_condition_killboss" + sufix, MaxProgress);
                    case QuestCondition.KillTotem:
                        return TextManager.ParseAndFormat("quest_condition_killtotem" + sufix, MaxProgress);
                    case QuestCondition.KillDamager:
                        return TextManager.ParseAndFormat("quest_condition_killdamager" + sufix, MaxProgress);
                    case QuestCondition.KillArmored:
                        return TextManager.ParseAndFormat("quest_condition_killarmored" + sufix, MaxProgress);
                    case QuestCondition.KillFly:
                        return TextManager.ParseAndFormat("quest_condition_killfly" + sufix, MaxProgress);
                    case QuestCondition.KillSpawner:
                        return TextManager.ParseAndFormat("quest_condition_killspawner" + sufix, MaxProgress);
                    case QuestCondition.KillSwarm:
                        return TextManager.ParseAndFormat("quest_condition_killswarm" + sufix, MaxProgress);
                    case QuestCondition.KillUnderground:
                        return TextManager.ParseAndFormat("quest_condition_killunderground" + sufix, MaxProgress);
                    case QuestCondition.WinDifficulty:
                        // Difficulty and hard-mode-level texts format Data alone, while the two
                        // hard-mode count cases pass both MaxProgress and Data.
                        return TextManager.ParseAndFormat("quest_condition_windifficulty" + sufix, Data);
                    case QuestCondition.WinHighDifficulty:
                        return TextManager.ParseAndFormat("quest_condition_winhighdifficulty" + sufix, Data);
                    case QuestCondition.WinWithoutMagic:
                        return TextManager.ParseAndFormat("quest_condition_winwithoutmagic" + sufix, MaxProgress);
                    case QuestCondition.WinHardModes:
                        return TextManager.ParseAndFormat("quest_condition_winhardmodes" + sufix, MaxProgress, Data);
                    case QuestCondition.WinDifferentHardModes:
                        return TextManager.ParseAndFormat("quest_condition_windifferenthardmodes" + sufix, MaxProgress, Data);
                    case QuestCondition.WinHardModeLevel:
                        return TextManager.ParseAndFormat("quest_condition_winhardmodelevel" + sufix, Data);
                    case QuestCondition.WinWithFullHp:
                        return TextManager.ParseAndFormat("quest_condition_winwithfullhp" + sufix, MaxProgress);
                    case QuestCondition.WinWithOneHp:
                        return TextManager.ParseAndFormat("quest_condition_winwithonehp" + sufix, MaxProgress);
                    case QuestCondition.OpenZone:
                        return TextManager.ParseAndFormat("quest_condition_openzone" + sufix, MaxProgress);
                    case QuestCondition.OpenAllMap:
                        return TextManager.ParseAndFormat("quest_condition_openallmap" + sufix, MaxProgress);
                    case QuestCondition.ControlMines:
                        return TextManager.ParseAndFormat("quest_condition_controlmines" + sufix, MaxProgress);
                    case QuestCondition.WinWithoutTowers:
                        return TextManager.ParseAndFormat("quest_condition_winwithouttowers" + sufix, MaxProgress);
                    case QuestCondition.FacebookLogin:
                        // The only key formatted with no arguments.
                        return TextManager.ParseAndFormat("quest_condition_fblogin" + sufix);
                    case QuestCondition.InviteFriends:
                        return TextManager.ParseAndFormat("quest_condition_invite" + sufix, MaxProgress);
                    default:
                        // Returned as a literal, not looked up in TextManager, for any condition
                        // without a case above.
                        return Type == TaskType.Achievment ? "Wrong achievment" : "Wrong quest";
                }
            }
            else if (Type == TaskType.Job)
            {
                // Job texts refer to the entity through Data + "_title", which becomes just
                // "_title" when Data is null.
                var entityName = Data + "_title";
                // Only this exact language value takes the first branch. That branch puts the
                // entity argument before MaxProgress for every job condition except
                // KillCreepsByMagic, whereas the other branch passes MaxProgress first throughout.
                if (TextManager.Language == "ChineeseSimplified")
                {
                    switch (JobCondition)
                    {
                        case JobCondition.KillCreepsByTower:
                            // Each case prefers a grammatical-form key, here entityName +
                            // "_instrumental", when TextManager.IsText reports that it exists, and
                            // otherwise falls back to the plain title key.
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_by_tower",
                                                              TextManager.IsText(entityName + "_instrumental") ? entityName + "_instrumental" : entityName,
                                                              MaxProgress);
                        case JobCondition.KillCreepsByMagic:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_by_magic", MaxProgress,
                                                              TextManager.IsText(entityName + "_instrumental") ? entityName + "_instrumental" : entityName);
                        case JobCondition.KillCreepsUnderTowerDebuff:
                            // Effect and buff conditions use the "_genitive" form instead, with
                            // the same fallback to the plain title key.
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_under_tower_effect",
                                                              TextManager.IsText(entityName + "_genitive") ? entityName + "_genitive" : entityName,
                                                              MaxProgress);
                        case JobCondition.KillCreepsUnderMagicDebuff:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_under_magic_effect",
                                                              TextManager.IsText(entityName + "_genitive") ? entityName + "_genitive" : entityName,
                                                              MaxProgress);
                        case JobCondition.KillCreepsUnderTowerBuff:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_under_tower_buff",
                                                              TextManager.IsText(entityName + "_genitive") ? entityName + "_genitive" : entityName,
                                                              MaxProgress);
                        case JobCondition.KillCreepsUnderMagicBuff:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_under_magic_buff",
                                                              TextManager.IsText(entityName + "_genitive") ? entityName + "_genitive" : entityName,
                                                              MaxProgress);
                    }
                }
                else
                {
                    // Same keys and fallbacks as the branch above, but with MaxProgress always
                    // first. A JobCondition without a case leaves the switch and returns
                    // string.Empty.
                    switch (JobCondition)
                    {
                        case JobCondition.KillCreepsByTower:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_by_tower", MaxProgress,
                                                              TextManager.IsText(entityName + "_instrumental") ? entityName + "_instrumental" : entityName);
                        case JobCondition.KillCreepsByMagic:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_by_magic", MaxProgress,
                                                              TextManager.IsText(entityName + "_instrumental") ? entityName + "_instrumental" : entityName);
                        case JobCondition.KillCreepsUnderTowerDebuff:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_under_tower_effect", MaxProgress,
                                                              TextManager.IsText(entityName + "_genitive") ? entityName + "_genitive" : entityName);
                        case JobCondition.KillCreepsUnderMagicDebuff:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_under_magic_effect", MaxProgress,
                                                              TextManager.IsText(entityName + "_genitive") ? entityName + "_genitive" : entityName);
                        case JobCondition.KillCreepsUnderTowerBuff:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_under_tower_buff", MaxProgress,
                                                              TextManager.IsText(entityName + "_genitive") ? entityName + "_genitive" : entityName);
                        case JobCondition.KillCreepsUnderMagicBuff:
                            return TextManager.ParseAndFormat("job_condition_kill_creeps_under_magic_buff", MaxProgress,
                                                              TextManager.IsText(entityName + "_genitive") ? entityName + "_genitive" : entityName);
                    }
                }
            }
            // Reached for a job condition with no case and for any Type other than Quest,
            // Achievment or Job.
            return string.Empty;
        }

        /// <summary>
        /// Fluent setters. Each overwrites QuestCondition on this instance and returns the same
        /// object without changing Type, so a quest can be given its condition in one expression,
        /// e.g. new TaskSettings(name, 1, 10, 50).KillCreepQuest(creep).
        /// </summary>
        public TaskSettings KillCreepQuest(string creepName)
        {
            QuestCondition = QuestCondition.KillCreeps;
            // Replaces Data, which feeds the kill-creeps description. WinLevel and WinPVP keep
            // whatever Data already held.
            Data = creepName;
            return this;
        }

        public TaskSettings WinLevel()
        {
            QuestCondition = QuestCondition.WinLevel;
            return this;
        }

        public TaskSettings WinPVP()
        {
            QuestCondition = QuestCondition.WinPVP;
            return this;
        }

        public TaskSettings WinSpecificLevel(string eventName)
        {
            QuestCondition = QuestCondition.WinSpecificLevel;
            // The event name becomes Data and appears in the description as eventName + "_title".
            Data = eventName;
            return this;
        }
    }
}
