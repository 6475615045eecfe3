/*
 * Fans each statistics call out to a list of IStatisticProvider instances, so callers talk to one
 * object while every provider records the same event. Every method walks _providers in list order
 * and forwards its arguments unchanged; nothing is filtered, converted or buffered. Calls are not
 * wrapped in try/catch, so a provider that throws ends the loop and the providers after it miss
 * that event. CurrentDeckEvent is the only call that returns a value and merges the providers'
 * answers; all the others return nothing.
 */
using System.Collections.Generic;

namespace PWD
{
	public class StatisticAggregator : IStatisticProvider
	{
		/// <summary>
		/// The list is stored by reference, not copied: adding or removing entries in the caller's
		/// list later changes who receives events.
		/// </summary>
		private readonly List<IStatisticProvider> _providers;

		/// <summary>
		/// There is no null check here; a null list only fails at the first forwarded call, when
		/// foreach reaches it. An empty list turns every call into a no-op.
		/// </summary>
		public StatisticAggregator(List<IStatisticProvider> providers)
		{
			_providers = providers;
		}

		/// <summary>
		/// Every provider gets the same profile instance, so one that changes it affects the
		/// providers called after it.
		/// </summary>
		public void InitWithPlayerProfile(IPlayerProfileStatistic profile)
		{
			foreach (var provider in _providers)
			{
				provider.InitWithPlayerProfile(profile);
			}
		}

		public void InitWithClient(IClientStatistic client)
		{
			foreach (var provider in _providers)
			{
				provider.InitWithClient(client);
			}
		}

		/// <summary>
		/// The flag is passed through as given. The aggregator keeps no started state, so calling
		/// Start twice starts each provider twice.
		/// </summary>
		public void Start(bool sendDeferredEvents)
		{
			foreach (var provider in _providers)
			{
				provider.Start(sendDeferredEvents);
			}
		}

		/// <summary>
		/// Providers stop in the same order they started, not in reverse.
		/// </summary>
		public void Stop()
		{
			foreach (var provider in _providers)
			{
				provider.Stop();
			}
		}

		public void LevelUpEvent(int level)
		{
			foreach (var provider in _providers)
			{
				provider.LevelUpEvent(level);
			}
		}

		/// <summary>
		/// price and currency go through untouched; any formatting is left to each provider.
		/// </summary>
		public void OfferEvent(string eventName, string productName, string transactionId, PurchaseSource source, int price, string currency)
		{
			foreach (var provider in _providers)
			{
				provider.OfferEvent(eventName, productName, transactionId, source, price, currency);
			}
		}

		/// <summary>
		/// Both the integer price and the decimal local price are forwarded; the aggregator does
		/// not derive one from the other.
		/// </summary>
		public void RevenueEvent(string productName, bool offer, string transactionId, int price, decimal localPrice, string localCurrency)
		{
			foreach (var provider in _providers)
			{
				provider.RevenueEvent(productName, offer, transactionId, price, localPrice, localCurrency);
			}
		}

		public void BattleStartEvent(MapPointState state, SessionProgress progress, string deckId)
		{
			foreach (var provider in _providers)
			{
				provider.BattleStartEvent(state, progress, deckId);
			}
		}

		public void BattleRestartedEvent(MapPointState state, SessionEndReport report, string deckId)
		{
			foreach (var provider in _providers)
			{
				provider.BattleRestartedEvent(state, report, deckId);
			}
		}

		public void BattleContinueEvent(MapPointState state, SessionProgress progress, double battleTime, int waveCount, string deckId)
		{
			foreach (var provider in _providers)
			{
				provider.BattleContinueEvent(state, progress, battleTime, waveCount, deckId);
			}
		}

		/// <summary>
		/// aborted is forwarded as a flag; aborted and completed battles go through this same call.
		/// </summary>
		public void BattleFinishEvent(MapPointState state, SessionEndReport report, bool aborted, string deckId)
		{
			foreach (var provider in _providers)
			{
				provider.BattleFinishEvent(state, report, aborted, deckId);
			}
		}

		/// <summary>
		/// Every provider is called even after an answer is found, so all of them record the deck.
		/// The result is the first non-null value in list order: providers returning null, "a" and
		/// "b" give "a", and all null or an empty list give null.
		/// </summary>
		public string CurrentDeckEvent(string buid, IEnumerable<RegularCardInstance> deck)
		{
			string result = null;
			foreach (var provider in _providers)
			{
				var value = provider.CurrentDeckEvent(buid, deck);
				if (result == null)
				{
					result = value;
				}
			}
			return result;
		}

