/*
 * Declares every analytics event the game reports, covering battles, shop purchases, card and rune
 * operations, mail, mines, leagues and event-mode activity. A provider is bound to a profile and a
 * client through the Init calls, and Start and Stop bracket sending; Start takes a flag that says
 * whether deferred events go out. Card events usually pass an int isShared marker next to each
 * card, and prices are int amounts with the currency named separately.
 */
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
	/// <summary>
	/// Currently the nee statistic from GM is limited so just declare all events set.
	/// 
	/// Analysts asks to have revenue event with separate amounts of real money and 
	/// game curency, how it will be realized in UA - still keep 1 RevenueEvent that 
	/// will issue 2 events to available providers.
	/// </summary>
    public interface IStatisticProvider
	{
		/// <summary>
		/// Init, Start and Stop mirror the same members of IStatisticController one for one.
		/// </summary>
		void InitWithPlayerProfile(IPlayerProfileStatistic profile);
		void InitWithClient(IClientStatistic client);

		void Start(bool sendDeferredEvents);
		void Stop();

		void LevelUpEvent(int level);
		/// <summary>
		/// Takes the purchase source, so shop purchases and context-offer purchases can be told
		/// apart in the reported data.
		/// </summary>
		void OfferEvent(string eventName, string productName, string transactionId, PurchaseSource source, int price, string currency);
		/// <summary>
		/// The int price and the decimal local price with its currency are separate parameters, so
		/// callers must supply both.
		/// </summary>
		void RevenueEvent(string productName, bool offer, string transactionId, int price, decimal localPrice, string localCurrency);

		/// <summary>
		/// SessionProgress summary - statistic 1-3.
		/// </summary>
		void BattleStartEvent(MapPointState state, SessionProgress progress, string deckId);

		/// <summary>
		/// Player lose - statistic 4.
		/// </summary>
		void BattleRestartedEvent(MapPointState state, SessionEndReport report, string deckId);

		/// <summary>
		/// Continue of the restarted session - statistic 5.
		/// </summary>
		void BattleContinueEvent(MapPointState state, SessionProgress progress, double battleTime, int waveCount, string deckId);

		/// <summary>
		/// Win or lose - statistic 6. Win - levelup/easyToHard.
		/// </summary>
		void BattleFinishEvent(MapPointState state, SessionEndReport report, bool aborted, string deckId);
		/// <summary>
		/// The only member here that returns a value, a string built from buid and the deck cards.
		/// </summary>
		string CurrentDeckEvent(string buid, IEnumerable<RegularCardInstance> deck);
		void SpendResourceEvent(PlayerResource resource, CurrencyAction action);
		void SpendVideoEvent(string context);
		/// <summary>
		/// Reports the shop slot index, the currency type, the price and a float discount together
		/// with the card bought.
		/// </summary>
		void ItemBoughtEvent(int slot, ResourceTypes currency, int price, float discount, ICardInstance card, int isShared);
		/// <summary>
		/// isFast defaults to false and quantity has no default, while BoosterBoughtEvent below
		/// names its currency as a string and defaults quantity to 1.
		/// </summary>
		void ResourceBoughtEvent(ResourceTypes currency, int price, string itemName, int quantity, bool isFast = false);
		void BoosterBoughtEvent(string currency, int price, string itemName, int quantity = 1);

		void CardTakenEvent(ICardInstance card, CurrencyAction action, int isShared);
		void ResourceTakenEvent(PlayerResource resource, CurrencyAction action);
		void CardEvolvedEvent(ICardInstance card, int isShared);
		/// <summary>
		/// Flipping reports the currency as a string along with the amount paid.
		/// </summary>
		void CardFlipedEvent(ICardInstance card, int isShared, string currency, int value);
		void CardSoldEvent(ICardInstance card, int isShared);
		/// <summary>
		/// Fusion events take the target card and the source card, each with its own isShared
		/// marker.
		/// </summary>
		void FusedInEvent(ICardInstance target, int targetIsShared, ICardInstance source, int sourceIsShared);
		void FusedOutEvent(ICardInstance target, int targetIsShared, ICardInstance source, int sourceIsShared);
		/// <summary>
		/// Rune events identify the rune only by its card id string.
		/// </summary>
		void RuneEjected(string runeCardId);
		void RuneInserted(string runeCardId);
		void RuneSold(string runeCardId);

		void MineCapturedEvent(SessionEndReport report, int newLevel);
		void MineLostEvent(SessionEndReport report, MiningGroup group, int oldLevel);
		void RivalRepickedEvent();
		void TasksResetedEvent();
		void BonusChestOpenedEvent(List<BonusLootCard> loot);
		/// <summary>
		/// League chest loot arrives as a jagged array of cards, whereas bonus chest loot above is
		/// a list of BonusLootCard.
		/// </summary>
		void LeagueChestOpenedEvent(ICardInstance[][] loot);
		void LeagueRewardCollectedEvent(LeagueMinePointState pointState, LeagueRewardState rewardState);
		void CardLevelUpEvent(ICardInstance card, int isShared);
		void LoadedEvent();
		void NodeReactivatedEvent(MapPointState state, string currency);
		void NodeRerolledEvent(MapPointState state, string currency, int value = 0);
		void MailReadEvent(MailboxMessage msg);
		void MailReceivedEvent(MailboxMessage msg);
		void MailRewardTakenEvent(MailboxMessage msg);
		void FacebookConnectedEvent();
		void FacebookSharedEvent();
		void LimitIncreasedEvent(string type);
		void LimitReachedEvent(string type);
		void UnlockAchievementEvent(string id, int grade);
		/// <summary>
		/// The new player id is a uint, the same type ISupportController.Auth takes for a client
		/// id.
		/// </summary>
		void ProfileResetedEvent(uint newPlayerId);
		void RandomShopRefreshedEvent();
		void VideoStartEvent(string id, string context);
		void VideoFinishedEvent(string id, string context);
		void CardSharedEvent(ICardInstance card, int isShared);
		void CardUnsharedEvent(ICardInstance card, int isShared);
        /// <summary>
        /// hadExp is the experience the card held, passed as a float.
        /// </summary>
        void CardExperienceCutEvent(ICardInstance card, float hadExp);
		void HelpRequestedEvent(MapPointState state);
		void SyncFailedEvent();
		void MemoryWarningEvent();
		void FetchMessagesEvent();
		/// <summary>
		/// Passes both the newly assigned group and the previous one, so a move between groups is
		/// reported in a single event.
		/// </summary>
		void LeagueAcquiredEvent(LeagueMinePointState currentState, MiningLeagueGroup assignedGroup, MiningLeagueGroup prevGroup);
		void LeagueRunOverEvent(LeagueMinePointState runEndState);
		/// <summary>
		/// Event-mode members take the event object from SharedTypes; the zone variants take its
		/// ZoneGMEvent form.
		/// </summary>
		void GMEventsCurrencyDropEvent(SharedTypes.BaseGMEvent gmEvent, string source, int amount);
		void GMEventsDoRollEvent(SharedTypes.BaseGMEvent gmEvent, int itemId, int currencyPrice, int premiumPrice, string loot);
		void GMEventsDoTaskEvent(SharedTypes.BaseGMEvent gmEvent, int itemId, string loot);
		void GMEventsZoneBattleResultEvent(SharedTypes.ZoneGMEvent zoneEvent, SessionProgress sessionProgress);
		void GMEventsZoneStaminaEvent(SharedTypes.ZoneGMEvent zoneEvent, string source, int price);
		void GMEventsZoneDoubleBoosterEvent(SharedTypes.ZoneGMEvent zoneEvent);
		void GMEventsZoneBoosterEvent(SharedTypes.ZoneGMEvent zoneEvent, string boosterId, int price, int count, bool doubleDrop);
		void ShopFirstOpeningEvent();
        void CriticalErrorEvent(string error);
    }
}
