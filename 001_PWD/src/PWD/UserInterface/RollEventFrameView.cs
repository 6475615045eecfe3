/*
 * Holds the scene parts that RollEventFrameController works with directly: counters, price
 * buttons, picture, roulette and task containers. It turns skip and watch-ad clicks into events
 * through the base input helper. The controller shows the skip overlay when an animated roll
 * starts and hides it when the spin ends or is skipped.
 */
using System;

namespace PWD.UserInterface {
    using UnityEngine;

    public class RollEventFrameView : CommonView {
        public event Action<CommonView> OnSkipClickEvent;
        public event Action<CommonView> OnWatchAdClickEvent;

        /// <summary>
        /// Sizes the controller's task slot array.
        /// </summary>
        public const int VisibleTasksCount = 5;

        [SerializeField]
        public CurrencyCounterView premiumCurrencyView;

        [SerializeField]
        public CurrencyCounterView eventCurrencyView;

        [SerializeField]
        public UIDownloadableTexture pictureTexture;

        [SerializeField]
        public PriceButtonView rollForPremiumButton;

        [SerializeField]
        public PriceButtonView rollForCurrencyButton;

        [SerializeField]
        public PriceButtonView rollBulkForCurrencyButton;

        [SerializeField]
        public UIRouletteView rouletteView;

        [SerializeField]
        public UIContainerView taskRewardsView;

        [SerializeField]
        public UIContainerView taskDescriptionsView;

        [SerializeField]
        protected GameObject watchAdButton;

        /// <summary>
        /// The controller turns this overlay on only during animated single rolls.
        /// </summary>
        [SerializeField]
        protected GameObject skipTriggerOverlay;

        public void SetSkipTrigger(bool active) {
            skipTriggerOverlay.SetActive(active);
        }

        /// <summary>
        /// The controller calls this with rewarded video availability.
        /// </summary>
        public void SetWatchAdButton(bool active) {
            watchAdButton.SetActive(active);
        }

        public void OnSkipClickHandler() {
            InvokeInputEvent(OnSkipClickEvent, this);
        }

        public void OnWatchAdClickHandler() {
            InvokeInputEvent(OnWatchAdClickEvent, this);
        }
    }
}