		/// <summary>
		/// No currency action is filtered here; actions that StatisticHelper.IgnoredCurrencyAction
		/// flags still reach every provider unless the provider checks for them itself.
		/// </summary>
		public void SpendResourceEvent(PlayerResource resource, CurrencyAction action)
		{
			foreach (var provider in _providers)
			{
				provider.SpendResourceEvent(resource, action);
			}
		}

		public void SpendVideoEvent(string context)
		{
			foreach (var provider in _providers)
			{
				provider.SpendVideoEvent(context);
			}
		}

		/// <summary>
		/// isShared is an int, not a bool, and is passed on the same way; discount goes through as
		/// a float.
		/// </summary>
		public void ItemBoughtEvent(int slot, ResourceTypes currency, int price, float discount, ICardInstance card, int isShared)
		{
			foreach (var provider in _providers)
			{
				provider.ItemBoughtEvent(slot, currency, price, discount, card, isShared);
			}
		}

		/// <summary>
		/// C# takes default values from the compile-time type, so this false applies only to calls
		/// made through a StatisticAggregator variable; calls through IStatisticProvider use the
		/// interface's own default.
		/// </summary>
		public void ResourceBoughtEvent(ResourceTypes currency, int price, string itemName, int quantity, bool isFast = false)
		{
			foreach (var provider in _providers)
			{
				provider.ResourceBoughtEvent(currency, price, itemName, quantity, isFast);
			}
		}

		/// <summary>
		/// The same rule applies to quantity: the default of 1 here holds only for calls typed as
		/// StatisticAggregator.
		/// </summary>
		public void BoosterBoughtEvent(string currency, int price, string itemName, int quantity = 1)
		{
			foreach (var provider in _providers)
			{
				provider.BoosterBoughtEvent(currency, price, itemName, quantity);
			}
		}

		public void CardTakenEvent(ICardInstance card, CurrencyAction action, int isShared)
		{
			foreach (var provider in _providers)
			{
				provider.CardTakenEvent(card, action, isShared);
			}
		}

		/// <summary>
		/// As with spending, every taken-resource action is forwarded, whatever its kind.
		/// </summary>
		public void ResourceTakenEvent(PlayerResource resource, CurrencyAction action)
		{
			foreach (var provider in _providers)
			{
				provider.ResourceTakenEvent(resource, action);
			}
		}

		public void CardEvolvedEvent(ICardInstance card, int isShared)
		{
			foreach (var provider in _providers)
			{
				provider.CardEvolvedEvent(card, isShared);
			}
		}

		public void CardFlipedEvent(ICardInstance card, int isShared, string currency, int value)
		{
			foreach (var provider in _providers)
			{
				provider.CardFlipedEvent(card, isShared, currency, value);
			}
		}

		public void CardSoldEvent(ICardInstance card, int isShared)
		{
			foreach (var provider in _providers)
			{
				provider.CardSoldEvent(card, isShared);
			}
		}

		/// <summary>
		/// target and source are both ICardInstance, so the compiler will not catch them being
		/// swapped at a call site; the same holds for FusedOutEvent.
		/// </summary>
		public void FusedInEvent(ICardInstance target, int targetIsShared, ICardInstance source, int sourceIsShared)
		{
			foreach (var provider in _providers)
			{
				provider.FusedInEvent(target, targetIsShared, source, sourceIsShared);
			}
		}

		public void FusedOutEvent(ICardInstance target, int targetIsShared, ICardInstance source, int sourceIsShared)
		{
			foreach (var provider in _providers)
			{
				provider.FusedOutEvent(target, targetIsShared, source, sourceIsShared);
			}
		}

		public void RuneEjected(string runeCardId)
		{
			foreach (var provider in _providers)
			{
				provider.RuneEjected(runeCardId);
			}
		}

		public void RuneInserted(string runeCardId)
		{
			foreach (var provider in _providers)
			{
				provider.RuneInserted(runeCardId);
			}
		}

		public void RuneSold(string runeCardId)
		{
			foreach (var provider in _providers)
			{
				provider.RuneSold(runeCardId);
			}
		}

