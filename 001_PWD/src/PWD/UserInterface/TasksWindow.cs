/*
 * Drives a tabbed task screen with five categories: quests, achievements, jobs, PvP rewards and
 * league PvP rewards. Each category has its own grid, panel, drag container and scroll view. Show
 * empties every list, then SetCategoty hides everything through ToDefaultState and fills only the
 * selected tab from Core.PlayerProfile.TaskManager. Quest, job and achievement rows are cached in
 * dictionaries keyed by name or group, so each refresh removes stale rows, updates kept rows and
 * adds new ones; PvP lists are rebuilt from scratch. Update polls refresh timestamps each frame,
 * and the per-type claim handlers call TaskManager, request a profile commit and refresh the badge
 * counts.
 */
using PWD.UserInterface;
using PWD.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;


namespace PWD.UserInterface
{
  /// <summary>
  /// Window&lt;TaskWindowContext&gt; supplies Context, whose Category field SetCategoty keeps equal
  /// to the selected tab, so whoever reads the context after a tab switch sees the current one.
  /// </summary>
  public class TasksWindow : Window<TaskWindowContext>
  {
    [UnityEngine.SerializeField]
    private UIToggle _questsSelecion;

    [UnityEngine.SerializeField]
    private UIToggle _achievSelecion;

    [UnityEngine.SerializeField]
    private UIToggle _jobsSelecion;

    [UnityEngine.SerializeField]
    private UIToggle _vipSelecion;

    [UnityEngine.SerializeField]
    private UIToggle _leagueSelecion;

    [UnityEngine.SerializeField]
    private TaskItemView _taskItemViewBase;

    [UnityEngine.SerializeField]
    private AchievementItemView _achievementItemView;

    [UnityEngine.SerializeField]
    private QuestItemView _questItemView;

    [UnityEngine.SerializeField]
    private JobItemView _jobItemView;

    [UnityEngine.SerializeField]
    private PvpRewardItemView _pvpRewardItemView;

    [UnityEngine.SerializeField]
    private LeaguePvpRewardItemView _leaguePvpRewardItemView;

    [UnityEngine.SerializeField]
    private UIGrid _jGrid;

    [UnityEngine.SerializeField]
    private UIGrid _qGrid;

    [UnityEngine.SerializeField]
    private UIGrid _aGrid;

    [UnityEngine.SerializeField]
    private UIGrid _pvpGrid;

    [UnityEngine.SerializeField]
    private UIGrid _leaguePvpGrid;

    [UnityEngine.SerializeField]
    private UILabel _emptyLabel;

    [UnityEngine.SerializeField]
    private UIWidget _scrollPanel;

    [UnityEngine.SerializeField]
    private UIPanel _jPanel;

    [UnityEngine.SerializeField]
    private UIPanel _qPanel;

    [UnityEngine.SerializeField]
    private UIPanel _aPanel;

    [UnityEngine.SerializeField]
    private UIPanel _pvpPanel;

    [UnityEngine.SerializeField]
    private UIPanel _leaguePvpPanel;

    [UnityEngine.SerializeField]
    private GameObject _jDragContainer;

    [UnityEngine.SerializeField]
    private GameObject _qDragContainer;

    [UnityEngine.SerializeField]
    private GameObject _aDragContainer;

    [UnityEngine.SerializeField]
    private GameObject _pvpDragContainer;

    [UnityEngine.SerializeField]
    private GameObject _leaguePvpDragContainer;

    [UnityEngine.SerializeField]
    private GameObject _questCountSprite;

    [UnityEngine.SerializeField]
    private GameObject _achievCountSprite;

    [UnityEngine.SerializeField]
    private GameObject _dailyCountSprite;

    [UnityEngine.SerializeField]
    private GameObject _vipCountSprite;

    [UnityEngine.SerializeField]
    private GameObject _leagueCountSprite;

    [UnityEngine.SerializeField]
    private GameObject _refreshJobs;

    [UnityEngine.SerializeField]
    private GameObject _refreshQuests;

    [UnityEngine.SerializeField]
    private PvpRewardItemView _currentPvpReward;

    [UnityEngine.SerializeField]
    private LeaguePvpRewardItemView _currentLeaguePvpReward;

    [UnityEngine.SerializeField]
    private UILabel _questCountLable;

    [UnityEngine.SerializeField]
    private UILabel _achievCountLable;

    [UnityEngine.SerializeField]
    private UILabel _dailyCountLable;

    [UnityEngine.SerializeField]
    private UILabel _vipCountLable;

    [UnityEngine.SerializeField]
    private UILabel _leagueCountLable;

    [UnityEngine.SerializeField]
    private UILabel _timeToRefreshJobs;

    [UnityEngine.SerializeField]
    private UILabel _refreshJobsPrice;

    [UnityEngine.SerializeField]
    private UILabel _timeToRefreshQuests;

    [UnityEngine.SerializeField]
    private GameObject _questsMaxCountGo;

    [UnityEngine.SerializeField]
    private GameObject _timeToRefreshQuestsGo;

    [UnityEngine.SerializeField]
    private UILabel _refreshQuestsPrice;

    [UnityEngine.SerializeField]
    private UILabel _title;

    [UnityEngine.SerializeField]
    private UnityEngine.Transform _panelForRewards;

    [UnityEngine.SerializeField]
    private UIScrollView _scrollView;

    [UnityEngine.SerializeField]
    private UIScrollView _qScrollView;

    [UnityEngine.SerializeField]
    private UIScrollView _jScrollView;

    [UnityEngine.SerializeField]
    private UIScrollView _aScrollView;

    [UnityEngine.SerializeField]
    private UIScrollView _pvpScrollView;

    [UnityEngine.SerializeField]
    private UIScrollView _leaguePvpScrollView;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _jobsBtn;

    [UnityEngine.SerializeField]
    private Shader _grayShader;

    [UnityEngine.SerializeField]
    private Shader _normalShader;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _achievmentsButton;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _achievmentsGpIcon;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _achievmentsGcIcon;

    private UIEventTrigger _achievementBtnCallbacks;

    /// <summary>
    /// Tab currently shown. Update, ActivateCategoty, ScrollUp and the platform achievements button
    /// all branch on it. It starts as Quests, the enum's zero value, until SetCategoty assigns it.
    /// </summary>
    private TasksWindow.Category _selectedCategory;

    /// <summary>
    /// One-shot callback that CloseMe invokes and then clears, so it runs at most once per
    /// SetOnCloseAction call.
    /// </summary>
    private System.Action _onClose;

    private const float UPDATE_INTERVAL = 10f;

    /// <summary>
    /// TaskManager.TimeJobRefresh as recorded at the last job list rebuild; Update compares it with
    /// the live value and rebuilds when they differ.
    /// </summary>
    private System.DateTime _lastTimeJobRefresh;

    /// <summary>
    /// TaskManager.TimeSinceLastQuest as recorded at the last quest list rebuild; Update compares
    /// it with the live value to detect a newly granted quest.
    /// </summary>
    private System.DateTime _lastTimeSinceLastQuest;

    /// <summary>
    /// Quest rows keyed by the quest name from GetActiveQuests. The locked placeholder row is not
    /// stored here, so ClearQuests leaves it alone.
    /// </summary>
    private Dictionary<string, QuestItemView> _cachedQuests = new Dictionary<string, QuestItemView>();

    /// <summary>
    /// Achievement rows keyed by achievement group. ToDefaultState does not clear this, so rows
    /// survive tab switches until Show clears them.
    /// </summary>
    private Dictionary<string, AchievementItemView> _cachedAchievements = new Dictionary<string, AchievementItemView>();

    /// <summary>
    /// Job rows keyed by job group. AddJobItems also passes the key as the row's Group, which
    /// UpdateJobList relies on when it indexes activeJobs.
    /// </summary>
    private Dictionary<string, JobItemView> _cachedJobs = new Dictionary<string, JobItemView>();

    /// <summary>
    /// Placeholder quest row showing the level at which another quest slot unlocks. It is created
    /// on demand, sorted last by ComparisonByQuestPriority, and destroyed once it is no longer
    /// needed.
    /// </summary>
    private QuestItemView _lockedQuest;

    private JobItemView _lockedJob;

