/*
 * Extension and helper methods that read the zone event's progression through the player's GM
 * event manager. From it they derive difficulty, stamina, refill timing and price, currency drops,
 * and formatted name keys. They read the same slots ZoneGMEventManager writes: Counter, CounterEx,
 * BoolParams[0] and IntParams[0]. Starting a session builds a SessionProgress carrying the
 * currency reward for the current difficulty and passes it to Core. The end callback clears the
 * cached point after any session that has a result, so the next GetPoint regenerates it.
 */
using System;
using System.Linq;
using BELVANEX.UserInterface;
using PWD;
using UnityEngine;
using PWD.UserInterface;

namespace BELVANEX
{
    public static class ZoneGMEventsExt
    {
        #region Constants
        
        public const string WarningDoubleDropAlreadyPurchased = "gmevent_zone_warning_double_drop_purchased";
        public const string AskDoubleDropPurchase = "gmevent_zone_ask_purchase_double_booster_drop";
        
        /// <summary>
        /// Field names for statistics events; several of these fields share the name "price".
        /// </summary>
        public const string StatFieldSessionResult = "result";
        public const string StatFieldSessionDifficulty = "difficulty";
        public const string StatFieldSessionChallenge = "challenge";
        public const string StatFieldSessionReward = "reward";
        
        public const string StatFieldStaminaOp = "operation";
        public const string StatFieldStaminaPrice = "price";
        
        public const string StatFieldBoosterDoublePrice = "price";

        public const string StatFieldBoosterId = "booster";
        public const string StatFieldBoosterPrice = "price";
        public const string StatFieldBoosterCount = "count";
        public const string StatFieldBoosterDouble = "double";
        
        /// <summary>
        /// Stamina operation values; ZoneGMEventManager sends DailyRefill and Spend.
        /// </summary>
        public const string StatStaminaDailyRefill = "daily_refill";
        public const string StatStaminaPaidRefill = "paid_refill";
        public const string StatStaminaSpend = "spend";
        
        #endregion

        #region Construction

        /// <summary>
        /// Format templates where {0} is replaced by a base name; for example, "forest" gives
        /// "evp_forest_selected".
        /// </summary>
        private const string EventPointArtName = "evp_{0}";
        private const string EventPointArtNameHighlighted = "evp_{0}_selected";
        private const string EventPointSessionMapTitle = "evp_{0}_title";
        private const string StaminaSpriteName = "stamina_simetric";

        #endregion

        #region Asset Paths

        public static string GetSessionMapTitleKey(string baseSessionMapTitleKey)
        {
            return string.Format(EventPointSessionMapTitle, baseSessionMapTitleKey);
        }

        public static string GetEventPointArtName(this string baseArtName)
        {
            return string.Format(EventPointArtName, baseArtName);
        }

        public static string GetEventPointArtNameHighlighted(this string baseArtName)
        {
            return string.Format(EventPointArtNameHighlighted, baseArtName);
        }

        public static string GetStaminaSpriteName()
        {
            return StaminaSpriteName;
        }

        #endregion

        #region Zone progression

        /// <summary>
        /// A Counter of 0 or less reads as difficulty 1, so callers always get at least 1.
        /// </summary>
        public static int GetPointDifficulty(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            var progression = Core.PlayerProfile.GMEventManager.GetProgression(zoneEvent);
            var val = (int) progression.Counter;
            var difficulty = val > 0 ? val : 1;
            return difficulty;
        }

        public static int GetMaxChallengesCount()
        {
            return 20;
        }

        /// <summary>
        /// Returns 1 whatever isRestart is.
        /// </summary>
        public static int GetSessionStaminaEntryFee(bool isRestart)
        {
            return 1;
        }

        #endregion

        #region Stamina

        /// <summary>
        /// The maximum depends on BoostManager.Active, so it changes when the boost toggles;
        /// OnBoostChange shifts the current stamina to match.
        /// </summary>
        public static int GetStaminaMax(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            return ConstantData.BoostEventStaminaValue(zoneEvent.MaxStamina, BoostManager.Active).Total;
        }

        public static int GetStamina(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            var progression = Core.PlayerProfile.GMEventManager.GetProgression(zoneEvent);
            var stamina = (int) progression.CounterEx;
            return stamina;
        }