		public void MineCapturedEvent(SessionEndReport report, int newLevel)
		{
			foreach (var provider in _providers)
			{
				provider.MineCapturedEvent(report, newLevel);
			}
		}

		public void MineLostEvent(SessionEndReport report, MiningGroup group, int oldLevel)
		{
			foreach (var provider in _providers)
			{
				provider.MineLostEvent(report, group, oldLevel);
			}
		}

		public void RivalRepickedEvent()
		{
			foreach (var provider in _providers)
			{
				provider.RivalRepickedEvent();
			}
		}

		public void TasksResetedEvent()
		{
			foreach (var provider in _providers)
			{
				provider.TasksResetedEvent();
			}
		}

		/// <summary>
		/// One list instance reaches every provider in turn, so an edit made by one provider is
		/// seen by the later ones.
		/// </summary>
		public void BonusChestOpenedEvent(List<BonusLootCard> loot)
		{
			foreach (var provider in _providers)
			{
				provider.BonusChestOpenedEvent(loot);
			}
		}

		/// <summary>
		/// Likewise, a single jagged array is shared by all providers.
		/// </summary>
		public void LeagueChestOpenedEvent(ICardInstance[][] loot)
		{
			foreach (var provider in _providers)
			{
				provider.LeagueChestOpenedEvent(loot);
			}
		}

		public void LeagueRewardCollectedEvent(LeagueMinePointState pointState, LeagueRewardState rewardState)
		{
			foreach (var provider in _providers)
			{
				provider.LeagueRewardCollectedEvent(pointState, rewardState);
			}
		}

		public void CardLevelUpEvent(ICardInstance card, int isShared)
		{
			foreach (var provider in _providers)
			{
				provider.CardLevelUpEvent(card, isShared);
			}
		}

		public void LoadedEvent()
		{
			foreach (var provider in _providers)
			{
				provider.LoadedEvent();
			}
		}

		public void NodeReactivatedEvent(MapPointState state, string currency)
		{
			foreach (var provider in _providers)
			{
				provider.NodeReactivatedEvent(state, currency);
			}
		}

		public void NodeRerolledEvent(MapPointState state, string currency, int value)
		{
			foreach (var provider in _providers)
			{
				provider.NodeRerolledEvent(state, currency, value);
			}
		}

		public void MailReadEvent(MailboxMessage msg)
		{
			foreach (var provider in _providers)
			{
				provider.MailReadEvent(msg);
			}
		}

		public void MailReceivedEvent(MailboxMessage msg)
		{
			foreach (var provider in _providers)
			{
				provider.MailReceivedEvent(msg);
			}
		}

		public void MailRewardTakenEvent(MailboxMessage msg)
		{
			foreach (var provider in _providers)
			{
				provider.MailRewardTakenEvent(msg);
			}
		}

		public void FacebookConnectedEvent()
		{
			foreach (var provider in _providers)
			{
				provider.FacebookConnectedEvent();
			}
		}

		public void FacebookSharedEvent()
		{
			foreach (var provider in _providers)
			{
				provider.FacebookSharedEvent();
			}
		}

		public void LimitIncreasedEvent(string type)
		{
			foreach (var provider in _providers)
			{
				provider.LimitIncreasedEvent(type);
			}
		}

		public void LimitReachedEvent(string type)
		{
			foreach (var provider in _providers)
			{
				provider.LimitReachedEvent(type);
			}
		}

		public void UnlockAchievementEvent(string id, int grade)
		{
			foreach (var provider in _providers)
			{
				provider.UnlockAchievementEvent(id, grade);
			}
		}

		/// <summary>
		/// newPlayerId is unsigned, so callers holding a signed id must cast it explicitly.
		/// </summary>
		public void ProfileResetedEvent(uint newPlayerId)
		{
			foreach (var provider in _providers)
			{
				provider.ProfileResetedEvent(newPlayerId);
			}
		}

		public void RandomShopRefreshedEvent()
		{
			foreach (var provider in _providers)
			{
				provider.RandomShopRefreshedEvent();
			}
		}

		public void VideoStartEvent(string id, string context)
		{
			foreach (var provider in _providers)
			{
				provider.VideoStartEvent(id, context);
			}
		}

		public void VideoFinishedEvent(string id, string context)
		{
			foreach (var provider in _providers)
			{
				provider.VideoFinishedEvent(id, context);
			}
		}

