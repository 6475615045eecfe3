/*
 * Shows a single row in the tasks window for a quest, achievement, job, daily or weekend PvP
 * reward, league PvP reward, or a locked job or quest slot. Each Init overload fills the labels,
 * reward icon and amount, and stores closures that read the live progress object; UpdateProgress
 * then evaluates those closures to set the progress bar, the claim, share and claimed markers.
 * Achievement, PvP and league rows also compute a Priority value. The claim and share buttons
 * route to callbacks set through SetOnClaim and SetOnShare, and ShowReward spawns a floating
 * reward label that rises, fades and destroys itself.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class TaskItemView : MonoBehaviour
    {
        [SerializeField] private UIAtlasedSprite _icon;
        [SerializeField] private GameObject _progressGo;
        [SerializeField] private UIProgressBar _progress;
        [SerializeField] private GameObject _btnClaim;
        [SerializeField] private GameObject _btnShare;
        [SerializeField] private UIAtlasedSprite _keyIcon;
        [SerializeField] private UILabel _taskName;
        [SerializeField] private UILabel _taskDescription;
        [SerializeField] private UILabel _rewardAmount;
        [SerializeField] private UIAtlasedSprite _essenceIcon;
        [SerializeField] private UIAtlasedSprite _premiumIcon;
        [SerializeField] private UILabel _essenceAmount;
        [SerializeField] private UILabel _progresText;
        [SerializeField] private Transform _rewardAddRoot;
        [SerializeField] private TaskRewardView _rewardView;
        [SerializeField] private GameObject _lock;
        [SerializeField] private GameObject _essenceGo;
        [SerializeField] private GameObject _amountGo;

        [SerializeField] private Shader _categoryShader;
        [SerializeField] private CardTypeItemView _cardSlot;
        [SerializeField] private GameObject _claimed;
        /// <summary>
        /// Awake and the weekend PvP setup index entries 0 through 6, so this array needs at least
        /// seven entries whenever it is assigned.
        /// </summary>
        [SerializeField] private GameObject[] _rarityStars;
        [SerializeField] private GameObject _runeGo;
        [SerializeField] private UIAtlasedSprite _runeSprite;
        [SerializeField] private UIAtlasedSprite _runeGlow;

        public TasksWindow.Category Category { get; private set; }
        public string TaskName { get; private set; }
        private PlayerProfile PlayerProfile { get { return Core.PlayerProfile; } }
        public bool IsLocked { get; private set; }

        private ResourceTypes _resource;
        private EssenceTypes _essenceType;
        private int _esseneQuality;
        private int _maxProgress;
        /// <summary>
        /// Closures capture the progress object passed to Init, so each UpdateProgress call reads
        /// its current values instead of a snapshot.
        /// </summary>
        private Func<int> _getProgress;
        /// <summary>
        /// When null, UpdateProgress falls back to showing the claim button once progress reaches
        /// _maxProgress.
        /// </summary>
        private Func<bool> _getShowClaimBtn;
        private Func<bool> _getShowShareBtn;
        /// <summary>
        /// Reward count shown in the amount label and, unless ShowReward passes a positive
        /// override, in the floating "+N" text.
        /// </summary>
        private int _rewardsNum = 1;
        /// <summary>
        /// Kept so the weekend PvP setup can destroy the previous instance before creating a new
        /// one.
        /// </summary>
        private Material _runeMaterial;
        private Material _runeGlowMaterial;

        private Action<TaskItemView> _onClaim;
        private Action<TaskItemView> _onShare;

        public GameObject BtnShare { get { return _btnShare; } }

        void Awake()
        {
            UiUtils.SafeSetActive(_runeGo, false);
            UiUtils.SafeSetActive(_cardSlot.gameObject, false);
            UiUtils.SafeSetActive(_claimed, false);
            if(_rarityStars != null)
                for (int i = 0; i <= 6; i++)
                    _rarityStars[i].SetActive(false);
        }

        public void SetOnClaim(Action<TaskItemView> onClaim)
        {
            _onClaim = onClaim;
        }

        public void SetOnShare(Action<TaskItemView> onShare)
        {
            _onShare = onShare;
        }

        public int Priority { get; private set; }

        public PvPRewardProgress PvPRewardProgress { get; private set; }

        public LeaguePvPRewardProgress LeaguePvPRewardProgress { get; private set; }

        public void Init(string taskName, QuestProgress questProgress)
        {
            _lock.SetActive(false);
            _essenceGo.SetActive(false);
            Category = TasksWindow.Category.Quests;
            TaskName = taskName;
            _taskName.text = TextManager.ParseAndFormat(TaskName);
            _taskDescription.text = TaskManager.GetQuestDescription(TaskName);
            _maxProgress = TaskManager.GetMaxProgressOfQuest(TaskName);
            // The quest path clears both button predicates, so its claim button follows the
            // progress >= max rule in UpdateProgress.
            _getProgress = () => (int) questProgress.Progress;
            _getShowClaimBtn = null;
            _getShowShareBtn = null;
            _rewardsNum = 1;
            _resource = ResourceTypes.Keys;
            UpdateProgress();
        }

        public void Init(string taskName, AchieveProgress achieveProgress)
        {
            _lock.SetActive(false);
            _keyIcon.gameObject.SetActive(false);
            _essenceGo.SetActive(true);
            _essenceIcon.gameObject.SetActive(false);
            _premiumIcon.gameObject.SetActive(true);
            Category = TasksWindow.Category.Achiev;
            TaskName = taskName;
            _taskName.text = TextManager.ParseAndFormat(TaskName);
            _taskDescription.text = TaskManager.GetAchievementDescription(TaskName);
            var achieveSettings = SettingsStorage.AchieveDictionary[taskName];
            _maxProgress = (int) achieveSettings.MaxProgress;
            _getProgress = () => (int) achieveProgress.Progress;
            // Claimable while completed with ClaimedTime still at its default value; after a claim
            // only sharing remains, until Shared is set.
            _getShowClaimBtn = () => achieveProgress.Completed && achieveProgress.ClaimedTime == default(DateTime);
            _getShowShareBtn = () => achieveProgress.Completed && achieveProgress.ClaimedTime != default(DateTime) && !achieveProgress.Shared;
            _rewardsNum = (int) achieveSettings.Reward;
            _resource = ResourceTypes.Premium;
            _essenceAmount.text = _rewardsNum.ToString();
            UpdateProgress();
            // Priority bands: completed and unclaimed gives Index - 10000 (Index 5 gives -9995);
            // claimed gives 10000 plus seconds since the claim; in progress gives the negated
            // percentage (30 of 60 gives -50); untouched gives Index.
            if (achieveProgress.Completed)
            {
                if (achieveProgress.ClaimedTime == default(DateTime))
                {
                    Priority = achieveSettings.Index - 10000;
                }
                else
                {
                    Priority = 10000 + (int)(PlayerProfile.CurrentTime - achieveProgress.ClaimedTime).TotalSeconds;
                }
            }
            else
            {
                if (achieveProgress.Progress > 0)
                {
                    Priority = -(int)((int)achieveProgress.Progress * 100f / (int)achieveSettings.MaxProgress);
                }
                else
                {
                    Priority = achieveSettings.Index;
                }

                // Overrides the in-progress value for these two groups only; completed
                // achievements keep their band.
                if (achieveSettings.Group == "Social")
                {
                    Priority = -8000;
                }
                else if (achieveSettings.Group == "InviteFriends")
                {
                    Priority = -7000;
                }
            }
        }

        /// <summary>
        /// Locked rows never set _getProgress, so UpdateProgress returns at once for them and
        /// leaves the hidden controls as set here.
        /// </summary>
        public void InitLockedJob(int unlockedLevel)
        {
            _essenceGo.SetActive(false);
            _lock.SetActive(true);
            _btnClaim.SetActive(false);
            _btnShare.SetActive(false);
            _keyIcon.gameObject.SetActive(false);
            _progress.gameObject.SetActive(false);
            _taskName.text = TextManager.ParseAndFormat("locked_job_title");
            _taskDescription.text = TextManager.ParseAndFormat("locked_job_description", unlockedLevel);
            IsLocked = true;
        }

        public void InitLockedQuest(int unlockedLevel)
        {
            _essenceGo.SetActive(false);
            _lock.SetActive(true);
            _btnClaim.SetActive(false);
            _btnShare.SetActive(false);
            _keyIcon.gameObject.SetActive(false);
            _progress.gameObject.SetActive(false);
            _taskName.text = TextManager.ParseAndFormat("locked_quest_title");
            _taskDescription.text = TextManager.ParseAndFormat("locked_quest_description", unlockedLevel);
            IsLocked = true;
        }

        public void Init(PvPRewardProgress progress)
        {
            PvPRewardProgress = progress;
            _lock.SetActive(false);
            _keyIcon.gameObject.SetActive(false);
            _essenceGo.SetActive(true);
            _essenceIcon.gameObject.SetActive(false);
            _premiumIcon.gameObject.SetActive(!progress.IsWeekendReward);
            _cardSlot.gameObject.SetActive(progress.IsWeekendReward);
            _progressGo.SetActive(false);
            Category = TasksWindow.Category.PvP;
            _taskDescription.text = TextManager.ParseAndFormat(progress.IsWeekendReward ? "pvpmission_weekly_description" : "pvpmission_daily_description", progress.PvPRank);
            // The rank selects the settings entry from the weekend or the daily dictionary, so the
            // rank must exist as a key in the chosen one.
            PvPRewardSettings setting = progress.IsWeekendReward ? SettingsStorage.PvPRewardWeekendDictionary[(int)progress.PvPRank] : SettingsStorage.PvPRewardDictionary[(int)progress.PvPRank];
            _taskName.text = TextManager.ParseAndFormat(setting.Title);
            if (progress.IsWeekendReward)
            {
                ICardInstance dummyCard = null;
                // Without a loot id the reward is shown as card shards in the card slot; with one,
                // a generated card's rarity drives a rune display instead.
                if (setting.LootId == null)
                {
                    // Which card type id is used depends on IsEvenWeek.
                    dummyCard = CardInstanceHelper.InstantiateCardShards(PlayerProfile.TaskManager.IsEvenWeek ? setting.WeekendRewardCardTypeId : setting.SecondWeekendRewardCardTypeId
                        , (int) setting.RewardCount, CurrencyAction.Temporary, setting.Rarity);
                    _cardSlot.sptire.SetSpriteName(dummyCard.Kind == CardInstanceKind.Magic ? "enchant2" : "enchant1");
                    _cardSlot.CardEvol.color = UiUtils.GetBackgroundRarityColor(dummyCard.Upgrades.Rarity);
                    _cardSlot.Lock.SetActive(false);
                    _cardSlot.Card = dummyCard;
                    _cardSlot.callback = c =>
                    {
                        var infocardContext = new InfocardWindowContext(c.Card);
                        Ui.ShowWindow(infocardContext);
                    };
                    _cardSlot.OnPressCallback = null;
                    _cardSlot.EnableShard(dummyCard.IsShard, dummyCard.Upgrades.Rarity);
                    // Star i is lit when i is at most the rarity, so rarity 2 lights stars 0, 1
                    // and 2.
                    for (int i = 0; i <= 6; i++)
                        _rarityStars[i].SetActive(i <= (int) dummyCard.Upgrades.Rarity);
                }
                else
                {
                    // Generates one card from the loot id picked by IsEvenWeek and uses only the
                    // first result for the stars and rune colour.
                    var loot = PlayerProfile.LootSystem.GenerateCards(PlayerProfile.TaskManager.IsEvenWeek ? setting.LootId : setting.EvenLootId, 1, CurrencyAction.Temporary);
                    for (int i = 0; i <= 6; i++)
                        _rarityStars[i].SetActive(i <= (int) loot[0].CardInstance.Upgrades.Rarity);

                    _runeGo.SetActive(true);
                    if (_runeMaterial != null)
                        Destroy(_runeMaterial);
                    // Each sprite gets its own material so setting _AddColor tints only this row's
                    // rune and glow.
                    _runeMaterial = new Material(_categoryShader);
                    _runeSprite.material = _runeMaterial;
                    _runeSprite.material.SetColor("_AddColor", UiUtils.GetRuneEvolColor(loot[0].CardInstance.Upgrades.Rarity));
                    if (_runeGlowMaterial != null)
                        Destroy(_runeGlowMaterial);
                    _runeGlowMaterial = new Material(_categoryShader);
                    _runeGlow.material = _runeGlowMaterial;
                    _runeGlow.material.SetColor("_AddColor", UiUtils.GetRuneEvolColor(loot[0].CardInstance.Upgrades.Rarity));
                    _cardSlot.gameObject.SetActive(false);
                }
            }
            _getShowClaimBtn = () => progress.Completed && !progress.Claimed;
            // PvP rows have no progress count; claim visibility comes solely from Completed and
            // not yet Claimed.
            _getProgress = () => 0;
            _rewardsNum = (int) setting.RewardCount;
            // Weekend rows record Keys as the resource, but ShowTooltip skips them and the
            // floating reward passes no resource for them.
            _resource = progress.IsWeekendReward ? ResourceTypes.Keys : ResourceTypes.Premium;
            Priority = (int) progress.PvPRank;
            _essenceAmount.text = _rewardsNum.ToString();;
            UpdateProgress();
        }

        public void Init(LeaguePvPRewardProgress progress)
        {
            LeaguePvPRewardProgress = progress;
            _lock.SetActive(false);
            _keyIcon.gameObject.SetActive(false);
            _essenceGo.SetActive(true);
            _essenceIcon.gameObject.SetActive(false);
            _premiumIcon.gameObject.SetActive(false);
            _cardSlot.gameObject.SetActive(false);
            _progressGo.SetActive(false);
            Category = TasksWindow.Category.LeaguePvp;
            // The league value is passed as the format argument to this key.
            _taskDescription.text = TextManager.ParseAndFormat("league_mission_title_", progress.League);
            var setting = SettingsStorage.LeaguePvpRewardDictionary[progress.League];
            _taskName.text = TextManager.ParseAndFormat(setting.Title);
            _getShowClaimBtn = () => progress.Completed && !progress.Claimed;
            _getProgress = () => 0;
            _rewardsNum = (int)setting.RewardCount;
            _resource = ResourceTypes.Premium;
            Priority = (int) progress.League;
            _essenceAmount.text = _rewardsNum.ToString();
            UpdateProgress();
        }

        public void Init(string taskName, JobProgress jobProgress)
        {
			_lock.SetActive(false);
			_keyIcon.gameObject.SetActive(false);
			_essenceGo.gameObject.SetActive(true);
			_essenceIcon.gameObject.SetActive(true);
			_premiumIcon.gameObject.SetActive(false);
			Category = TasksWindow.Category.Jobs;
			TaskName = taskName;
			var setting = SettingsStorage.JobDictionary[taskName];
			// Name is the localized essence label plus one "I" per quality step starting at zero,
			// so Quality 2 appends "III".
			var essence = TextManager.ParseAndFormat(string.Format("job_{0}_{1}", jobProgress.EssenceType, 0)) + " ";
			for (int i = 0; i <= (int) setting.Quality; i++)
				essence += 'I';
			_taskName.text = essence;
			// Quality is fixed at 0 here, and ShowTooltip passes it to LocalizeEssenceName for job
			// rows.
			_esseneQuality = 0;
			_essenceType = jobProgress.EssenceType;
			_taskDescription.text = TaskManager.GetJobDescription(TaskName);
			_maxProgress = (int) setting.MaxProgress;
			_getProgress = () => (int) jobProgress.Progress;
			_getShowClaimBtn = null;
			_getShowShareBtn = null;
			_essenceIcon.SetSpriteName(string.Format("essences_{0}", jobProgress.EssenceType.ToString().ToLower()));
			_essenceIcon.ForceRedraw();
			// Reward count depends on job quality and on whether a boost is currently active.
			var count = ConstantData.GetEssencesCountByJobQuality((int)setting.Quality, BoostManager.Active);
			_rewardsNum = count.Total;
			_resource = ResourceTypes.Essence;
			_essenceAmount.text = _rewardsNum.ToString();
			UpdateProgress();
		}

		public void HideButton()
        {
            _btnClaim.SetActive(false);
        }

        /// <summary>
        /// Called by each Init and safe to call again to refresh from the captured progress
        /// objects; for example progress 3 of max 10 sets the bar to 0.3, hides the claim button
        /// and shows "3/10".
        /// </summary>
        public void UpdateProgress()
        {
            if (_getProgress == null)
                return;
            var progress = _getProgress.Invoke();
            _progress.value = progress / (float)_maxProgress;
            if (_getShowClaimBtn != null)
                _btnClaim.SetActive(_getShowClaimBtn.Invoke());
            else
                _btnClaim.SetActive(progress >= _maxProgress);
            // The progress bar group is hidden once progress reaches the maximum.
            _progressGo.SetActive(progress < _maxProgress);
            _progresText.text = string.Format("{0}/{1}", progress, _maxProgress);
            // Only the achievement Init sets a share predicate, so quest and job rows never show
            // the share button.
            _btnShare.SetActive(_getShowShareBtn != null && _getShowShareBtn.Invoke());

            if (Category == TasksWindow.Category.Achiev)
            {
                // Re-reads the achievement from the task manager by name to decide between the
                // claimed marker and the amount display.
                var achiev = PlayerProfile.TaskManager.GetAchievement(TaskName);
                if (achiev != null)
                {
                    if (achiev.Completed && achiev.ClaimedTime != default(DateTime))
                    {
                        _amountGo.SetActive(false);
                        _claimed.SetActive(true);
                    }
                    else
                    {
                        _amountGo.SetActive(true);
                        _claimed.SetActive(false);
                    }
                }
            }
            else if (Category == TasksWindow.Category.PvP)
            {
                _claimed.SetActive(PvPRewardProgress.Claimed);
            }
            else if(Category == TasksWindow.Category.LeaguePvp)
            {
                _claimed.SetActive(LeaguePvPRewardProgress.Claimed);
            }
        }

        /// <summary>
        /// A positive rewardAmount overrides the stored reward count in the "+N" text; zero or
        /// negative falls back to _rewardsNum.
        /// </summary>
        public void ShowReward(int rewardAmount = 0)
        {
            CreateAddResourcesAnimation(_rewardAddRoot, "+" + (rewardAmount > 0 ? rewardAmount : _rewardsNum));
        }

        private void CreateAddResourcesAnimation(Transform tr, string value)
        {
            // The copy is parented under the tasks window's reward panel rather than this row,
            // while its position tween starts from _rewardAddRoot.
            var go = NGUITools.AddChild(Ui.Get<WindowController>().TasksWindow.PanelForRewards.gameObject, _rewardView.gameObject);
            var rewardView = go.GetComponent<TaskRewardView>();
            // Weekend PvP rows pass no resource type; the essence type is passed only when the
            // resource is Essence.
            rewardView.Init(value, PvPRewardProgress != null && PvPRewardProgress.IsWeekendReward ? (ResourceTypes?) null : _resource, _resource == ResourceTypes.Essence ? (EssenceTypes?)_essenceType : null);
            go.SetActive(true);

            // Rises 0.1 world units over 1.5 seconds and destroys the copy when the tween
            // finishes.
            var tp = UITweener.Begin<TweenPosition>(go, 1.5f);
            tp.from = tr.position;
            tp.worldSpace = true;
            tp.to = new Vector3(tr.position.x, tr.position.y + 0.1f, 0f);
            tp.method = UITweener.Method.EaseInOut;
            tp.AddOnFinished(() => { DestroyImmediate(go); });

            var ta = UITweener.Begin<TweenAlpha>(go, 1f);
            ta.from = 1f;
            ta.to = 0f;
            ta.method = UITweener.Method.EaseInOut;
            // The fade runs for 1 second after a 0.5 second delay, so it ends together with the
            // 1.5 second movement.
            ta.delay = 0.5f;

            tp.PlayForward();
            ta.PlayForward();
        }

        public void ShowTooltip()
        {
            if(IsLocked)
                return;
            // No tooltip for locked rows or weekend PvP rows.
            if (Category == TasksWindow.Category.PvP && PvPRewardProgress.IsWeekendReward)
                return;
            // Quests show the Keys title; league, achievement and daily PvP rows show the Premium
            // title; remaining rows, which are jobs, show the essence name.
            Ui.Get<ModalController>().Tooltip.Show(_rewardAddRoot.transform, 
                Category == TasksWindow.Category.Quests ? TextManager.LocalizeResourceTitle(ResourceTypes.Keys)
                : (Category == TasksWindow.Category.LeaguePvp || Category == TasksWindow.Category.Achiev || (Category == TasksWindow.Category.PvP && !PvPRewardProgress.IsWeekendReward))
                    ? TextManager.LocalizeResourceTitle(ResourceTypes.Premium) : TextManager.LocalizeEssenceName(_essenceType, _esseneQuality));
        }

        public void HideTooltip()
        {
            Ui.Get<ModalController>().Tooltip.Hide();
        }

        public void OnClaim()
        {
            if (_onClaim != null)
                _onClaim(this);
        }

        public void OnShare()
        {
            if (_onShare != null)
                _onShare(this);
        }
    }
}