        public static TimeSpan GetStaminaRefillTimeout(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            return zoneEvent.GetStaminaRefillTime() - Core.PlayerProfile.CurrentTime;
        }

        /// <summary>
        /// The next refill is today at StaminaRefillHourOffset hours if that time is still ahead,
        /// otherwise the same hour tomorrow. With offset 4, both 10:00 and exactly 04:00 give 04:00
        /// tomorrow, because the comparison is strict.
        /// </summary>
        public static DateTime GetStaminaRefillTime(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            var currentTime = Core.PlayerProfile.CurrentTime;
            var refillTimeOffset = currentTime.Date + TimeSpan.FromHours(zoneEvent.StaminaRefillHourOffset);
            var refillTime = refillTimeOffset > currentTime ? refillTimeOffset : refillTimeOffset + TimeSpan.FromDays(1);
            return refillTime;
        }

        #endregion

        #region Currency

        public static int GetEventCurrency(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            var progression = Core.PlayerProfile.GMEventManager.GetProgression(zoneEvent);
            var currency = progression.GetCurrencyValue();
            return currency;
        }

        /// <summary>
        /// Indexing BoolParams[0] relies on ValidateProgression having given the array one slot.
        /// </summary>
        public static bool GetDoubleBoosterDrop(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            var progression = Core.PlayerProfile.GMEventManager.GetProgression(zoneEvent);
            var active = progression.BoolParams[0];
            return active;
        }

        /// <summary>
        /// The price grows linearly from StaminaRefillStartPrice by one integer step per paid
        /// refill, and stops rising after StaminaRefillPriceDivisor refills. With start 10, end 50
        /// and divisor 4 the step is 10, so prices go 10, 20, 30, 40, and then 50 from the fourth
        /// paid refill on. With end 45 the step rounds down to 8, so the top price is 42. A divisor
        /// of 0 throws.
        /// </summary>
        public static int GetCurrentStaminaPrice(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            var progression = Core.PlayerProfile.GMEventManager.GetProgression(zoneEvent);
            var paidRefillCount = Mathf.Min(progression.IntParams[0], zoneEvent.StaminaRefillPriceDivisor);
            var refillPriceStep = (zoneEvent.StaminaRefillEndPrice - zoneEvent.StaminaRefillStartPrice) / zoneEvent.StaminaRefillPriceDivisor;
            return zoneEvent.StaminaRefillStartPrice + paidRefillCount * refillPriceStep;
        }

        #endregion

        #region Utils

        /// <summary>
        /// Builds a multi-line text summary from the getters above.
        /// </summary>
        public static string LogProgression(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            var builder = new System.Text.StringBuilder();
            builder.AppendFormat("Session difficulty: {0}\n", zoneEvent.GetPointDifficulty());
            builder.AppendFormat("Stamina: {0}/{1}\n", zoneEvent.GetStamina(), zoneEvent.GetStaminaMax());
            builder.AppendFormat("Stamina refill after: {0}\n", zoneEvent.GetStaminaRefillTimeout());
            builder.AppendFormat("Currency: {0}\n", zoneEvent.GetEventCurrency());
            builder.AppendFormat("Double booster: {0}", zoneEvent.GetDoubleBoosterDrop() ? "Active" : "None");
            return builder.ToString();
        }

        #endregion

        #region Session

        /// <summary>
        /// When no progress is passed in, a new one is built with the currency drop for the current
        /// difficulty; a progress that is passed in is used unchanged.
        /// </summary>
        public static void GoToSession(this SharedTypes.ZoneGMEvent zoneEvent, SessionManager.PreviewMode previewMode, SessionProgress sessionProgress = null)
        {
            var playerProfile = Core.PlayerProfile;

            if (sessionProgress == null)
            {
                var difficulty = zoneEvent.GetPointDifficulty();
                var dropAmount = zoneEvent.CurrencyDropForDifficultyLevel(difficulty);
                sessionProgress = GenerateNewSessionProgress(zoneEvent, playerProfile.Level, playerProfile.Collection,
                    dropAmount);
            }
            Core.GoToSession(sessionProgress, previewMode, OnSessionEndCallback);
        }
        
