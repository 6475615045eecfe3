/*
 * Drives one tab of the card collection window. It picks which card instances from the bound card
 * collection fit the tab's kind and the current mode, reuses or creates card views for them, and
 * places non-shard cards in the double grid's first list and shards in its second. Sorting comes
 * from a CollectionSort built in Awake: every reposition reinstalls its comparison delegates
 * before the grid lays out again, and a finished reposition clamps the scroll view one frame
 * later. Mode and CardCollection must be set before ApplyTabKind, which calls SyncWithCollection.
 * The tab also runs its header controls (inventory expansion, friend-card switching with a
 * long-press tooltip, the info toggle) and gives wraparound previous and next cards for info-card
 * swiping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PWD;
using PWD.UserInterface;
using PWD.Utils;
using UnityEngine;

using Facebook.Unity;
using UnityEngine.SocialPlatforms;
using BELVANEX.UserInterface;

/// <summary>
/// Class for single collection tab ui settings.
/// </summary>
namespace PWD2
{
    /// <summary>
    /// Implements IInfoCardCardSwipe through GetPrevCard and GetNextCard; Unity drives its Awake
    /// and Update.
    /// </summary>
    public class CollectionTab : MonoBehaviour, IInfoCardCardSwipe
    {
        /// <summary>
        /// Template cloned under the grid by CreateCardInstance whenever a sync needs more views
        /// than already exist.
        /// </summary>
        [SerializeField]
        private CollectionCardView _cardPrefab;
        /// <summary>
        /// Holds two child lists, each with its own custom sort delegate: the first for full cards
        /// and the friends invite element, the second for shards.
        /// </summary>
        [SerializeField]
		private UIDoubleGrid _grid;
        [SerializeField]
		private UIScrollView _scrollView;
        [SerializeField]
        private UIBasicSprite _basicSprite;
        [SerializeField]
        private UIPanel _panel;
        [SerializeField]
        private Transform _springPivot;
        [SerializeField]
        private GameObject _expandElement;
        [SerializeField]
        private UILabel _expandHeader;
        [SerializeField]
        private CollectionSortPanel _sortPanel;
        [SerializeField]
        private List<Collider2D> _dragColliders;
        [SerializeField]
		private GameObject _addNewFriendsPrefab;
        /// <summary>
        /// Created on the first sync of a friend tab and then kept, because SyncWithCollection only
        /// creates it while this is null.
        /// </summary>
        private GameObject _addNewFriendsInstance;

        /// <summary>
        /// Set only through ApplyTabKind; selects which card kind the tab shows and which sort
        /// category applies.
        /// </summary>
        private PWD.UserInterface.CollectionWindow.TabKind _tabKind;
        /// <summary>
        /// Read by the header, sync, sorting and swiping code; a change takes effect on the next
        /// sync or reposition.
        /// </summary>
        public CollectionWindow.Mode Mode { get; set; }

        /// <summary>
        /// Built in Awake. Besides giving the sort delegates, it caches a view per transform, which
        /// SyncWithCollection keeps in step with the created views.
        /// </summary>
        private CollectionSort _sorter;

        [SerializeField]
        private UILabel _sortLabel;
        [SerializeField]
        private UITable _sorterHeaderRoot;
        [SerializeField]
        private Transform _sorterPanel;

        [SerializeField]
        private GameObject _friendsSwitchRoot;
        [SerializeField]
        private GameObject _toCollectionSwitchRoot;
        [SerializeField]
        private GameObject _friendsDisabledButton;
        [SerializeField]
        private GameObject _friendsActiveButton;

        /// <summary>
        /// Shown after a sync only when no card views remain.
        /// </summary>
        [SerializeField]
        private GameObject _emptyLabel;

        public PWD.UserInterface.CollectionWindow.TabKind Kind
        {
            get
            {
                return _tabKind;
            }
        }

        /// <summary>
        /// Pool of card views in creation order, which is not the grid's sorted order;
        /// SyncWithCollection reuses entries by index and trims extras from the end.
        /// </summary>
        private readonly List<CollectionCardView> _createdCards = new List<CollectionCardView>();
        public List<CollectionCardView> CreatedCards
        {
            get
            {
                return _createdCards;
            }
        }

        public List<Collider2D> Colliders
        {
            get
            {
                return _dragColliders;
            }
        }

        public UIScrollView ScrollView
        {
            get
            {
                return _scrollView;
            }
        }

        [Header("Info"), SerializeField]
        private UIToggle _infoToggle;
        /// <summary>
        /// Reads true only while the toggle object itself is active and checked, so hiding the
        /// toggle makes this false even if its value stays set; the setter writes the value only.
        /// </summary>
        public bool InfoOn
        {
            get
            {
                return _infoToggle.gameObject.activeSelf && _infoToggle.value;
            }
            set
            {
                _infoToggle.value = value;
            }
        }

        /// <summary>
        /// The toggle is deactivated first, so OnToggleInfo pushes the now-false InfoOn to every
        /// view and to the info callback.
        /// </summary>
        public void HideInfo()
        {
            _infoToggle.gameObject.SetActive(false);
            OnToggleInfo();
        }

        public PWD.ICardCollection CardCollection { get; set; }

        /// <summary>
        /// Builds the list in grid order: first-list children with a CollectionCardView, then
        /// second-list ones. Children without that component, such as the friends invite element,
        /// are skipped.
        /// </summary>
        public List<CollectionCardView> CreatedCardsSorted
        {
            get
            {
                List<CollectionCardView> list = new List<CollectionCardView>();
                foreach (Transform trans in _grid.FirstList)
                {
                    CollectionCardView card = trans.GetComponent<CollectionCardView>();
                    if (card != null)
                    {
                        list.Add(card);
                    }
                }

                foreach (Transform trans in _grid.SecondList)
                {
                    CollectionCardView card = trans.GetComponent<CollectionCardView>();
                    if (card != null)
                    {
                        list.Add(card);
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Walks only the first list, which SyncWithCollection fills with non-shard cards, and also
        /// drops cards whose role is FuseEnchant or UseEnchant. Swiping uses it when the current
        /// card is neither an enchant nor a shard.
        /// </summary>
        public List<CollectionCardView> CreatedCardsSortedExcludiongShards
        {
            get
            {
                List<CollectionCardView> list = new List<CollectionCardView>();
                foreach (Transform trans in _grid.FirstList)
                {
                    CollectionCardView card = trans.GetComponent<CollectionCardView>();
                    if (card != null)
                    {
                        bool isEnch = (card.CardInstance.CardType.Role == PWD.CardRole.FuseEnchant || card.CardInstance.CardType.Role == PWD.CardRole.UseEnchant);
                        if (!isEnch)
                        {
                            list.Add(card);
                        }
                    }
                }

                return list;
            }
        }

        public static bool IgnoreShardsWhileSwiping = false;

        public UIDoubleGrid Grid
        {
            get
            {
                return _grid;
            }
        }

        public UIPanel Panel
        {
            get
            {
                return _panel;
            }
        }

        /// <summary>
        /// The sorter has to exist before any reposition, because each reposition reads its
        /// delegates. IsIncrement is set before the sort panel is initialised with it, and
        /// ApplySorterValue then sets the label and runs the first layout.
        /// </summary>
        public void Awake()
        {
            _sorter = new CollectionSort();
            _sorter.IsIncrement = false;
            _sortPanel.Init(_sorter);
            ApplySorterValue();
        }

        /// <summary>
        /// All three header extras are hidden first, so each mode turns on only what applies to it;
        /// Fuse mode leaves them all hidden.
        /// </summary>
        public void UpdateHeader()
        {
            _expandElement.SetActive(false);
            _friendsSwitchRoot.SetActive(false);
            _toCollectionSwitchRoot.SetActive(false);
            switch (Mode)
            {
                case CollectionWindow.Mode.CollectionWithInfo:
                    // The limit is refreshed before formatting; for example, 37 other cards
                    // against a limit of 50 shows "37/50".
                    CardCollection.UpdateMaxOtherCardCount();
                    _expandElement.SetActive(true);
                    _expandHeader.text = String.Format("{0}/{1}", CardCollection.OtherCardCount, CardCollection.MaxOtherCardCount);
                    break;

                case CollectionWindow.Mode.Deck:
                    // Friend-card switching is offered only in a running session that is neither a
                    // PvP attack nor a league, and only when the collection enables friend cards;
                    // otherwise both switch roots stay hidden.
                    if (Core.SessionManager != null && Core.SessionManager.SessionMode != SessionMode.PvpAttack && 
                        Core.SessionManager.SessionMode != SessionMode.PvpLeague && CardCollection.EnabledFriendCards)
                    {
                        _friendsActiveButton.SetActive(true);
                        _friendsDisabledButton.SetActive(false);
                        // A friend tab shows only the back-to-collection switch, and any other tab
                        // shows only the friends switch.
                        _friendsSwitchRoot.SetActive(!CollectionWindow.IsFriendKind(Kind));
                        _toCollectionSwitchRoot.SetActive(CollectionWindow.IsFriendKind(Kind));
                    }

                    break;

                case CollectionWindow.Mode.Fuse:
                break;
            }

            // The info toggle shows only in Deck mode, when running in the editor or without
            // forced touch support, and while the scenario is not locked. Hiding it makes InfoOn
            // false.
            bool isInactiveDeck = Mode == CollectionWindow.Mode.Deck && (Application.isEditor || !UICamera.ForceTouchSupported()) && !BaseScenario.Locked;
			_infoToggle.gameObject.SetActive(isInactiveDeck);
            // Lets the sort header table lay itself out again; ApplySorterValue then refreshes the
            // label and re-sorts the grid for the current mode.
            _sorterHeaderRoot.repositionNow = true;
            ApplySorterValue();
        }

        public void SetTabHeight(int height)
        {
            _basicSprite.height = height;
        }

        public void SetYPosition(int y)
        {
            // Keeps the local x, replaces y and forces z to 0.
            transform.localPosition = new Vector3(transform.localPosition.x, y, 0);
        }

        /// <summary>
        /// The kind is stored before the sort delegates are installed, because the comparison is
        /// chosen from the mode and the kind's card type; the views are then rebuilt. Mode and
        /// CardCollection have to be set beforehand.
        /// </summary>
        public void ApplyTabKind(CollectionWindow.TabKind tabKind)
        {
            _tabKind = tabKind;
            _grid.sorting = UIDoubleGrid.Sorting.Custom;
            _grid.onCustomSort = _sorter.GetSortModeDelegateForCategory(Mode, CollectionWindow.TabTypeToCardType(_tabKind));
            _grid.onCustomSortSecondList = _sorter.ShardSorter;

            SyncWithCollection();
        }

        public Comparison<Transform> GetSortModeDelegate()
        {
            return _sorter.GetSortModeDelegateForCategory(Mode, CollectionWindow.TabTypeToCardType(_tabKind));
        }

        /// <summary>
        /// Assigns only to views currently in _createdCards; SyncWithCollection does not assign it
        /// to views it creates later.
        /// </summary>
        public void ApplyClickCallback(Action<CollectionCardView> callback)
        {
            foreach (CollectionCardView card in _createdCards)
            {
                card.OnCardClick = callback;
            }
        }

        /// <summary>
        /// Invoked by OnToggleInfo with this tab's kind and the new info state.
        /// </summary>
        private Action<CollectionWindow.TabKind, bool> _onToggleInfoCallback;
        public void ApplyOnToggleInfoCallback(Action<CollectionWindow.TabKind, bool> callback)
        {
            _onToggleInfoCallback = callback;
        }

        public void ApplyToolTipCallback(Action<CollectionCardView, bool> callback)
        {
            foreach (CollectionCardView card in _createdCards)
            {
                card.OnCardTooltip = callback;
            }
        }

        /// <summary>
        /// Invoked at the end of every ApplySorterValue, including the runs from Awake,
        /// UpdateHeader and the sort panel.
        /// </summary>
        private Action _onToggleSortOrderCallback;
        public void SetOnToggleSortOrderCallback(Action callback)
        {
            _onToggleSortOrderCallback = callback;
        }

        public void ShowNewOnCards(bool flag)
        {
            foreach (CollectionCardView card in _createdCards)
            {
                card.ShowNewMark = flag;
            }
        }

        public void ShowUpgOnCards(bool flag)
        {
            foreach (CollectionCardView card in _createdCards)
            {
                card.ShowUpgMark = flag;
            }
        }

        public void ShowPriceOnCards(bool flag)
        {
            foreach (CollectionCardView card in _createdCards)
            {
                card.ShowPriceOnCard = flag;
            }
        }

        /// <summary>
        /// When enabled, each mark is cleared first and then set only if the job map has an entry
        /// for the card's GetUnfoiledId value that holds at least one unfinished task of type Job.
        /// </summary>
        public void ShowJobOnCards(bool flag)
        {
            if (!flag)
            {
                foreach (CollectionCardView card in _createdCards)
                {
                    card.ShowJobMark = false;
                }
            }
            else
            {
                // Fetched once per call and shared by every view in the loop.
                Dictionary<string, List<JobProgress>> taskDictionary = Core.PlayerProfile.TaskManager.GetJobsToShow();
                foreach (CollectionCardView card in _createdCards)
                {
                    card.ShowJobMark = false;
                    
                    string id = card.CardInstance.CardType.GetUnfoiledId();
                    List<JobProgress> list = null;
                    if (!taskDictionary.TryGetValue(id, out list))
                    {
                        continue;
                    }

                    // Skips when the list is empty, or when every entry is either not a Job or
                    // already finished. For example, one finished Job plus one non-Job task leaves
                    // the mark off, while one unfinished Job turns it on.
                    if (list.Count == 0 || list.All(j => j.Settings.Type != TaskType.Job || TaskManager.IsJobFinished(j)))
                    {
                        continue;
                    }

                    card.ShowJobMark = true;
                }
            }
        }

		/// <summary>
		/// Rebuilds the tab from CardCollection. It filters the instances, maps them by index onto
		/// the view pool, destroys surplus views and then lays the grid out again. Entries in
		/// ignorList are left out, and null means nothing is ignored. Smooth animation is off
		/// during the rebuild and back on at the end.
		/// </summary>
		public void SyncWithCollection(List<ICardInstance> ignorList = null)
		{
            // The header runs first so the info toggle's active state, and with it InfoOn, is
            // current when the views take it further down.
            UpdateHeader();
            _grid.animateSmoothly = false;
            
            List<ICardInstance> cardToShow = new List<ICardInstance>();
            CardInstanceKind cardKindToShow = CollectionWindow.TabTypeToCardType(_tabKind);

            foreach (var inst in CardCollection.AllCards())
            {
                // Deck mode never shows shards.
                if (Mode == CollectionWindow.Mode.Deck && inst.IsShard)
                {
                    continue;
                }

                // Fuse mode shows a shard only once its count reaches the assembly requirement for
                // its rarity. For example, 7 shards against a requirement of 10 are skipped, while
                // 10 are shown.
                if (Mode == CollectionWindow.Mode.Fuse &&
                    inst.IsShard && inst.ShardsCount < inst.CardType.GetShardsForAssemble((int)inst.Upgrades.Rarity))
                {
                    continue;
                }

                bool isEnch = (inst.CardType.Role == PWD.CardRole.FuseEnchant || inst.CardType.Role == PWD.CardRole.UseEnchant);
                if (Mode == CollectionWindow.Mode.Deck && isEnch)
                {
                    continue;
                }

                // Friend tabs take nothing from the player's own cards; they are filled from
                // FriendCards below.
                if (_tabKind == CollectionWindow.TabKind.FriendsMagic || _tabKind == CollectionWindow.TabKind.FriendsTower)
                {
                    continue;
                }

                if (ignorList != null && ignorList.Contains(inst))
                {
                    continue;
                }

                // In CollectionWithInfo mode every enchant goes to the Other tab whatever its
                // kind, and to no other tab. In Fuse mode enchants fall through to the kind check.
                if (isEnch && Mode == CollectionWindow.Mode.CollectionWithInfo)
                {
                    if (_tabKind == CollectionWindow.TabKind.Other)
                    {
                        cardToShow.Add(inst);
                    }

                    continue;
                }

                // Any remaining card is kept only when its kind matches the tab's card kind.
                if (inst.Kind == cardKindToShow)
                {
                    cardToShow.Add(inst);
                }
            }

            // Friend cards are added only on the two friend tabs, and are still filtered by kind.
            foreach (var inst in CardCollection.FriendCards())
            {
                if (_tabKind != CollectionWindow.TabKind.FriendsMagic && _tabKind != CollectionWindow.TabKind.FriendsTower)
                {
                    continue;
                }

                if (inst.Kind == cardKindToShow)
                {
                    cardToShow.Add(inst);
                }
            }

            // Views are reused index by index. With 5 views and 8 cards, views 0 to 4 are rebound
            // and 3 new ones are created. With 8 views and 5 cards, 5 are rebound and the last 3
            // are destroyed by the loop below.
            int createdCount = _createdCards.Count;
            for (int i = 0; i < cardToShow.Count; i++)
            {
                if (i < createdCount)
                {
                    _createdCards[i].gameObject.SetActive(true);
                    _createdCards[i].SetCard(cardToShow[i]);
                    // Detaching from both lists before re-adding lets a reused view move between
                    // the card list and the shard list when its new card differs in shard state.
                    RemoveFromGrid(_createdCards[i]);
                    if (cardToShow[i].IsShard)
                    {
                        _grid.AddToSecondListChild(_createdCards[i].transform, true);
                    }
                    else
                    {
                        _grid.AddToFirstListChild(_createdCards[i].transform, true);
                    }
                }
                else
                {
                    CollectionCardView card = CreateCardInstance();
                    card.gameObject.SetActive(true);
                    _createdCards.Add(card);
                    card.SetScrollView(_scrollView);
                    card.SetCard(cardToShow[i]);
                    // Registers the new view in the sorter's cache so its comparisons can find the
                    // view for a transform; the removal loop unregisters it.
                    _sorter.AddToCache(card.transform, card);
                    RemoveFromGrid(card);
                    if (cardToShow[i].IsShard)
                    {
                        _grid.AddToSecondListChild(card.transform, true);
                    }
                    else
                    {
                        _grid.AddToFirstListChild(card.transform, true);
                    }
                }
            }

            // Surplus views are taken from the end. Each is reparented to the tab, deactivated,
            // removed from both grid lists and the sort cache, dropped from the pool and
            // destroyed.
            while (_createdCards.Count > cardToShow.Count)
            {
                CollectionCardView card = _createdCards[_createdCards.Count - 1];
                card.transform.parent = transform;
                card.gameObject.SetActive(false);
                _grid.RemoveChildFromFirstList(card.transform);
                _grid.RemoveChildFromSecondList(card.transform);
                _sorter.RemoveFromCache(card.transform);
                _createdCards.Remove(card);
                Destroy(card.gameObject);
            }
            if (CollectionWindow.IsFriendKind(_tabKind))
            {
                if (_addNewFriendsInstance == null)
                {
                    // Added to the first list, so it is sorted along with the full cards, though
                    // CreatedCardsSorted skips it because it has no card view.
                    _addNewFriendsInstance = NGUITools.AddChild(_grid.gameObject, _addNewFriendsPrefab);
                    _grid.AddToFirstListChild(_addNewFriendsInstance.transform, true);
                    _addNewFriendsInstance.SetActive(true);
                }
            }

            // The invite element is not in _createdCards, so a friend tab with no friend cards
            // still shows the empty label.
            _emptyLabel.SetActive(_createdCards.Count == 0);
            // Every view, including ones created just now, takes the current info state.
            bool show = InfoOn;
            foreach (CollectionCardView card in _createdCards)
            {
                card.InfoShown = show;
            }

            RepositionNow();
            Panel.SetDirty();
            _grid.animateSmoothly = true;
		}

        /// <summary>
        /// Returns null when no view shows this instance. Otherwise the view leaves both grid lists
        /// but stays in _createdCards and in the scene, so a later sync can place it again.
        /// </summary>
        public CollectionCardView GetAndRemoveFromGrid(ICardInstance instance)
        {
            CollectionCardView card = GetCardView(instance);
            if (card == null)
            {
                return null;
            }

            RemoveFromGrid(card);
            return card;
        }

        public void RemoveFromGrid(CollectionCardView view)
        {
            _grid.RemoveChildFromFirstList(view.transform);
            _grid.RemoveChildFromSecondList(view.transform);
        }

        /// <summary>
        /// Compares instance references and returns the first match in creation order, or null.
        /// </summary>
        public CollectionCardView GetCardView(ICardInstance instance)
        {
            return CreatedCards.FirstOrDefault(card => card.CardInstance == instance);
        }

        /// <summary>
        /// Clones the prefab as a child of the grid object and hands over the scroll view so the
        /// card can drag it.
        /// </summary>
        private CollectionCardView CreateCardInstance()
        {
            GameObject newCardView = NGUITools.AddChild(_grid.gameObject, _cardPrefab.gameObject);
            CollectionCardView card = newCardView.GetComponent<CollectionCardView>();
            card.SetScrollView(_scrollView);
            return card;
        }

        public bool IsPointVisibleAtGrid(Vector3 worldPos)
        {
            return _panel.IsVisible(worldPos);
        }

        /// <summary>
        /// Reinstalls the sort delegates for the current mode and kind before laying out, so a
        /// changed Mode or sort choice applies. GridRepositioned is attached to run once after the
        /// layout.
        /// </summary>
        public void Reposition()
        {
            _grid.onCustomSort = _sorter.GetSortModeDelegateForCategory(Mode, CollectionWindow.TabTypeToCardType(_tabKind));
            _grid.onCustomSortSecondList = _sorter.ShardSorter;
            _grid.onReposition = GridRepositioned;
            _grid.animateSmoothly = false;
            _grid.Reposition();
            _panel.SetDirty();
        }

        /// <summary>
        /// Called by SyncWithCollection, ApplySorterValue and DelayedReposition; it installs the
        /// same delegates and callback as Reposition.
        /// </summary>
        public void RepositionNow()
        {
            _grid.onCustomSort = _sorter.GetSortModeDelegateForCategory(Mode, CollectionWindow.TabTypeToCardType(_tabKind));
            _grid.onCustomSortSecondList = _sorter.ShardSorter;
            _grid.onReposition = GridRepositioned;
            _grid.animateSmoothly = false;
            _grid.Reposition();
            _panel.SetDirty();
        }

        /// <summary>
        /// Must be started as a coroutine. It waits to the end of the frame, lays out, waits to the
        /// end of the next frame and then constrains the grid within its panel.
        /// </summary>
        public IEnumerator DelayedReposition()
        {
            yield return new WaitForEndOfFrame();
            
            RepositionNow();
            
            yield return new WaitForEndOfFrame();
            _grid.ConstrainWithinPanel();
        }

        /// <summary>
        /// Detaches itself and turns smooth animation back on. StartCoroutine needs an active,
        /// enabled component, hence the check, and the scroll clamp is then deferred by one frame.
        /// </summary>
        private void GridRepositioned()
        {
            _grid.animateSmoothly = true;
            _grid.onReposition = null;
            if (gameObject.activeSelf && enabled)
            {
                StartCoroutine(NextFrameRestrict());
            }
        }

        private IEnumerator NextFrameRestrict()
        {
            yield return null;
            _scrollView.RestrictWithinBounds(true);
        }

        public void ShowUsagesCountOnCards()
        {
            foreach (CollectionCardView card in CreatedCards)
            {
                card.ShowUsages(true);
            }
        }

        public void CheckRunesOnCards(bool flag)
        {
            foreach (CollectionCardView card in CreatedCards)
            {
                card.MustCheckRuneMarks(flag);
            }
        }

        public void ShowEvolOnCards()
        {
            foreach (CollectionCardView card in CreatedCards)
            {
                card.ShowEvol();
            }
        }

        /// <summary>
        /// The root widget, if active, and every active child widget leave their panel and are
        /// marked changed, so NGUI rebuilds their drawing. Inactive widgets are left alone.
        /// </summary>
        public static void UpdateSprites(GameObject go)
        {
            List<UIWidget> widgets = go.GetComponentsInChildrenRecursivly<UIWidget>();
            UIWidget root = go.GetComponent<UIWidget>();
            if (root != null && NGUITools.GetActive(root))
            {
                root.RemoveFromPanel();
                root.MarkAsChanged();
            }

            for (int i = 0, imax = widgets.Count; i < imax; ++i)
            {
                if (NGUITools.GetActive(widgets[i]))
                {
                    widgets[i].RemoveFromPanel();
                    widgets[i].MarkAsChanged();
                }
            }
        }

        /// <summary>
        /// Opens the sort panel for the current mode and card kind, handing over ApplySorterValue
        /// as the callback for relabelling and re-sorting.
        /// </summary>
        public void OnToggleSortOrder()
        {
            _sortPanel.ShowForKind(Mode, CollectionWindow.TabTypeToCardType(_tabKind), ApplySorterValue);
        }

        private void ApplySorterValue()
        {
            // The mode name is localised and inserted into the "collection_sort_by" text.
            string sortMode = _sorter.GetSortModeNameForCategory(Mode, CollectionWindow.TabTypeToCardType(_tabKind));
            _sortLabel.text = TextManager.ParseAndFormat("collection_sort_by", TextManager.ParseAndFormat(sortMode));
            _grid.animateSmoothly = false;
            RepositionNow();
            Panel.SetDirty();
            _grid.animateSmoothly = true;

            if (_onToggleSortOrderCallback != null)
            {
                _onToggleSortOrderCallback();
            }
        }

        /// <summary>
        /// Clamps the scroll view within its bounds, resets its position and sets the drag amount
        /// to zero before updating it.
        /// </summary>
        public void ResetScrollView()
        {
            _scrollView.RestrictWithinBounds(true, false, true);
            _scrollView.ResetPosition();
            _scrollView.SetDragAmount(0, 0, false);
            _scrollView.UpdatePosition();
        }

		public void OnExpandInventory()
		{
			// UpdateHeader is passed as the callback so the count-over-limit text can refresh.
			ExpandInventoryAlert.Show(LootInventoryType.Cards, UpdateHeader);
		}

		public void AddNewFriends()
		{
			Log.Info(LogChannels.Core, "Invite friends");
            FacebookPlatform fb = Core.FacebookPlatform;

            // Returns early when the build is not standalone and the Facebook SDK has not been
            // initialised.
            if (!Core.IsStandalone && FB.IsInitialized == false)
            {
                return;
            }

			// An unauthenticated user is signed in and their friends are loaded first, and the
			// friend picker opens only if sign-in succeeded. On both paths a non-empty selection's
			// ids go to InviteFriends, while a null or empty selection does nothing.
			if (!fb.localUser.authenticated)
			{
                fb.AuthAndLoadFriends(Core.PlayerProfile, delegate
                {
                    if (fb.localUser.authenticated)
                    {
                        fb.SelectFriends(fb.localUser, selected =>
                        {
                            if (selected != null && selected.Length > 0)
                            {
                                Core.PlayerProfile.InviteFriends(selected.Select(f => f.id).ToList());
                            }
                        });
                    }
                });
			}
			else
			{
                fb.SelectFriends(fb.localUser, selected =>
                {
                    if (selected != null && selected.Length > 0)
                    {
                        Core.PlayerProfile.InviteFriends(selected.Select(f => f.id).ToList());
                    }
                });
			}
		}

        public void ShowFriendsTooltip(Transform trans)
        {
            // The level at which friend cards unlock is placed into the locked-feature tooltip
            // text.
            int level = ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.UnlockFriendCards);
            
            Ui.Get<ModalController>().Tooltip.Show(trans, TextManager.ParseAndFormat("locked_friend_cards", level));
        }

        /// <summary>
        /// Also clears the long-press state, so OnToggleFriends responds again once the press
        /// tooltip is dismissed.
        /// </summary>
        public void HideFriendsTooltip()
        {
            _blockFriendsToggle = false;
            _friendsTogglePressed = false;
            Ui.Get<ModalController>().Tooltip.Hide();
        }

        private void OnToggleInfo()
        {
            bool show = InfoOn;
            foreach (CollectionCardView card in _createdCards)
            {
                card.InfoShown = show;
            }

            if (_onToggleInfoCallback != null)
            {
                _onToggleInfoCallback(_tabKind, show);
            }
        }

        /// <summary>
        /// Set by Update after a long press so the release does not also switch tabs; cleared only
        /// by HideFriendsTooltip.
        /// </summary>
        private bool _blockFriendsToggle;
        private bool _friendsTogglePressed;
        /// <summary>
        /// Ignored after a long press. Friend tabs switch straight back to their own kind, while
        /// the own Magic and Tower tabs switch to the friend tab only when the auth check reports
        /// success. Other kinds do nothing.
        /// </summary>
        public void OnToggleFriends()
        {
            if (_blockFriendsToggle)
            {
                return;
            }

            CollectionWindow col = Ui.Get<WindowController>().CollectionWindow;
            switch (_tabKind)
            {
                case CollectionWindow.TabKind.FriendsMagic:
                    col.SwitchTab(CollectionWindow.TabKind.Magic);
                    break;
                case CollectionWindow.TabKind.FriendsTower:
                    col.SwitchTab(CollectionWindow.TabKind.Tower);
                    break;
                case CollectionWindow.TabKind.Tower:
                    SharingHelper.CheckFbAuth(Core.FacebookPlatform, result =>
                    {
                        if (result)
                        {
                            col.SwitchTab(CollectionWindow.TabKind.FriendsTower);
                        }
                    });
                    break;
                case CollectionWindow.TabKind.Magic:
                    SharingHelper.CheckFbAuth(Core.FacebookPlatform, result =>
                    {
                        if (result)
                        {
                            col.SwitchTab(CollectionWindow.TabKind.FriendsMagic);
                        }
                    });
                    break;
            }

            _friendsSwitchRoot.SetActive(!CollectionWindow.IsFriendKind(Kind));
            _toCollectionSwitchRoot.SetActive(CollectionWindow.IsFriendKind(Kind));
        }

        private float _lastFriendsTooltipTime;
        /// <summary>
        /// Starts the long-press timer that Update checks.
        /// </summary>
        public void OnPressFriendsToggle()
        {
            _friendsTogglePressed = true;
            _lastFriendsTooltipTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Once the friends button has been held for 0.5 seconds of real time, which timescale does
        /// not affect, the next toggle is blocked and the tooltip is shown unless one is already
        /// enabled.
        /// </summary>
        public void Update()
        {
            if (_friendsTogglePressed)
            {
                if (Time.realtimeSinceStartup - _lastFriendsTooltipTime >= 0.5f)
                {
                    _blockFriendsToggle = true;
                    PWD.UserInterface.Tooltip toolTip = Ui.Get<PWD.UserInterface.ModalController>().Tooltip;
                    if (!toolTip.Enabled)
                    {
                        Ui.Get<PWD.UserInterface.ModalController>().Tooltip.Show(_friendsActiveButton.transform,
                                    TextManager.ParseAndFormat("friends_toggle_tooltip", 0));
                    }
                }
            }
        }

        #region InfoCardSwipe
        /// <summary>
        /// Chooses the swipe list by the current card: enchants use every view in grid order,
        /// shards use only shard views, and other cards use first-list views without enchants. Fuse
        /// mode also drops enchants. An empty SwipeData comes back when fewer than two cards remain
        /// or the card has no view in the list. The step wraps, so with 4 cards index 0 goes to 3
        /// and index 2 goes to 1.
        /// </summary>
        public PWD.UserInterface.SwipeData<PWD.ICardInstance> GetPrevCard(PWD.ICardInstance currentCard)
        {
            PWD.UserInterface.SwipeData<PWD.ICardInstance> result = new PWD.UserInterface.SwipeData<PWD.ICardInstance>();
            List<CollectionCardView> instanceList = null;
            bool isEnch = (currentCard.CardType.Role == PWD.CardRole.FuseEnchant ||
            				currentCard.CardType.Role == PWD.CardRole.UseEnchant);
            if (isEnch)
            {
                instanceList = CreatedCardsSorted.ToList();
            }
            else if (!currentCard.IsShard)
            {
                instanceList = CreatedCardsSortedExcludiongShards;
            }
            else
            {
                instanceList = CreatedCardsSorted.Where(view => view.CardInstance.IsShard).ToList();
            }

            if (Mode == CollectionWindow.Mode.Fuse)
            {
                instanceList = instanceList.Where(view => view.CardInstance.CardType.Role != PWD.CardRole.UseEnchant &&
                view.CardInstance.CardType.Role != PWD.CardRole.FuseEnchant).ToList();
            }

            if (instanceList.Count < 2)
            {
                return result;
            }

            CollectionCardView cardView = GetCardView(currentCard);

            int index = instanceList.IndexOf(cardView);
            if (index == -1)
            {
                return result;
            }

            if (index == 0)
            {
                index = instanceList.Count - 1;
            }
            else
            {
                index -= 1;
            }

            result.Card = instanceList[index].CardInstance;
            return result;
        }

        /// <summary>
        /// Builds the same list as GetPrevCard but steps forward, wrapping from last to first; with
        /// 4 cards index 3 goes to 0 and index 1 goes to 2.
        /// </summary>
        public PWD.UserInterface.SwipeData<PWD.ICardInstance> GetNextCard(PWD.ICardInstance currentCard)
        {
            PWD.UserInterface.SwipeData<PWD.ICardInstance> result = new PWD.UserInterface.SwipeData<PWD.ICardInstance>();
            List<CollectionCardView> instanceList = null;
            bool isEnch = (currentCard.CardType.Role == PWD.CardRole.FuseEnchant ||
            				currentCard.CardType.Role == PWD.CardRole.UseEnchant);
            if (isEnch)
            {
                instanceList = CreatedCardsSorted.ToList();
            }
            else if (!currentCard.IsShard)
            {
                instanceList = CreatedCardsSortedExcludiongShards;
            }
            else
            {
                instanceList = CreatedCardsSorted.Where(view => view.CardInstance.IsShard).ToList();
            }

            if (Mode == CollectionWindow.Mode.Fuse)
            {
                instanceList = instanceList.Where(view => view.CardInstance.CardType.Role != PWD.CardRole.UseEnchant &&
                view.CardInstance.CardType.Role != PWD.CardRole.FuseEnchant).ToList();
            }

            if (instanceList.Count < 2)
            {
                return result;
            }

            CollectionCardView cardView = GetCardView(currentCard);

            int index = instanceList.IndexOf(cardView);
            if (index == -1)
            {
                return result;
            }

            if (index == instanceList.Count - 1)
            {
                index = 0;
            }
            else
            {
                index += 1;
            }

            result.Card = instanceList[index].CardInstance;
            return result;
        }
        #endregion

        /// <summary>
        /// Returns the first view in creation order whose card type id equals id, or null. When
        /// several views share a type id, only the first is found.
        /// </summary>
        public CollectionCardView GetCardViewById(string id)
        {
            foreach (CollectionCardView view in CreatedCards)
            {
                if (view.CardInstance.CardType.Id == id)
                {
                    return view;
                }
            }

            return null;
        }

        #region SillyAFInterfaceUpdate
        /// <summary>
        /// Does nothing when all four corners of the target's world bounds are visible in the
        /// scroll panel. Otherwise it chooses a barrier point from one of the panel's world
        /// corners, depending on whether the target's top lies above corner 1, and shifts the panel
        /// by the vertical gap between the target and that barrier.
        /// </summary>
        public void FocusOn(Transform target, bool instant = false)
        {
            UIPanel panel = _scrollView.panel;
            Transform panelTrans = panel.cachedTransform;
            Bounds targetBounds = NGUIMath.CalculateAbsoluteWidgetBounds(target); //Calc target bounds rect

            // Calculate the area for the widget relative to the panel
            Vector3 boundLB = targetBounds.center + new Vector3(-targetBounds.extents.x, -targetBounds.extents.y, 0); //Left bottom
            Vector3 boundRB = targetBounds.center + new Vector3(targetBounds.extents.x, -targetBounds.extents.y, 0); //Right bottom
            Vector3 boundLU = targetBounds.center + new Vector3(-targetBounds.extents.x, targetBounds.extents.y, 0); //Left upper
            Vector3 boundRU = targetBounds.center + new Vector3(targetBounds.extents.x, targetBounds.extents.y, 0); //Right upper

            bool fullyVisible = panel.IsVisible(boundLB) && panel.IsVisible(boundRB) && panel.IsVisible(boundLU) && panel.IsVisible(boundRU);
            if (fullyVisible)
            {
                return;
            }
            
            Vector3[] cornerLocal = _scrollView.panel.worldCorners;
            float localBottom = cornerLocal[1].y;
            float localTop = cornerLocal[0].y;

            bool toBottom = localBottom < boundRU.y; //Is the target lower or higher than panelBounds?
            Vector3 pos = panelTrans.InverseTransformPoint(target.position); //Transform the local playfield point into panelTrans space
            Vector3 SquareBarrier = (toBottom) ? new Vector3(panelTrans.position.x, localBottom - targetBounds.extents.y, 0) : new Vector3(panelTrans.position.x, localTop + targetBounds.size.y + targetBounds.extents.y, 0); //Define the barrier to restrict the movement
            Vector3 barrierOnPanel = panelTrans.InverseTransformPoint(SquareBarrier);
            Vector3 offset = pos - barrierOnPanel;

            // With vertical scrolling disabled the offset becomes zero, so the panel does not
            // move.
            offset.x = 0.0f; //Only the vertical direction is needed
            if (!_scrollView.canMoveVertically)
            {
                offset.y = 0.0f;
            }
            
            if (!instant)
            {
                // The spring strength of 8 sets how fast the panel eases to its target position.
                SpringPanel.Begin(_scrollView.panel.cachedGameObject, panelTrans.localPosition - offset, 8.0f); //Move the panel
            }
            else
            {
                // For an instant move, the clip offset shifts opposite to the panel position by
                // the same amount, which keeps the pairing an NGUI scroll view relies on.
                panelTrans.localPosition = (panelTrans.localPosition - offset);
                Vector4 cO = panel.clipOffset;
                cO.x += offset.x;
                cO.y += offset.y;
                panel.clipOffset = cO;
            }
        }

        /// <summary>
        /// Expects a SpringPosition on the panel's object and yields every frame until that
        /// component disables itself.
        /// </summary>
        public IEnumerator WaitForSpringMove()
        {
            SpringPosition spring = _scrollView.panel.cachedGameObject.GetComponent<SpringPosition>();
            while (spring.enabled)
            {
                yield return null;
            }
        }
        #endregion
    }
}
