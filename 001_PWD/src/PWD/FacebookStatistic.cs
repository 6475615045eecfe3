/*
 * Forwards analytics events to the Facebook app-events API. It holds them back until the SDK has
 * initialized and Start has been called. SendEvent is the single gate: events that arrive too
 * early go into _deferredEvents with their parameters, and Start either replays or discards that
 * queue. The constructor's FB.Init callback and Start share the _started flag, so whichever of the
 * two happens last triggers the flush. Stop only clears _started, after which new events queue
 * again instead of being sent. Of the statistics-interface methods, LevelUpEvent is the one that
 * reaches SendEvent.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PWD
{
    public class FacebookStatistic : IStatisticProvider
    {
        /// <summary>
        /// SendEvent drops events with more parameters than this rather than trimming them; for
        /// example, a 26-entry dictionary is refused with a warning.
        /// </summary>
        public const int MAX_PARAMS_COUNT = 25;
        public const int MAX_NAME_LENGTH = 40;
        public const int MAX_PARAM_LENGTH = 100;

        /// <summary>
        /// Gates LogInfo and LogWarning; while it is false, every warning from SendEvent is silent.
        /// </summary>
        private bool _debugLog = false;
        /// <summary>
        /// Set by Start and cleared by Stop; read by SendEvent, LevelUpEvent and the FB.Init
        /// callback.
        /// </summary>
        private bool _started = false;

        /// <summary>
        /// Holds events that came in before the SDK was ready or before Start ran, in arrival
        /// order, each paired with its possibly null parameter dictionary. The queue has no size
        /// limit, and only Start empties it.
        /// </summary>
        private readonly List<KeyValuePair<string, Dictionary<string, object>>> _deferredEvents = 
            new List<KeyValuePair<string, Dictionary<string, object>>>();

        public FacebookStatistic()
        {
            // Init is requested only when the SDK is not yet initialized; if it already is, no
            // ActivateApp call is made here.
            if (!FB.IsInitialized)
            {
                FB.Init(() =>
                {
                    // Activation and the flush happen only if initialization actually succeeded.
                    if (FB.IsInitialized)
                    {
                        FB.ActivateApp();
                        // If Start ran before the SDK was ready, the events it tried to replay
                        // went back into the queue, so Start(true) runs again to send them now.
                        if (_started)
                        {
                            Start(true);
                        }
                    }
                }, null);
            }
        }

        private void LogInfo(string message, params object[] args)
        {
            if (_debugLog)
            {
                Log.Info(LogChannels.Facebook, "[FacebookAnalytics] " + message, args);
            }
        }

        private void LogWarning(string message, params object[] args)
        {
            if (_debugLog)
            {
                Log.Warning(LogChannels.Facebook, "[FacebookAnalytics] " + message, args);
            }
        }

        private void SendEvent(string eventName, Dictionary<string, object> eventParams = null)
        {
            // A null or empty name is dropped outright and not queued.
            if (string.IsNullOrEmpty(eventName))
            {
                LogWarning("[SendEvent] [FB] Empty event name. Event report canceled");
                return;
            }
            // Before initialization the event is queued, to be replayed by the init callback's
            // Start(true).
            if (!FB.IsInitialized)
            {
                LogWarning("[SendEvent] [FB] FB was not initialized. {0} event report canceled", eventName);
                _deferredEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, eventParams));
                return;
            }
            // Once initialized but before Start, or after Stop, events are queued silently.
            if(!_started)
            {
                _deferredEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, eventParams));
                return;
            }

            // The parameter limit is checked only at send time, so an oversized event is queued
            // first and then dropped when replayed.
            if (eventParams != null && eventParams.Count > MAX_PARAMS_COUNT)
            {
                LogWarning("[SendEvent] [FB] Trying to send {0} params, while limit is {1}. {2} event report canceled", eventParams.Count, MAX_PARAMS_COUNT, eventName);
                LogWarning("TODO: Cut number of props here.");
                return;
            }

            FB.LogAppEvent(eventName, parameters: eventParams);
        }

#region IStatistics
        /// <summary>
        /// _started is set first so replayed events pass SendEvent's start check. The queue is
        /// copied and cleared before replay because each SendEvent call may append to
        /// _deferredEvents again, for example while the SDK is still uninitialized, which would
        /// otherwise modify the list while it is being enumerated.
        /// </summary>
        public void Start(bool sendDeferredEvents)
        {
            _started = true;
            var deferredEvents = _deferredEvents.ToArray();
            _deferredEvents.Clear();
            // With false, everything queued so far is discarded and only later events are sent.
            if (sendDeferredEvents)
            {
                foreach (var e in deferredEvents)
                {
                    SendEvent(e.Key, e.Value);
                }
            }
        }

        /// <summary>
        /// Does not touch the queue; events logged after this accumulate until the next Start.
        /// </summary>
        public void Stop()
        {
            _started = false;
        }

        /// <summary>
        /// Sends two events. The first is a custom one carrying the level as a parameter, which may
        /// be deferred. The second is the SDK's standard level-achieved event with the level passed
        /// as its numeric value; it is sent only when the SDK is ready and started, and otherwise
        /// it is lost rather than queued.
        /// </summary>
        public void LevelUpEvent(int level)
        {
            var eventParams = new Dictionary<string, object>();
            eventParams.Add("level", level);
            SendEvent("level_up", eventParams);

            if (!FB.IsInitialized || !_started) return;
            FB.LogAppEvent("fb_mobile_level_achieved", level);
        }

        public void RevenueEvent(string productId, bool offer, string transactionId, int price, decimal localPrice,
            string localCurrency)
        {
        }

        public void InitWithPlayerProfile(IPlayerProfileStatistic profile)
        {
        }

        public void InitWithClient(IClientStatistic client)
        {
        }

        public void OfferEvent(string eventName, string productName, string transactionId, PurchaseSource source, int price, string currency)
        {
        }

        public void BattleStartEvent(MapPointState state, SessionProgress progress, string deckId)
        {
        }

        public void BattleRestartedEvent(MapPointState state, SessionEndReport report, string deckId)
        {
        }

        public void BattleContinueEvent(MapPointState state, SessionProgress progress, double battleTime, int waveCount, string deckId)
        {
        }

        public void BattleFinishEvent(MapPointState state, SessionEndReport report, bool aborted, string deckId)
        {
        }

        public string CurrentDeckEvent(string buid, IEnumerable<RegularCardInstance> deck)
        {
            return string.Empty;
        }

        public void SpendResourceEvent(PlayerResource resource, CurrencyAction action)
        {
        }

        public void SpendVideoEvent(string context)
        {
        }

        public void ItemBoughtEvent(int slot, ResourceTypes currency, int price, float discount, ICardInstance card, int isShared)
        {
        }

        public void ResourceBoughtEvent(ResourceTypes currency, int price, string itemName, int quantity, bool isFast = false)
        {
        }

        public void BoosterBoughtEvent(string currency, int price, string itemName, int quantity = 1)
        {
        }

        public void CardTakenEvent(ICardInstance card, CurrencyAction action, int isShared)
        {
        }

        public void ResourceTakenEvent(PlayerResource resource, CurrencyAction action)
        {
        }

        public void CardEvolvedEvent(ICardInstance card, int isShared)
        {
        }

        public void CardFlipedEvent(ICardInstance card, int isShared, string currency, int value)
        {
        }

        public void CardSoldEvent(ICardInstance card, int isShared)
        {
        }

        public void FusedInEvent(ICardInstance target, int targetIsShared, ICardInstance source, int sourceIsShared)
        {
        }

        public void FusedOutEvent(ICardInstance target, int targetIsShared, ICardInstance source, int sourceIsShared)
        {
        }

        public void RuneEjected(string runeCardId)
        {
        }

        public void RuneInserted(string runeCardId)
        {
        }

        public void RuneSold(string runeCardId)
        {
        }

        public void MineCapturedEvent(SessionEndReport report, int newLevel)
        {
        }

        public void MineLostEvent(SessionEndReport report, MiningGroup group, int oldLevel)
        {
        }

        public void RivalRepickedEvent()
        {
        }

        public void TasksResetedEvent()
        {
        }

        public void BonusChestOpenedEvent(List<BonusLootCard> loot)
        {
        }

        public void LeagueChestOpenedEvent(ICardInstance[][] loot)
        {
        }

        public void LeagueRewardCollectedEvent(LeagueMinePointState pointState, LeagueRewardState rewardState)
        {
        }

        public void CardLevelUpEvent(ICardInstance card, int isShared)
        {
        }

        public void LoadedEvent()
        {
        }

        public void NodeReactivatedEvent(MapPointState state, string currency)
        {
        }

        public void NodeRerolledEvent(MapPointState state, string currency, int value)
        {
        }

        public void MailReadEvent(MailboxMessage msg)
        {
        }

        public void MailReceivedEvent(MailboxMessage msg)
        {
        }

        public void MailRewardTakenEvent(MailboxMessage msg)
        {
        }

        public void FacebookConnectedEvent()
        {
        }

        public void FacebookSharedEvent()
        {
        }

        public void LimitIncreasedEvent(string type)
        {
        }

        public void LimitReachedEvent(string type)
        {
        }

        public void UnlockAchievementEvent(string id, int grade)
        {
        }

        public void ProfileResetedEvent(uint newPlayerId)
        {
        }

        public void RandomShopRefreshedEvent()
        {
        }

        public void VideoStartEvent(string id, string context)
        {
        }

        public void VideoFinishedEvent(string id, string context)
        {
        }

        public void CardSharedEvent(ICardInstance card, int isShared)
        {
        }

        public void CardUnsharedEvent(ICardInstance card, int isShared)
        {
        }

        public void CardExperienceCutEvent(ICardInstance card, float hadExp)
        {
        }

        public void HelpRequestedEvent(MapPointState state)
        {
        }

        public void SyncFailedEvent()
        {
        }

        public void MemoryWarningEvent()
        {
        }

        public void FetchMessagesEvent()
        {
        }

        public void LeagueAcquiredEvent(LeagueMinePointState currentState, MiningLeagueGroup assignedGroup, MiningLeagueGroup prevGroup)
        {
        }

        public void LeagueRunOverEvent(LeagueMinePointState runEndState)
        {
        }

        public void GMEventsCurrencyDropEvent(SharedTypes.BaseGMEvent gmEvent, string source, int amount)
        {
        }

        public void GMEventsDoRollEvent(SharedTypes.BaseGMEvent gmEvent, int itemId, int currencyPrice, int premiumPrice, string loot)
        {
        }

        public void GMEventsDoTaskEvent(SharedTypes.BaseGMEvent gmEvent, int itemId, string loot)
        {
        }

        public void GMEventsZoneBattleResultEvent(SharedTypes.ZoneGMEvent zoneEvent, SessionProgress sessionProgress)
        {
        }

        public void GMEventsZoneStaminaEvent(SharedTypes.ZoneGMEvent zoneEvent, string source, int price)
        {
        }

        public void GMEventsZoneDoubleBoosterEvent(SharedTypes.ZoneGMEvent zoneEvent)
        {
        }

        public void GMEventsZoneBoosterEvent(SharedTypes.ZoneGMEvent zoneEvent, string boosterId, int price, int count, bool doubleDrop)
        {
        }

        public void ShopFirstOpeningEvent()
        {
        }

        public void CriticalErrorEvent(string error)
        {
        }
        #endregion
    }
}
