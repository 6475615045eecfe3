/*
 * Tracks the player's quests, jobs, achievements and PvP reward tracks stored in a
 * PlayerProfileTaskData, and turns gameplay events into progress and rewards. SetData must run
 * first: it binds the stored progress records to the current settings, drops records whose
 * settings no longer exist, and may start an asynchronous rank request. Update is then polled with
 * the current time. It expires stale quests, hands out new weighted-random quests, regenerates
 * jobs at the daily refresh and restarts the PvP reward recalculation. Event methods such as
 * WinLevel, SessionOver or Fuse feed the private Increase*Progress helpers, and the Complete and
 * Claim methods pay rewards through the profile and save it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PWD.Utils;

namespace PWD
{
    /// <summary>
    /// Логика квестов и достижений
    /// </summary>

    public class TaskManager
    {
        //Logic Components
        private PlayerProfile _profile;
        /// <summary>
        /// Holds all persisted task state. It is null until SetData runs, and nearly every member
        /// reads it, so SetData must be called before Update or any event method.
        /// </summary>
        private PlayerProfileTaskData _taskData;
        private IPlayerProfileCommon _common;
        /// <summary>
        /// Source of randomness for job draws in GenerateJobs; quest creation draws with
        /// UnityEngine.Random instead.
        /// </summary>
        private IPlayerProfileRandom _random;

        //Properties
        public int MaxQuestCount { get; private set; }
        public DateTime TimeJobRefresh => _taskData.TimeJobRefresh;
        public DateTime TimeSinceLastQuest => _taskData.TimeSinceLastQuest;

        /// <summary>
        /// True while a rank request started by BeginRecalculatePvPRewards is unanswered. Update
        /// checks it so that it does not send the request again on every tick, and
        /// RecalculatePvPRewards clears it on both its abort path and its success path.
        /// </summary>
        private bool _pvpUpdatingInProcess;

        private int _logInfoCounter;

        /// <summary>
        /// Максимальное качество задания
        /// </summary>
        private SecureInt _maxJobQualityCache = -1;

        /// <summary>
        /// Lazily computed from the level bonus table. A cached value of -1 marks it as unknown, so
        /// the first read after SetData or UpdateMaxJobQuality looks up GetLastLevelBonus for the
        /// current profile level. Later reads reuse that value until the cache is reset.
        /// </summary>
        public int MaxJobQuality
        {
            get
            {
                if (_maxJobQualityCache < 0)
                {
                    _maxJobQualityCache =
                        (SecureInt) ConstantData.GetLastLevelBonus(GameBonus.SetMaxJobQuality, _profile.Level);
                }

                return (int) _maxJobQualityCache;
            }
        }

        /// <summary>
        /// The price grows by 30 for each refresh already bought today, starting at 15 and capped
        /// at 195. Counter 0 gives 15, counter 3 gives 15+90=105, and counter 6 reaches 195.
        /// Counter 7 would give 225, but Math.Min keeps it at 195.
        /// </summary>
        public int GetJobRefreshPrice()
        {
            int counter = _profile.Registry.GetNumberValue(ProfileRegistryKeys.JobRefreshDailyCount);
            int result = Math.Min(15 + (counter * 30), 195);
            return result;
        }

        /// <summary>
        /// Read-modify-write of the registry counter that GetJobRefreshPrice reads. Each call
        /// raises the next price by 30 until the 195 cap.
        /// </summary>
        public void IncreaseJobRefreshCounter()
        {
            int counter = _profile.Registry.GetNumberValue(ProfileRegistryKeys.JobRefreshDailyCount);
            _profile.Registry.SetNumberValue(ProfileRegistryKeys.JobRefreshDailyCount, counter + 1);
        }

        /// <summary>
        /// Sets the counter back to zero, so the next refresh costs the base price of 15.
        /// </summary>
        public void ResetJobRefreshCounter()
        {
            _profile.Registry.SetNumberValue(ProfileRegistryKeys.JobRefreshDailyCount, 0);
        }

        #region PVP логика

        /// <summary>
        /// Evaluated on the local-time view of the shared clock, so the day boundary follows the
        /// device's time zone rather than UTC. RecalculatePvPRewards uses it to switch between the
        /// weekday and weekend reward tracks.
        /// </summary>
        public bool IsSunday
        {
            get { return _common.CurrentTime.ToLocalTime().DayOfWeek == DayOfWeek.Sunday; }
        }

        /// <summary>
        /// Integer week number within the year, from DayOfYear divided by 7, with odd week numbers
        /// counting as true. Day 10 gives 10/7 = 1, which is odd, so true; day 20 gives 2, which is
        /// even, so false. ClaimPvPReward uses this parity to choose between two weekend reward
        /// variants.
        /// </summary>
        public bool IsEvenWeek
        {
            get { return _common.CurrentTime.ToLocalTime().DayOfYear/7%2 == 1; }
        }

        #endregion

        /// <summary>
        /// Set by ForceCreateQuest and consumed by the next Update, which then asks for exactly one
        /// quest regardless of the interval timer.
        /// </summary>
        private bool _forceCreateQuest;

        /// <summary>
        /// Only stores the collaborators; MaxQuestCount and the task data stay unset until SetData.
        /// </summary>
        public TaskManager(PlayerProfile profile, IPlayerProfileRandom random, IPlayerProfileCommon common)
        {
            _profile = profile;
            _random = random;
            _common = common;
        }

        /// <summary>
        /// Binds freshly loaded task data to the current settings. The quest cap and the
        /// job-quality cache are recomputed from the level before the data is bound. The PvP lists
        /// are checked next, and then quests, jobs and achievements are reconciled with
        /// SettingsStorage.
        /// </summary>
        public void SetData(PlayerProfileTaskData taskData)
        {
            // MaxQuestCount becomes the total of the IncreaseMaxQuestCount level bonuses up to the
            // current level, replacing any value raised earlier through IncreaseMaxQuestCount.
            MaxQuestCount = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseMaxQuestCount, _profile.Level);
            _maxJobQualityCache = -1;
            _taskData = taskData;
            // May call BeginRecalculatePvPRewards, which only sends a rank request. The reward
            // list is rebuilt later in the callback, after SetData has returned.
            VerifyPvPRewards();
            VerifyLeaguePvPRewards();
            TaskSettings settings;
            if (_taskData.QuestProgressDict.Count > 0)
            {
                // Iterates a snapshot of the keys, because unknown quests are removed from the
                // dictionary inside the loop and removal during enumeration would throw.
                foreach (var questName in _taskData.QuestProgressDict.Keys.ToArray())
                {
                    if (SettingsStorage.QuestDictionary.TryGetValue(questName, out settings))
                    {
                        var questProgress = _taskData.QuestProgressDict[questName];
                        questProgress.Settings = settings;
                        // Completed quests have their progress pinned to the current MaxProgress.
                        // Quests whose stored progress already reaches it are marked completed, so
                        // a changed MaxProgress cannot leave a quest over-filled or finished but
                        // open.
                        if (questProgress.Completed)
                        {
                            questProgress.Progress = settings.MaxProgress;
                        }
                        else if (questProgress.Progress >= settings.MaxProgress)
                        {
                            questProgress.Progress = settings.MaxProgress;
                            questProgress.Completed = true;
                        }
                    }
                    else
                    {
                        // Quests whose settings no longer exist are dropped without notice.
                        _taskData.QuestProgressDict.Remove(questName);
                    }
                }
            }

            if (_taskData.JobProgressDict.Count > 0)
            {
                bool broken = false;
                // Iterates the live key collection. This works because the loop only changes
                // fields of the values, and the dictionary itself is cleared after the loop, not
                // during it.
                foreach (string jobName in _taskData.JobProgressDict.Keys)
                {
                    if (SettingsStorage.JobDictionary.TryGetValue(jobName, out settings))
                    {
                        var job = _taskData.JobProgressDict[jobName];
                        job.Settings = settings;
                        // Claimed jobs, and jobs above the current MaxProgress, are set to exactly
                        // MaxProgress.
                        if (job.Claimed || job.Progress > settings.MaxProgress)
                        {
                            job.Progress = settings.MaxProgress;
                        }
                    }
                    else
                    {
                        // A single unknown job name stops the pass and, below, discards every job
                        // rather than only the unknown one.
                        broken = true;
                        break;
                    }
                }

                if (broken)
                {
                    _taskData.JobProgressDict.Clear();
                    // The default DateTime is DateTime.MinValue, so the next Update finds
                    // currentTime at or past it and calls RefreshJobs to build a fresh set.
                    _taskData.TimeJobRefresh = new DateTime();
                }
            }

            if (_taskData.AchieveProgressDict == null)
            {
                _taskData.AchieveProgressDict = new Dictionary<string, AchieveProgress>();
            }

            // Adds an empty progress record for each configured achievement that has none, so
            // IncreaseAchieveProgress, which indexes the progress dictionary by name, always finds
            // an entry.
            foreach (var achieve in SettingsStorage.AchieveDictionary)
            {
                if (!_taskData.AchieveProgressDict.ContainsKey(achieve.Key))
                {
                    _taskData.AchieveProgressDict.Add(achieve.Key, new AchieveProgress());
                }
            }

            // Snapshot of keys again, since unknown achievements are removed inside the loop.
            // After this pass every progress key exists in SettingsStorage.AchieveDictionary,
            // which the event methods index by progress key.
            foreach (var achieveKey in _taskData.AchieveProgressDict.Keys.ToArray())
            {
                if (!SettingsStorage.AchieveDictionary.TryGetValue(achieveKey, out settings))
                {
                    _taskData.AchieveProgressDict.Remove(achieveKey);
                }
                else
                {
                    var achieveProgress = _taskData.AchieveProgressDict[achieveKey];
                    achieveProgress.Settings = settings;
                    // Handles a completed achievement whose MaxProgress has since grown. If its
                    // reward was never claimed (ClaimedTime still default), it is reopened. If it
                    // was claimed, it stays completed and its progress is lifted to the new
                    // maximum.
                    if (achieveProgress.Completed && achieveProgress.Progress < settings.MaxProgress)
                    {
                        if (achieveProgress.ClaimedTime == default(DateTime))
                        {
                            achieveProgress.Completed = false;
                        }
                        else
                        {
                            achieveProgress.Progress = settings.MaxProgress;
                        }
                    }
                    else if (!achieveProgress.Completed && achieveProgress.Progress >= settings.MaxProgress)
                    {
                        achieveProgress.Progress = settings.MaxProgress;
                        achieveProgress.Completed = true;
                    }

                    // Achievements with no share picture are marked as already shared, so
                    // CanShareAchiev and ShareAchiev both refuse them.
                    if (!achieveProgress.Shared)
                    {
                        if (string.IsNullOrEmpty(SettingsStorage.GetFbPictureName(achieveKey)))
                        {
                            achieveProgress.Shared = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the stored PvP reward list needs a rebuild from the server rank. It does
        /// when the list is missing, when any entry carries a positive PvPRating, or when a
        /// configured weekday or weekend rank has no entry. Only when none of these hold are
        /// settings re-attached locally.
        /// </summary>
        private void VerifyPvPRewards()
        {
            //starting player.
            if (_taskData.PvPRewardProgresses == null)
            {
                _taskData.PvPRewardProgresses = new List<PvPRewardProgress>();
                BeginRecalculatePvPRewards();
                return;
            }

            if (_taskData.PvPRewardProgresses.Any(progress => progress.PvPRating > 0))
            {
                BeginRecalculatePvPRewards();
                return;
            }

            foreach (var pvpSetting in SettingsStorage.PvPRewardDictionary)
            {
                // Only the rank is compared here, not IsWeekendReward, so an entry of either track
                // satisfies the check for both dictionaries.
                if (_taskData.PvPRewardProgresses.All(progress => progress.PvPRank != pvpSetting.Key))
                {
                    BeginRecalculatePvPRewards();
                    return;
                }
            }
            foreach (var pvpSetting in SettingsStorage.PvPRewardWeekendDictionary)
            {
                if (_taskData.PvPRewardProgresses.All(progress => progress.PvPRank != pvpSetting.Key))
                {
                    BeginRecalculatePvPRewards();
                    return;
                }
            }
            foreach (var progress in _taskData.PvPRewardProgresses)
            {
                progress.Settings = SettingsStorage.GetPvPRewardSetting(progress.PvPRank, progress.IsWeekendReward);
                // LastPvpRank is filled only while it is still 0. The first completed entry in
                // list order therefore supplies it, and later ones are ignored.
                if (_taskData.LastPvpRank == 0 && progress.Completed)
                {
                    _taskData.LastPvpRank = progress.PvPRank;
                }
            }
        }

        /// <summary>
        /// Makes the league reward dictionary mirror the configured leagues exactly. Missing
        /// leagues get a fresh entry with only League set, leagues no longer configured are
        /// removed, and every remaining entry gets its settings re-attached.
        /// </summary>
        private void VerifyLeaguePvPRewards()
        {
            if (_taskData.LeaguePvPRewardProgresses == null)
            {
                _taskData.LeaguePvPRewardProgresses = new Dictionary<League, LeaguePvPRewardProgress>();
            }

            foreach (var pvpSetting in SettingsStorage.LeaguePvpRewardDictionary)
            {
                if (!_taskData.LeaguePvPRewardProgresses.ContainsKey(pvpSetting.Key))
                {
                    _taskData.LeaguePvPRewardProgresses.Add(pvpSetting.Key,
                        new LeaguePvPRewardProgress() {League = pvpSetting.Key});
                }
            }

            PvPRewardSettings settings;
            // Snapshot of keys, because removal happens inside the loop.
            foreach (var key in _taskData.LeaguePvPRewardProgresses.Keys.ToArray())
            {
                if (!SettingsStorage.LeaguePvpRewardDictionary.TryGetValue(key, out settings))
                {
                    _taskData.LeaguePvPRewardProgresses.Remove(key);
                }
                else
                {
                    var leaguePvPRewardProgress = _taskData.LeaguePvPRewardProgresses[key];
                    leaguePvPRewardProgress.Settings = settings;
                }
            }
        }

        /// <summary>
        /// The progress is created with a time 3600 hours (150 days) after the current UTC time,
        /// read from DateTime.UtcNow rather than the profile clock. AddQuest uses Dictionary.Add,
        /// so giving a quest that is already active throws.
        /// </summary>
        public void GiveScenarioQuest(string questName)
        {
            AddQuest(questName, new QuestProgress(DateTime.UtcNow + new TimeSpan(3600, 0, 0)));
        }

        /// <summary>
        /// Polled with the current time, and each step depends on the one before. Stale quests are
        /// pruned only when the list is full, the freed slots can then be filled by forced and
        /// timed creation, and jobs and PvP rewards refresh once their stored deadlines pass.
        /// </summary>
        public void Update(DateTime currentTime)
        {
            if (_taskData.QuestProgressDict.Count >= MaxQuestCount)
            {
                List<string> outdated = null;
                foreach (var quest in _taskData.QuestProgressDict)
                {
                    // A quest is stale when it is not completed and its LastProgressTime lies more
                    // than ConstantData.MaxQuestTime in the past. IncreaseQuestProgress renews
                    // that time on every step, and completed quests wait for CompleteQuest
                    // instead.
                    if (!quest.Value.Completed && currentTime - quest.Value.LastProgressTime > ConstantData.MaxQuestTime)
                    {
                        if (outdated == null)
                        {
                            outdated = new List<string>();
                        }

                        outdated.Add(quest.Key);
                    }
                }

                // Keys are collected during the loop and removed only afterwards, since removing
                // while enumerating the dictionary would throw.
                if (outdated != null)
                {
                    for (int i = 0; i < outdated.Count; i++)
                    {
                        _taskData.QuestProgressDict.Remove(outdated[i]);
                    }
                }
            }

            if (_forceCreateQuest)
            {
                _forceCreateQuest = false;
                // Forced creation still goes through the cap check inside CreateAvailableQuests,
                // so a full list gains nothing. It still moves TimeSinceLastQuest to now, which
                // restarts the timed creation below.
                CreateAvailableQuests(currentTime, 1);
            }

            if (_taskData.QuestProgressDict.Count < MaxQuestCount)
            {
                TimeSpan time = currentTime - _taskData.TimeSinceLastQuest;
                if (time >= ConstantData.TimeBetweenQuests)
                {
                    // Number of whole intervals elapsed since the last creation: with an interval
                    // of one hour and 2.5 hours elapsed, count is 2. CreateAvailableQuests stops
                    // at the cap and resets TimeSinceLastQuest to currentTime, so the half
                    // interval left over is not carried forward.
                    int count = (int) Math.Floor(time.TotalSeconds/ConstantData.TimeBetweenQuests.TotalSeconds);
                    CreateAvailableQuests(currentTime, count);
                }
            }

            // TimeJobRefresh is the next 03:00 computed by RefreshJobs. The default value set by
            // SetData makes this branch fire on the first tick.
            if (currentTime >= _taskData.TimeJobRefresh)
            {
                RefreshJobs(currentTime);
            }

            // Recalculation starts once TimePvPRewardRefresh has passed, and the in-process flag
            // stops a second rank request while one is pending.
            if (currentTime >= _taskData.TimePvPRewardRefresh && !_pvpUpdatingInProcess)
            {
                BeginRecalculatePvPRewards();
            }
        }

        /// <summary>
        /// Drops every unfinished quest and keeps completed ones, so CompleteQuest can still pay
        /// them. It then asks for MaxQuestCount new quests with the cap ignored: with a cap of 3
        /// and one completed quest kept, up to 3 new ones are added, for 4 in total, as far as
        /// eligible quests exist.
        /// </summary>
        public void ResetQuests()
        {
            List<string> outdated = null;
            foreach (var quest in _taskData.QuestProgressDict)
            {
                if (!quest.Value.Completed)
                {
                    if (outdated == null)
                    {
                        outdated = new List<string>();
                    }

                    outdated.Add(quest.Key);
                }
            }

            if (outdated != null)
            {
                for (int i = 0; i < outdated.Count; i++)
                {
                    _taskData.QuestProgressDict.Remove(outdated[i]);
                }
            }

            CreateAvailableQuests(_profile.CurrentTime, MaxQuestCount, true);
            _profile.SaveLocalDeferred();
        }

        /// <summary>
        /// Sets the in-process flag and asks the client for the player's rank; the answer arrives
        /// in RecalculatePvPRewards. The flag is only consulted by Update, not here.
        /// </summary>
        public void BeginRecalculatePvPRewards()
        {
            _pvpUpdatingInProcess = true;
            Core.Client.GetRank(true, RecalculatePvPRewards);
        }

        private void RecalculatePvPRewards(int rank)
        {
            // A negative rank aborts the recalculation. The flag is cleared and
            // TimePvPRewardRefresh stays unchanged, so the next Update tick sends the request
            // again.
            if (rank < 0)
            {
                _pvpUpdatingInProcess = false;
                Debug.LogWarning("Rank: " + rank);
                return;
            }

            Debug.LogWarning("Rank: " + rank);

            //удаляем не существующие награды.
            List<PvPRewardProgress> rewardsToRemove = new List<PvPRewardProgress>();
            // Removes entries whose rank is no longer configured in the dictionary of their own
            // track, weekend or weekday.
            foreach (var progress in _taskData.PvPRewardProgresses)
            {
                if ((progress.IsWeekendReward && !SettingsStorage.PvPRewardWeekendDictionary.ContainsKey(progress.PvPRank)) ||
                    (!progress.IsWeekendReward&& !SettingsStorage.PvPRewardDictionary.ContainsKey(progress.PvPRank)))
                {
                    rewardsToRemove.Add(progress);
                }
            }
            _taskData.PvPRewardProgresses.RemoveAll(progress => rewardsToRemove.Contains(progress));


            //добавляем награды
            Action<KeyValuePair<int, PvPRewardSettings>> addReward = rewardSettingse =>
            {
                // Adds one fresh, inactive entry for each configured pair of track and rank that
                // has no entry yet. Unlike VerifyPvPRewards, this matches on both IsWeekendReward
                // and rank.
                if (!_taskData.PvPRewardProgresses.Any(progress => progress.IsWeekendReward == rewardSettingse.Value.IsWeekednReward && progress.PvPRank == rewardSettingse.Key))
                {
                    _taskData.PvPRewardProgresses.Add(new PvPRewardProgress()
                    {
                        PvPRating = 0,
                        PvPRank = rewardSettingse.Key,
                        IsWeekendReward = rewardSettingse.Value.IsWeekednReward,
                        Active = false,
                        Claimed = false,
                        Completed = false,
                        Settings = rewardSettingse.Value
                    });
                }
            };

            foreach (var rewardSettings in SettingsStorage.PvPRewardWeekendDictionary)
            {
                addReward(rewardSettings);
            }

            foreach (var rewardSettings in SettingsStorage.PvPRewardDictionary)
            {
                addReward(rewardSettings);
            }

            // The server rank is shifted by one before it is compared with the reward ranks, so a
            // rank of 0 becomes pvpRank 1.
            var pvpRank = rank + 1;
            Log.Warning(LogChannels.Client, "[PVP_REWARDS] pvp rank = {0}", pvpRank);

            PvPRewardProgress nearRank = null;
            // The track is rebuilt on Sunday, and on any other day once no active weekend reward
            // is completed and waiting to be claimed. On a weekday with such a reward still
            // active, the whole list is left as it is, so that reward stays claimable.
            if (IsSunday || !_taskData.PvPRewardProgresses.Any(progress => progress.Active && progress.IsWeekendReward && !progress.Claimed && progress.Completed))
            {
                Log.Warning(LogChannels.Client, "[PVP_REWARDS] needUpdateRewards");
                foreach (var progress in _taskData.PvPRewardProgresses)
                {
                    // Every entry is reset. Only entries of the track for today become active
                    // (weekend entries on Sunday, weekday entries otherwise), and all claim and
                    // completion state is cleared before one entry is chosen.
                    progress.Active = (progress.IsWeekendReward == IsSunday);
                    progress.Claimed = false;
                    progress.Completed = false;
                    // nearRank ends up as the active entry with the smallest PvPRank at or above
                    // pvpRank. With active tiers 10, 50 and 100 and pvpRank 37, the entry for 50
                    // is chosen. With pvpRank 150, no entry qualifies and none is completed.
                    if (progress.Active && !progress.Completed && progress.PvPRank >= pvpRank)
                    {
                        if (nearRank == null || nearRank.PvPRank > progress.PvPRank)
                        {
                            nearRank = progress;
                            Log.Warning(LogChannels.Client, "[PVP_REWARDS] completed reward set");
                        }
                    }
                }

                _taskData.LastPvpRank = pvpRank;
            }
            else if (_taskData.LastPvpRank == 0)
            {
                Log.Warning(LogChannels.Client, "[PVP_REWARDS]Last pvp rank == 0");
                _taskData.LastPvpRank = pvpRank;
            }

            // Only the chosen tier is marked completed, and ClaimPvPReward needs Completed
            // together with Active to pay it.
            if (nearRank != null)
            {
                Log.Warning(LogChannels.Client, "[PVP_REWARDS]Last pvp rank == 0");
                nearRank.Completed = true;
            }

            //next uptate time.
            
            var current = _common.CurrentTime.ToLocalTime();
            // The next refresh is at 04:00 local time today, or tomorrow if 04:00 has already
            // passed. At 13:00 local it becomes 04:00 the next day; at 02:00 it stays 04:00 the
            // same day. The result is stored in UTC.
            _taskData.TimePvPRewardRefresh = new DateTime(current.Year, current.Month, current.Day, 4, 0, 0, DateTimeKind.Local);
            if (_taskData.TimePvPRewardRefresh <= current)
            {
                _taskData.TimePvPRewardRefresh = _taskData.TimePvPRewardRefresh.AddDays(1);
            }
            _taskData.TimePvPRewardRefresh = _taskData.TimePvPRewardRefresh.ToUniversalTime();
            Log.Warning(LogChannels.Client, "[PVP_REWARDS] New reset time {0}", _taskData.TimePvPRewardRefresh);

            // Re-attaches settings to every entry, including the ones added above, by rank and
            // track through GetPvPRewardSetting.
            foreach (var progress in _taskData.PvPRewardProgresses)
            {
                progress.Settings = SettingsStorage.GetPvPRewardSetting(progress.PvPRank, progress.IsWeekendReward);
            }
            // Saves, clears the in-process flag and, when a change listener is present, tells it
            // that quests were updated.
            _profile.SaveLocalDeferred();
            _pvpUpdatingInProcess = false;
            if (_common.ChangeListener != null)
            {
                _common.ChangeListener.QuestUpdated();
            }
        }

        /// <summary>
        /// Adds jobs for the given essence types on top of the current set and then saves. A null
        /// or empty argument adds nothing.
        /// </summary>
        public void AddNewJobEssenceTypes(params EssenceTypes[] types)
        {
            GenerateJobs(types);
            _profile.SaveLocalDeferred();
        }

        /// <summary>
        /// Обновляет список заданий по данным профиля игрока
        /// </summary>
        /// <param name="currentTime"></param>
        public void RefreshJobs(DateTime currentTime)
        {
            // Finished but unclaimed jobs survive the refresh flagged Outdated, so CompleteJob can
            // still pay them and then delete them. Every other job, unfinished or already claimed,
            // is removed before new jobs are generated for the essences unlocked at the current
            // level.
            var jobsToRemove = new List<string>();
            foreach (var job in _taskData.JobProgressDict.Values)
            {
                var maxProgress = job.Settings.MaxProgress;
                if (job.Progress >= maxProgress && !job.Claimed)
                {
                    job.Outdated = true;
                }
                else
                {
                    jobsToRemove.Add(job.Settings.Name);
                }
            }

            foreach (var jobDataToRemove in jobsToRemove)
            {
                _taskData.JobProgressDict.Remove(jobDataToRemove);
            }

            // Generation skips any card whose Data already has a job, so kept Outdated jobs block
            // new jobs for the same card until they are claimed.
            GenerateJobs(ConstantData.UnlockedDropEssences(_common.Level));
            // Дата следующего обновления
            _taskData.TimeJobRefresh = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 3, 0, 0, DateTimeKind.Local);
            // The refresh time is built at 03:00 on currentTime's date, with Local kind, and moved
            // one day forward when it is not in the future. A refresh at 10:00 schedules 03:00
            // tomorrow; one at 01:00 schedules 03:00 today.
            if (_taskData.TimeJobRefresh <= currentTime)
            {
                _taskData.TimeJobRefresh = _taskData.TimeJobRefresh.AddDays(1);
            }
        }

        /// <summary>
        /// Runs when the maximum job quality rises. For each card Data it finds the job of highest
        /// quality, with the later one in dictionary order winning on equal quality. It then adds a
        /// job for every quality above that one up to MaxJobQuality, stopping at the first quality
        /// without settings.
        /// </summary>
        private void UpgradeJobQuality()
        {
            var maxQualityByName = new Dictionary<string, JobProgress>();
            JobProgress maxQualityJob;
            foreach (var jobProgress in _taskData.JobProgressDict.Values)
            {
                if (!maxQualityByName.TryGetValue(jobProgress.Settings.Data, out maxQualityJob))
                {
                    maxQualityJob = null;
                }

                if (maxQualityJob == null || maxQualityJob.Settings.Quality <= jobProgress.Settings.Quality)
                {
                    maxQualityByName[jobProgress.Settings.Data] = jobProgress;
                }
            }

            TaskSettings newSettings;
            foreach (var pair in maxQualityByName)
            {
                for (int newQuality = pair.Value.Settings.Quality + 1; newQuality <= MaxJobQuality; newQuality++)
                {
                    newSettings = SettingsStorage.GetJobSettingsForCardId(pair.Key, newQuality);
                    if (newSettings == null)
                    {
                        break;
                    }

                    // The new job copies essence type, progress and the Outdated flag from the
                    // highest existing job. AddJob requires the name to be absent, because
                    // Dictionary.Add throws otherwise.
                    AddJob(newSettings.Name, new JobProgress()
                    {
                        EssenceType = pair.Value.EssenceType,
                        Settings = newSettings,
                        Progress = pair.Value.Progress,
                        Outdated = pair.Value.Outdated
                    });
                }
            }
        }

        /// <summary>
        /// Collects the names of every creep and start entity placed on the player's active PVE map
        /// points. GenerateJobs uses the set to keep only jobs whose card targets at least one of
        /// them. Map points without a level, spawn settings or creep set contribute nothing, and
        /// blank start entity names are skipped.
        /// </summary>
        public HashSet<string> GetActivePveEntities()
        {
            List<MapPointState> pves = _common.ActivePves;
            HashSet<string> result = new HashSet<string>();
            MapLevel level;
            for (int i = 0; i < pves.Count; i++)
            {
                level = pves[i].MapLevel;
                if (level != null && level.BaseSpawnSettings != null && level.BaseSpawnSettings.CreepSet != null)
                {
                    for (int j = 0; j < level.BaseSpawnSettings.CreepSet.Length; j++)
                    {
                        result.Add(level.BaseSpawnSettings.CreepSet[j].Key);
                    }

                    if (level.BaseSpawnSettings.StartEntities != null && level.BaseSpawnSettings.StartEntities.Length > 0)
                    {
                        for (int j = 0; j < level.BaseSpawnSettings.StartEntities.Length; j++)
                        {
                            if (!string.IsNullOrEmpty(level.BaseSpawnSettings.StartEntities[j].EntityName))
                            {
                                result.Add(level.BaseSpawnSettings.StartEntities[j].EntityName);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds new quality-0 jobs, one for each requested essence type plus talent extras, each
        /// followed by its chain of higher-quality variants. Candidates are filtered first. Each
        /// essence type then draws one candidate from the first non-empty pool in a fixed fallback
        /// order, and the drawn candidate is removed, so no card gets two chains in one call.
        /// </summary>
        private void GenerateJobs(params EssenceTypes[] essenceTypes)
        {
            if (essenceTypes == null || essenceTypes.Length == 0)
            {
                return;
            }

            var level = _profile.Level;
            // Card Data values that already have a job. Cards and settings with these values are
            // excluded throughout.
            var includedData = new HashSet<string>();
            foreach (var job in _taskData.JobProgressDict.Values)
            {
                includedData.Add(job.Settings.Data);
            }

            // Sorts the collection's unfoiled card ids into the sets towers and magic. An id with
            // a copy that IsTopCardForJobs accepts for its fuse level goes into towers and leaves
            // magic; any other id joins magic unless another copy already placed it in towers.
            var cards = _profile.Collection.GetAllTowersAndMagic();
            var towers = new HashSet<string>();
            var magic = new HashSet<string>();
            foreach (var card in cards)
            {
                var data = card.CardType.GetUnfoiledId();
                if (includedData.Contains(data))
                {
                    continue;
                }

                if (ConstantData.IsTopCardForJobs(card.Upgrades.FuseLevel, level))
                {
                    towers.Add(data);
                    magic.Remove(data);
                }
                else if (!towers.Contains(data))
                {
                    magic.Add(data);
                }
            }

            var activeMaps = GetActivePveEntities();
            var allowedJobSettings = new List<TaskSettings>();
            var dict = SettingsStorage.JobDictionary;
            foreach (var jobSettings in dict.Values)
            {
                // A candidate must be quality 0, not already active, allowed at the player's
                // level, and carry a nonempty Data not yet covered by a job. It qualifies if its
                // card is in towers or magic, or if its Data is unlocked in the content and any
                // positive MaxPlayerLevel is not below the player level. The pools below apply
                // MaxPlayerLevel again.
                if (jobSettings.Quality == 0 &&
                    !_taskData.JobProgressDict.ContainsKey(jobSettings.Name)
                    && jobSettings.MinPlayerLevel <= level && !string.IsNullOrEmpty(jobSettings.Data)
                    && !includedData.Contains(jobSettings.Data))
                {
                    bool allowed = false;
                    if (towers.Contains(jobSettings.Data) || magic.Contains(jobSettings.Data))
                    {
                        allowed = true;
                    }
                    else if (_profile.Content.IsUnlocked(jobSettings.Data))
                    {
                        if (jobSettings.MaxPlayerLevel <= 0 || jobSettings.MaxPlayerLevel >= level)
                        {
                            allowed = true;
                        }
                    }

                    if (allowed)
                    {
                        // If the job's card is an entity with JobTargets, at least one target must
                        // appear among the active PVE entities, or the candidate is dropped. Cards
                        // without targets pass.
                        var entity = SettingsStorage.GetCardType(jobSettings.Data) as EntityCardType;
                        if (entity != null && entity.JobTargets != null && entity.JobTargets.Length > 0)
                        {
                            allowed = false;
                            for (int i = 0; i < entity.JobTargets.Length; i++)
                            {
                                if (activeMaps.Contains(entity.JobTargets[i]))
                                {
                                    allowed = true;
                                    break;
                                }
                            }
                        }

                        if (allowed)
                        {
                            allowedJobSettings.Add(jobSettings);
                        }
                    }
                }
            }

            if (allowedJobSettings.Count == 0)
            {
                return;
            }

            var currentJobSettings = new List<TaskSettings>();
            var types = essenceTypes.ToList();
            // The talent bonus, truncated to int, adds that many extra essence types, each drawn
            // from the list by RandomUtils.GetRandomItem. The list grows inside the loop, so later
            // draws can pick types that earlier iterations added.
            var bonus = (int)_profile.ShipManager.GetTalentBonus(ShipTalentType.OrdersQuantity);
            for (int i = 0; i < bonus; i++)
            {
                types.Add(RandomUtils.GetRandomItem(types, types0 => 0));
            }

            for (int i = 0; i < types.Count; i++)
            {
                // Pool order for each draw: towers within the level limit, towers at any level,
                // magic within the limit, magic at any level, any candidate within the limit, then
                // any candidate. The first non-empty pool is used. Within the limit means
                // MaxPlayerLevel is 0 or less, or at least the player level.
                currentJobSettings.Clear();
                // заполняем towers
                for (int j = 0; j < allowedJobSettings.Count; j++)
                {
                    if (towers.Contains(allowedJobSettings[j].Data))
                    {
                        if (allowedJobSettings[j].MaxPlayerLevel <= 0 || allowedJobSettings[j].MaxPlayerLevel >= level)
                        {
                            currentJobSettings.Add(allowedJobSettings[j]);
                        }
                    }
                }

                if (currentJobSettings.Count == 0)
                {
                    for (int j = 0; j < allowedJobSettings.Count; j++)
                    {
                        if (towers.Contains(allowedJobSettings[j].Data))
                        {
                            currentJobSettings.Add(allowedJobSettings[j]);
                        }
                    }
                }

                if (currentJobSettings.Count == 0)
                {
                    for (int j = 0; j < allowedJobSettings.Count; j++)
                    {
                        if (magic.Contains(allowedJobSettings[j].Data))
                        {
                            if (allowedJobSettings[j].MaxPlayerLevel <= 0 || allowedJobSettings[j].MaxPlayerLevel >= level)
                            {
                                currentJobSettings.Add(allowedJobSettings[j]);
                            }
                        }
                    }
                }

                if (currentJobSettings.Count == 0)
                {
                    for (int j = 0; j < allowedJobSettings.Count; j++)
                    {
                        if (magic.Contains(allowedJobSettings[j].Data))
                        {
                            currentJobSettings.Add(allowedJobSettings[j]);
                        }
                    }
                }

                if (currentJobSettings.Count == 0)
                {
                    for (int j = 0; j < allowedJobSettings.Count; j++)
                    {
                        if (allowedJobSettings[j].MaxPlayerLevel <= 0 || allowedJobSettings[j].MaxPlayerLevel >= level)
                        {
                            currentJobSettings.Add(allowedJobSettings[j]);
                        }
                    }
                }

                if (currentJobSettings.Count == 0)
                {
                    for (int j = 0; j < allowedJobSettings.Count; j++)
                    {
                        currentJobSettings.Add(allowedJobSettings[j]);
                    }
                }

                // The pools are empty only when earlier draws have used up allowedJobSettings; the
                // remaining essence types then get no job.
                if (currentJobSettings.Count == 0)
                {
                    continue;
                }

                var newJob = currentJobSettings[_random.Random.Next(0, currentJobSettings.Count)];
                allowedJobSettings.Remove(newJob);
                var jobProgress = new JobProgress
                {
                    EssenceType = types[i],
                    Settings = newJob
                };
                AddJob(newJob.Name, jobProgress);
                // Adds the same card's qualities 1, 2 and so on up to MaxJobQuality, with the same
                // essence type, stopping at the first quality without settings. With MaxJobQuality
                // 3 and settings only for qualities 0 to 2, jobs for 0, 1 and 2 are created.
                for (int qual = 1; qual <= MaxJobQuality; qual++)
                {
                    newJob = SettingsStorage.GetJobSettingsForCardId(newJob.Data, qual);
                    if (newJob == null)
                    {
                        break;
                    }

                    jobProgress = new JobProgress
                    {
                        EssenceType = types[i],
                        Settings = newJob
                    };
                    AddJob(newJob.Name, jobProgress);
                }
            }
        }

        /// <summary>
        /// The single insertion point for jobs; Dictionary.Add throws if the name is already
        /// present.
        /// </summary>
        private void AddJob(string name, JobProgress progress)
        {
            _taskData.JobProgressDict.Add(name, progress);
        }

        #region Отладка

        /// <summary>
        /// Debug hook: the next Update asks CreateAvailableQuests for one quest, which is still
        /// subject to the quest cap.
        /// </summary>
        public void ForceCreateQuest()
        {
            _forceCreateQuest = true;
        }

        /// <summary>
        /// True when the active quest count has reached MaxQuestCount, the same test that Update
        /// and CreateAvailableQuests use to stop adding quests.
        /// </summary>
        public bool IsMaxQuestsCount
        {
            get { return _taskData.QuestProgressDict.Count >= MaxQuestCount; }
        }

        /// <summary>
        /// Removes every quest, completed ones included, and does not save.
        /// </summary>
        public void ClearQuests()
        {
            _taskData.QuestProgressDict.Clear();
        }

        #endregion

        #region Getters

        /// <summary>
        /// Returns the stored dictionary itself, so changes made by callers change the task data
        /// directly; GetAchievements and GetActiveJobs behave the same way.
        /// </summary>
        public Dictionary<string, QuestProgress> GetActiveQuests()
        {
            return _taskData.QuestProgressDict;
        }

        public Dictionary<string, AchieveProgress> GetAchievements()
        {
            return _taskData.AchieveProgressDict;
        }

        /// <summary>
        /// Re-reports every completed achievement to the platform at 100 percent. Through
        /// OnAchieveProgress, it also fires QuestUpdated once for each completed achievement.
        /// </summary>
        public void SyncAchievementsWithPlatform()
        {
            foreach (var achievement in GetAchievements().Values)
            {
                if (achievement.Completed)
                {
                    OnAchieveProgress(achievement.Settings.Name, (int)achievement.Progress,
                        (int)achievement.Settings.MaxProgress, achievement.Completed);
                }
            }
        }

        /// <summary>
        /// Unknown keys read as not completed.
        /// </summary>
        public bool IsAchievementCompleted(string achievementKey)
        {
            AchieveProgress achievement;
            if (_taskData.AchieveProgressDict.TryGetValue(achievementKey, out achievement))
            {
                return achievement.Completed;
            }
            return false;
        }

        public int LastPvpRank
        {
            get { return _taskData.LastPvpRank; }
        }

        public League LastPvpLeague
        {
            get { return _taskData.LastPvpLeague; }
        }

        /// <summary>
        /// Returns only the active track, sorted by ascending PvPRank.
        /// </summary>
        public PvPRewardProgress[] GetPvPRewards()
        {
            return _taskData.PvPRewardProgresses.Where(progress => progress.Active).OrderBy(p => p.PvPRank).ToArray();
        }

        /// <summary>
        /// Returns all league entries, ordered by their League enum value.
        /// </summary>
        internal LeaguePvPRewardProgress[] GetLeaguePvPRewards()
        {
            return _taskData.LeaguePvPRewardProgresses.Values.OrderBy(p => p.League).ToArray();
        }

        /// <summary>
        /// A null, empty or unknown name yields null.
        /// </summary>
        public AchieveProgress GetAchievement(string name)
        {
            AchieveProgress achieve;
            return !string.IsNullOrEmpty(name) && _taskData.AchieveProgressDict.TryGetValue(name, out achieve) ? achieve : null;
        }

        /// <summary>
        /// Groups jobs by card Data, optionally only those of one essence type, and keeps each
        /// group sorted by ascending Quality through insertion. A new job goes before the first
        /// entry of strictly higher quality, so equal qualities keep their arrival order. Arrival
        /// order 2, 0, 1 gives [2], then [0, 2], then [0, 1, 2].
        /// </summary>
        public Dictionary<string, List<JobProgress>> GetJobsToShow(EssenceTypes? essenceType = null)
        {
            var dictionary = new Dictionary<string, List<JobProgress>>();
            foreach (var progress in _taskData.JobProgressDict.Values)
            {
                if (essenceType.HasValue && progress.EssenceType != essenceType.Value)
                {
                    continue;
                }

                List<JobProgress> jobProgresses;
                if (!dictionary.TryGetValue(progress.Settings.Data, out jobProgresses))
                {
                    jobProgresses = new List<JobProgress>();
                    dictionary[progress.Settings.Data] = jobProgresses;
                }

                int index = -1;
                for (int i = 0; i < jobProgresses.Count; i++)
                {
                    if (jobProgresses[i].Settings.Quality > progress.Settings.Quality)
                    {
                        index = i;
                        break;
                    }

                }

                if (index < 0)
                {
                    jobProgresses.Add(progress);
                }
                else
                {
                    jobProgresses.Insert(index, progress);
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Same grouping and insertion order as GetJobsToShow, keyed by the settings' Group and
        /// without a filter.
        /// </summary>
        public Dictionary<string, List<AchieveProgress>> GetAchievementsToShow()
        {
            var dictionary = new Dictionary<string, List<AchieveProgress>>();
            foreach (var progress in _taskData.AchieveProgressDict.Values)
            {
                List<AchieveProgress> achieveProgresses;
                if (!dictionary.TryGetValue(progress.Settings.Group, out achieveProgresses))
                {
                    achieveProgresses = new List<AchieveProgress>();
                    dictionary[progress.Settings.Group] = achieveProgresses;
                }

                int index = -1;
                for (int i = 0; i < achieveProgresses.Count; i++)
                {
                    if (achieveProgresses[i].Settings.Quality > progress.Settings.Quality)
                    {
                        index = i;
                        break;
                    }
                }

                if (index < 0)
                {
                    achieveProgresses.Add(progress);
                }
                else
                {
                    achieveProgresses.Insert(index, progress);
                }
            }

            return dictionary;
        }

        public Dictionary<string, JobProgress> GetActiveJobs()
        {
            return _taskData.JobProgressDict;
        }

        /// <summary>
        /// These static lookups index the settings dictionaries directly, so an unknown name throws
        /// KeyNotFoundException rather than returning a default.
        /// </summary>
        public static string GetQuestDescription(string name)
        {
            var setting = SettingsStorage.QuestDictionary[name];
            return setting.GetLocalizedDescription();
        }

        public static string GetAchievementDescription(string name, string sufix = null)
        {
            var setting = SettingsStorage.AchieveDictionary[name];
            return setting.GetLocalizedDescription(sufix);
        }

        public static string GetJobDescription(string name)
        {
            var setting = SettingsStorage.JobDictionary[name];
            return setting.GetLocalizedDescription();
        }

        public static int GetMaxProgressOfQuest(string name)
        {
            return (int)SettingsStorage.QuestDictionary[name].MaxProgress;
        }

        public static int GetMaxProgressOfAchievement(string name)
        {
            return (int)SettingsStorage.AchieveDictionary[name].MaxProgress;
        }

        public static int GetMaxProgressOfJob(string name)
        {
            return (int)SettingsStorage.JobDictionary[name].MaxProgress;
        }

        private static string GetDataOfJob(string name)
        {
            return SettingsStorage.JobDictionary[name].Data;
        }

        /// <summary>
        /// Reads MaxProgress from the settings dictionary by name rather than from
        /// progress.Settings, so the currently configured value applies; an unknown name throws.
        /// </summary>
        public static bool IsJobFinished(JobProgress progress)
        {
            var settings = SettingsStorage.JobDictionary[progress.Settings.Name];
            return progress.Progress >= settings.MaxProgress;
        }

        #endregion

        #region Setters

        /// <summary>
        /// Забирает награду за выполнение задания
        /// </summary>
        /// <param name="name"></param>
        /// <returns>Количество полученной эссенции</returns>
        public int CompleteJob(string name)
        {
            // Returns 0 for an unknown job, an already claimed job, or a job not yet finished.
            JobProgress progress;
            if (!_taskData.JobProgressDict.TryGetValue(name, out progress) || progress.Claimed)
            {
                return 0;
            }

            var job = SettingsStorage.JobDictionary[name];
            if (progress.Progress >= job.MaxProgress)
            {
                // The essence amount depends on the job's quality and on whether a boost is
                // active.
                var boost = ConstantData.GetEssencesCountByJobQuality(job.Quality, BoostManager.Active);
                int essenceCount = boost.Total;
                int jobQuality = job.Quality;
                
                // When a GM event takes the job's currency drop, the reward goes through the event
                // instead of the essence balance and the return value is the negated count. A
                // failed acquisition is logged, and the negated count is still returned.
                var dropEvent = _profile.GMEventManager.CurrencyDropTask(jobQuality);
                if (dropEvent != null)
                {
                    if(!_profile.GMEventManager.AcquireDropTask(dropEvent, jobQuality))
                        Log.Error(LogChannels.Client, "Can't get job currency drop for event {0}", dropEvent.EventId);
                    essenceCount = -essenceCount;
                }
                else
                {
                    _profile.Resources.UpdateResource(ResourceTypes.Essence, essenceCount, CurrencyAction.TaskComplete,
                        progress.EssenceType);
                }
                progress.Claimed = true;
                // Outdated jobs, which RefreshJobs kept only so they could be claimed, are deleted
                // after payment. Current jobs stay in the dictionary marked Claimed.
                if (progress.Outdated)
                {
                    _taskData.JobProgressDict.Remove(name);
                }
                // Claiming advances CompleteJobs quests and achievements before the profile is
                // saved.
                OnTookRewardForJob();
                _profile.SaveLocalDeferred();
                return essenceCount;
            }

            return 0;
        }

        /// <summary>
        /// Collecting a finished quest removes it outright. It then grants one key and returns 1,
        /// or routes the drop to a GM event and returns -1. Unknown or unfinished quests return 0,
        /// and the maximum is looked up from settings by name.
        /// </summary>
        public int CompleteQuest(string name)
        {
            QuestProgress quest;
            if (!_taskData.QuestProgressDict.TryGetValue(name, out quest))
            {
                return 0;
            }

            if (quest.Progress >= GetMaxProgressOfQuest(name))
            {
                // CurrencyAction.MissionComplete
                _taskData.QuestProgressDict.Remove(name);
                int key = 1;
                var evnt = _profile.GMEventManager.CurrencyDropMission();
                if (evnt != null)
                {
                    if(!_profile.GMEventManager.AcquireDropMission(evnt))
                        Log.Error(LogChannels.Client, "Can't get task currency drop for event {0}", evnt.EventId);
                    key = -1;
                }
                else
                {
                    _profile.Resources.UpdateResource(ResourceTypes.Keys, 1, CurrencyAction.MissionComplete);
                }
                // Advances CompleteQuests achievements only; quests are not progressed here.
                OnTookRewardForQuest();
                _profile.SaveLocalDeferred();
                return key;
            }

            return 0;
        }

        /// <summary>
        /// An achievement pays once. A ClaimedTime equal to default(DateTime) marks it unclaimed,
        /// and setting it to the profile time blocks a second claim and enables sharing.
        /// </summary>
        public bool ClaimAchievementReward(string name)
        {
            AchieveProgress achieve;
            if (!_taskData.AchieveProgressDict.TryGetValue(name, out achieve))
            {
                return false;
            }

            if (achieve.Completed)
            {
                if (achieve.ClaimedTime == default(DateTime))
                {
                    var settings = SettingsStorage.AchieveDictionary[name];
                    _profile.Resources.UpdateResource(ResourceTypes.Premium, settings.Reward, CurrencyAction.AchieveComplete);
                    achieve.ClaimedTime = _profile.CurrentTime;
                    _profile.SaveLocalDeferred();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The entry must be found by Contains in the stored list and must be completed, active and
        /// unclaimed.
        /// </summary>
        public bool ClaimPvPReward(PvPRewardProgress progress)
        {
            if (!_taskData.PvPRewardProgresses.Contains(progress))
            {
                return false;
            }

            if (progress.Completed && progress.Active && !progress.Claimed)
            {
                // Settings are looked up fresh in the dictionary of the entry's track, and a rank
                // that is no longer configured throws here.
                var settings = progress.IsWeekendReward
                    ? SettingsStorage.PvPRewardWeekendDictionary[progress.PvPRank]
                    : SettingsStorage.PvPRewardDictionary[progress.PvPRank];

                // Weekday rewards pay premium currency. Weekend rewards with a LootId generate
                // RewardCount cards from a loot table chosen by week parity and add each one to
                // the collection. Weekend rewards without a LootId give RewardCount shards of a
                // card type, also chosen by week parity, at the configured rarity.
                if (!progress.IsWeekendReward)
                {
                    _profile.Resources.UpdateResource(ResourceTypes.Premium, settings.RewardCount,
                        CurrencyAction.PvPRewardClaimed);
                }
                else if(settings.LootId != null)
                {
                    var dropResults = Core.PlayerProfile.LootSystem.GenerateCards(Core.PlayerProfile.TaskManager.IsEvenWeek? settings.LootId : settings.EvenLootId, settings.RewardCount, CurrencyAction.PvPRewardClaimed);
                    foreach (var lootGenerationResult in dropResults)
                    {
                        _profile.Collection.AddCard(lootGenerationResult.CardInstance);
                    }
                }
                else
                {
                    ICardInstance instance = CardInstanceHelper.InstantiateCardShards(IsEvenWeek ? settings.WeekendRewardCardTypeId : settings.SecondWeekendRewardCardTypeId,
                        settings.RewardCount, CurrencyAction.PvPRewardClaimed, settings.Rarity);
                    _profile.Collection.AddCard(instance);
                }

                progress.Claimed = true;
                _profile.SaveLocalDeferred();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the League of the passed entry is checked against the dictionary. Completed is set
        /// by PromoteToLeague, and a claim is accepted once.
        /// </summary>
        public bool ClaimLeaguePvPReward(LeaguePvPRewardProgress progress)
        {
            if (!_taskData.LeaguePvPRewardProgresses.ContainsKey(progress.League))
            {
                return false;
            }

            if (progress.Completed && !progress.Claimed)
            {
                var settings = SettingsStorage.LeaguePvpRewardDictionary[progress.League];

                _profile.Resources.UpdateResource(ResourceTypes.Premium, settings.RewardCount,
                    CurrencyAction.PvPRewardClaimed);
                
                progress.Claimed = true;
                _profile.SaveLocalDeferred();
                return true;
            }
            return false;
        }

        /// <summary>
        /// An achievement is shareable when it is completed, its reward is claimed, it is not yet
        /// shared, and settings give a nonempty picture name; that name is returned through the out
        /// parameter.
        /// </summary>
        public bool CanShareAchiev(string name, out string pictureName)
        {
            pictureName = null;
            AchieveProgress achieve;
            if (_taskData.AchieveProgressDict.TryGetValue(name, out achieve) && achieve.Completed)
            {
                if (achieve.ClaimedTime != default(DateTime) && !achieve.Shared)
                {
                    pictureName = SettingsStorage.GetFbPictureName(name);
                }
            }

            return !string.IsNullOrEmpty(pictureName);
        }

        /// <summary>
        /// Applies the same completed, claimed and unshared checks as CanShareAchiev, but not the
        /// picture check, then marks the achievement shared and saves.
        /// </summary>
        public bool ShareAchiev(string name)
        {
            AchieveProgress achieve;
            if (_taskData.AchieveProgressDict.TryGetValue(name, out achieve) && achieve.Completed)
            {
                if (achieve.ClaimedTime != default(DateTime) && !achieve.Shared)
                {
                    achieve.Shared = true;
                    _profile.SaveLocalDeferred();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds up to count quests by weighted random draws without replacement, among quests
        /// allowed at the player's level and not yet active. Each draw picks k in [0, totalChance)
        /// and walks the running sum of chances. With chances 10, 30 and 60, k = 35 passes 10 and
        /// stops at 40, so the second quest is added and its 30 is subtracted, leaving a total of
        /// 70.
        /// </summary>
        public void CreateAvailableQuests(DateTime currentTime, int count, bool ignoreMaxCount = false)
        {
            if (ignoreMaxCount || _taskData.QuestProgressDict.Count < MaxQuestCount)
            {
                var availableQuests = SettingsStorage.QuestDictionary.Values
                    .Where(
                        q => 
                             q.MinPlayerLevel <= _profile.Level && 
                            (q.MaxPlayerLevel <= 0 || q.MaxPlayerLevel >= _profile.Level) &&
                             !_taskData.QuestProgressDict.ContainsKey(q.Name))
                    .ToList();
                if (availableQuests.Count != 0)
                {
                    var totalChance = 0;
                    for (int i = 0; i < availableQuests.Count; i++)
                    {
                        totalChance += availableQuests[i].Chance;
                        Log.Info(LogChannels.Tasks, "Possible Quest: {0}, Chance: {1}", availableQuests[i].Name,
                            availableQuests[i].Chance);
                    }

                    // Unless ignoreMaxCount is set, the cap is rechecked before every draw. A list
                    // one short of the cap therefore gains at most one quest, whatever count is.
                    for (int i = 0; i < count; i++)
                    {
                        if (availableQuests.Count == 0 || !ignoreMaxCount && _taskData.QuestProgressDict.Count >= MaxQuestCount)
                        {
                            break;
                        }

                        var k = UnityEngine.Random.Range(0, totalChance);
                        var s = 0;
                        for (int j = 0; j < availableQuests.Count; j++)
                        {
                            s += availableQuests[j].Chance;
                            if (k < s)
                            {
                                AddQuest(availableQuests[j].Name, new QuestProgress(currentTime));
                                totalChance -= availableQuests[j].Chance;
                                availableQuests.RemoveAt(j);
                                break;
                            }
                        }
                    }
                }
            }
            // TimeSinceLastQuest moves to currentTime on every call, even when nothing was added,
            // which restarts Update's interval timer.
            _taskData.TimeSinceLastQuest = currentTime;
        }

        /// <summary>
        /// Counts the purchased items once and advances every unfinished OpenCards quest by that
        /// number.
        /// </summary>
        public void PurchaseItem(IEnumerable<ICardInstance> loot)
        {
            int count = loot.Count();
            foreach (var allQuest in _taskData.QuestProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }

                var task = SettingsStorage.QuestDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.OpenCards)
                {
                    IncreaseQuestProgress(allQuest.Key, count);
                }
            }
        }

        /// <summary>
        /// Each friend id counts once per achievement: ids already in ProgressItems, or repeated
        /// within the call, are skipped. With ProgressItems {a} and ids [a, b, b], only the first b
        /// counts, so progress rises by 1.
        /// </summary>
        public void InviteFriends(List<string> ids)
        {
            if (ids == null || ids.Count == 0)
            {
                return;
            }

            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.InviteFriends)
                {
                    int count = 0;
                    for (int i = 0; i < ids.Count; i++)
                    {
                        if (!allQuest.Value.ProgressItems.Contains(ids[i]))
                        {
                            count++;
                            allQuest.Value.ProgressItems.Add(ids[i]);
                        }
                    }
                    if (count > 0)
                    {
                        IncreaseAchieveProgress(task, count);
                    }
                }
            }
        }

        /// <summary>
        /// Wins and losses feed the achievements and a rune session counter. Job progress is
        /// applied for every session result, because that loop sits outside the win and loss check.
        /// </summary>
        public void SessionOver(SessionProgress sessionProgress)
        {
            if (sessionProgress.Result == SessionResult.Win || sessionProgress.Result == SessionResult.Loss)
            {
                // Counts sessions played outside challenges while rune cards are owned. Counting
                // stops once the RunesScenarioStarted registry value is 1 or the RuneWasInserted
                // lookup returns true.
                if (_profile.Collection.RuneCardCount > 0 && sessionProgress.ChallengeNumber == 0)
                {
                    int value;
                    bool completed= _profile.Registry.GetNumberValue(ProfileRegistryKeys.RunesScenarioStarted, out value) && value == 1;
                    if (!completed)
                    {
                        completed = _profile.Registry.GetNumberValue(ProfileRegistryKeys.RuneWasInserted, out value);

                        if (!completed)
                        {
                            _profile.Registry.GetNumberValue(ProfileRegistryKeys.CompletedSessionsWithRune, out value);
                            _profile.Registry.SetNumberValue(ProfileRegistryKeys.CompletedSessionsWithRune, value + 1);
                        }
                    }
                }

                foreach (var allQuest in _taskData.AchieveProgressDict)
                {
                    if (allQuest.Value.Completed)
                    {
                        continue;
                    }
                    var task = SettingsStorage.AchieveDictionary[allQuest.Key];

                    int value = 0;
                    // Maps each achievement condition to a session statistic, with damage values
                    // truncated to int. Win conditions yield 1 only for a win that meets them;
                    // WinWithoutTowers, for example, needs no towers built, at least one magic
                    // used and zero tower damage. Conditions not listed keep value 0 and are not
                    // advanced.
                    switch (task.QuestCondition)
                    {
                        case QuestCondition.UseMagic:
                            value = sessionProgress.UsedMagics;
                            break;

                        case QuestCondition.BuildTower:
                            value = sessionProgress.BuiltTowers;
                            break;

                        case QuestCondition.UpgradeTower:
                            value = sessionProgress.UpgradeTowers;
                            break;

                        case QuestCondition.TowerDamage:
                            value = (int)sessionProgress.TowerDamage;
                            break;

                        case QuestCondition.MagicDamage:
                            value = (int)sessionProgress.MagicDamage;
                            break;

                        case QuestCondition.GainPrime:
                            value = sessionProgress.GainCurrency;
                            break;

                        case QuestCondition.KillTotem:
                            value = sessionProgress.KilledTotems;
                            break;

                        case QuestCondition.KillBoss:
                            value = sessionProgress.KilledBosses;
                            break;

                        case QuestCondition.KillArmored:
                            value = sessionProgress.KilledArmored;
                            break;

                        case QuestCondition.KillFly:
                            value = sessionProgress.KilledFly;
                            break;

                        case QuestCondition.KillDamager:
                            value = sessionProgress.KilledDamagers;
                            break;

                        case QuestCondition.KillSpawner:
                            value = sessionProgress.KilledSpawners;
                            break;

                        case QuestCondition.KillSwarm:
                            value = sessionProgress.KilledSwarm;
                            break;

                        case QuestCondition.KillUnderground:
                            value = sessionProgress.KilledUndergrounds;
                            break;

                        case QuestCondition.WinWithoutMagic:
                            if (sessionProgress.Result == SessionResult.Win &&
                                sessionProgress.UsedMagics == 0)
                            {
                                value = 1;
                            }

                            break;

                        case QuestCondition.WinWithoutTowers:
                            if (sessionProgress.Result == SessionResult.Win &&
                                sessionProgress.BuiltTowers == 0 &&
                                sessionProgress.UsedMagics > 0 &&
                                sessionProgress.TowerDamage == 0)
                            {
                                value = 1;
                            }

                            break;

                        case QuestCondition.WinWithOneHp:
                            if (sessionProgress.Result == SessionResult.Win &&
                                sessionProgress.PlayerHp == 1)
                            {
                                value = 1;
                            }

                            break;

                        case QuestCondition.WinWithFullHp:
                            if (sessionProgress.Result == SessionResult.Win && 
                                sessionProgress.PlayerHp == sessionProgress.StartPlayerHp)
                            {
                                value = 1;
                            }

                            break;
                    }

                    if (value > 0)
                    {
                        IncreaseAchieveProgress(task, value);
                    }
                }
            }

            // Job
            foreach (var key in _taskData.JobProgressDict.Keys)
            {
                // Each job's condition selects one of three per-source kill tables: kills by the
                // source, kills under its debuff, or kills under its buff. The progress added is
                // the count stored under the job's card Data, if any.
                var task = SettingsStorage.JobDictionary[key];
                if (task.JobCondition == JobCondition.KillCreepsByMagic || task.JobCondition == JobCondition.KillCreepsByTower)
                {
                    if (sessionProgress.KilledBySource.ContainsKey(task.Data))
                    {
                        IncreaseJobProgress(key, sessionProgress.KilledBySource[task.Data]);
                    }
                }
                else if (task.JobCondition == JobCondition.KillCreepsUnderTowerDebuff || task.JobCondition == JobCondition.KillCreepsUnderMagicDebuff)
                {
                    if (sessionProgress.KilledUnderSource.ContainsKey(task.Data))
                    {
                        IncreaseJobProgress(key, sessionProgress.KilledUnderSource[task.Data]);
                    }
                }
                else if (task.JobCondition == JobCondition.KillCreepsUnderMagicBuff || task.JobCondition == JobCondition.KillCreepsUnderTowerBuff)
                {
                    if (sessionProgress.KilledUnderSourceBuff.ContainsKey(task.Data))
                    {
                        IncreaseJobProgress(key, sessionProgress.KilledUnderSourceBuff[task.Data]);
                    }
                }
            }
        }

        /// <summary>
        /// Rarity achievements advance when the card's rarity is at least IntData - 1, so IntData 3
        /// needs rarity 2 or higher. GainCardsBaseRarity needs a base rarity of exactly IntData -
        /// 1, ignores evolutions, and counts each card type id once via ProgressItems. Enchant
        /// cards and shards count for nothing.
        /// </summary>
        public void AddNewEntityCard(ICardInstance card, bool evolve = false)
        {
            var type = card.CardType;
            if (type.Role == CardRole.FuseEnchant || type.Role == CardRole.UseEnchant || card.IsShard) return;

            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.GainTowerRarity && type is TowerCardType &&
                    card.Upgrades.Rarity >= task.IntData - 1 ||
                    task.QuestCondition == QuestCondition.GainMagicRarity && type is MagicCardType &&
                    card.Upgrades.Rarity >= task.IntData - 1 ||
                    task.QuestCondition == QuestCondition.GainRuneRarity && type is RuneCardType &&
                    card.Upgrades.Rarity >= task.IntData - 1)
                {
                    IncreaseAchieveProgress(task);
                }
                else if (!evolve && task.QuestCondition == QuestCondition.GainCardsBaseRarity &&
                         type.BaseRarity == task.IntData - 1 &&
                         !allQuest.Value.ProgressItems.Contains(type.Id))
                {
                    allQuest.Value.ProgressItems.Add(type.Id);
                    IncreaseAchieveProgress(task);
                }
            }
        }

        public void GainSilver(int count)
        {
            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.GainSilver)
                {
                    IncreaseAchieveProgress(task, count);
                }
            }
        }

        /// <summary>
        /// Raises LevelUp achievements by the gap between the new level and the stored progress, so
        /// progress ends at the level itself. Progress 4 at level 6 adds 2, clamped at MaxProgress.
        /// </summary>
        public void LevelUp(int level)
        {
            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.LevelUp)
                {
                    IncreaseAchieveProgress(task, level - allQuest.Value.Progress);
                }
            }
        }

        /// <summary>
        /// Each call advances every unfinished FacebookLogin achievement by one.
        /// </summary>
        public void FacebookLogin()
        {
            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.FacebookLogin)
                {
                    IncreaseAchieveProgress(task, 1);
                }
            }
        }

        /// <summary>
        /// Treats progress as the highest mine count seen. It only grows, up to count, when count
        /// exceeds the stored value: with progress 2, count 5 adds 3 and count 1 adds nothing.
        /// </summary>
        public void MinesUnderControl(int count)
        {
            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.ControlMines && 
                    allQuest.Value.Progress < count)
                {
                    IncreaseAchieveProgress(task, count - allQuest.Value.Progress);
                }
            }
        }

        /// <summary>
        /// Same highest-value update for OpenZone and OpenAllMap achievements, based on the
        /// unlocked zone count.
        /// </summary>
        public void UnlockZone(int unlockedCount)
        {
            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.OpenZone ||
                    task.QuestCondition == QuestCondition.OpenAllMap)
                {
                    if (allQuest.Value.Progress < unlockedCount)
                    {
                        IncreaseAchieveProgress(task, unlockedCount - allQuest.Value.Progress);
                    }
                }
            }
        }

        /// <summary>
        /// Notifies the change listener on completion before any platform checks, so the in-game
        /// state is signalled even when the platform report is skipped. The report needs an active
        /// Social platform, an authenticated user, and a mapped platform id that is neither null
        /// nor empty; each missing piece logs a warning and stops.
        /// </summary>
        private void OnAchieveProgress(string gameAchieveId, int progress, int maxProgress, bool completed)
        {
            if (completed && _common.ChangeListener != null)
            {
                _common.ChangeListener.QuestUpdated();
            }
            if (Social.Active == null)
            {
                Log.Warning(LogChannels.Client, "Trying to progress achievement but Social.Active == null");
                return;
            }
            if (!Social.localUser.authenticated)
            {
                Log.Warning(LogChannels.Client, "Trying to progress achievement but user is not authenticated");
                return;
            }
            var platformAchievementId = SettingsStorage.GetPlatformAchievementId(gameAchieveId);
            if (platformAchievementId == null)
            {
                Log.Warning(LogChannels.Client, "There is no platform achievement id for " + gameAchieveId);
                return;
            }
            if (platformAchievementId == string.Empty)
            {
                Log.Warning(LogChannels.Client, "The platform achievement id for local id " + gameAchieveId + " is empty");
                return;
            }
            // The percentage sent to the platform is 100 when completed, otherwise progress over
            // max scaled to 100 and capped; 3 of 8 gives 37.5.
            float value = completed ? 100 : Mathf.Min(progress * 100f / maxProgress, 100);
            GKAchievementReporter.ReportAchievement(platformAchievementId, value, completed);
        }

        #endregion

        #region Events from gameplay

        /// <summary>
        /// Opening a chest advances every unfinished OpenChest quest and achievement by one.
        /// </summary>
        public void OpenChest()
        {
            foreach (var allQuest in _taskData.QuestProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }

                var task = SettingsStorage.QuestDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.OpenChest)
                {
                    IncreaseQuestProgress(allQuest.Key);
                }
            }

            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.OpenChest)
                {
                    IncreaseAchieveProgress(task);
                }
            }
        }

        /// <summary>
        /// Counts fused cards, turning shards into whole cards. Each non-shard material counts one,
        /// and each shard stack adds ShardsCount divided, with integer truncation, by the shards
        /// needed to assemble a card at its rarity. Two cards plus a stack of 25, where 10 are
        /// needed, count 2 + 2 = 4.
        /// </summary>
        public void Fuse(ICardInstance[] materials)
        {
            var shards = materials.Where(instance => instance.IsShard).ToArray();
            var cardCount = materials.Length - shards.Length;
            foreach (var shard in shards)
            {
                cardCount += shard.ShardsCount/shard.CardType.GetShardsForAssemble((int) shard.Upgrades.Rarity);
            }
            foreach (var allQuest in _taskData.QuestProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.QuestDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.Fuse)
                {
                    IncreaseQuestProgress(allQuest.Key, cardCount);
                }
            }
            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.Fuse)
                {
                    IncreaseAchieveProgress(task, cardCount);
                }
            }
        }

        /// <summary>
        /// Nothing counts when the resource could not be collected. GetResoucesFromMine counts
        /// every collection, and GetPrimeFromMine only Prime. GetEssenceFromMine counts only
        /// Essence, and a nonempty task Data must contain the essence type's enum name, while an
        /// empty Data accepts any essence.
        /// </summary>
        public void CollectResouceFromMine(PlayerResource playerResource, bool canGet)
        {
            if (!canGet) return;
            foreach (var allQuest in _taskData.QuestProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }

                var task = SettingsStorage.QuestDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.GetResoucesFromMine ||
                    (task.QuestCondition == QuestCondition.GetPrimeFromMine &&
                     playerResource.Type.Type == ResourceTypes.Prime) ||
                    (task.QuestCondition == QuestCondition.GetEssenceFromMine && playerResource.Type.Type == ResourceTypes.Essence &&
                     (string.IsNullOrEmpty(task.Data) || task.Data.Contains(playerResource.Type.EssenceType.ToString()))))
                {
                    IncreaseQuestProgress(allQuest.Key);
                }
            }
        }

        /// <summary>
        /// Marks the league reward completed the first time the player reaches that league, which
        /// makes it claimable in ClaimLeaguePvPReward. Repeats, and leagues without an entry, are
        /// ignored.
        /// </summary>
        public void PromoteToLeague(League league)
        {
            LeaguePvPRewardProgress settings;
            if (!_taskData.LeaguePvPRewardProgresses.TryGetValue(league, out settings))
            {
                return;
            }

            if (settings.Completed)
            {
                return;
            }

            settings.Completed = true;
            Log.Info(LogChannels.Tasks, "Pvp Achievement completed: {0} ", league);
            if (_common.ChangeListener != null)
            {
                _common.ChangeListener.QuestUpdated();
            }
        }

        public void AssignBossOnMine(string bossKey)
        {
            foreach (var allQuest in _taskData.QuestProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.QuestDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.AssignBossOnMine)
                {
                    IncreaseQuestProgress(allQuest.Key);
                }
            }
        }

        /// <summary>
        /// Losses in PvpSetup or in challenges give no progress. Other losses still advance PlayPVP
        /// quests for PvpAttack sessions and PlayRPVE quests for Replayable sessions, by one each.
        /// </summary>
        public void LossLevel(SessionMode mode, int challengeNumber)
        {
            if (mode != SessionMode.Endless)
                _profile.SetTutorialTrigger(TutorialHelperTriggers.CompletedEPVELevel);
            if (mode == SessionMode.PvpSetup || challengeNumber > 0)
            {
                return;
            }

            foreach (var allQuest in _taskData.QuestProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.QuestDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.PlayPVP && mode == SessionMode.PvpAttack
                    || task.QuestCondition == QuestCondition.PlayRPVE && mode == SessionMode.Replayable)
                {
                    IncreaseQuestProgress(allQuest.Key);
                }
            }
        }

        /// <summary>
        /// Regular, Replayable, Endless and Raid sessions count as PVE for the difficulty
        /// conditions. PvpSetup sessions set no trigger and return before any progress is made.
        /// </summary>
        public void WinLevel(SessionMode mode, DifficultyMode difficultyMode, int difficulty, int challengeNumber, int startHp, int hp, string[] allEntities)
        {
            bool isPve = false;
            if (mode == SessionMode.Regular)
            {
                isPve = true;
                _profile.SetTutorialTrigger(TutorialHelperTriggers.CompletedStoryLevel);
            }

            if (mode == SessionMode.Replayable)
            {
                isPve = true;
                _profile.SetTutorialTrigger(TutorialHelperTriggers.CompletedRPVELevel);
            }

            if (mode == SessionMode.PvpAttack)
            {
                _profile.SetTutorialTrigger(TutorialHelperTriggers.CompletePVPLevel);
            }

            if (mode == SessionMode.Endless)
            {
                isPve = true;
                _profile.SetTutorialTrigger(TutorialHelperTriggers.CompletedEPVELevel);
            }

            if (mode == SessionMode.Raid)
            {
                isPve = true;
            }

            if (mode == SessionMode.PvpSetup)
            {
                return;
            }

            foreach (var allQuest in _taskData.QuestProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.QuestDictionary[allQuest.Key];
                // Ordinary sessions (challengeNumber 0) advance the listed quest conditions, and
                // WinLevel counts for any mode. Challenge 1 advances only WinDifferentHardModes
                // quests, and other challenge numbers advance no quests.
                if (challengeNumber == 0)
                {
                    if (
                        task.QuestCondition == QuestCondition.PlayPVP && mode == SessionMode.PvpAttack ||
                        task.QuestCondition == QuestCondition.PlayRPVE && mode == SessionMode.Replayable ||
                        task.QuestCondition == QuestCondition.WinLevel ||
                        task.QuestCondition == QuestCondition.WinPVP && mode == SessionMode.PvpAttack ||
                        task.QuestCondition == QuestCondition.WinRaidPVE && mode == SessionMode.Raid ||
                        task.QuestCondition == QuestCondition.WinEPVE && mode == SessionMode.Endless ||
                        task.QuestCondition == QuestCondition.WinRPVE && mode == SessionMode.Replayable ||
                        task.QuestCondition == QuestCondition.WinEasyPve && isPve && difficultyMode == DifficultyMode.Easy ||
                        task.QuestCondition == QuestCondition.WinNormalPve && isPve && difficultyMode == DifficultyMode.Normal ||
                        task.QuestCondition == QuestCondition.WinHardPve && isPve && difficultyMode == DifficultyMode.Hard ||
                        task.QuestCondition == QuestCondition.WinSpecificLevel && allEntities.Contains(task.Data)
                        )
                    {
                        IncreaseQuestProgress(allQuest.Key);
                    }
                }
                else if (task.QuestCondition == QuestCondition.WinDifferentHardModes && challengeNumber == 1)
                {
                    IncreaseQuestProgress(allQuest.Key);
                }
            }
            int playerLevel = _profile.Level;
            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }

                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                // WinHighDifficulty scales with the player's level: IntData 2 at level 10 needs
                // difficulty 12 or more. WinHardModes counts any challenge, and WinHardModeLevel
                // only the challenge whose number equals IntData.
                if (
                    task.QuestCondition == QuestCondition.WinPVP && mode == SessionMode.PvpAttack && challengeNumber == 0 ||
                    task.QuestCondition == QuestCondition.WinRaidPVE && mode == SessionMode.Raid && challengeNumber == 0 ||
                    task.QuestCondition == QuestCondition.WinEPVE && mode == SessionMode.Endless && challengeNumber == 0 ||
                    task.QuestCondition == QuestCondition.WinRPVE && mode == SessionMode.Replayable && challengeNumber == 0 ||
                    task.QuestCondition == QuestCondition.WinEasyPve && isPve && challengeNumber == 0 && difficultyMode == DifficultyMode.Easy ||
                    task.QuestCondition == QuestCondition.WinNormalPve && isPve && challengeNumber == 0 && difficultyMode == DifficultyMode.Normal ||
                    task.QuestCondition == QuestCondition.WinHardPve && isPve && challengeNumber == 0 && difficultyMode == DifficultyMode.Hard ||
                    task.QuestCondition == QuestCondition.WinDifficulty && challengeNumber == 0 && difficulty >= task.IntData ||
                    task.QuestCondition == QuestCondition.WinHighDifficulty && challengeNumber == 0 &&
                    difficulty >= task.IntData + playerLevel ||
                    task.QuestCondition == QuestCondition.WinHardModes && challengeNumber > 0 ||
                    task.QuestCondition == QuestCondition.WinDifferentHardModes && challengeNumber == 1 ||
                    task.QuestCondition == QuestCondition.WinHardModeLevel && challengeNumber == task.IntData
                )
                {
                    IncreaseAchieveProgress(task);
                }
            }
        }

        /// <summary>
        /// Jobs stop at their maximum. Progress is added only while below it and clamped on
        /// reaching it, and OnCompletedJob fires only on the step that crosses it. An unknown name
        /// throws, but SessionOver only passes keys of the job dictionary.
        /// </summary>
        private void IncreaseJobProgress(string name, int count = 1)
        {
            var progress = _taskData.JobProgressDict[name];
            var maxProgress = GetMaxProgressOfJob(name);
            if (progress.Progress < maxProgress)
            {
                progress.Progress += count;
                if (progress.Progress >= maxProgress)
                {
                    progress.Progress = maxProgress;
                    OnCompletedJob(name, progress);
                }

                Log.Info(LogChannels.Tasks, "Job: {0} progress increased to: {1}", name, progress.Progress);
            }
        }

        /// <summary>
        /// Has no completed check of its own, because every caller skips completed quests. It also
        /// stamps LastProgressTime, which Update uses to expire quests that stopped progressing.
        /// </summary>
        private void IncreaseQuestProgress(string name, int inc = 1)
        {
            QuestProgress progress = _taskData.QuestProgressDict[name];
            progress.Progress += inc;
            progress.LastProgressTime = _profile.CurrentTime;
            Log.Info(LogChannels.Tasks, "Quest: {0} progress increased to: {1}", name, progress.Progress);
            
            var maxProgress = GetMaxProgressOfQuest(name);
            if (progress.Progress >= maxProgress)
            {
                // OnCompletedQuest runs before progress is clamped and Completed is set.
                OnCompletedQuest(name, progress);
                
                progress.Progress = maxProgress;
                progress.Completed = true;
                if (_common.ChangeListener != null)
                {
                    _common.ChangeListener.QuestUpdated();
                }
            }
        }

        /// <summary>
        /// Every step is reported through OnAchieveProgress, not only the completing one.
        /// Completion clamps progress, sets Completed and sends the statistics event; callers skip
        /// completed achievements, so that happens once.
        /// </summary>
        private void IncreaseAchieveProgress(TaskSettings achieve, int count = 1)
        {
            var progress = _taskData.AchieveProgressDict[achieve.Name];
            progress.Progress += count;
            if (progress.Progress >= achieve.MaxProgress)
            {
                progress.Progress = achieve.MaxProgress;
                progress.Completed = true;
                OnCompletedAchieve(achieve.Name, achieve.Quality);                
            }

            OnAchieveProgress(achieve.Name, (int)progress.Progress, (int)achieve.MaxProgress, progress.Completed);
        }

        #endregion

        /// <summary>
        /// Raises the cap and immediately tries to fill up to count new slots, within the new cap;
        /// SetData later recomputes MaxQuestCount from level bonuses alone.
        /// </summary>
        public void IncreaseMaxQuestCount(int count)
        {
            MaxQuestCount += count;
            CreateAvailableQuests(_profile.CurrentTime, count);
            _profile.SaveLocalDeferred();
        }

        /// <summary>
        /// Compares the cached maximum with a freshly computed one after clearing the cache. Only a
        /// change triggers UpgradeJobQuality and a save, so calling it without a level change has
        /// no further effect.
        /// </summary>
        public void UpdateMaxJobQuality()
        {
            int currentBonus = MaxJobQuality;
            _maxJobQualityCache = -1;
            if (MaxJobQuality != currentBonus)
            {
                UpgradeJobQuality();
                _profile.SaveLocalDeferred();
            }
        }

        /// <summary>
        /// Attaches the quest's settings before storing it. The name must exist in QuestDictionary
        /// and must not already be active, or the indexer or Dictionary.Add throws.
        /// </summary>
        private void AddQuest(string name, QuestProgress progress)
        {
            progress.Settings = SettingsStorage.QuestDictionary[name];
            _taskData.QuestProgressDict.Add(name, progress);
        }

        #region Completing

        /// <summary>
        /// The completion hooks for jobs and quests only set tutorial triggers; achievement
        /// completion goes to the statistics provider.
        /// </summary>
        private void OnCompletedJob(string name, JobProgress progress)
        {
            _profile.SetTutorialTrigger(TutorialHelperTriggers.CompletedJob);
        }

        private void OnCompletedQuest(string name, QuestProgress progress)
        {
            _profile.SetTutorialTrigger(TutorialHelperTriggers.CompletedQuest);
        }

        private void OnCompletedAchieve(string name, int quality)
        {
            _profile.StatisticProvider.UnlockAchievementEvent(name,quality);
        }

        /// <summary>
        /// Claiming a job reward advances CompleteJobs quests and achievements by one each and sets
        /// the TookRewardForJob tutorial trigger.
        /// </summary>
        private void OnTookRewardForJob()
        {
            foreach (var allQuest in _taskData.QuestProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }

                var task = SettingsStorage.QuestDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.CompleteJobs)
                {
                    IncreaseQuestProgress(allQuest.Key);
                }
            }

            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.CompleteJobs)
                {
                    IncreaseAchieveProgress(task);
                }
            }

            _profile.SetTutorialTrigger(TutorialHelperTriggers.TookRewardForJob);
        }

        /// <summary>
        /// Claiming a quest reward advances CompleteQuests achievements by one each and sets the
        /// TookRewardForQuest tutorial trigger.
        /// </summary>
        private void OnTookRewardForQuest()
        {
            foreach (var allQuest in _taskData.AchieveProgressDict)
            {
                if (allQuest.Value.Completed)
                {
                    continue;
                }
                var task = SettingsStorage.AchieveDictionary[allQuest.Key];
                if (task.QuestCondition == QuestCondition.CompleteQuests)
                {
                    IncreaseAchieveProgress(task);
                }
            }

            _profile.SetTutorialTrigger(TutorialHelperTriggers.TookRewardForQuest);
        }

        #endregion
    }
}
