/*
 * Manages the active zone event's per-player progression, which is kept in a progression object
 * from IGMEventManager. Counter holds the point difficulty, CounterEx the stamina,
 * AdWatchTimeStamp the last daily reset, BoolParams[0] the double booster drop flag and
 * IntParams[0] the number of paid refills. Each method that changes progression commits it back
 * through the event manager. Update polls every five seconds to apply the daily refill, and
 * session reports raise or lower difficulty. The generated map point is cached in _zonePoint until
 * InvalidatePointCache clears it. ValidateProgression gives the parameter arrays the single slot
 * that the refill, stamina and booster code indexes.
 */
using System;
using PWD;
using Random = UnityEngine.Random;

namespace BELVANEX
{
    public class ZoneGMEventManager : IZoneGMEventManager
    {
        #region Fields

        private const float DefaultUpdateTimeout = 5.0f;
        private readonly IGMEventManager _eventManager;
        /// <summary>
        /// Cached point for the active event; GetPoint builds it on demand and InvalidatePointCache
        /// clears it.
        /// </summary>
        private ZoneGMEventPointState _zonePoint;
        private float _updateTimeout;

        #endregion

        #region Init

        public ZoneGMEventManager(IGMEventManager eventManager)
        {
            _eventManager = eventManager;
            // Starting at 0 makes the first Update call run the refill check at once.
            _updateTimeout = 0;
        }

        #endregion

        #region Methods

        public void ValidateProgression(SharedTypes.ZoneGMEvent zoneEvent, SharedTypes.GMEventProgression progression)
        {
            // A progression that already has a positive difficulty and exactly one bool and one
            // int parameter is left alone. Anything else is reset to difficulty 1, full stamina
            // and the current time as the reset stamp.
            if (progression.Counter > 0 && progression.BoolParams.Length == 1 && progression.IntParams.Length == 1)
            {
                return;
            }

            // Initial difficult.
            progression.Counter = (SecureInt)1;
            progression.CounterEx = (SecureInt)zoneEvent.GetStaminaMax();
            // AdWatchTimeStamp stores last date when daily reset occured.
            progression.AdWatchTimeStamp = Core.PlayerProfile.CurrentTime;

            // return to 1 bool, 1 int
            progression.NormalizeBoolParams(1);
            progression.NormalizeIntParams(1);

            _eventManager.CommitProgressionChanges(zoneEvent);
        }

        public void OnBoostChange(bool active)
        {
            var zoneEvent = GetActive();
            if (zoneEvent == null)
            {
                return;
            }

            var progression = _eventManager.GetProgression(zoneEvent);
            var stamina = ConstantData.BoostEventStaminaValue(zoneEvent.MaxStamina, active);
            // Moves stamina by 5 when the boost toggles, then clamps it to between 0 and the
            // maximum for the new boost state; for example, stamina 3 with the boost turning off
            // gives 3 - 5 = -2, which clamps to 0.
            var currentStamina = active ? progression.CounterEx + 5 : progression.CounterEx - 5;
            currentStamina = Math.Max(0, Math.Min(stamina.Total, currentStamina));
            progression.CounterEx = (SecureInt)currentStamina;

            _eventManager.CommitProgressionChanges(zoneEvent);
        }

        public void Update(float deltaTime)
        {
            // update only every 5 seconds -> avoid checks every frame
            _updateTimeout -= deltaTime;
            if (_updateTimeout > 0)
            {
                return;
            }

            // The timer is reset before the active-event check, so the five-second wait also
            // applies when no event is running.
            _updateTimeout = DefaultUpdateTimeout;

            var zoneEvent = GetActive();
            if (zoneEvent == null)
            {
                return;
            }

            DailyRefillEvent(zoneEvent);
        }

        public SharedTypes.ZoneGMEvent GetActive()
        {
            // The cast yields null when the manager returns no event or one of another type.
            var activeEvent = _eventManager.FindEvent(e => e is SharedTypes.ZoneGMEvent) as SharedTypes.ZoneGMEvent;
            return activeEvent;
        }

        public MapPointState GetPoint(string id)
        {
            // With no active event, the last cached point is returned, and it may be null; for an
            // active event, a map id other than SessionMapName gives null.
            var zoneEvent = GetActive();
            if (zoneEvent == null)
            {
                Log.Warning(LogChannels.Gm, "ZoneEvent finished, returning cached point state...");
                return _zonePoint;
            }
            if (!zoneEvent.SessionMapName.Equals(id))
            {
                return null;
            }

            // The point is generated once and reused until the cache is invalidated.
            if (_zonePoint == null)
            {
                _zonePoint = GeneratePoint(zoneEvent);
            }
            return _zonePoint;
        }
        