    /// <summary>
    /// Bonuses checked by GetUnlockNewJobLevel; the smallest positive next-unlock level among them
    /// is shown on the locked job row.
    /// </summary>
    private readonly HashSet<GameBonus> _unlockJobsBonuses = new HashSet<GameBonus>()
    {
      GameBonus.SetMaxJobQuality, GameBonus.UnlockEvolve, GameBonus.UnlockNewEssenceForJob
    };

    /// <summary>
    /// Member names also serve as GameObject names: ActivateCategoty parses the clicked tab
    /// object's name into this enum. A member and its tab object must therefore be renamed
    /// together.
    /// </summary>
    public enum Category
    {
      Quests,
      Achiev,
      Jobs,
      PvP,
      LeaguePvp
    }

    /// <summary>
    /// Parent for reward visuals spawned while the window is open; CloseMe removes all of its
    /// children.
    /// </summary>
    public UnityEngine.Transform PanelForRewards
    {
      get
      {
        return this._panelForRewards;
      }
    }

    /// <summary>
    /// Yields all five drag containers so that ToDefaultState can hide them in one loop. Any new
    /// category needs its container added here.
    /// </summary>
    private IEnumerable<GameObject> _dragContainers
    {
      get
      {
        yield return this._aDragContainer.gameObject;
        yield return this._jDragContainer.gameObject;
        yield return this._leaguePvpDragContainer.gameObject;
        yield return this._pvpDragContainer.gameObject;
        yield return this._qDragContainer.gameObject;
      }
    }

    /// <summary>
    /// Yields all five list panels so that ToDefaultState can hide them in one loop.
    /// </summary>
    private IEnumerable<GameObject> _panels
    {
      get
      {
        yield return this._aPanel.gameObject;
        yield return this._jPanel.gameObject;
        yield return this._leaguePvpPanel.gameObject;
        yield return this._pvpPanel.gameObject;
        yield return this._qPanel.gameObject;
      }
    }

    /// <summary>
    /// Caches the trigger on the achievements button and replaces its click list. Clearing first
    /// leaves opening the platform achievements screen as the button's only click action, even if
    /// handlers were set up in the editor.
    /// </summary>
    private void Awake()
    {
      if (this._achievementBtnCallbacks == null)
      {
        this._achievementBtnCallbacks = this._achievmentsButton.GetComponent<UIEventTrigger>();
      }

      this._achievementBtnCallbacks.onClick.Clear();
      this._achievementBtnCallbacks.onClick.Add(new EventDelegate(() => this.ShowPlatformAchievementsUi()));
    }

    /// <summary>
    /// Fills any scroll view reference left unassigned in the editor by taking the UIScrollView on
    /// the matching panel. Later code uses these fields directly.
    /// </summary>
    private void OnEnable()
    {
      if (this._jScrollView == null)
      {
        this._jScrollView = this._jPanel.GetComponent<UIScrollView>();
      }

      if (this._qScrollView == null)
      {
        this._qScrollView = this._qPanel.GetComponent<UIScrollView>();
      }

      if (this._aScrollView == null)
      {
        this._aScrollView = this._aPanel.GetComponent<UIScrollView>();
      }

      if (this._pvpScrollView == null)
      {
        this._pvpScrollView = this._pvpPanel.GetComponent<UIScrollView>();
      }

      if (this._leaguePvpScrollView == null)
      {
        this._leaguePvpScrollView = this._leaguePvpPanel.GetComponent<UIScrollView>();
      }
    }

    /// <summary>
    /// Switches every grid to custom sorting, so each Reposition call made by the Update*List
    /// methods orders rows through the comparison methods below rather than by the grid's built-in
    /// order.
    /// </summary>
    private void Start()
    {
      this._jGrid.sorting = UIGrid.Sorting.Custom;
      this._jGrid.onCustomSort = new System.Comparison<UnityEngine.Transform>(this.ComparisonByJobPriority);
      this._aGrid.sorting = UIGrid.Sorting.Custom;
      this._aGrid.onCustomSort = new System.Comparison<UnityEngine.Transform>(this.ComparisonByAchievementPriority);
      this._qGrid.sorting = UIGrid.Sorting.Custom;
      this._qGrid.onCustomSort = new System.Comparison<UnityEngine.Transform>(this.ComparisonByQuestPriority);
      this._pvpGrid.sorting = UIGrid.Sorting.Custom;
      this._pvpGrid.onCustomSort = new System.Comparison<UnityEngine.Transform>(this.ComparisonByPvpPriority);
      this._leaguePvpGrid.sorting = UIGrid.Sorting.Custom;
      this._leaguePvpGrid.onCustomSort = new System.Comparison<UnityEngine.Transform>(this.ComparisonByLeaguePvpPriority);
    }

    /// <summary>
    /// Orders job rows. Rows with no JobItemView or no progress come first. A job counts as
    /// inactive when its progress equals its maximum and it is not yet claimed, meaning it is ready
    /// to collect. Since false sorts before true in bool.CompareTo, collectable jobs come before
    /// all others, and ties fall back to ascending Priority. Example: A is collectable with
    /// Priority 5, B is in progress with Priority 1; false.CompareTo(true) is -1, so A is listed
    /// first.
    /// </summary>
    private int ComparisonByJobPriority(UnityEngine.Transform a, UnityEngine.Transform b)
    {
      JobItemView viewA = a.gameObject.GetComponent<JobItemView>();
      JobProgress jobA = (viewA != null) ? viewA.CurrentJobProgress : null;
      JobItemView viewB = b.gameObject.GetComponent<JobItemView>();
      JobProgress jobB = (viewB != null) ? viewB.CurrentJobProgress : null;
      if (jobA == null)
      {
        return (jobB == null) ? 0 : -1;
      }
      else if (jobB == null)
      {
        return 1;
      }

      SecureInt currentProgressA = jobA.Progress;
      SecureInt maxProgressA = jobA.Settings.MaxProgress;
      bool claimed = jobA.Claimed;
      // Compares with SecureInt's == operator. A claimed job at full progress counts as active and
      // drops back among the unfinished jobs.
      bool activeA = !(currentProgressA == maxProgressA && (!claimed));

      SecureInt currentProgressB = jobB.Progress;
      SecureInt maxProgressB = jobB.Settings.MaxProgress;
      bool claimedB = jobB.Claimed;
      bool activeB = !(currentProgressB == maxProgressB && (!claimedB));

      if (activeA == activeB)
      {
        return viewA.Priority.CompareTo(viewB.Priority);
      }

      return activeA.CompareTo(activeB);
    }

    /// <summary>
    /// Orders PvP reward rows by ascending Priority, and returns 0 for equal priorities. Both rows
    /// must carry a PvpRewardItemView.
    /// </summary>
    private int ComparisonByPvpPriority(UnityEngine.Transform a, UnityEngine.Transform b)
    {
      PvpRewardItemView a1 = a.gameObject.GetComponent<PvpRewardItemView>();
      PvpRewardItemView b1 = b.gameObject.GetComponent<PvpRewardItemView>();
      if (a1.Priority == b1.Priority)
      {
        return 0;
      }

      return (a1.Priority > b1.Priority) ? 1 : -1;
    }

    /// <summary>
    /// Same ascending-Priority rule as ComparisonByPvpPriority, applied to league reward rows.
    /// </summary>
    private int ComparisonByLeaguePvpPriority(UnityEngine.Transform a, UnityEngine.Transform b)
    {
      LeaguePvpRewardItemView a1 = a.gameObject.GetComponent<LeaguePvpRewardItemView>();
      LeaguePvpRewardItemView b1 = b.gameObject.GetComponent<LeaguePvpRewardItemView>();
      if (a1.Priority == b1.Priority)
      {
        return 0;
      }

      return (a1.Priority > b1.Priority) ? 1 : -1;
    }

    /// <summary>
    /// Orders quest rows so that locked rows, including the _lockedQuest placeholder, sink to the
    /// end. Two locked rows compare equal.
    /// </summary>
    private int ComparisonByQuestPriority(UnityEngine.Transform a, UnityEngine.Transform b)
    {
      QuestItemView viewA = a.gameObject.GetComponent<QuestItemView>();
      QuestItemView viewB = b.gameObject.GetComponent<QuestItemView>();
      if (viewA.IsLocked && viewB.IsLocked)
      {
        return 0;
      }

      if (viewA.IsLocked)
      {
        return 1;
      }

      if (viewB.IsLocked)
      {
        return -1;
      }

      // string.CompareTo is culture-sensitive, so unlocked quests appear alphabetically by name
      // under the current culture.
      return viewA.QuestName.CompareTo(viewB.QuestName);
    }

