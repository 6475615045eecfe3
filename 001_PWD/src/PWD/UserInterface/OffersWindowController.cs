/*
 * Drives a window with three offer panels (regular, daily and weekly) that toggles and buttons
 * switch through SetState. SetState records the choice in the window context, and Enable calls
 * SetState again, so a window reopened without Exit returns to the panel last selected. SetState
 * refuses to switch while the device has no network. The same state picks the header: a fixed
 * title for the regular panel, or a countdown to the daily or weekly expiry that Update refreshes
 * about once a second. Exit resets the state to the regular panel and hides every panel after
 * closing the window.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;
using BELVANEX;

namespace PWD.UserInterface
{
    /// <summary>
    /// Window typed by OffersWindowContext, whose State field carries the selected panel between
    /// SetState, Update, UpdateTimers and Exit.
    /// </summary>
    public class OffersWindowController : Window<OffersWindowContext>
    {
        [SerializeField]
        private Transform _shopContainer;

        [SerializeField]
        private UILabel _headerLabel;

        [SerializeField]
        private OfferShopPanel _offerShopController;

        [SerializeField]
        private OfferShopPanel _dailyOfferShopController;

        [SerializeField]
        private OfferShopPanel _weeklyOfferShopController;

        [SerializeField]
        private UIToggle _regularToggle;

        [SerializeField]
        private UIToggle _dailyToggle;

        [SerializeField]
        private UIToggle _weeklyToggle;

        [SerializeField]
        private GameObject _offersNotification;

        [SerializeField]
        private UILabel _offersNewCount;

        [SerializeField]
        private GameObject _dailyOffersNotification;

        [SerializeField]
        private UILabel _dailyOffersNewCount;

        [SerializeField]
        private GameObject _weeklyOffersNotification;

        [SerializeField]
        private UILabel _weeklyOffersNewCount;

        [SerializeField]
        private GameObject _noProductsLabel;

        /// <summary>
        /// Seconds built up from unscaled frame time since the last header refresh; it is reset to
        /// zero each time it passes one second.
        /// </summary>
        private float _elapsedTime;

        private void Start()
        {
            // All panels start hidden and the window starts disabled; SetState later activates the
            // container and the panel for the chosen state.
            _shopContainer.gameObject.SetActive(false);
            _offerShopController.gameObject.SetActive(false);
            _dailyOfferShopController.gameObject.SetActive(false);
            _weeklyOfferShopController.gameObject.SetActive(false);
            Disable();
        }

        public override void Show(OffersWindowContext context)
        {
            Enable();
            // Show pushes the top info with true and Hide pushes it with false, both with the same
            // second argument.
            Ui.Get<MapUiController>().PushTopInfo(true, 60);
            // Asks the supersonic manager to reinitialize against the current player profile each
            // time the window is shown.
            Core.SupersonicManager.TryReinit(Core.PlayerProfile);
        }

        public override void Hide(bool overlap)
        {
            Ui.Get<MapUiController>().PushTopInfo(false, 60);
            Disable();
        }

        public override void Enable()
        {
            base.Enable();
            // Re-applies the state stored in the context; if the network is unreachable, this only
            // raises the alert and the panels stay as they were.
            SetState(Context.State);
            UpdateNotifications();
        }

        public void Update()
        {
            // Only the daily and weekly headers carry a countdown, so the regular panel skips the
            // timer entirely.
            if (Context.State != OfferWindowState.RegularPanel)
            {
                _elapsedTime += Time.unscaledDeltaTime;

                // Unscaled time keeps the countdown running when the time scale changes; the
                // refresh fires once more than a second has built up, and any remainder is
                // dropped.
                if (_elapsedTime > 1)
                {
                    _elapsedTime = 0;

                    UpdateTimers();
                }
            }
        }

        private void UpdateNotifications()
        {
            var pp = Core.PlayerProfile;

            var counts = pp.ContextOfferManager.NewCount();
            // Each badge shows only for a positive count, and its label text is left unchanged
            // while the badge is hidden.
            _offersNotification.SetActive(counts > 0);

            if (counts > 0)
            {
                _offersNewCount.text = counts.ToString();
            }

            var counts2 = pp.TimeOfferManager.NewCount(TimeOfferCategory.Daily);
            _dailyOffersNotification.SetActive(counts2 > 0);
            if (counts2 > 0)
            {
                _dailyOffersNewCount.text = counts2.ToString();
            }

            var counts3 = pp.TimeOfferManager.NewCount(TimeOfferCategory.Weekly);
            _weeklyOffersNotification.SetActive(counts3 > 0);
            if (counts3 > 0)
            {
                _weeklyOffersNewCount.text = counts3.ToString();
            }
        }

        /// <summary>
        /// Each successful SetState hides this label again.
        /// </summary>
        public void SetEnabledNoProductsLabel(bool en)
        {
            _noProductsLabel.SetActive(en);
        }

        public void SetState(OfferWindowState newState)
        {
            // Without network the state is not changed and no panel is touched; only an alert is
            // shown.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Ui.Get<ModalController>().Alert("warning_title", "warning_internet_not_reachable");
                return;
            }

            SetEnabledNoProductsLabel(false);
            Context.State = newState;

            // All toggles are cleared first so that only the one for the new state is set in the
            // switch below.
            _regularToggle.value = false;
            _dailyToggle.value = false;
            _weeklyToggle.value = false;

            _shopContainer.gameObject.SetActive(true);
            switch (Context.State)
            {
                case OfferWindowState.RegularPanel:
                    _regularToggle.value = true;
                    // Selecting the regular panel again while it is already visible returns here,
                    // before Open and before the badges and header are refreshed.
                    if (_offerShopController.gameObject.activeSelf)
                    {
                        return;
                    }
                    _offerShopController.gameObject.SetActive(true);
                    _dailyOfferShopController.gameObject.SetActive(false);
                    _weeklyOfferShopController.gameObject.SetActive(false);
                    _offerShopController.Open();
                    break;
                case OfferWindowState.DailyPanel:
                    _dailyToggle.value = true;
                    _offerShopController.gameObject.SetActive(false);
                    _dailyOfferShopController.gameObject.SetActive(true);
                    _weeklyOfferShopController.gameObject.SetActive(false);
                    _dailyOfferShopController.Open();
                    break;
                case OfferWindowState.WeeklyPanel:
                    _weeklyToggle.value = true;
                    _offerShopController.gameObject.SetActive(false);
                    _dailyOfferShopController.gameObject.SetActive(false);
                    _weeklyOfferShopController.gameObject.SetActive(true);
                    _weeklyOfferShopController.Open();
                    break;
            }

            // Reached for every state except a repeated regular selection, so the badges and the
            // header text match the new state.
            UpdateNotifications();
            UpdateTimers();
        }

        public void OpenRegularPanel()
        {
            SetState(OfferWindowState.RegularPanel);
        }

        public void OpenDailyPanel()
        {
            SetState(OfferWindowState.DailyPanel);
        }

        public void OpenWeeklyPanel()
        {
            SetState(OfferWindowState.WeeklyPanel);
        }

        public void OpenDailyRewards()
        {
            Ui.ShowWindow(new DailyRewardContext(false));
        }

        public void Exit()
        {
            Ui.Get<MapUiController>().UpdateShopNotification();

            // Resetting to the regular panel means the next Show starts there, because Enable
            // re-applies Context.State.
            Context.State = OfferWindowState.RegularPanel;
            Ui.CloseWindow();
            _shopContainer.gameObject.SetActive(false);
            _offerShopController.gameObject.SetActive(false);
            _dailyOfferShopController.gameObject.SetActive(false);
            _weeklyOfferShopController.gameObject.SetActive(false);
        }

        protected void UpdateTimers()
        {
            if (Context.State == OfferWindowState.RegularPanel)
            {
                _headerLabel.text = TextManager.GetText("offers_SpecialPanel_title");
            }
            else
            {
                string str;
                var tom = Core.PlayerProfile.TimeOfferManager;
                // The state chooses between the daily and weekly expiry; an expiry already passed
                // is clamped to a zero span instead of being shown as negative.
                DateTime expirationTime = Context.State == OfferWindowState.DailyPanel ? tom.DailyExpirationTime : tom.WeeklyExpirationTime;
                TimeSpan timeSpan = expirationTime - Core.PlayerProfile.CurrentTime;
                if (timeSpan < TimeSpan.Zero)
                    str = TextManager.LocalizeDateTime(TimeSpan.Zero);
                else str = TextManager.LocalizeDateTime(expirationTime - Core.PlayerProfile.CurrentTime);

                // The localization key is built from the enum name, so DailyPanel gives
                // offers_DailyPanel_title, and the remaining time is passed to its format as
                // argument 0.
                _headerLabel.text = string.Format(TextManager.GetExternalText("offers_" + Context.State + "_title"), str);
            }
        }
    }
}