        public void InvalidatePointCache()
        {
            _zonePoint = null;
        }

        public void ProcessSessionReport(SessionProgress progress, SessionEndReport report)
        {
            // On a win, the session's loot resource becomes the report's reward, and difficulty
            // rises by one only when ChallengeNumber is above 0. On a loss, difficulty drops by
            // one only when ChallengeNumber is 0, and UpdatePointDifficulty floors it at 1. Any
            // other result changes nothing.
            var zoneEvent = GetActive();
            if (zoneEvent == null)
            {
                return;
            }

            if (progress.Result == SessionResult.Win)
            {
                report.SessionRewards.ResourceReward = Spark.CloneObject(progress.LootResource);
                report.SessionRewards.Action = CurrencyAction.ZoneEventWinReward;

                // update difficulty?
                if (progress.ChallengeNumber > 0)
                {
                    var difficulty = zoneEvent.GetPointDifficulty() + 1;
                    UpdatePointDifficulty(zoneEvent, difficulty);
                }

                Core.StatisticProvider.GMEventsZoneBattleResultEvent(zoneEvent, progress);
            }
            else if (progress.Result == SessionResult.Loss)
            {
                // decrease level only on first loss
                if (progress.ChallengeNumber == 0)
                {
                    var difficulty = zoneEvent.GetPointDifficulty() - 1;
                    UpdatePointDifficulty(zoneEvent, difficulty);
                }

                Core.StatisticProvider.GMEventsZoneBattleResultEvent(zoneEvent, progress);
            }
        }

        #endregion

        #region Daily refill
        
        /// <summary>
        /// The latest refill boundary is today at StaminaRefillHourOffset hours, or yesterday at
        /// that hour if today's is still ahead. If the stored reset stamp is older than that
        /// boundary, difficulty decays by LevelLossRatio for each missed day and never drops below
        /// 1. For example, with offset 4 at 10:00 and a stamp two days earlier at 04:00, dayCount
        /// is 2; a ratio of 0.5 and difficulty 9 give 9 * 0.25 = 2.25, which rounds to 2.
        /// </summary>
        private void DailyRefillEvent(SharedTypes.ZoneGMEvent zoneEvent)
        {
            var currentTime = Core.PlayerProfile.CurrentTime;
            var lastRefillDayTime = currentTime.Date + TimeSpan.FromHours(zoneEvent.StaminaRefillHourOffset);
            var lastPendingRefillTime = lastRefillDayTime <= currentTime
                ? lastRefillDayTime
                : lastRefillDayTime - TimeSpan.FromDays(1);

            var progression = _eventManager.GetProgression(zoneEvent);
            if (progression.AdWatchTimeStamp >= lastPendingRefillTime)
            {
                return;
            }

            // Rounding up counts part of a day as a whole day, so a stamp 1.2 days before the
            // boundary counts as 2 days.
            var dayCount = (int)Math.Ceiling((lastPendingRefillTime - progression.AdWatchTimeStamp).TotalDays);

            var levelLoss = UnityEngine.Mathf.Pow(zoneEvent.LevelLossRatio, dayCount);
            var newLevel = Math.Max(1, UnityEngine.Mathf.RoundToInt((int)progression.Counter * levelLoss));

            progression.Counter = (SecureInt)newLevel;
            progression.CounterEx = (SecureInt)zoneEvent.GetStaminaMax();
            // The stamp is set to the boundary rather than to the current time, so the next refill
            // happens at the next boundary.
            progression.AdWatchTimeStamp = lastPendingRefillTime;
            progression.IntParams[0] = 0; // no paid refills since daily

            Core.StatisticProvider.GMEventsZoneStaminaEvent(zoneEvent, ZoneGMEventsExt.StatStaminaDailyRefill, 0);

            _eventManager.CommitProgressionChanges(zoneEvent);
        }

        #endregion

        #region Stamina