    /// <summary>
    /// Orders achievement rows by ascending Priority. Every child of _aGrid is expected to carry an
    /// AchievementItemView.
    /// </summary>
    private int ComparisonByAchievementPriority(UnityEngine.Transform a, UnityEngine.Transform b)
    {
      AchievementItemView viewA = a.gameObject.GetComponent<AchievementItemView>();
      AchievementItemView viewB = b.gameObject.GetComponent<AchievementItemView>();
      return viewA.Priority.CompareTo(viewB.Priority);
    }

    /// <summary>
    /// Entry point when the window opens. All five lists are emptied before SetCategoty, so no rows
    /// remain from an earlier opening, and SetCategoty then fills only the chosen tab. UpdateCount
    /// refreshes the badges of every tab, not just the selected one. The jobs tab button is grayed
    /// while GameBonus.UnlockEvolve is locked, matching the check in ActivateCategoty.
    /// </summary>
    public override void Show(TaskWindowContext context)
    {
      Ui.ResetTouches();
      (Ui.Get<MapUiController>()).PushTopInfo(true, 60);
      this.Enable();
      this.ClearJobs();
      this.ClearQuests();
      this.ClearAchievements();
      this.ClearPvpRewards();
      this.ClearLeagueRewards();
      this.SetCategoty(context.Category);
      this.UpdateCount();
      this.SetLockButton(this._jobsBtn, !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockEvolve));
    }

    /// <summary>
    /// Only disables the window. Rows remain until the next Show clears them.
    /// </summary>
    public override void Hide(bool overlap)
    {
      this.Disable();
    }

    /// <summary>
    /// Swaps the shader on every UIBasicSprite under the button, gray when locked and normal
    /// otherwise, and turns the button's press animation off while locked. Only the look and
    /// animation change here; ActivateCategoty is what actually blocks the locked tab.
    /// </summary>
    private void SetLockButton(GameObject button, bool locked)
    {
      List<UIBasicSprite> sprites =
        GameObjectExtensions
          .GetComponentsInChildrenRecursivly<UIBasicSprite>(button);
      foreach (UIBasicSprite icon in sprites)
      {
        icon.shader = locked ? this._grayShader : this._normalShader;
      }

      button.GetComponent<UIButtonAnimator>().Active = !locked;
    }

    /// <summary>
    /// Brings the quest grid in line with TaskManager's active quests. Rows whose quest is gone are
    /// destroyed, kept rows refresh their view, and missing quests get new rows. A locked
    /// placeholder row is added or removed, and the grid is repositioned. resetScroll moves the
    /// quest scroll view back to its start, as SetCategoty and the quest refresh purchase request.
    /// </summary>
    private void UpdateQuestList(bool resetScroll = false)
    {
      System.Collections.Generic.Dictionary<string, QuestProgress> activeQuests =
        Core.PlayerProfile.TaskManager.GetActiveQuests();
      // ToArray takes a snapshot before RemoveQuestItems starts deleting keys, so _cachedQuests is
      // not modified while the LINQ query is still reading it.
      KeyValuePair<string, QuestItemView>[] toRemove =
        _cachedQuests.Where((KeyValuePair<string, QuestItemView> pair, int i) =>
          !activeQuests.ContainsKey(pair.Key)).ToArray<KeyValuePair<string, QuestItemView>>();
      RemoveQuestItems(toRemove, _cachedQuests);
      foreach (KeyValuePair<string, QuestItemView> item in _cachedQuests)
      {
        item.Value.UpdateView();
      }

      // This query is lazy and runs inside AddQuestItems, which adds to _cachedQuests while it
      // enumerates activeQuests. That is allowed because only activeQuests is being enumerated,
      // and each key is tested once as it comes up.
      IEnumerable<KeyValuePair<string, QuestProgress>> queryQuestsToAdd =
        activeQuests.Where((KeyValuePair<string, QuestProgress> pair, int i) =>
          !_cachedQuests.ContainsKey(pair.Key));
      AddQuestItems(queryQuestsToAdd);
      int unlockQuestLvl = this.GetUnlockNewQuestLevel();
      // The placeholder appears only when some quest is active and the next IncreaseMaxQuestCount
      // level is above the player's level. Example: at player level 7 with that bonus at level 10,
      // the row reads 10; at level 10 or above, or when GetUnlockNewQuestLevel returns 0, any
      // existing placeholder is destroyed.
      if (activeQuests.Count > 0 && unlockQuestLvl > Core.PlayerProfile.Level)
      {
        if (this._lockedQuest == null)
        {
          this._lockedQuest = this.AddQuestToGrid(_qGrid.gameObject);
        }

        this._lockedQuest.ShowLocked(unlockQuestLvl);
      }
      else if (this._lockedQuest != null)
      {
        // Destroyed immediately rather than at the end of the frame, so the Reposition call below
        // no longer lays it out.
        UnityEngine.Object.DestroyImmediate(this._lockedQuest.gameObject);
        this._lockedQuest = null;
      }

      this._qGrid.Reposition();
      // Records the quest timestamp seen in this rebuild so that Update triggers another rebuild
      // only after TaskManager grants a new quest.
      this._lastTimeSinceLastQuest = Core.PlayerProfile.TaskManager.TimeSinceLastQuest;
      if (resetScroll)
      {
        this._qScrollView.ResetPosition();
      }
    }

    /// <summary>
    /// Job counterpart of UpdateQuestList, keyed by job group. Each row receives the full list of
    /// JobProgress entries for its group plus the next level for SetMaxJobQuality. The placeholder
    /// row shows the nearest unlock among _unlockJobsBonuses.
    /// </summary>
    private void UpdateJobList(bool resetScroll = false)
    {
      // Next level at which GameBonus.SetMaxJobQuality unlocks for the current player level; every
      // job row receives this value through SetData.
      int QUALITY_UNLOCK_LEVEL =
        ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.SetMaxJobQuality);
      System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<JobProgress>> activeJobs =
        Core.PlayerProfile.TaskManager.GetJobsToShow();
      KeyValuePair<string, JobItemView>[] toRemove =
        _cachedJobs.Where((KeyValuePair<string, JobItemView> pair, int i) => !activeJobs.ContainsKey(pair.Key))
          .ToArray<KeyValuePair<string, JobItemView>>();
      RemoveJobGroup(toRemove, _cachedJobs);
      foreach (KeyValuePair<string, JobItemView> item in _cachedJobs)
      {
        // Rows were created with their group as the dictionary key and all rows whose key vanished
        // have just been removed, so indexing activeJobs by Group finds an entry for every
        // remaining row.
        item.Value.SetData(item.Value.Group, activeJobs[item.Value.Group], QUALITY_UNLOCK_LEVEL);
      }

      IEnumerable<KeyValuePair<string, System.Collections.Generic.List<JobProgress>>> queryJobsToAdd =
        activeJobs.Where((KeyValuePair<string, System.Collections.Generic.List<JobProgress>> pair, int i) =>
          !_cachedJobs.ContainsKey(pair.Key));
      this.AddJobItems(queryJobsToAdd, QUALITY_UNLOCK_LEVEL);
      int unlockJobLvl = this.GetUnlockNewJobLevel();
      // Same rule as for quests: no placeholder when no jobs are listed or when no job bonus
      // unlocks above the player's level.
      if (activeJobs.Count > 0 && unlockJobLvl > Core.PlayerProfile.Level)
      {
        if (this._lockedJob == null)
        {
          this._lockedJob = this.AddJobToGrid(_jGrid.gameObject);
        }

        this._lockedJob.ShowLocked(unlockJobLvl);
      }
      else if (this._lockedJob != null)
      {
        UnityEngine.Object.DestroyImmediate(this._lockedJob.gameObject);
        this._lockedJob = null;
      }