		public void CardSharedEvent(ICardInstance card, int isShared)
		{
			foreach (var provider in _providers)
			{
				provider.CardSharedEvent(card, isShared);
			}
		}

		public void CardUnsharedEvent(ICardInstance card, int isShared)
		{
			foreach (var provider in _providers)
			{
				provider.CardUnsharedEvent(card, isShared);
			}
		}

		public void CardExperienceCutEvent(ICardInstance card, float hadExp)
		{
			foreach (var provider in _providers)
			{
				provider.CardExperienceCutEvent(card, hadExp);
			}
		}

		public void HelpRequestedEvent(MapPointState state)
		{
			foreach (var provider in _providers)
			{
				provider.HelpRequestedEvent(state);
			}
		}

		public void SyncFailedEvent()
		{
			foreach (var provider in _providers)
			{
				provider.SyncFailedEvent();
			}
		}

		public void MemoryWarningEvent()
		{
			foreach (var provider in _providers)
			{
				provider.MemoryWarningEvent();
			}
		}

		public void FetchMessagesEvent()
		{
			foreach (var provider in _providers)
			{
				provider.FetchMessagesEvent();
			}
		}

		public void LeagueAcquiredEvent(LeagueMinePointState currentState, MiningLeagueGroup assignedGroup, MiningLeagueGroup prevGroup)
		{
			foreach (var provider in _providers)
			{
				provider.LeagueAcquiredEvent(currentState, assignedGroup, prevGroup);
			}
		}

		public void LeagueRunOverEvent(LeagueMinePointState runEndState)
		{
			foreach (var provider in _providers)
			{
				provider.LeagueRunOverEvent(runEndState);
			}
		}

		public void GMEventsCurrencyDropEvent(SharedTypes.BaseGMEvent gmEvent, string source, int amount)
		{
			foreach (var provider in _providers)
			{
				provider.GMEventsCurrencyDropEvent(gmEvent, source, amount);
			}
		}

		public void GMEventsDoRollEvent(SharedTypes.BaseGMEvent gmEvent, int itemId, int currencyPrice, int premiumPrice, string loot)
		{
			foreach (var provider in _providers)
			{
				provider.GMEventsDoRollEvent(gmEvent, itemId, currencyPrice, premiumPrice, loot);
			}
		}

		public void GMEventsDoTaskEvent(SharedTypes.BaseGMEvent gmEvent, int itemId, string loot)
		{
			foreach (var provider in _providers)
			{
				provider.GMEventsDoTaskEvent(gmEvent, itemId, loot);
			}
		}

		/// <summary>
		/// Zone calls take SharedTypes.ZoneGMEvent, while the three calls above take
		/// SharedTypes.BaseGMEvent.
		/// </summary>
		public void GMEventsZoneBattleResultEvent(SharedTypes.ZoneGMEvent zoneEvent, SessionProgress sessionProgress)
		{
			foreach (var provider in _providers)
			{
				provider.GMEventsZoneBattleResultEvent(zoneEvent, sessionProgress);
			}
		}

		public void GMEventsZoneStaminaEvent(SharedTypes.ZoneGMEvent zoneEvent, string source, int price)
		{
			foreach (var provider in _providers)
			{
				provider.GMEventsZoneStaminaEvent(zoneEvent, source, price);
			}
		}

		public void GMEventsZoneDoubleBoosterEvent(SharedTypes.ZoneGMEvent zoneEvent)
		{
			foreach (var provider in _providers)
			{
				provider.GMEventsZoneDoubleBoosterEvent(zoneEvent);
			}
		}

		public void GMEventsZoneBoosterEvent(SharedTypes.ZoneGMEvent zoneEvent, string boosterId, int price, int count, bool doubleDrop)
		{
			foreach (var provider in _providers)
			{
				provider.GMEventsZoneBoosterEvent(zoneEvent, boosterId, price, count, doubleDrop);
			}
		}

		public void ShopFirstOpeningEvent()
		{
			foreach (var provider in _providers)
			{
				provider.ShopFirstOpeningEvent();
			}
		}

		/// <summary>
		/// The error text is forwarded as given, and a null string is passed on unchanged.
		/// </summary>
		public void CriticalErrorEvent(string error)
		{
			foreach (var provider in _providers)
			{
				provider.CriticalErrorEvent(error);
			}
		}
	}
}