        /// <summary>
        /// Spends one stamina and returns true; when stamina is already 0 it returns false and
        /// commits nothing.
        /// </summary>
        public bool DecreaseStamina(SharedTypes.ZoneGMEvent zoneEvent)
        {
            var progression = _eventManager.GetProgression(zoneEvent);
            if (progression.CounterEx == 0)
            {
                return false;
            }

            progression.CounterEx -= 1;
            Core.StatisticProvider.GMEventsZoneStaminaEvent(zoneEvent, ZoneGMEventsExt.StatStaminaSpend, 0);

            _eventManager.CommitProgressionChanges(zoneEvent);
            return true;
        }

        /// <summary>
        /// Restores stamina to the current maximum and counts the refill in IntParams[0], which
        /// GetCurrentStaminaPrice uses to raise the next price.
        /// </summary>
        public void RefillStamina(SharedTypes.ZoneGMEvent zoneEvent)
        {
            var progression = _eventManager.GetProgression(zoneEvent);
            progression.CounterEx = (SecureInt)zoneEvent.GetStaminaMax();

            // count paid refills
            progression.IntParams[0]++;

            _eventManager.CommitProgressionChanges(zoneEvent);
        }

        #endregion

        #region Booster

        /// <summary>
        /// The flag is stored in BoolParams[0] and read back by GetDoubleBoosterDrop.
        /// </summary>
        public void SetDoubleBoosterDrop(SharedTypes.ZoneGMEvent zoneEvent, bool value)
        {
            var progression = _eventManager.GetProgression(zoneEvent);
            progression.BoolParams[0] = value;
            _eventManager.CommitProgressionChanges(zoneEvent);
        }

        #endregion

        #region Internal

        private void UpdatePointDifficulty(SharedTypes.ZoneGMEvent zoneEvent, int difficulty)
        {
            // Difficulty is clamped to at least 1 and then committed. The cached point's
            // BattleDifficulty is updated to match, while its level and spawn settings keep the
            // values they were generated with.
            if (difficulty < 1)
            {
                difficulty = 1;
            }
            var progression = _eventManager.GetProgression(zoneEvent);
            progression.Counter = (SecureInt)difficulty;

            _eventManager.CommitProgressionChanges(zoneEvent);

            if (_zonePoint != null)
            {
                _zonePoint.BattleDifficulty = difficulty;
            }
        }

        /// <summary>
        /// Builds the point from the current difficulty and the event's map name, then generates
        /// the level and swaps in substitute creeps. The level must exist first because
        /// InjectCreeps rewrites its SpawnSettings in place.
        /// </summary>
        private static ZoneGMEventPointState GeneratePoint(SharedTypes.ZoneGMEvent zoneEvent)
        {
            var pointState = new ZoneGMEventPointState
            {
                BattleDifficulty = zoneEvent.GetPointDifficulty(),
                CachedInfo = new MapPointInfo
                {
                    LevelName = zoneEvent.SessionMapName,
                }
            };

            var level = GenerateLevel(pointState);
            InjectCreeps(zoneEvent, level.SpawnSettings);

            pointState.MapLevel = level;
            return pointState;
        }

        /// <summary>
        /// Replaces creeps in spawn settings with zone creeps substitutes
        /// </summary>
        /// <param name="zoneEvent"></param>
        /// <param name="spawnSettings"></param>
        public static void InjectCreeps(SharedTypes.ZoneGMEvent zoneEvent, SpawnSettings spawnSettings)
        {
            // Returns early when the event defines no substitutions; otherwise each wave entry
            // that has a substitute is renamed in place, and the other entries keep their names.
            var creepsToSubstitute = zoneEvent.RequiredCreeps;
            if (creepsToSubstitute == null || creepsToSubstitute.Count == 0)
            {
                return;
            }

            foreach (var spawnWave in spawnSettings.Waves)
            {
                foreach (var waveSettings in spawnWave.settings)
                {
                    var substitute = zoneEvent.GetCreepSubstitute(waveSettings.EntityName);
                    if (!string.IsNullOrEmpty(substitute))
                    {
                        waveSettings.EntityName = substitute;
                    }
                }
            }
        }

        private static MapLevel GenerateLevel(MapPointState pointState)
        {
            // Generates the level in zone event mode, then derives its spawn settings from the
            // base settings at the point's battle difficulty, with no difficulty mode.
            var level = MapLevelGenerator.GenerateMapLevel(pointState, Core.PlayerProfile, SessionMode.ZoneEvent);
            level.SpawnSettings = MapLevelGenerator.GenerateSpawnSettings(level.BaseSpawnSettings,
                SessionMode.ZoneEvent, DifficultyMode.None, null, pointState.BattleDifficulty);
            return level;
        }

        #endregion
    }
}
