/*
 * Shows a month of daily rewards and, when opened to claim, animates the current day and grants
 * its reward on close. Awake builds one item view per day, once. Show locks input, loads the
 * decorative textures and starts WaitLoading, which waits for them, fills each view from the
 * profile's current table and then unlocks input. Clicking a view that has a loot key opens an
 * info card for a temporarily generated card. OnClose collects the reward and previews it. _claim
 * is set in Show and _table in WaitLoading; Hide stops the coroutine and clears _table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SharedTypes;
using UnityEngine;
using Action = System.Action;
using Random = UnityEngine.Random;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class DailyRewardWindow : Window<DailyRewardContext>
    {
        [SerializeField]
        private List<UiTextureAutoLoader> decoTextures = new List<UiTextureAutoLoader>();
        [SerializeField]
        private GameObject windowFrame;
        [SerializeField]
        private DailyRewardItem itemViewTemplate;
        [SerializeField]
        private UIGrid _grid;
        [SerializeField] 
        private UILabel _resetInLabel;
        [SerializeField] 
        private UILabel _additionalSilverLabel;
        [SerializeField]
        protected GameObject claimButton;
        [SerializeField]
        protected GameObject closeButton;

        private GMEventRewardViewModel _rewardViewModel;
        /// <summary>
        /// Null until WaitLoading reads it and null again after Hide, so item clicks before loading
        /// finishes are ignored.
        /// </summary>
        private DailyRewardsItemTable _table;
        /// <summary>
        /// True when the window is opened to claim. It picks the buttons, the day number shown, the
        /// overlay states and whether closing collects the reward.
        /// </summary>
        private bool _claim;

        private readonly List<DailyRewardItem> _views = new List<DailyRewardItem>();

        private void Awake()
        {
            _rewardViewModel = new GMEventRewardViewModel();
            // Views are created once per window instance and reused on every Show. DataIndex lets
            // the click handler map a view back to its table row.
            for (int i = 0; i < ConstantData.DailyRewardsInMonthCount; i++)
            {
                var itemView = Instantiate(itemViewTemplate, _grid.transform, false);
                itemView.DataIndex = i;
                itemView.OnClickEvent += OnItemClickHandler;                
                _views.Add(itemView);
            }
            _grid.Reposition();
        }

        public override void Show(DailyRewardContext context)
        {
            _claim = context.Claim;
            Ui.LockInput();
            Enable();
            // The frame stays hidden here and is shown with its animation only after WaitLoading
            // sees every texture ready.
            windowFrame.SetActive(false);
            foreach (var texture in decoTextures)
            {
                if (!texture.IsReady)
                    texture.Load();
            }
            StartCoroutine(WaitLoading());
        }

        public override void Hide(bool overlap)
        {
            StopAllCoroutines();
            Disable();
            _table = null;
        }

        private bool IsReady()
        {
            return decoTextures.All((texture) => { return texture.IsReady; });
        }
        
        private IEnumerator WaitLoading()
        {
			// Waits at least one frame before checking readiness, even when every texture is
			// already loaded.
			yield return null;

            while (!IsReady())
                yield return null;

            claimButton.SetActive(_claim);
            closeButton.SetActive(!_claim);
            windowFrame.SetActive(true);
            windowFrame.GetComponent<Animation>().Play();

            // Without a rewards config, only the frame and buttons are shown. Input is unlocked
            // and the grid is left unfilled.
            if (Core.Client.DailyRewardsConfig == null)
            {
                Ui.UnLockInput();
                yield break;
            }
            
            var profile = Core.PlayerProfile;
            _table = profile.CurrentDailyRewardsTable;
            int index = profile.CurrentDailyRewardsTableIndex;
            // When claiming, the day is index + 1; otherwise it is index, but at least 1. For
            // example, index 3 gives day 4 when claiming and day 3 when not; index 0 gives day 1
            // in both cases.
            int day = _claim ? index + 1 : index > 0 ? index : 1;
            _resetInLabel.text = TextManager.ParseAndFormat("daily_reward_day", day);
            _additionalSilverLabel.text = ConstantData.AdditionalDailySilver.ToString();
            // Only as many rows as both the views and the table have are filled; any extra views
            // keep their previous state.
            for (int i = 0; i < _views.Count && i < _table.Items.Count; i++)
            {
                var config = _table.Items[i];
                var view = _views[i];
                if (!string.IsNullOrEmpty(config.GmolKey))
                {
                    view.ShowRandom(null);
                    _rewardViewModel.FillRewardView(view.RewardView, config.GmolKey);
                }
                else
                {
                    view.ShowRandom(config.IconKey);
                }

                // With index 3 while claiming, days 0 to 2 are marked claimed and day 3 is
                // selected. When not claiming, days 0 and 1 are claimed and nothing is selected.
                bool claimed = _claim ? i < index : i < index - 1;
                bool selected = _claim && i == index;
                view.SetState(claimed, selected);
            }

            if (_claim)
            {
                var activeView = _views[index];
                // If the view is not animating yet, the full claim animation plays after one
                // second and the coroutine waits two more seconds. If it is already animating, it
                // switches to the idle selection state at the end of the frame.
                if (!activeView.PlayingClaim)
                {
                    yield return new WaitForSeconds(1);
                    activeView.PlayClaim("reward_current 1");
                    yield return new WaitForSeconds(2);
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                    activeView.PlayClaim("reward_selection_idle");
                }
            }
            else
            {
                // Outside claiming, the previous day (index - 1) gets the idle selection
                // animation; with index 0 nothing is highlighted.
                if(index > 0)
                {
                    var activeView = _views[index-1];
                    yield return new WaitForEndOfFrame();
                    activeView.PlayClaim("reward_selection_idle");
                }
            }

            Ui.UnLockInput();

            yield return null;
        }

        private void OnItemClickHandler(CommonView view)
        {
            int index = view.DataIndex;
            // Clicks do nothing until WaitLoading has set the table, and rows without a loot key
            // do nothing either.
            if (_table == null)
                return;
            DailyRewardsItemSettings config = _table.Items[index];
            if (string.IsNullOrEmpty(config.GmolKey))
                return;
            // Generates one card with the Temporary currency action only to show it in the info
            // card; just the first result is used.
            var lootResultList = Core.PlayerProfile.LootSystem.GenerateCards(config.GmolKey, 1, CurrencyAction.Temporary);
            ICardInstance heroItem = lootResultList[0].CardInstance;
            var infoWindowContext = new InfocardWindowContext(heroItem, null, NewInfocard.Buttons.None);
            Ui.ShowWindow(infoWindowContext);
        }

        public void OnClose()
        {
            Ui.CloseWindow();
            foreach (var texture in decoTextures)
                texture.Unload();
            // Only closing in claim mode collects the reward and requests a profile commit. The
            // preview appears only when a reward comes back.
            if (!_claim)
                return;
            var reward = Core.PlayerProfile.CollectDailyReward();
            Core.Client.RequestProfileCommit();            
            if (reward != null)
                PreviewReward(reward);
        }

        private static void PreviewReward(ICardInstance reward)
        {
            // Wraps the single card in a one-row jagged array for the take-card window context.
            ICardInstance[][] rewards = {
                new [] { reward }
            };
            var context = new TakeCardWindowContext(rewards, LootType.NONE);
            Ui.Get<WindowController>().TakeCardWindow.Show(context);
        }
    }
}
