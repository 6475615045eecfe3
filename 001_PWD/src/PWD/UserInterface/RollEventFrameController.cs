/*
 * Runs one roll event frame. Show reads the event and its progression from the profile's event
 * manager, builds a shuffled roulette order and caches a card for every reward item. It then fills
 * the parts that stay fixed once, and refreshes counters and tasks again after each change. Almost
 * every button handler calls ActiveRollSkip first, so a click during a spin only ends the spin. A
 * roll is paid with event currency or premium, takes its result from the manager, advances task
 * progression and turns the roulette. Drops go to listeners through the take events, and Hide
 * writes the centered slot back into the window context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface {
    public class RollEventFrameController : CommonView {

        public event Action<ICardInstance> OnPreviewCardEvent;
        public event Action<ICardInstance> OnTakeCardEvent;
        public event Action<ICardInstance[]> OnBulkTakeCardEvent;

        /// <summary>
        /// A bulk roll costs five times the single price and makes five rolls; the same count sizes
        /// _bulkRollResults and the drop array.
        /// </summary>
        private const int BulkRollMultiplier = 5;
        /// <summary>
        /// These are text keys, not shown text; TextManager or the modal controller resolves them.
        /// </summary>
        private const string RollForPremiumMessage = "gmevent_roll_for_premium";
        private const string RollForPremiumButton = "gmevent_roll_for_premium_confirm";
        private const string RollFailGenericMessage = "gmevent_roll_failed_generic";
        private const string RollFailNotEnoughCurrencyMessage = "gmevent_roll_failed_not_enough_currency";
        private const string RollWatchAdCooldown = "gmevent_roll_watch_ad_cooldown";
        private const string RollTaskCompleted = "gmevent_roll_task_completed";

        [SerializeField]
        protected RollEventFrameView view;

        private SharedTypes.RollGMEvent _event;
        private SharedTypes.GMEventProgression _progression;
        private GMEventsWindowContext _context;
        private IGMEventManager _manager;
        private GMEventRewardViewModel _rewardViewModel;
        private ModalController _modal;
        /// <summary>
        /// Maps a visible roulette slot to an index in LootRandom.Items; set in Show and cleared in
        /// Hide.
        /// </summary>
        private IList<int> _rouletteItems;
        /// <summary>
        /// Holds the task index shown in each visible task slot; FillPlaces refills it on every
        /// task refresh.
        /// </summary>
        private int[] _tasks;
        /// <summary>
        /// Index in LootRandom.Items of the last single roll, or -1 when the manager returned no
        /// result; the roulette fill and ShowRouletteDrop read it.
        /// </summary>
        private int _lastRollResult;
        /// <summary>
        /// Item indices from the latest bulk roll, in roll order, read by ShowBulkRouletteDrop.
        /// </summary>
        private readonly int[] _bulkRollResults = new int[BulkRollMultiplier];

        /// <summary>
        /// Handlers are subscribed once for the component's lifetime, so they run against whatever
        /// event the latest Show set.
        /// </summary>
        private void Awake() {
            _tasks = new int[RollEventFrameView.VisibleTasksCount];

            _rewardViewModel = new GMEventRewardViewModel();

            view.pictureTexture.SetTextureCache(Core.TextureCache);

            view.rollForCurrencyButton.OnClickEvent += OnRollForCurrencyHandler;
            view.rollBulkForCurrencyButton.OnClickEvent += OnRollBulkForCurrencyHandler;
            view.rollForPremiumButton.OnClickEvent += OnRollForPremiumHandler;
            view.eventCurrencyView.OnTopUpClickEvent += OnTopUpCurrencyHandler;
            view.premiumCurrencyView.OnShowTooltipEvent += OnShowPremiumTooltip;
            view.premiumCurrencyView.OnHideTooltipEvent += OnHideTooltip;
            view.eventCurrencyView.OnShowTooltipEvent += OnShowCurrencyTooltip;
            view.eventCurrencyView.OnHideTooltipEvent += OnHideTooltip;
            view.rouletteView.OnFillViewEvent += OnFillRouletteViewHandler;
            view.rouletteView.OnRotationCompleteEvent += OnRouletteRotationCompleteHandler;
            view.OnSkipClickEvent += OnSkipClickHandler;
            view.OnWatchAdClickEvent += OnWatchAdClickHandler;
            view.rouletteView.OnItemClickEvent += OnRouletteRewardClickHandler;
            view.taskRewardsView.OnItemClickEvent += OnTaskRewardClickHandler;

            _modal = Ui.Get<ModalController>();
        }

        private void OnDestroy() {
            // Releases the card cache that Show fills.
            _rewardViewModel.CacheClear();
        }

        public void Show(SharedTypes.RollGMEvent rollEvent, GMEventsWindowContext context) {
            // Manager, event, progression and context must be set before FillPersistentData and
            // UpdateMutableData, because both read them.
            _manager = Core.PlayerProfile.GMEventManager;

            _event = rollEvent;
            _progression = _manager.GetProgression(_event);
            _context = context;
            _rouletteItems = RollGMEventShuffle.GetShuffleData(_event.LootRandom);

            // NOTE: filling cache
            _event.LootRandom.Items.ForEach(item => _rewardViewModel.CacheAdd(item.ItemKey));
            _event.LootTask.Items.ForEach(item => _rewardViewModel.CacheAdd(item.ItemKey));

            // Cache entries are added for every random and task item, so later CacheGet calls for
            // previews and drops find their cards.
            view.Visible = true;
            // If a spin is still running, this ends it, and not silently, before the frame is
            // refilled.
            ActiveRollSkip();
            view.SetSkipTrigger(false);
            
            // NOTE: resetting container items
            view.taskRewardsView.SetItems(5, null);
            // Both task containers are reset to five items, matching VisibleTasksCount; each
            // description item gets the take-click subscription here.
            view.taskDescriptionsView.SetItems(5, (itemView) => {
                var taskView = itemView as GMEventTaskDescriptionView;

                if (taskView == null) {
                    return;
                }

                taskView.OnTakeClickEvent += OnTaskTakeClickHandler;
            });

            // Persistent data is filled once per Show, while mutable data is refreshed again after
            // rolls, purchases, ad rewards and task takes.
            FillPersistentData();
            UpdateMutableData();
        }

        public void Hide() {
            // The skip is silent, so ending a spin while closing raises no drop event.
            ActiveRollSkip(true);
            view.Visible = false;

            if (_context != null) {
                // The stored value is the position in _rouletteItems whose entry equals the
                // centered slot; FillRollView reads that entry back. For example, with [2,0,1] and
                // slot 0 centered, IndexOf gives 1, and _rouletteItems[1] later gives slot 0
                // again.
                int centeredItem = view.rouletteView.GetCenteredItem();
                int logItemIndex = _rouletteItems.IndexOf(centeredItem);
                _context.RollEventUpdateContext(logItemIndex);
            }

            // After this, Show must run again before any handler touches these fields.
            _context = null;
            _rouletteItems = null;
            _progression = null;
            _event = null;
            _manager = null;
        }

        private void FillPersistentData() {
            FillButtons();

            FillPicture();
            FillCurrencyIcon();
            FillRollControlButtons();
            FillRollView();
        }

        private void UpdateMutableData() {
            UpdateCurrencyCounters();
            UpdateTaskViews();
        }

        private void FillButtons() {
            view.eventCurrencyView.SetTopUpButton(_event.CurrencyBuyPackAvailable());
            // The watch-ad button follows rewarded video availability; when it is hidden, the
            // event currency view is moved to a fixed x position.
            view.SetWatchAdButton(Core.SupersonicManager.RewardedVideoAvailability);
            view.rollForPremiumButton.Visible = _event.PremiumRollAvailable();

            if (!Core.SupersonicManager.RewardedVideoAvailability) {
                Transform eventCurrencyViewTransform = view.eventCurrencyView.transform;
                Vector3 newPosition = eventCurrencyViewTransform.localPosition;
                newPosition.x = 132.0f;
                eventCurrencyViewTransform.localPosition = newPosition;
            }
        }

        private void FillPicture() {
            string pictureUrl = TextManager.GetExternalText(_event.PictureLinkV);
            view.pictureTexture.SetPicture(pictureUrl);
        }

        private void FillCurrencyIcon() {
            string currencyIconName = _event.CurrencyCode.GetCurrencyIconName();

            view.eventCurrencyView.SetValueIcon(currencyIconName);
            view.rollForCurrencyButton.SetValueIcon(currencyIconName);
            view.rollBulkForCurrencyButton.SetValueIcon(currencyIconName);
        }

        private void FillRollControlButtons() {
            // This runs after FillButtons, so the premium button's final visibility comes from
            // PremiumPrice > 0, not from PremiumRollAvailable.
            if (_event.LootRandom.PremiumPrice > 0) {
                string premiumPrice = _event.LootRandom.PremiumPrice.ToString();
                view.rollForPremiumButton.Visible = true;
                view.rollForPremiumButton.SetValueText(premiumPrice);
            } else {
                view.rollForPremiumButton.Visible = false;
            }

            string price = _event.LootRandom.Price.ToString();
            view.rollForCurrencyButton.SetValueText(price);

            // Example: a price of 20 shows 100 on the bulk button.
            int bulkPrice = _event.LootRandom.Price * BulkRollMultiplier;
            string priceBulk = bulkPrice.ToString();
            view.rollBulkForCurrencyButton.SetValueText(priceBulk);
        }

        private void FillRollView() {
            view.rouletteView.SetItemsCount(_rouletteItems.Count);

            // Turns the position saved by Hide back into the slot to center, without animation.
            int logCenteredItemIndex = _rouletteItems[_context.RollEventCenteredItem];
            view.rouletteView.SetCenteredItem(logCenteredItemIndex, false);
        }

        private void UpdateCurrencyCounters() {
            string premiumValue = Core.PlayerProfile.Resources.Premium.ToString();
            view.premiumCurrencyView.SetValueText(premiumValue);

            string currencyValue = _progression.GetCurrencyValue().ToString();
            view.eventCurrencyView.SetValueText(currencyValue);
        }
            
        private void UpdateTaskViews() {
                // FillPlaces picks, from the task flags, which task index each visible slot shows;
                // the array is reused by ref.
                _event.LootTask.FillPlaces(_progression.BoolParams, ref _tasks);

                for (int visibleIndex = 0; visibleIndex < _tasks.Length; visibleIndex++) {
                    // Slots whose view is not a GMEventRewardView are skipped, so the description
                    // for that slot is skipped too.
                    var taskRewardView = view.taskRewardsView.GetItem(visibleIndex) as GMEventRewardView;

                    if (taskRewardView == null) {
                        continue;
                    }

                    int taskIndex = _tasks[visibleIndex];
                    taskRewardView.DataIndex = taskIndex;

                    var gmEventTask = _event.LootTask.Items[taskIndex];

                    _rewardViewModel.FillRewardView(taskRewardView, gmEventTask.ItemKey);

                    bool isReady = _progression.BoolParams.IsReady(taskIndex);
                    bool isTaken = _progression.BoolParams.IsTaken(taskIndex);
                    // The shared progression counter is shown only for tasks that require a count;
                    // other tasks get 0.
                    int counter = gmEventTask.CountRequired > 0 ? (int) _progression.Counter : 0;

                    GMEventRewardViewModel.FillTaskRewardView(taskRewardView, isReady, isTaken, counter, gmEventTask.CountRequired);

                    var taskDescriptionView = view.taskDescriptionsView.GetItem(visibleIndex) as GMEventTaskDescriptionView;

                    if (taskDescriptionView == null) {
                        continue;
                    }

                    taskDescriptionView.DataIndex = taskIndex;

                    // There are three states: not ready shows the task text, ready but not taken
                    // shows only the take button, and taken shows the completed text.
                    if (isReady) {
                        if (isTaken) {
                            string completedDescription = TextManager.GetText(RollTaskCompleted);
                            taskDescriptionView.SetDescription(true, completedDescription);
                            taskDescriptionView.SetTakeButton(false);
                        } else {
                            taskDescriptionView.SetDescription(false, null);
                            taskDescriptionView.SetTakeButton(true);
                        }
                    } else {
                        string taskDescription = TextManager.GetExternalText(gmEventTask.TaskText);
                        taskDescriptionView.SetDescription(true, taskDescription);
                        taskDescriptionView.SetTakeButton(false);
                    }
                }
            }

        private void OnRollForCurrencyHandler(CommonView commonView) {
            if (ActiveRollSkip()) {
                return;
            }

            // RequireCurrency is given the pack and pack price as well as the roll price; on
            // success it runs DoRollForCurrency, and on failure it shows the not-enough-currency
            // alert.
            GMCurrencyPipeline.RequireCurrency(_event, _event.LootRandom.Price, _event.CurrencyBuyPack, _event.CurrencyBuyPackPrice,
                DoRollForCurrency, OnRollForCurrencyFailed);
        }

        private void OnRollBulkForCurrencyHandler(CommonView sender) {
            if (ActiveRollSkip()) {
                return;
            }

            // The price check uses the full bulk price, so either all five rolls are paid for or
            // none are.
            int bulkPrice = _event.LootRandom.Price * BulkRollMultiplier;
            GMCurrencyPipeline.RequireCurrency(_event, bulkPrice, _event.CurrencyBuyPack, _event.CurrencyBuyPackPrice,
                DoBulkRollForCurrency, OnRollForCurrencyFailed);
        }

        private void OnRollForPremiumHandler(CommonView commonView) {
            // Availability is checked before the skip, so an unavailable premium button does not
            // end a running spin.
            if (!_event.PremiumRollAvailable()) {
                return;
            }

            if (ActiveRollSkip()) {
                return;
            }

            // A passed premium check leads to the confirmation dialog in OnRollForPremiumSuccess,
            // and that dialog starts DoRollForPremium.
            ResourcesModalWindows.CheckPremiumAndBuy(_event.LootRandom.PremiumPrice, OnRollForPremiumSuccess);
        }

        private void OnTopUpCurrencyHandler(CommonView commonView) {
            if (!_event.CurrencyBuyPackAvailable()) {
                return;
            }

            if (ActiveRollSkip()) {
                return;
            }

            // UpdateMutableData runs after the pack is bought, so the counters show the new
            // balance.
            GMCurrencyPipeline.BuyCurrencyPack(_event, UpdateMutableData);
        }

        private void OnShowPremiumTooltip(CommonView commonView) {
            string localizedPremiumDescription =
                string.Format("{0}\n{1}",
                    TextManager.LocalizeResourceTitle(ResourceTypes.Premium),
                    TextManager.GetText("premium_description"));
            _modal.Tooltip.Show(commonView.gameObject.transform, localizedPremiumDescription);
        }

        private void OnShowCurrencyTooltip(CommonView commonView) {
            string currencyDescriptionNominative = TextManager.GetText(_event.CurrencyCode.GetCurrencyDescriptionKey(true));
            _modal.Tooltip.Show(commonView.gameObject.transform, currencyDescriptionNominative);
        }

        private void OnHideTooltip(CommonView commonView) {
            _modal.Tooltip.Hide();
        }

        private void OnFillRouletteViewHandler(CommonView commonView) {
            // DataIndex here is the visible slot, mapped through _rouletteItems to the item.
            int visibleIndex = commonView.DataIndex;
            var rewardView = commonView as GMEventRewardView;

            if (rewardView == null) {
                return;
            }

            int logItemIndex = _rouletteItems[visibleIndex];
            var itemInfo = _event.LootRandom.Items[logItemIndex];

            _rewardViewModel.FillRewardView(rewardView, itemInfo.ItemKey);
            
            // While the roulette spins, the rolled item is drawn with no limit state. Limited
            // items otherwise show Limit minus their taken count, and they count as exhausted at 0
            // or less. For example, a limit of 3 with 3 taken gives 0, which is exhausted.
            if (view.rouletteView.IsRotating && (logItemIndex == _lastRollResult)) {
                GMEventRewardViewModel.FillRollRewardView(rewardView, false, 0);
            } else if (itemInfo.Limit > 0) {
                int limitRest = itemInfo.Limit - _progression.IntParams[logItemIndex];
                GMEventRewardViewModel.FillRollRewardView(rewardView, limitRest <= 0, limitRest);
            } else {
                GMEventRewardViewModel.FillRollRewardView(rewardView, false, 0);
            }
        }

        private void OnRouletteRotationCompleteHandler() {
            // Counters and tasks are refreshed only once the spin ends, so the UI does not show
            // the new state early.
            UpdateMutableData();            
            view.SetSkipTrigger(false);

            // NOTE: visual item buffering during rotation, force redraw to get actual state
            view.rouletteView.ForceRedraw();
            ShowRouletteDrop();
        }

        private void OnSkipClickHandler(CommonView commonView) {
            ActiveRollSkip();
        }

        private void OnWatchAdClickHandler(CommonView commonView) {
            if (ActiveRollSkip()) {
                return;
            }

            if (!_event.AdWatchAvailable()) {
                return;
            }

            // A positive cooldown shows an alert with the remaining value formatted into the
            // message, and no video is shown.
            int cooldownRest = _event.AdWatchCooldown();

            if (cooldownRest > 0) {
                string alertMessage = TextManager.ParseAndFormat(RollWatchAdCooldown, cooldownRest);
                _modal.Alert("warning_title", alertMessage);
                return;
            }

            Core.SupersonicManager.ShowRewardedVideo("video_gmevent", false, "EarnFreeEventCurrency", OnWatchAdDone);
        }

        private void OnWatchAdDone(bool result) {
            if (!result) {
                return;
            }

            // The cooldown is restarted before the drop is requested; a failed drop is only
            // logged, and the counters are refreshed either way.
            _event.AdWatchCooldownUpdate();

            bool drop = _manager.AcquireDropAdWatch(_event);

            if (!drop) {
                Log.Error(LogChannels.GMEvent, "Can't get ad currency drop for event {0}", _event.EventId);
            }

            UpdateMutableData();
        }

        private void OnRouletteRewardClickHandler(CommonClickableView commonView) {
            if (ActiveRollSkip()) {
                return;
            }

            if (OnPreviewCardEvent == null) {
                return;
            }

            // Roulette clicks map the visible slot to the item; task clicks below use DataIndex
            // directly, since UpdateTaskViews set it to the task index.
            int logItemIndex = _rouletteItems[commonView.DataIndex];
            SharedTypes.LootRandomItem item = _event.LootRandom.Items[logItemIndex];

            var cardInstance = _rewardViewModel.CacheGet(item.ItemKey);
            OnPreviewCardEvent(cardInstance);
        }

        private void OnTaskRewardClickHandler(CommonClickableView commonView) {
            if (ActiveRollSkip()) {
                return;
            }

            if (OnPreviewCardEvent == null) {
                return;
            }

            SharedTypes.LootTaskItem item = _event.LootTask.Items[commonView.DataIndex];

            var cardInstance = _rewardViewModel.CacheGet(item.ItemKey);
            OnPreviewCardEvent(cardInstance);
        }

        private void OnTaskTakeClickHandler(CommonView commonView) {
            if (ActiveRollSkip()) {
                return;
            }

            int taskIndex = commonView.DataIndex;

            _manager.RollEventTakeTaskReward(_event, taskIndex);
            // -1 is passed here, while rolls pass the rolled item index.
            _manager.RollEventUpdateTaskProgression(_event, -1);

            UpdateMutableData();

            ShowTaskDrop(taskIndex);
        }

        /// <summary>
        /// Returns true only if a spin was running. In that case it jumps the roulette to its end,
        /// refreshes data, hides the skip overlay and, unless silent, raises the drop; callers
        /// treat true as a click that has been used up.
        /// </summary>
        private bool ActiveRollSkip(bool silent = false) {
            if (!view.rouletteView.IsRotating) {
                return false;
            }

            view.rouletteView.SkipRotation();

            UpdateMutableData();
            view.SetSkipTrigger(false);

            if (!silent) {
                ShowRouletteDrop();
            }

            return true;
        }

        private void ShowRouletteDrop() {
            if (OnTakeCardEvent == null) {
                return;
            }

            // Drops are raised only when a listener exists and the manager's AnimateDrop is on;
            // the other drop methods follow the same rule.
            if (!_manager.AnimateDrop) {
                return;
            }

            var item = _event.LootRandom.Items[_lastRollResult];
            var cardInstance = _rewardViewModel.CacheGet(item.ItemKey);
            OnTakeCardEvent(cardInstance);
        }

        private void ShowBulkRouletteDrop() {
            if (OnBulkTakeCardEvent == null) {
                return;
            }

            if (!_manager.AnimateDrop) {
                return;
            }

            // Cards are built in roll order from _bulkRollResults.
            ICardInstance[] cardInstances = new ICardInstance[BulkRollMultiplier];

            for (int i = 0; i < BulkRollMultiplier; i++) {
                int logItemIndex = _bulkRollResults[i];
                var item = _event.LootRandom.Items[logItemIndex];
                var cardInstance = _rewardViewModel.CacheGet(item.ItemKey);
                cardInstances[i] = cardInstance;
            }

            OnBulkTakeCardEvent(cardInstances);
        }

        private void ShowTaskDrop(int taskIndex) {
            if (OnTakeCardEvent == null) {
                return;
            }

            if (!_manager.AnimateDrop) {
                return;
            }

            var item = _event.LootTask.Items[taskIndex];
            var cardInstance = _rewardViewModel.CacheGet(item.ItemKey);
            OnTakeCardEvent(cardInstance);
        }

        private void OnRollForPremiumSuccess() {
            int premiumPrice = _event.LootRandom.PremiumPrice;

            // Confirming with the currency button runs DoRollForPremium; the negative button does
            // nothing more here.
            AlertDialog alert = new AlertDialog();
            alert.SetTitle("warning_title");
            alert.SetMessage(RollForPremiumMessage);
            alert.SetNegativeButton("confirm_window_no");
            alert.SetCurrencyButton(RollForPremiumButton, DoRollForPremium, ResourceTypes.Premium, premiumPrice);
            _modal.ShowCustom(alert);
        }

        private void DoRollForPremium() {
            // The counter is lowered at once, for example 50 - 10 shows 40; the refresh after the
            // spin shows the profile's real value.
            int currencyNewValue = Core.PlayerProfile.Resources.Premium - _event.LootRandom.PremiumPrice;
            view.premiumCurrencyView.SetValueText(currencyNewValue.ToString());

            // true marks a premium roll; the currency roll passes false.
            _lastRollResult = _manager.RollEventPeekRandom(_event, true);

            if (_lastRollResult != -1) {
                // On success the skip overlay appears, progression advances, and the roulette
                // turns with animation to the visible slot of the result.
                view.SetSkipTrigger(true);
                _manager.RollEventUpdateTaskProgression(_event, _lastRollResult);
                int centeredItemIndex = _rouletteItems.IndexOf(_lastRollResult);
                view.rouletteView.SetCenteredItem(centeredItemIndex);
            } else {
                _modal.Alert("warning_title", RollFailGenericMessage);
            }
        }

        private void DoRollForCurrency() {
            // Same flow as the premium roll, but it uses the event currency counter and the
            // non-premium roll flag.
            int currencyNewValue = _progression.GetCurrencyValue() - _event.LootRandom.Price;
            view.eventCurrencyView.SetValueText(currencyNewValue.ToString());

            _lastRollResult = _manager.RollEventPeekRandom(_event, false);

            if (_lastRollResult != -1) {
                view.SetSkipTrigger(true);
                _manager.RollEventUpdateTaskProgression(_event, _lastRollResult);
                int centeredItemIndex = _rouletteItems.IndexOf(_lastRollResult);
                view.rouletteView.SetCenteredItem(centeredItemIndex);
            } else {
                _modal.Alert("warning_title", RollFailGenericMessage);
            }
        }

        private void DoBulkRollForCurrency() {
            int lastResult = 0;

            // Each roll advances progression as it is made. The first -1 stops the loop with an
            // alert, and rolls already made are not undone here.
            for (int i = 0; i < BulkRollMultiplier; i++) {
                lastResult = _manager.RollEventPeekRandom(_event, false);

                if (lastResult == -1) {
                    _modal.Alert("warning_title", RollFailGenericMessage);
                    return;
                }

                _manager.RollEventUpdateTaskProgression(_event, lastResult);
                _bulkRollResults[i] = lastResult;
            }

            // The roulette jumps to the last result without animation or skip overlay, so data and
            // the bulk drop are handled at once instead of in the rotation-complete handler.
            int centeredItemIndex = _rouletteItems.IndexOf(lastResult);
            view.rouletteView.SetCenteredItem(centeredItemIndex, false);
            UpdateMutableData();
            ShowBulkRouletteDrop();
        }

        private void OnRollForCurrencyFailed() {
            _modal.Alert("warning_title", RollFailNotEnoughCurrencyMessage);
        }
    }
}
