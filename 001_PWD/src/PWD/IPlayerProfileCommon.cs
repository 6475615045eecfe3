/*
 * Gives code outside the profile a narrow view of it: level, clocks and map point state, local and
 * deferred saving, reward and resource notifications, payment bookkeeping, and access to the
 * profile's managers for tasks, offers, ships, PvP, events and boosts. Callers that need only
 * these members can depend on the interface instead of the full profile class.
 */
using System;
using System.Collections.Generic;
using BELVANEX;

namespace PWD
{
    /// <summary>
    /// Defines a subset of members of PlayerProfile.
    /// </summary>
    public interface IPlayerProfileCommon
    {
        int Level { get; }
        List<MapPointState> ActivePves { get; }
        void SaveLocal();
        void SaveLocalDeferred();
        DateTime CurrentTime { get; }
        DateTime SyncedRealTime { get; }
        void PushMessageToServer(MailboxMessage message);
        void SetTutorialTrigger(TutorialHelperTriggers trigger, float? value = null);
        IStatisticProvider StatisticProvider { get; }

        MapPointState GetPointState(string pointName);
        void SetPointVisibility(MapPointState state, MapPointVisibility visibility, PointVisibilityReason reason);

        void AddRewardMessage(ICardInstance cardInstance, string localizationKey, int clientTimeToLiveDays = 0);
        /// <summary>
        /// Takes both the old and the new amount, so the receiver works out the change itself
        /// rather than being handed a delta.
        /// </summary>
        void ResourceUpdated(PlayerResourceType t, int oldAmount, int newAmount, CurrencyAction action);

        void AddToLevelupBonuses(int level, RegularCardInstance card);

        bool IsUnlocked(GameBonus bonus);

        void SetFirstPaymentTime();
        void UpdateLastPayment(int spentUSDCents);

        PlayerProfile.IChangeListener ChangeListener { get; }
        TaskManager TaskManager { get; }
        ContextOfferManager ContextOfferManager { get; }
        PlayerProfileRegistry Registry { get; }
        ShipManager ShipManager { get; }
        PvpManager PvpManager { get; }
        IGMEventManager GMEventManager { get; }
        IBoostManager BoostManager { get; }
    }
}
