/*
 * Tracks the player's time-limited shop offers stored in the profile data and keeps the premium
 * shop in step with them. SetData must supply that data before any query or sync. SetServerRecords
 * drops stale daily or weekly states, creates states for newly granted offers and adds every state
 * back to the shop. Shown marks offers as seen and then calls CheckTimers. CheckTimers asks the
 * shop for fresh settings once an expiry time has passed, but only while offerUpdateLimit is above
 * zero and no request is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELVANEX;

namespace PWD
{
    public class TimeOfferManager
    {
        public static bool LogEnabled;
        /// <summary>
        /// Number of refresh requests still allowed; each sync spends one and Reset restores 4.
        /// </summary>
        private int offerUpdateLimit = 4;
        private bool _enabled;
        private PlayerProfile _profile;
        private IPlayerProfileCommon _common;
        private IPlayerProfileRandom _profileRandom;
        private PlayerProfileData _profileData;
        /// <summary>
        /// Set when a refresh is requested and cleared by the next sync, so repeated Shown calls do
        /// not send duplicate requests.
        /// </summary>
        private bool waitingForNewOffers;

        public TimeOfferManager(PlayerProfile profile, IPlayerProfileRandom profileRandom, IPlayerProfileCommon common)
        {
            _profile = profile;
            _profileRandom = profileRandom;
            _common = common;
        }

        public DateTime DailyExpirationTime { get; private set; }
        public DateTime WeeklyExpirationTime { get; private set; }

        /// <summary>
        /// False while the profile time is invalid; the expiry instant itself still counts as not
        /// expired.
        /// </summary>
        public bool IsDailyExpired
        {
            get
            {
                return _profile.IsCurrentTimeValid && _profile.CurrentTime > this.DailyExpirationTime;
            }
        }

        public bool IsWeeklyExpired
        {
            get
            {
                return _profile.IsCurrentTimeValid && _profile.CurrentTime > this.WeeklyExpirationTime;
            }
        }

        public TimeOfferState GetOfferState(string id)
        {
            TimeOfferState result;
            // Leaves result null when the id has no state.
            _profileData.TimeOffers.TryGetValue(id, out result);
            return result;
        }

        public TimeOfferState GetOfferStateByProduct(string productId)
        {
            // Returns the first state whose setting's product id matches, or null when none does.
            return _profileData.TimeOffers.Values.FirstOrDefault(s => s.Setting.Product.ProductId == productId);
        }

        public int NewCount()
        {
            if (_profileData.TimeOffers.Count > 0)
            {
                return _profileData.TimeOffers.Values.Count(o => o.WasSeen == false);
            }

            return 0;
        }

        public int NewCount(TimeOfferCategory category)
        {
            if (_profileData.TimeOffers.Count > 0)
            {
                return _profileData.TimeOffers.Values.Count(o => o.WasSeen == false && o.Category == category);
            }

            return 0;
        }

        /// <summary>
        /// Marks every unseen offer of one category as seen. The save and shop update run only if
        /// something changed, but the timer check runs on every call.
        /// </summary>
        public void Shown(TimeOfferCategory shownCategory)
        {
            var change = false;
            foreach (var pair in _profileData.TimeOffers)
            {
                var state = pair.Value;
                if (state.WasSeen == false && shownCategory == state.Category)
                {
                    state.WasSeen = true;
                    change = true;
                }
            }
            if (change)
            {
                _profile.SaveLocalDeferred();
                if (_common.ChangeListener != null)
                {
                    _common.ChangeListener.UpdateShop();
                }
            }
            this.CheckTimers();
        }

        /// <summary>
        /// MinValue expiry times make IsDailyExpired and IsWeeklyExpired true as soon as the
        /// profile time is valid, so the next CheckTimers asks for new offers.
        /// </summary>
        public void Reset()
        {
            this.offerUpdateLimit = 4;
            this.DailyExpirationTime = DateTime.MinValue;
            this.WeeklyExpirationTime = DateTime.MinValue;
        }

        /// <summary>
        /// Returns at once while a request is pending; otherwise requests fresh settings when
        /// either period has expired and attempts remain.
        /// </summary>
        private void CheckTimers()
        {
            if (waitingForNewOffers)
            {
                return;
            }
            bool shouldUpdateTimeOffers = this.IsDailyExpired || this.IsWeeklyExpired;

            if (shouldUpdateTimeOffers && this.offerUpdateLimit > 0)
            {
                waitingForNewOffers = true;
                Log.Info(LogChannels.Online, "Time offers expired. Asking for fresh ones.");
                Core.PremiumShop.UpdateTimeOffersSettings(null);
            }
        }

        public void SetData(PlayerProfileData data)
        {
            _profileData = data;
        }

        public void SetServerRecords(List<TimeOfferRecord> serverRecords)
        {
            // The shop's time offers are cleared first and every stored state is added back, so
            // afterwards the shop list matches the profile.
            Core.PremiumShop.ClearTimeOffers();
            this.SyncWithProfile(ConstantData.OfferConfig.TimeOfferSettings, serverRecords);
            foreach (TimeOfferState state in _profileData.TimeOffers.Values)
            {
                this.ActivateOfferInShop(state);
            }
            if (_common.ChangeListener != null)
            {
                _common.ChangeListener.UpdateShop();
            }
            this._enabled = true;
        }

        /// <summary>
        /// Spends one refresh attempt and clears the pending flag even when newSettings is null.
        /// </summary>
        private void SyncWithProfile(SharedTypes.TimeOfferSettings newSettings, List<TimeOfferRecord> serverRecords)
        {
            waitingForNewOffers = false;
            offerUpdateLimit--;
            if (newSettings == null)
            {
                return;
            }
            // A change in operator edit time forces both categories to be cleared, whatever their
            // end times.
            var hasChanges = _profileData.OperatorTimeOffersEditTime != newSettings.OperatorEditTime;
            _profileData.OperatorTimeOffersEditTime = newSettings.OperatorEditTime;

            this.DailyExpirationTime = newSettings.DailyOffersEndTime;
            this.WeeklyExpirationTime = newSettings.WeeklyOffersEndTime;

            // A new daily end time starts a new period, so existing daily states are dropped;
            // weekly states follow the same rule.
            var needUpdateDaily = _profileData.DailyTimeOffersRefreshTime != this.DailyExpirationTime || hasChanges;
            _profileData.DailyTimeOffersRefreshTime = this.DailyExpirationTime;

            var needUpdateWeekly = _profileData.WeeklyTimeOffersRefreshTime != this.WeeklyExpirationTime || hasChanges;
            _profileData.WeeklyTimeOffersRefreshTime = this.WeeklyExpirationTime;

            if (LogEnabled) { Log.Info(LogChannels.Offers, "Will clear daily: {0}, weekly: {1} time offers. Triggered by operator changes: {2}", needUpdateDaily, needUpdateWeekly, hasChanges); }

            // Keys are copied first because removing entries from a dictionary while enumerating
            // it throws.
            var existIds = _profileData.TimeOffers.Keys.ToArray();
            foreach (string key in existIds)
            {
                var state = _profileData.TimeOffers[key];
                if (state.Category == TimeOfferCategory.Daily && needUpdateDaily
                    || state.Category == TimeOfferCategory.Weekly && needUpdateWeekly)
                {
                    _profileData.TimeOffers.Remove(key);
                }
            }

            // Without records, the cleared states are not refilled.
            if (serverRecords == null)
            {
                return;
            }

            TimeOfferRecord record;
            var serverIdentifires = new Dictionary<string, TimeOfferRecord>();
            for (int i = 0; i < serverRecords.Count; i++)
            {
                record = serverRecords[i];
                // Records are keyed by product id, so a later record with the same id replaces an
                // earlier one.
                serverIdentifires[record.ProductId] = record;
            }

            foreach (var serverOffer in SettingsStorage.ContextOfferSettings.Values)
            {
                if (serverIdentifires.TryGetValue(serverOffer.Product.ProductId, out record))
                {
                    TimeOfferState state;
                    // Existing states are kept, so seen flags and remaining buy counts survive any
                    // sync that did not clear their category.
                    if (_profileData.TimeOffers.TryGetValue(serverOffer.Id, out state) == false)
                    {
                        state = new TimeOfferState(serverOffer.Id, record);
                        _profileData.TimeOffers.Add(serverOffer.Id, state);
                    }
                    
                    if (LogEnabled) { Log.Info(LogChannels.Offers, serverOffer.Product.ProductId + " enable: " + record.ToLogString()); }
                }
            }
        }

        private void ActivateOfferInShop(TimeOfferState state)
        {
            var shopProduct = Spark.CloneObject(typeof(PremiumShopItem), state.Setting.Product) as PremiumShopItem;
            if (LogEnabled) { Log.Info(LogChannels.Offers, "Activate offer {0} product {1}", state.OfferId, shopProduct.ProductId); }

            Core.PremiumShop.AddTimeOffer(state.OfferId, shopProduct);
        }

        /// <summary>
        /// Null states are ignored; otherwise one purchase is taken from BuyCountLeft.
        /// </summary>
        public void AfterBuy(TimeOfferState state)
        {
            if (state == null)
            {
                return;
            }

            state.BuyCountLeft--;
        }
    }
}
