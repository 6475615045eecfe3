/*
 * Lists the essences unlocked at the player's level, with details, mine stats and jobs for the
 * selected one. Show builds one EssenceItemView per unlocked type and selects the first, which
 * fills the detail labels and the job list. Claiming a job completes it through the task manager,
 * then refreshes the jobs, the essence counts and the map's reward count. Job views are pooled in
 * _cachedJobs and reused across selections, while essence views are rebuilt on each Show. Hide
 * keeps the job pool when another window overlaps and clears it otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using PWD.Utils;
using UnityEngine;
using Action = System.Action;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class EssencesInventory : Window<EssencesInventoryContext>
    {
        [SerializeField]
        private UIGrid _essencesGrid;
        [SerializeField]
        private EssenceItemView _essencePrefab;
        [SerializeField]
        private UILabel _essencesAmount;
        [SerializeField]
        private UILabel _essenceName;

        [Header("Job")]
        [SerializeField]
        private UITable _jobsGrid;
        [SerializeField]
        private UIScrollView _scrollView;
        [SerializeField]
        private JobItemView _jobItemViewPrefab;

        [Header("Mine")]
        [SerializeField]
        private UIAtlasedSprite _mineSprite;
        [SerializeField]
        private UIAtlasedSprite _mineEssenceSprite;
        [SerializeField]
        private UILabel _mineDescriptionLabel;
		[SerializeField]
        private UILabel _minesCountLabel;
		[SerializeField]
		private UILabel _miningSpeedLabel;

        [SerializeField]
        private Transform _BottomPanel;
        [SerializeField]
        private UILabel _specialDescription;

        /// <summary>
        /// The highlighted essence. OnClaim refills the jobs for its type.
        /// </summary>
        private EssenceItemView _selectedEssence;
        /// <summary>
        /// A one-shot action that OnClose runs before closing and then clears.
        /// </summary>
        private Action _onCloseAction;

        private readonly List<EssenceItemView> _essences = new List<EssenceItemView>();
        private readonly List<JobItemView> _cachedJobs = new List<JobItemView>();

        public override void Show(EssencesInventoryContext context)
        {
            Enable();
            FillEssences();
            UpdateEssenceCount();
        }

        public override void Hide(bool overlap)
        {
            _essencesGrid.transform.RemoveAllChildren();
            // On overlap the job views stay so they can be reused. Otherwise they are removed and
            // the pool is emptied to match.
            if (!overlap)
            {
                _jobsGrid.transform.RemoveAllChildren();
                _cachedJobs.Clear();
            }
            Disable();
        }

        private void Close()
        {
            // When the window was opened from the collection window, that window's upgrade button
            // is shown again before closing.
            if (Context.PrevContext is CollectionWindowContext)
            {
                Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().SetUpgradeBtnVisibility(true);
            }
            Ui.CloseWindow();
        }

        public void SetOnCloseAction(Action callback)
        {
            _onCloseAction = callback;
        }

        private void FillJobs(EssenceTypes essenceType)
        {
            var sortedJobs = Core.PlayerProfile.TaskManager.GetJobsToShow(essenceType);
			// The level threshold for the next SetMaxJobQuality bonus, passed to every job view.
			int qualityForMaxSlots =  ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.SetMaxJobQuality);

            int currentJobIndex = 0;
            foreach (var essenceData in sortedJobs)
            {
                JobItemView jobView;
                // Pooled views are reused in order, and new ones are created only when there are
                // more jobs than pooled views. Each new view subscribes to Claim once, when it is
                // created.
                if (currentJobIndex < _cachedJobs.Count)
                {
                    jobView = _cachedJobs[currentJobIndex];
                }
                else
                {
                    var go = NGUITools.AddChild(_jobsGrid.gameObject, _jobItemViewPrefab.gameObject);
                    jobView = go.GetComponent<JobItemView>();
                    jobView.Claim += OnClaim;
                    _cachedJobs.Add(jobView);
                }
                jobView.gameObject.SetActive(true);
                jobView.SetData(essenceData.Key, essenceData.Value, qualityForMaxSlots);
                currentJobIndex++;
            }

            // Views beyond the current job count are hidden, not destroyed. For example, 5 pooled
            // views and 3 jobs leave views 3 and 4 inactive.
            for(int i = currentJobIndex; i < _cachedJobs.Count ; ++i)
            {
                _cachedJobs[i].gameObject.SetActive(false);
            }

            _scrollView.gameObject.SetActive(sortedJobs.Count > 0);
            // Only the three hero essences and red crystals get a special description, keyed by
            // the lowercase type name. For other types the label is hidden and keeps its old text.
            if(essenceType == EssenceTypes.HeroBronze || essenceType == EssenceTypes.HeroSilver || essenceType == EssenceTypes.HeroGold || essenceType == EssenceTypes.RedCrystals)
            {
                _specialDescription.text = TextManager.GetText("essence_" + essenceType.ToString().ToLower() + "_0_special");
            }
            _specialDescription.gameObject.SetActive(essenceType == EssenceTypes.HeroBronze || essenceType == EssenceTypes.HeroSilver || essenceType == EssenceTypes.HeroGold || essenceType == EssenceTypes.RedCrystals);
            // The layout and scroll position are reset after the set of active views changes.
            _jobsGrid.Reposition();
            _scrollView.ResetPosition();            
        }

        private void FillEssences()
        {
            _essencesGrid.transform.RemoveAllChildren();
            _essences.Clear();
            var essenceDisplayTypes = ConstantData.UnlockedEssences(Core.PlayerProfile.Level);
            int index = 0;
            foreach (var type in essenceDisplayTypes)
            {
                // Each view is initialized at quality 0 and named with its index.
                var itemView = Instantiate(_essencePrefab, _essencesGrid.transform, false);
                itemView.gameObject.name = index + "_essence";
                itemView.Init(type, 0);
                // The lambda captures this iteration's itemView, so each click selects its own
                // view.
                itemView.SetOnClick(() => { OnSelectEssence(itemView); });
                _essences.Add(itemView);
                index++;
            }

            // Selecting the first view fills the detail panel and the job list. With no unlocked
            // essences, nothing is selected and the details keep their old contents.
            if (_essences.Count > 0)
            {
                OnSelectEssence(_essences[0]);
            }
			_essencesGrid.Reposition();

			// The bottom panel's position depends on how many essences are shown. Counts of 3 and
			// 6 share one offset and 9 uses another; any other count leaves the panel where it
			// was.
			switch (essenceDisplayTypes.Count())
			{
				case 3:
					_BottomPanel.SetLocalY(-968);
					break;
				case 6:
					_BottomPanel.SetLocalY(-968);
					break;
				case 9:
					_BottomPanel.SetLocalY(-780);
					break;
			}
        }

        private void UpdateEssenceCount()
        {
            //Calculate amount
            int amount = 0;
            foreach (EssenceTypes essenceType in Enum.GetValues(typeof(EssenceTypes)))
            {
                for (int i = 0; i <= 2; i++)
                {
                    amount += Core.PlayerProfile.Resources.GetEssenceCount(essenceType, i);
                }
            }
            _essencesAmount.text = TextManager.GetText("essence_title");
        }

        private void OnSelectEssence(EssenceItemView essence)
        {
            if (_selectedEssence != null)
            {
                _selectedEssence.EnableGlow(false);
            }
            _selectedEssence = essence;
            _selectedEssence.EnableGlow(true);

            var eType = _selectedEssence.Type;

            _essenceName.text = TextManager.LocalizeEssenceName(eType, _selectedEssence.Quality);

            _mineSprite.SetSpriteName("mine_" + eType.ToString().ToLower());
            _mineSprite.ForceRedraw();

            _mineDescriptionLabel.text = TextManager.LocalizeEssenceShortDescription(eType, _selectedEssence.Quality);

            int minesCount;
            int miningSpeed;
            // The mine count and speed for the selected type come back through out parameters.
            Core.PlayerProfile.GetWorkingEssenceMinesInfo(eType, out minesCount, out miningSpeed);
			
			_minesCountLabel.text = TextManager.ParseAndFormat("essence_mines_count", minesCount);
			// The speed number is followed directly by the localized suffix, with no space between
			// them.
			_miningSpeedLabel.text = string.Format("{0}{1}", miningSpeed, TextManager.ParseAndFormat("popup_speed_d"));

            _mineEssenceSprite.SetSpriteName(string.Format("essences_{0}", eType.ToString().ToLower()));
            _mineEssenceSprite.ForceRedrawAndSnap();

            FillJobs(eType);
        }

        public void OnClose()
        {
            if (_onCloseAction != null)
            {
                _onCloseAction();
                _onCloseAction = null;
            }
            Close();
        }

        public void OnClaim(JobItemView jobView)
        {
            var result = Core.PlayerProfile.TaskManager.CompleteJob(jobView.CurrentJobKey);
            // A zero result leaves everything as it is. Any other result refreshes the jobs for
            // the selected essence, every essence count and the map's reward count.
            if (result == 0)
                return;
            FillJobs(_selectedEssence.Type);
            UpdateEssenceItems();
            Ui.Get<MapUiController>().UpdateRewardCount();
        }

        private void UpdateEssenceItems()
        {
            foreach (var item in _essences)
            {
                item.UpdateCount();
            }
        }
    }
}