        /// <summary>
        /// Any result other than None clears the point cache, so the next GetPoint rebuilds the
        /// level at the updated difficulty; control then returns to the map.
        /// </summary>
        private static void OnSessionEndCallback(SessionProgress sessionProgress)
        {
            if (sessionProgress.Result != SessionResult.None)
            {
                Core.PlayerProfile.GMEventManager.Zones.InvalidatePointCache();
            }
            Core.OnReturnedToMap(sessionProgress);
        }
        
        /// <summary>
        /// The drop is RewardDropBase multiplied by RewardDropIncrease raised to (difficulty - 1) /
        /// divisor, rounded, with the boost then added. With base 10, increase 2, divisor 1 and
        /// difficulty 3, the drop is 10 * 2^2 = 40 before the boost. A divisor of 0 or less is
        /// treated as 1.
        /// </summary>
        public static int CurrencyDropForDifficultyLevel(this SharedTypes.ZoneGMEvent zoneEvent, int difficulty)
        {
            var baseVal = zoneEvent.RewardDropBase;
            var increaseStep = zoneEvent.RewardDropIncrease;
            var divisor = zoneEvent.RewardDropDivisor > 0 ? zoneEvent.RewardDropDivisor : 1;
            var floatVal = baseVal * Mathf.Pow(increaseStep, (difficulty - 1) / divisor);
            var roundVal = Mathf.RoundToInt(floatVal);

            var addValue = ConstantData.BoostEventDropAddValue(roundVal, BoostManager.Active);
            var dropAmount = addValue.Total;

            // cap limit set in static data
            if (zoneEvent.RewardDropLimit > 0)
            {
                // The cap is boosted in the same way as the drop, so an active boost raises the
                // limit too.
                var dropBoosted = ConstantData.BoostEventDropAddValue(zoneEvent.RewardDropLimit, BoostManager.Active);
                dropAmount = Math.Min(dropAmount, dropBoosted.Total);
            }
            
            return dropAmount;
        }

        /// <summary>
        /// The new progress has no result yet, and its loot resource is the event currency in
        /// dropAmount, which ProcessSessionReport turns into the win reward.
        /// </summary>
        public static SessionProgress GenerateNewSessionProgress(SharedTypes.ZoneGMEvent zoneEvent, int playerLevel,
            ICardCollection cardCollection, int dropAmount)
        {
            var progress = new SessionProgress(zoneEvent.SessionMapName, playerLevel, cardCollection, null, 0, null)
            {
                Result = SessionResult.None,
                Mode = SessionMode.ZoneEvent,
                DifficultyMode = DifficultyMode.None,
                LootResource = GMEventsExt.CreateCurrencyResource(zoneEvent, dropAmount),
            };
            return progress;
        }

        #endregion

        /// <summary>
        /// Returns the ToId of the first substitution whose FromId matches. An empty id, a missing
        /// list or no match gives an empty string, which InjectCreeps treats as no substitute.
        /// </summary>
        public static string GetCreepSubstitute(this SharedTypes.ZoneGMEvent zoneEvent, string creepId)
        {
            if (string.IsNullOrEmpty(creepId))
            {
                return string.Empty;
            }

            if (zoneEvent.RequiredCreeps == null)
            {
                return string.Empty;
            }

            var substitution =
                zoneEvent.RequiredCreeps.FirstOrDefault(s => s.FromId.Equals(creepId));
            var id = substitution != null ? substitution.ToId : string.Empty;
            return id;
        }

        /// <summary>
        /// Logs an error and returns false when no zone event is active.
        /// </summary>
        public static bool ActiveZoneEventHasStamina(this IZoneGMEventManager manager)
        {
            var zoneEvent = manager.GetActive();
            if (zoneEvent == null)
            {
                Log.Error(LogChannels.Gm, "No active ZoneEvent found");
                return false;
            }

            return IsStaminaEnoughForSession(zoneEvent);
        }

        /// <summary>
        /// Any positive stamina is enough, which matches the entry fee of 1.
        /// </summary>
        public static bool IsStaminaEnoughForSession(this SharedTypes.ZoneGMEvent zoneEvent)
        {
            return zoneEvent.GetStamina() > 0;
        }

        public static void ShowEventEndedAlert()
        {
            var ctrl = Ui.Get<ModalController>();
            ctrl.Alert("gmevent_zone_ended_alert_title", "gmevent_zone_ended_alert_message");
        }
    }
}
