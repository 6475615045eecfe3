/*
 * Tracks a time-limited boost that is stored in the player profile data as a begin timestamp, held
 * as a DateTime binary value, and a count of hours. SetData loads the data and sets the static
 * Active flag without raising events. Update then counts down a short cache interval and
 * re-evaluates the state when it runs out. AcquireCardResource turns BoostHour resources into
 * hours, either extending a running boost or restarting it from the player's current time, then
 * saves and reports the change. UpdateState raises OnActiveChangeEvent only when the flag flips,
 * but every call pushes the remaining time to the player's ChangeListener and restarts the
 * countdown.
 */
using System;
using UnityEngine;

namespace PWD
{
    public class BoostManager : IBoostManager
    {
        /// <summary>
        /// The countdown is in the same units as the deltaTime passed to Update; state is rechecked
        /// once this much time has been consumed.
        /// </summary>
        private const float DefaultCacheTimeout = 5;

        private readonly PlayerProfile _player;
        private PlayerProfileData _data;

        /// <summary>
        /// Update decrements this value; SetData and every NotifyUpdateEvent reset it to
        /// DefaultCacheTimeout.
        /// </summary>
        private float _cacheTimeout;


        private enum State
        {
            None,
            Outdated,
            Active
        }

        /// <summary>
        /// Because this is static, all instances share it, and constructing any BoostManager resets
        /// it to false.
        /// </summary>
        public static bool Active { get; private set; }

        public event Action<bool> OnActiveChangeEvent;


        public BoostManager(PlayerProfile player)
        {
            Active = false;
            _player = player;
        }

        public void SetData(PlayerProfileData data)
        {
            _data = data;

            TimeSpan remaining;
            var state = CurrentDataState(out remaining);
            // Active is assigned directly here, so loading data never raises OnActiveChangeEvent
            // or notifies the listener.
            Active = (state == State.Active);
            _cacheTimeout = DefaultCacheTimeout;
        }

        /// <summary>
        /// For example, with a timeout of 5 and a deltaTime of 0.5, the tenth call brings the
        /// countdown to 0, which is not above 0, so UpdateState runs and resets the countdown.
        /// </summary>
        public void Update(float deltaTime)
        {
            _cacheTimeout -= deltaTime;
            if (_cacheTimeout > 0)
                return;

            UpdateState();
        }

        public bool IsBoostActive(out TimeSpan remaining)
        {
            var state = CurrentDataState(out remaining);
            return (state == State.Active);
        }


        /// <summary>
        /// Returns false and changes nothing for any resource that is not BoostHour or whose amount
        /// is zero or negative.
        /// </summary>
        public bool AcquireCardResource(PlayerResource resource, CurrencyAction currencyAction)
        {
            if (resource.Type.Type != ResourceTypes.BoostHour)
                return false;
            if (resource.Amount <= 0)
                return false;

            AddHours(resource.Amount);

            var removedResource = PlayerResource.CreateBoostHour(resource.Amount);
            Core.StatisticProvider.ResourceTakenEvent(removedResource, currencyAction);
            return true;
        }


        /// <summary>
        /// Returns None when either stored field is zero, and Outdated when begin plus count hours
        /// is at or before the player's current time; in both cases remaining stays zero. Otherwise
        /// it returns Active with the time left, for example a begin of 10:00, a count of 3 and a
        /// current time of 11:30 give 1h30.
        /// </summary>
        private State CurrentDataState(out TimeSpan remaining)
        {
            remaining = TimeSpan.Zero;

            if (_data.BoostBegin == 0 || _data.BoostCount == 0)
                return State.None;

            var timeBegin = DateTime.FromBinary(_data.BoostBegin);
            var timeEnd = timeBegin + TimeSpan.FromHours(_data.BoostCount);

            var now = _player.CurrentTime;
            if (timeEnd <= now)
                return State.Outdated;

            remaining = timeEnd - now;
            return State.Active;
        }


        private void AddHours(int value)
        {
            if (value <= 0)
                return;

            TimeSpan remaining;
            var state = CurrentDataState(out remaining);
            // A running boost keeps its begin time and gains hours, so 2 hours begun at 10:00 plus
            // 3 more end at 15:00. An expired or absent boost restarts at now with only the new
            // hours, and its old count is dropped.
            if (state == State.Active)
            {
                var newValue = (SecureInt)_data.BoostCount + value;
                SetStoredData(_data.BoostBegin, newValue);
            }
            else
            {
                var newBegin = _player.CurrentTime.ToBinary();
                SetStoredData(newBegin, value);
            }

            // Re-evaluating at once raises the change event and pushes the new remaining time
            // without waiting for the cache countdown.
            UpdateState();
        }


        private void SetStoredData(long begin, int count)
        {
            _data.BoostBegin = begin;
            _data.BoostCount = count;
            _player.SaveLocalDeferred();
        }


        private void UpdateState()
        {
            TimeSpan remaining;
            var state = CurrentDataState(out remaining);

            var active = state == State.Active;
            if (Active != active)
            {
                Active = active;
                NotifyChangeEvent(active);
            }

            NotifyUpdateEvent(active, remaining);
        }


        private void NotifyChangeEvent(bool newState)
        {
            if (OnActiveChangeEvent != null)
                OnActiveChangeEvent(newState);
        }


        private void NotifyUpdateEvent(bool active, TimeSpan remaining)
        {
            // The reset happens before the listener check, so the countdown restarts even when no
            // ChangeListener is set.
            _cacheTimeout = DefaultCacheTimeout;

            if (_player.ChangeListener == null)
                return;
            _player.ChangeListener.UpdateBoost(active, remaining);
        }
    }


    public static class BoostManagerExt
    {
        private const string BoostStatusInactive = "boost_status_inactive";
        private const string BoostStatusRemaining = "boost_status_remaining";
        private const string BoostButtonInactive = "boost_button_inactive";


        public static string LocalizeTopUpValue(this int hours)
        {
            var span = TimeSpan.FromHours(hours);
            var text = TextManager.LocalizeTimeSpan(span);
            return text;
        }

        public static string LocalizeStatusInactive()
        {
            var text = TextManager.GetText(BoostStatusInactive);
            return text;
        }

        public static string LocalizeStatusRemaining(this TimeSpan remaining)
        {
            var time = TextManager.LocalizeTimeSpan(remaining);
            var text = TextManager.ParseAndFormat(BoostStatusRemaining, time);
            return text;
        }

        public static string LocalizeButtonInactive()
        {
            var text = TextManager.GetText(BoostButtonInactive);
            return text;
        }


        /// <summary>
        /// Wraps the out-parameter form for callers that need only the flag.
        /// </summary>
        public static bool IsBoostActive(this IBoostManager manager)
        {
            TimeSpan remaining;
            var result = manager.IsBoostActive(out remaining);
            return result;
        }

        /// <summary>
        /// Only an exact, case-sensitive "RU" code selects the Russian banner; every other language
        /// code gets the English one.
        /// </summary>
        public static string GetShopBannerTexture()
        {
            var code = TextManager.GetLanguageAbbreviation();
            var texture = code.Equals("RU", StringComparison.Ordinal) ? "boost_banner_shop_ru" : "boost_banner_shop_en";
            return texture;
        }
    }
}