      this._jGrid.Reposition();
      // Stores the refresh time this list was built for; Update rebuilds when TaskManager moves
      // it, for example after a timed or purchased refresh.
      this._lastTimeJobRefresh = Core.PlayerProfile.TaskManager.TimeJobRefresh;
      if (resetScroll)
      {
        this._jScrollView.ResetPosition();
      }
    }

    /// <summary>
    /// Achievement counterpart of the quest and job diffing, without a locked placeholder. With
    /// focusOn set, it also scrolls to the first claimable achievement, so on opening the tab the
    /// player lands on something to collect.
    /// </summary>
    private void UpdateAchievementList(bool resetScroll = false, bool focusOn = false)
    {
      System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<AchieveProgress>> achievements =
        Core.PlayerProfile.TaskManager.GetAchievementsToShow();
      KeyValuePair<string, AchievementItemView>[] toRemove =
        _cachedAchievements.Where((KeyValuePair<string, AchievementItemView> pair, int i) =>
          !achievements.ContainsKey(pair.Key)).ToArray<KeyValuePair<string, AchievementItemView>>();
      RemoveAchievemetGroup(toRemove, _cachedAchievements);
      foreach (KeyValuePair<string, AchievementItemView> item in _cachedAchievements)
      {
        item.Value.SetData(item.Value.Group, achievements[item.Value.Group]);
      }

      IEnumerable<KeyValuePair<string, System.Collections.Generic.List<AchieveProgress>>> queryQuestsToAdd =
        achievements.Where((KeyValuePair<string, System.Collections.Generic.List<AchieveProgress>> pair,
          int i) => !_cachedAchievements.ContainsKey(pair.Key));
      AddAchievementItems(queryQuestsToAdd);
      this._aGrid.Reposition();
      if (resetScroll)
      {
        this._aScrollView.ResetPosition();
      }

      if (focusOn)
      {
        // Picks the lowest-Priority achievement that is completed and whose ClaimedTime is still
        // the default DateTime, meaning completed but unclaimed. If none matches, the scroll
        // position is left as reset above.
        AchievementItemView nextView = (from v in _cachedAchievements.Values orderby v.Priority select v)
          .FirstOrDefault(v =>
            v.CurrentAchivementProgress.Completed && v.CurrentAchivementProgress.ClaimedTime == default(System.DateTime));

        if (nextView != null)
        {
          UiUtils.FocusOn(_aScrollView, nextView.transform, false);
        }
      }
    }

    /// <summary>
    /// Adds one row per PvP reward without any cache. The grid must be emptied first, which
    /// SetCategoty does through ToDefaultState; a second call without clearing would duplicate the
    /// rows. It also configures the separate header view, _currentPvpReward.
    /// </summary>
    private void UpdatePvPRewardsList(bool resetScroll = false)
    {
      PvPRewardProgress[] tmp = Core.PlayerProfile.TaskManager.GetPvPRewards();
      // Holds the first completed entry in array order, not the last one; that entry becomes the
      // header reward.
      PvPRewardProgress lastCompleted = null;
      for (int i = 0; i < tmp.Length; i++)
      {
        PvPRewardProgress progress = tmp[i];
        if (progress.Completed && lastCompleted == null)
        {
          lastCompleted = progress;
        }

        PvpRewardItemView itemView = this.AddPvpRewardToGrid(_pvpGrid.gameObject);
        // The second argument is 1 for the first reward and the previous reward's PvPRank plus one
        // afterwards. Example: PvPRank values 3, 10 and 50 give 1, 4 and 11, so each row starts
        // just past the previous row's rank.
        if (i == 0)
        {
          itemView.SetData(progress, 1);
        }
        else
        {
          itemView.SetData(progress, tmp[i - 1].PvPRank + 1);
        }
      }

      if (lastCompleted != null)
      {
        // The header view receives -1 as its second argument, as it does again in
        // OnPvpRewardClaim, and shows the player's last PvP rank from TaskManager.
        this._currentPvpReward.SetData(lastCompleted, -1);
        this._currentPvpReward.SetCurrentRank(Core.PlayerProfile.TaskManager.LastPvpRank);
        // Unsubscribing before subscribing keeps exactly one OnPvpRewardClaim handler on the
        // long-lived header view, however often the list is rebuilt.
        this._currentPvpReward.Claim -= this.OnPvpRewardClaim;
        this._currentPvpReward.Claim += this.OnPvpRewardClaim;
      }
      else
      {
        // Without any completed reward, the header shows its locked state instead of a claimable
        // reward.
        this._currentPvpReward.ShowLocked();
      }

      this._pvpGrid.Reposition();

      if (resetScroll)
      {
        this._pvpScrollView.ResetPosition();
      }
    }

    /// <summary>
    /// League version of UpdatePvPRewardsList with the same no-cache precondition. The header picks
    /// the first completed unclaimed reward, or else the last completed one.
    /// </summary>
    private void UpdateLeaguePvPRewardsList(bool resetScroll = false)
    {
      LeaguePvPRewardProgress[] tmp = Core.PlayerProfile.TaskManager.GetLeaguePvPRewards();
      for (int i = 0; i < tmp.Length; i++)
      {
        LeaguePvPRewardProgress progress = tmp[i];
        LeaguePvpRewardItemView itemView = this.AddLeaguePvpRewardToGrid(_leaguePvpGrid.gameObject);
        if (i == 0)
        {
          itemView.SetData(progress, 1);
        }
        else
        {
          // The previous reward's League enum value, cast to int and plus one, is the second
          // argument, mirroring the PvP rank ranges. The first row gets 1.
          itemView.SetData(progress, (int)tmp[i - 1].League + 1);
        }
      }

      LeaguePvPRewardProgress lastCompleted = null;
      // A claimable reward takes precedence for the header. Only when every completed reward is
      // already claimed does the last completed one show, and if nothing is completed the header
      // is locked.
      lastCompleted = tmp.FirstOrDefault(r => r.Completed && !r.Claimed);

      if (lastCompleted == null)
      {
        lastCompleted = tmp.LastOrDefault(r => r.Completed);
      }

      if (lastCompleted != null)
      {
        this._currentLeaguePvpReward.SetData(lastCompleted, -1);
        this._currentLeaguePvpReward.SetCurrentLeague(Core.PlayerProfile.TaskManager.LastPvpLeague);
        this._currentLeaguePvpReward.Claim -= this.OnLeaguePvpRewardClaim;
        this._currentLeaguePvpReward.Claim += this.OnLeaguePvpRewardClaim;
      }
      else
      {
        this._currentLeaguePvpReward.ShowLocked();
      }

      this._leaguePvpGrid.Reposition();

      if (resetScroll)
      {
        this._leaguePvpScrollView.ResetPosition();
      }
    }

    /// <summary>
    /// Returns the next level at which GameBonus.IncreaseMaxQuestCount unlocks, with any
    /// non-positive result mapped to 0. Callers treat 0 as meaning no further unlock to show.
    /// </summary>
    private int GetUnlockNewQuestLevel()
    {
      int num = ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.IncreaseMaxQuestCount);
      if (num > 0)
      {
        return num;
      }

      return 0;
    }

    /// <summary>
    /// Returns the lowest positive next-unlock level among the bonuses in _unlockJobsBonuses, or 0
    /// when none has one. Example: next levels 12, 0 and 8 skip the 0 and yield 8; all zeros leave
    /// any false and yield 0.
    /// </summary>
    private int GetUnlockNewJobLevel()
    {
      int unlockLevel = int.MaxValue;
      bool any = false;
      foreach (GameBonus gameBonus in this._unlockJobsBonuses)
      {
        int lvl = ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, gameBonus);
        if (lvl > 0)
        {
          any = true;
        }
        else
        {
          continue;
        }

        if (unlockLevel > lvl)
        {
          unlockLevel = lvl;
        }
      }

      return any ? unlockLevel : 0;
    }

    private void RemoveItems(KeyValuePair<string, TaskItemView>[] toRemove, Dictionary<string, TaskItemView> from)
    {
      for (int i = 0; i < toRemove.Length; i++)
      {
        KeyValuePair<string, TaskItemView> pair = toRemove[i];
        UnityEngine.Object.DestroyImmediate(pair.Value.gameObject);
        from.Remove(pair.Key);
      }
    }

    /// <summary>
    /// Destroys each listed quest row immediately and removes its key. toRemove must be a separate
    /// snapshot, such as the ToArray result in UpdateQuestList, because from is modified inside the
    /// loop.
    /// </summary>
    private void RemoveQuestItems(KeyValuePair<string, QuestItemView>[] toRemove,
      Dictionary<string, QuestItemView> from)
    {
      for (int i = 0; i < toRemove.Length; i++)
      {
        KeyValuePair<string, QuestItemView> pair = toRemove[i];
        UnityEngine.Object.DestroyImmediate(pair.Value.gameObject);
        from.Remove(pair.Key);
      }
    }

    /// <summary>
    /// Same as RemoveQuestItems for job rows keyed by group.
    /// </summary>
    private void RemoveJobGroup(KeyValuePair<string, JobItemView>[] toRemove, Dictionary<string, JobItemView> from)
    {
      for (int i = 0; i < toRemove.Length; i++)
      {
        KeyValuePair<string, JobItemView> pair = toRemove[i];
        UnityEngine.Object.DestroyImmediate(pair.Value.gameObject);
        from.Remove(pair.Key);
      }
    }

    /// <summary>
    /// Same as RemoveQuestItems for achievement rows keyed by group.
    /// </summary>
    private void RemoveAchievemetGroup(KeyValuePair<string, AchievementItemView>[] toRemove,
      Dictionary<string, AchievementItemView> from)
    {
      for (int i = 0; i < toRemove.Length; i++)
      {
        KeyValuePair<string, AchievementItemView> pair = toRemove[i];
        UnityEngine.Object.DestroyImmediate(pair.Value.gameObject);
        from.Remove(pair.Key);
      }
    }

    /// <summary>
    /// Creates, fills and caches a row for each new quest and routes its Claim event to
    /// OnQuestClaim. Dictionary.Add throws on a duplicate key, so callers pass only quests not
    /// already cached.
    /// </summary>
    private void AddQuestItems(IEnumerable<KeyValuePair<string, QuestProgress>> toAdd)
    {
      foreach (KeyValuePair<string, QuestProgress> pair in toAdd)
      {
        QuestItemView newQuestView = this.AddQuestToGrid(this._qGrid.gameObject);
        newQuestView.SetData(pair.Value);
        newQuestView.Claim += this.OnQuestClaim;
        this._cachedQuests.Add(pair.Key, newQuestView);
      }
    }

    /// <summary>
    /// Creates a row per new job group, passing the group key as both cache key and the row's
    /// group, and routes Claim to OnJobClaim.
    /// </summary>
    private void
      AddJobItems(IEnumerable<KeyValuePair<string, System.Collections.Generic.List<JobProgress>>> toAdd,
        int newQualityUnlockLevel)
    {
      foreach (KeyValuePair<string, System.Collections.Generic.List<JobProgress>> pair in toAdd)
      {
        JobItemView newJobView = this.AddJobToGrid(this._jGrid.gameObject);
        newJobView.SetData(pair.Key, pair.Value, newQualityUnlockLevel);
        newJobView.Claim += this.OnJobClaim;
        this._cachedJobs.Add(pair.Key, newJobView);
      }
    }

    /// <summary>
    /// Creates a row per new achievement group and wires both Claim to OnAchievementClaim and
    /// FbShare to OnAchivementFbShare.
    /// </summary>
    private void
      AddAchievementItems(
        IEnumerable<KeyValuePair<string, System.Collections.Generic.List<AchieveProgress>>> toAdd)
    {
      foreach (KeyValuePair<string, System.Collections.Generic.List<AchieveProgress>> pair in toAdd)
      {
        AchievementItemView newAchievmentView = this.AddAchievementToGrid(this._aGrid.gameObject);
        newAchievmentView.SetData(pair.Key, pair.Value);
        newAchievmentView.Claim += this.OnAchievementClaim;
        newAchievmentView.FbShare += this.OnAchivementFbShare;
        this._cachedAchievements.Add(pair.Key, newAchievmentView);
      }
    }

    private TaskItemView AddItemToGrid(GameObject pgo)
    {
      GameObject childGo = NGUITools.AddChild(pgo, this._taskItemViewBase.gameObject);
      childGo.SetActive(true);
      return childGo.GetComponent<TaskItemView>();
    }

    private PvpRewardItemView AddPvpRewardToGrid(GameObject pgo)
    {
      GameObject childGo = NGUITools.AddChild(pgo, this._pvpRewardItemView.gameObject);
      childGo.SetActive(true);
      return childGo.GetComponent<PvpRewardItemView>();
    }

    private LeaguePvpRewardItemView AddLeaguePvpRewardToGrid(GameObject pgo)
    {
      GameObject childGo = NGUITools.AddChild(pgo, this._leaguePvpRewardItemView.gameObject);
      childGo.SetActive(true);
      return childGo.GetComponent<LeaguePvpRewardItemView>();
    }

    /// <summary>
    /// Clones the editor-assigned quest template under the given grid object and activates the copy
    /// whatever the template's own active state. The other Add*ToGrid methods follow the same
    /// pattern with their own templates.
    /// </summary>
    private QuestItemView AddQuestToGrid(GameObject pgo)
    {
      GameObject childGo = NGUITools.AddChild(pgo, this._questItemView.gameObject);
      childGo.SetActive(true);
      return childGo.GetComponent<QuestItemView>();
    }

    private JobItemView AddJobToGrid(GameObject pgo)
    {
      GameObject childGo = NGUITools.AddChild(pgo, this._jobItemView.gameObject);
      childGo.SetActive(true);
      return childGo.GetComponent<JobItemView>();
    }

    private AchievementItemView AddAchievementToGrid(GameObject pgo)
    {
      GameObject childGo = NGUITools.AddChild(pgo, this._achievementItemView.gameObject);
      childGo.SetActive(true);
      return childGo.GetComponent<AchievementItemView>();
    }

    /// <summary>
    /// Destroys every cached quest row and empties the cache. The locked placeholder is not cached,
    /// so it stays; UpdateQuestList decides later whether to keep or remove it.
    /// </summary>
    private void ClearQuests()
    {
      foreach (KeyValuePair<string, QuestItemView> item in _cachedQuests)
      {
        UnityEngine.Object.DestroyImmediate(item.Value.gameObject);
      }

      this._cachedQuests.Clear();
      this._qGrid.Reposition();
    }

    private void ClearAchievements()
    {
      foreach (KeyValuePair<string, AchievementItemView> item in _cachedAchievements)
      {
        UnityEngine.Object.DestroyImmediate(item.Value.gameObject);
      }

      this._cachedAchievements.Clear();
      this._aGrid.Reposition();
    }

    /// <summary>
    /// Removes every child of the PvP grid. UpdatePvPRewardsList depends on this because it does
    /// not diff rows.
    /// </summary>
    private void ClearPvpRewards()
    {
      this._pvpGrid.transform.RemoveAllChildren();
    }

    private void ClearLeagueRewards()
    {
      this._leaguePvpGrid.transform.RemoveAllChildren();
    }

    /// <summary>
    /// Destroys every cached job row and empties the cache; _lockedJob stays for UpdateJobList to
    /// manage.
    /// </summary>
    private void ClearJobs()
    {
      foreach (KeyValuePair<string, JobItemView> item in _cachedJobs)
      {
        UnityEngine.Object.DestroyImmediate(item.Value.gameObject);
      }

      this._cachedJobs.Clear();
      this._jGrid.Reposition();
    }

    /// <summary>
    /// Per-frame polling while the window's object is active. On the jobs tab it updates the
    /// refresh countdown and rebuilds the list when the refresh time moves. On the quests tab it
    /// rebuilds on a new quest and shows either the max-quests notice or the next-quest countdown.
    /// On any tab it hides the platform achievements button once it no longer applies.
    /// </summary>
    private void Update()
    {
      if (this._selectedCategory == Category.Jobs && base.gameObject.activeSelf)
      {
        System.TimeSpan timeBeforeRefresh =
          Core.PlayerProfile.TaskManager.TimeJobRefresh - Core.PlayerProfile.CurrentTime;
        this._timeToRefreshJobs.text = TextManager.LocalizeDateTime(timeBeforeRefresh);
        if (this._lastTimeJobRefresh != Core.PlayerProfile.TaskManager.TimeJobRefresh)
        {
          this.UpdateJobList();
        }
      }
      else if (this._selectedCategory == TasksWindow.Category.Quests && base.gameObject.activeSelf)
      {
        if (this._lastTimeSinceLastQuest != Core.PlayerProfile.TaskManager.TimeSinceLastQuest)
        {
          this.UpdateQuestList();
        }

        if (Core.PlayerProfile.TaskManager.IsMaxQuestsCount)
        {
          // SetActive is called only when the wrong object is visible, so the toggle happens once
          // per change rather than every frame.
          if (!this._questsMaxCountGo.activeSelf)
          {
            this._questsMaxCountGo.SetActive(true);
            this._timeToRefreshQuestsGo.SetActive(false);
          }
        }
        else
        {
          if (!this._timeToRefreshQuestsGo.activeSelf)
          {
            this._timeToRefreshQuestsGo.SetActive(true);
            this._questsMaxCountGo.SetActive(false);
          }

          // Next quest time is the last quest time plus ConstantData.TimeBetweenQuests. Example:
          // last quest at 12:00 with a 30-minute gap and now 12:10 leaves 20 minutes on the label.
          System.TimeSpan timeBeforeRefresh =
            Core.PlayerProfile.TaskManager.TimeSinceLastQuest + ConstantData.TimeBetweenQuests -
            Core.PlayerProfile.CurrentTime;
          this._timeToRefreshQuests.text = TextManager.LocalizeDateTime(timeBeforeRefresh);
        }
      }

      // This hides the button and never shows it; showing happens only in TryShowAchieveButton.
      // Losing sign-in or leaving the achievements tab therefore hides it within a frame.
      if (this._achievmentsButton.activeSelf)
      {
        if (!UnityEngine.Social.localUser.authenticated || this._selectedCategory != TasksWindow.Category.Achiev)
        {
          this._achievmentsButton.SetActive(false);
        }
      }
    }

    /// <summary>
    /// Hides every panel, drag container, header and refresh control, and clears the quest, job and
    /// both PvP lists. Achievement rows are not cleared here; UpdateAchievementList diffs them on
    /// the next visit to that tab.
    /// </summary>
    private void ToDefaultState()
    {
      foreach (GameObject panel in this._dragContainers)
      {
        panel.SetActive(false);
      }

      foreach (GameObject panel in this._panels)
      {
        panel.SetActive(false);
      }

      this._achievmentsButton.SetActive(false);
      this._emptyLabel.gameObject.SetActive(false);
      this._refreshJobs.SetActive(false);
      this._refreshQuests.SetActive(false);
      this._currentPvpReward.gameObject.SetActive(false);
      this._currentLeaguePvpReward.gameObject.SetActive(false);
      this.ClearQuests();
      this.ClearJobs();
      this.ClearPvpRewards();
      this.ClearLeagueRewards();
    }

    /// <summary>
    /// Switches tabs. _selectedCategory is set first because HighLightCategory and the achievements
    /// button logic read it. ToDefaultState runs before the switch, so only the chosen tab's
    /// objects are turned back on and filled.
    /// </summary>
    private void SetCategoty(TasksWindow.Category category)
    {
      this._selectedCategory = category;
      this.HighLightCategory();
      this.ResetScroll();
      // Keeps the window context in step with the tab actually shown.
      Context.Category = this._selectedCategory;
      this.ToDefaultState();
      switch (this._selectedCategory)
      {
        case TasksWindow.Category.Quests:
          this._qDragContainer.SetActive(true);
          this._qPanel.gameObject.SetActive(true);
          this._refreshQuests.SetActive(true);
          // The quest refresh price label uses the same fixed premium amount that OnRefreshQuests
          // charges, so the two must change together.
          this._refreshQuestsPrice.text = 15.ToString();
          this._title.text = TextManager.ParseAndFormat("quests_title");
          this.UpdateQuestList(true);
          this._emptyLabel.text = TextManager.ParseAndFormat("no_more_quests");
          // Evaluated after UpdateQuestList has filled the cache, so the label shows only when no
          // quest rows exist. The locked placeholder does not count as a quest row.
          this._emptyLabel.gameObject.SetActive(this._cachedQuests == null || this._cachedQuests.Count == 0);
          break;
        case TasksWindow.Category.Jobs:
          this._jDragContainer.SetActive(true);
          this._jPanel.gameObject.SetActive(true);
          this._refreshJobs.SetActive(true);
          // Job refresh price comes from TaskManager, so it can differ per call; OnRefresh updates
          // the label after each purchase.
          int price = Core.PlayerProfile.TaskManager.GetJobRefreshPrice();
          this._refreshJobsPrice.text = price.ToString();
          this._title.text = TextManager.ParseAndFormat("jobs_title");
          this.UpdateJobList(true);
          this._emptyLabel.gameObject.SetActive(this._cachedJobs.Count == 0);
          break;
        case TasksWindow.Category.Achiev:
          this._aDragContainer.SetActive(true);
          this._aPanel.gameObject.SetActive(true);
          this._title.text = TextManager.ParseAndFormat("achievements_title");
          this.UpdateAchievementList(true, true);
          // Shows the platform achievements button only when the rules in TryShowAchieveButton
          // allow it; ToDefaultState has just hidden it.
          this.TryShowAchieveButton();
          break;
        case TasksWindow.Category.PvP:
          this._pvpDragContainer.SetActive(true);
          this._pvpPanel.gameObject.SetActive(true);
          this._currentPvpReward.gameObject.SetActive(true);
          // The PvP title switches to the weekly wording when TaskManager reports Sunday and uses
          // the daily wording otherwise.
          this._title.text =
            TextManager.ParseAndFormat(Core.PlayerProfile.TaskManager.IsSunday
              ? "pvprewards_title_weekly"
              : "pvprewards_title_daily");
          this.UpdatePvPRewardsList(true);
          break;
        case TasksWindow.Category.LeaguePvp:
          this._leaguePvpDragContainer.SetActive(true);
          this._leaguePvpPanel.gameObject.SetActive(true);
          this._currentLeaguePvpReward.gameObject.SetActive(true);
          this._title.text = TextManager.ParseAndFormat("league_pvprewards_title");
          this.UpdateLeaguePvPRewardsList(true);
          break;
      }
    }

    private IEnumerator AchievementsResetPosition()
    {
      yield return null;
      this._aScrollView.ResetPosition();
    }

    private IEnumerator PvpRewardsResetPosition()
    {
      yield return null;
      this._pvpScrollView.ResetPosition();
    }

    private IEnumerator LeaguePvpRewardsResetPosition()
    {
      yield return null;
      this._leaguePvpScrollView.ResetPosition();
    }

    /// <summary>
    /// On Steam the button is always hidden. Elsewhere it shows only on the achievements tab with
    /// an authenticated local user, and the icon matching the platform type is the one turned on:
    /// the Google Play icon or the Game Center icon.
    /// </summary>
    private void TryShowAchieveButton()
    {
      if (SocialPlatformsHelper.Type == SocialNetwork.Steam)
      {
        this._achievmentsButton.SetActive(false);
        return;
      }

      if (!Social.localUser.authenticated || this._selectedCategory != TasksWindow.Category.Achiev)
      {
        this._achievmentsButton.SetActive(false);
      }
      else
      {
        this._achievmentsButton.SetActive(true);
        this._achievmentsGpIcon.SetActive(SocialPlatformsHelper.Type == SocialNetwork.GooglePlay);
        this._achievmentsGcIcon.SetActive(SocialPlatformsHelper.Type == SocialNetwork.GameCenter);
      }
    }

    /// <summary>
    /// Turns every tab toggle off and then on for the selected category, so exactly one toggle is
    /// on for the five listed categories.
    /// </summary>
    private void HighLightCategory()
    {
      this._questsSelecion.value = false;
      this._achievSelecion.value = false;
      this._jobsSelecion.value = false;
      this._vipSelecion.value = false;
      this._leagueSelecion.value = false;
      switch (this._selectedCategory)
      {
        case TasksWindow.Category.Quests:
          this._questsSelecion.value = true;
          break;
        case TasksWindow.Category.Achiev:
          this._achievSelecion.value = true;
          break;
        case TasksWindow.Category.Jobs:
          this._jobsSelecion.value = true;
          break;
        case TasksWindow.Category.PvP:
          // The PvP tab is highlighted through the _vipSelecion toggle.
          this._vipSelecion.value = true;
          break;
        case TasksWindow.Category.LeaguePvp:
          this._leagueSelecion.value = true;
          break;
      }
    }

    /// <summary>
    /// Recomputes the number of claimable items per tab for the badges; a badge is visible only
    /// when its count is above zero. Quests count when progress reaches the maximum, jobs also need
    /// to be unclaimed, achievements need a default ClaimedTime, and both PvP kinds need to be
    /// completed and unclaimed.
    /// </summary>
    public void UpdateCount()
    {
      int questCount = Core.PlayerProfile.TaskManager.GetActiveQuests().Count(QuestCompleted);
      var achievements = Core.PlayerProfile.TaskManager.GetAchievements();
      int achievsCount = achievements.Values.Where(ap => ap.Completed && ap.ClaimedTime == default(DateTime)).Count();
      int jobsCount = Core.PlayerProfile.TaskManager.GetActiveJobs().Count(JobCompleted);
      int vipCount = Core.PlayerProfile.TaskManager.GetPvPRewards().Count(progress => progress.Completed && !progress.Claimed);
      int leagueCount = Core.PlayerProfile.TaskManager.GetLeaguePvPRewards().Count(progress => progress.Completed && !progress.Claimed);

      this._questCountSprite.SetActive(questCount > 0);
      this._achievCountSprite.SetActive(achievsCount > 0);
      this._dailyCountSprite.SetActive(jobsCount > 0);
      this._vipCountSprite.SetActive(vipCount > 0);
      this._leagueCountSprite.SetActive(leagueCount > 0);
      this._questCountLable.text = questCount.ToString();
      this._achievCountLable.text = achievsCount.ToString();
      this._dailyCountLable.text = jobsCount.ToString();
      this._vipCountLable.text = vipCount.ToString();
      this._leagueCountLable.text = leagueCount.ToString();
    }

    private void ResetScroll()
    {
      this._scrollView.ResetPosition();
    }

    private void AchievScrollReset()
    {
      this._aScrollView.ResetPosition();
    }

    /// <summary>
    /// A quest counts when its progress, cast to int, reaches TaskManager's maximum for that quest
    /// name; claimed state is not checked here.
    /// </summary>
    private bool QuestCompleted(KeyValuePair<string, QuestProgress> pair)
    {
      return (int)pair.Value.Progress >= TaskManager.GetMaxProgressOfQuest(pair.Key);
    }

    /// <summary>
    /// A job counts when its progress reaches the maximum for its key and it is not yet claimed,
    /// matching the collectable state in ComparisonByJobPriority.
    /// </summary>
    private bool JobCompleted(KeyValuePair<string, JobProgress> pair)
    {
      return (int)pair.Value.Progress >= TaskManager.GetMaxProgressOfJob(pair.Key) && !pair.Value.Claimed;
    }

    public void SetOnCloseAction(System.Action callback)
    {
      this._onClose = callback;
    }

    /// <summary>
    /// Tab click handler: the clicked object's name selects the category. A null object and a click
    /// on the current tab are ignored, and the jobs tab stays closed until GameBonus.UnlockEvolve
    /// is unlocked.
    /// </summary>
    public void ActivateCategoty(GameObject go)
    {
      if (go == null)
      {
        return;
      }

      TasksWindow.Category category =
        (TasksWindow.Category)Enum.Parse(typeof(TasksWindow.Category), go.name);
      if (category == _selectedCategory)
      {
        return;
      }

      if (category == TasksWindow.Category.Jobs && !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockEvolve))
      {
        return;
      }

      this.SetCategoty(category);
    }

    /// <summary>
    /// Claims a quest through TaskManager. A result of 0 means nothing was claimed and the view is
    /// left as is. Any other result commits the profile. A positive result also shows the reward
    /// animation; a negative one skips it but still rebuilds the list, badges and map reward count.
    /// </summary>
    public void OnQuestClaim(QuestItemView view)
    {
      int rewardId = Core.PlayerProfile.TaskManager.CompleteQuest(view.QuestName);
      if (rewardId == 0)
      {
        return;
      }

      Core.Client.RequestProfileCommit(10);
      if (rewardId > 0)
      {
        view.ShowReward();
      }

      this.UpdateQuestList();
      this.UpdateCount();
      (Ui.Get<MapUiController>()).UpdateRewardCount();
      // Claiming can remove the last quest, so the empty label is re-evaluated from the rebuilt
      // cache.
      this._emptyLabel.gameObject.SetActive(this._cachedQuests == null || this._cachedQuests.Count == 0);
    }

    /// <summary>
    /// Job version of OnQuestClaim; a positive reward id is passed to the row so it can display
    /// that reward.
    /// </summary>
    public void OnJobClaim(JobItemView view)
    {
      int rewardId = Core.PlayerProfile.TaskManager.CompleteJob(view.CurrentJobKey);
      if (rewardId == 0)
      {
        return;
      }

      Core.Client.RequestProfileCommit(10);
      if (rewardId > 0)
      {
        view.ShowReward(rewardId);
      }

      this.UpdateJobList();
      this.UpdateCount();
      (Ui.Get<MapUiController>()).UpdateRewardCount();
    }

    /// <summary>
    /// Stops if TaskManager refuses the claim. Otherwise it commits, then redraws the header with
    /// the same progress and the latest rank so its claimed state shows, and refreshes the badges.
    /// </summary>
    public void OnPvpRewardClaim(PvpRewardItemView view)
    {
      if (!Core.PlayerProfile.TaskManager.ClaimPvPReward(view.Progress))
      {
        return;
      }

      Core.Client.RequestProfileCommit(10);
      view.SetData(view.Progress, -1);
      view.SetCurrentRank(Core.PlayerProfile.TaskManager.LastPvpRank);
      UpdateCount();
      (Ui.Get<MapUiController>()).UpdateRewardCount();
    }

    /// <summary>
    /// After a successful league claim, the header moves on to the next completed unclaimed reward,
    /// if any, and shows that reward's league. Otherwise it redraws the reward just claimed with
    /// the last league from TaskManager.
    /// </summary>
    public void OnLeaguePvpRewardClaim(LeaguePvpRewardItemView view)
    {
      if (!Core.PlayerProfile.TaskManager.ClaimLeaguePvPReward(view.Progress))
      {
        return;
      }

      Core.Client.RequestProfileCommit(10);

      LeaguePvPRewardProgress[] rewards = Core.PlayerProfile.TaskManager.GetLeaguePvPRewards();
      var tmp = rewards.Where(r => !r.Claimed && r.Completed).ToList();
      if (tmp.Count > 0)
      {
        view.SetData(tmp[0], -1);
        view.SetCurrentLeague(tmp[0].League);
      }
      else
      {
        view.SetData(view.Progress, -1);
        view.SetCurrentLeague(Core.PlayerProfile.TaskManager.LastPvpLeague);
      }

      UpdateCount();
      (Ui.Get<MapUiController>()).UpdateRewardCount();
    }

    /// <summary>
    /// Claims one achievement, commits, refreshes the row and badges, then scrolls to the next
    /// claimable achievement by the same lowest-Priority rule as UpdateAchievementList. The player
    /// can therefore claim several in a row without scrolling.
    /// </summary>
    public void OnAchievementClaim(AchievementItemView view)
    {
      string achivementKey = view.CurrentAchivementKey;
      if (!Core.PlayerProfile.TaskManager.ClaimAchievementReward(achivementKey))
      {
        return;
      }

      Core.Client.RequestProfileCommit(10);
      view.ShowReward();
      view.UpdateView();
      UpdateCount();
      (Ui.Get<MapUiController>()).UpdateRewardCount();
      AchievementItemView nextView = (from v in _cachedAchievements.Values orderby v.Priority select v)
        .FirstOrDefault(v =>
          v.CurrentAchivementProgress.Completed && v.CurrentAchivementProgress.ClaimedTime == default(DateTime));

      if (nextView != null)
      {
        UiUtils.FocusOn(this._aPanel.GetComponent<UIScrollView>(), nextView.transform, false);
      }
    }

    /// <summary>
    /// Claim path for generic TaskItemView rows, dispatched on the row's category. Quest and job
    /// claims treat 0 as a refusal and then rebuild their list from an empty cache. The achievement
    /// and both PvP claims stop on a false result and otherwise refresh only the clicked row before
    /// updating the badges.
    /// </summary>
    public void OnClaim(TaskItemView view)
    {
      switch (view.Category)
      {
        case TasksWindow.Category.Quests:
          int rewardId = Core.PlayerProfile.TaskManager.CompleteQuest(view.TaskName);
          if (rewardId == 0)
          {
            return;
          }

          if (rewardId > 0)
          {
            view.ShowReward(0);
          }

          this.ClearQuests();
          this.UpdateQuestList();
          this.UpdateCount();
          (Ui.Get<MapUiController>()).UpdateRewardCount();
          this._emptyLabel.gameObject.SetActive(this._cachedQuests == null || this._cachedQuests.Count == 0);
          break;
        case TasksWindow.Category.Achiev:
          if (!Core.PlayerProfile.TaskManager.ClaimAchievementReward(view.TaskName))
          {
            return;
          }

          view.ShowReward(0);
          view.UpdateProgress();
          this.UpdateCount();
          (Ui.Get<MapUiController>()).UpdateRewardCount();
          break;
        case TasksWindow.Category.Jobs:
          rewardId = Core.PlayerProfile.TaskManager.CompleteJob(view.TaskName);
          if (rewardId == 0)
          {
            return;
          }

          if (rewardId > 0)
          {
            view.ShowReward(rewardId);
          }

          this.ClearJobs();
          this.UpdateJobList();
          this.UpdateCount();
          (Ui.Get<MapUiController>()).UpdateRewardCount();
          break;
        case TasksWindow.Category.PvP:
          if (!Core.PlayerProfile.TaskManager.ClaimPvPReward(view.PvPRewardProgress))
          {
            return;
          }

          view.ShowReward(0);
          view.UpdateProgress();
          UpdateCount();
          (Ui.Get<MapUiController>()).UpdateRewardCount();
          break;
        case TasksWindow.Category.LeaguePvp:
          if (!Core.PlayerProfile.TaskManager.ClaimLeaguePvPReward(view.LeaguePvPRewardProgress))
          {
            return;
          }

          view.ShowReward(0);
          view.UpdateProgress();
          UpdateCount();
          (Ui.Get<MapUiController>()).UpdateRewardCount();
          break;
      }
    }

    /// <summary>
    /// Turns off the share button animation on the row the first time it is pressed; later presses
    /// find it inactive and do nothing.
    /// </summary>
    public void OnAchivementFbShare(AchievementItemView view)
    {
      UIButtonAnimator animator = view.BtnShare.GetComponent<UIButtonAnimator>();
      if (animator.Active)
      {
        animator.Active = false;
      }
    }

    /// <summary>
    /// Sharing is handled only for achievement rows; other categories log a warning and return. For
    /// achievements, the first press turns off the share button animation.
    /// </summary>
    public void OnShareFB(TaskItemView view)
    {
      if (view.Category != TasksWindow.Category.Achiev)
      {
        Log.Warning(LogChannels.TasksWindow, "Not implemented FB sharing category: {0}", new object[]
        {
          view.Category
        });
        return;
      }

      UIButtonAnimator animator = view.BtnShare.GetComponent<UIButtonAnimator>();
      if (animator.Active)
      {
        animator.Active = false;
        string achievName = view.TaskName;
        TaskManager manager = Core.PlayerProfile.TaskManager;

        string current = manager.GetAchievement(achievName).Settings.AchieveLocalizationKey;
      }
    }

    /// <summary>
    /// Paid job refresh. After the player confirms, CheckCurrencyAndBuy handles the premium
    /// currency check, and the inner callback checks the balance again and buys. Only after a
    /// successful purchase are the jobs refreshed, the refresh counter raised, the profile
    /// committed, the list rebuilt with its scroll reset, and the price label updated. The price is
    /// read when the confirm dialog is accepted.
    /// </summary>
    public void OnRefresh()
    {
      Ui.Get<ModalController>().Confirm(
        TextManager.ParseAndFormat("warning_title"),
        TextManager.ParseAndFormat("tasks_window_jobs_reset_confirm"),
        () =>
        {
          int price = Core.PlayerProfile.TaskManager.GetJobRefreshPrice();

          string actionForStat = CurrencyAction.RefreshTasks.ToString();
          ResourcesModalWindows.CheckCurrencyAndBuy(ResourceTypes.Premium,
            price,
            () =>
            {
              PlayerProfile player = Core.PlayerProfile;

              int requiredPremium;
              // Re-checks the balance inside the purchase callback and shows an alert if premium
              // is short, before any currency is spent.
              if (!player.Resources.HaveEnoughPremium(price, out requiredPremium))
              {
                Ui.Get<ModalController>().Alert(
                  TextManager.ParseAndFormat("warning_title"),
                  TextManager.ParseAndFormat("warning_notenough_premium"));
                return;
              }

              // If the purchase fails, nothing is refreshed and the counter is not raised.
              if (!player.Resources.PurchaseItem(ResourceTypes.Premium, price, CurrencyAction.Purchase))
              {
                return;
              }

              TaskManager manager = player.TaskManager;
              manager.RefreshJobs(Core.PlayerProfile.CurrentTime);
              manager.IncreaseJobRefreshCounter();
              Core.Client.RequestProfileCommit(0);
              this.ClearJobs();
              this.UpdateJobList(true);
              this._emptyLabel.gameObject.SetActive(false);

              int price2 = manager.GetJobRefreshPrice();
              this._refreshJobsPrice.text = price2.ToString();
              Core.StatisticProvider.TasksResetedEvent();
            },
            null,
            new StatisticData(null, null, actionForStat, null, null, null, null, null));
        },
        null);
    }

    /// <summary>
    /// Paid quest reset at a fixed premium price. After confirmation and a successful purchase,
    /// TaskManager resets the quests, the profile is committed and the quest list is rebuilt from
    /// an empty cache with its scroll reset.
    /// </summary>
    public void OnRefreshQuests()
    {
      Ui.Get<ModalController>().Confirm(
        TextManager.ParseAndFormat("warning_title"),
        TextManager.ParseAndFormat("tasks_window_quests_reset_confirm"),
        () =>
        {
          int price = 15;
          string actionForStat = CurrencyAction.RefreshMissions.ToString();
          ResourcesModalWindows.CheckCurrencyAndBuy(ResourceTypes.Premium,
            price,
            () =>
            {
              if (Core.PlayerProfile.Resources.PurchaseItem(ResourceTypes.Premium, price, CurrencyAction.Purchase))
              {
                Core.PlayerProfile.TaskManager.ResetQuests();
                Core.Client.RequestProfileCommit(0);
                this.ClearQuests();
                this.UpdateQuestList(true);
                this._emptyLabel.gameObject.SetActive(false);
              }
            },
            null,
            new StatisticData(null, null, actionForStat, null, null, null, null, null));
        },
        () => { });
    }

    /// <summary>
    /// Removes reward visuals, runs and clears the one-shot close callback, closes the window and
    /// undoes the top-info push made in Show.
    /// </summary>
    public void CloseMe()
    {
      this.PanelForRewards.RemoveAllChildren();
      if (this._onClose != null)
      {
        this._onClose();
        this._onClose = null;
      }

      Ui.CloseWindow();
      (Ui.Get<MapUiController>()).PushTopInfo(false, 60);
    }

    /// <summary>
    /// Shows a tooltip over the jobs tab with the level at which GameBonus.UnlockEvolve unlocks;
    /// once it is unlocked, nothing is shown.
    /// </summary>
    public void ShowLockJobsTooltip()
    {
      if (Core.PlayerProfile.IsUnlocked(GameBonus.UnlockEvolve))
      {
        return;
      }

      Ui.Get<ModalController>().Tooltip.Show(_jobsBtn.transform,
        TextManager.ParseAndFormat("taskswindow_jobs_locked_tooltip",
          ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level,
            GameBonus.UnlockEvolve)), 0);
    }

    public void HideTooltip()
    {
      Ui.Get<ModalController>().Tooltip.Hide();
    }

    public void ShowPlatformAchievementsUi()
    {
      Social.ShowAchievementsUI();
    }

    /// <summary>
    /// On the achievements tab only, springs the achievements panel to a fixed local y while
    /// keeping its current x, scrolling the list back up.
    /// </summary>
    public void ScrollUp()
    {
      if (_selectedCategory == TasksWindow.Category.Achiev)
      {
        UIScrollView scrollView = this._aPanel.GetComponent<UIScrollView>();
        Vector3 newPos = new Vector3(scrollView.panel.transform.localPosition.x, 456, 0);
        SpringPanel.Begin(scrollView.panel.cachedGameObject, newPos, 8f);
      }
    }

    /// <summary>
    /// Re-evaluates the platform achievements button when the application regains or loses focus,
    /// since sign-in state can change while the app is in the background.
    /// </summary>
    protected void OnApplicationFocus(bool focusStatus)
    {
      this.TryShowAchieveButton();
    }
  }
}
