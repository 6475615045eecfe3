/*
 * Shows the player's card collection as a set of tabs, one per card kind, in either an
 * info-browsing mode or a deck-building mode. Init builds a holder with slide animations, a
 * collection tab, a deck panel and an info card for each kind in TabTypes, and stores them in
 * parallel dictionaries keyed by TabKind. Almost every later method indexes those dictionaries
 * with Context.ActiveTab, so Init must run first; Show runs it lazily. Show hands the context's
 * collection to tabs and decks, configures every tab for the current mode, then activates only the
 * active tab. Card clicks go through CardSelection in info mode and through
 * ClickOnTabCardInDeckMode or ClickOnDeckCard in deck mode, which change deck slots, animate the
 * deck panel and refresh the counters.
 */
using System.Collections.Generic;
using System.Linq;
using PWD2;
using UnityEngine;
using BELVANEX;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class CollectionWindow : Window<CollectionWindowContext>, IInfoCardCardSwipe, IInfoCardSwipe<ICardInstance>
    {
        /// <summary>
        /// ApplyMode, SwitchToActiveTab and UpdateCountInfos branch only on CollectionWithInfo and
        /// Deck; with any other value they skip the mode-specific setup.
        /// </summary>
        public enum Mode
        {
            CollectionWithInfo,
            Deck,
            Fuse
        }

        /// <summary>
        /// Only the kinds listed in TabTypes get tab, deck, info and holder objects. Looking up
        /// ShipTalents, ShipCustomization or ShipCrewBoosters in the per-kind dictionaries throws
        /// KeyNotFoundException.
        /// </summary>
        public enum TabKind
        {
            Tower,
            Magic,
            Creep,
            Other,
            FriendsTower,
            FriendsMagic,
            ShipTalents,
            ShipCrew,
            ShipCustomization,
            ShipCrewBoosters
        }

        /// <summary>
        /// Friend tabs share the card kind of their normal tab, so FriendsMagic gives Magic. Any
        /// tab without a case, such as Other or ShipTalents, gives CardInstanceKind.Other.
        /// </summary>
        public static CardInstanceKind TabTypeToCardType(TabKind kind)
        {
            switch (kind)
            {
                case TabKind.Tower:
                case TabKind.FriendsTower:
                    return CardInstanceKind.Tower;
                case TabKind.Magic:
                case TabKind.FriendsMagic:
                    return CardInstanceKind.Magic;
                case TabKind.Creep:
                    return CardInstanceKind.Creep;
                case TabKind.ShipCrew:
                    return CardInstanceKind.Crew;

                default:
                    return CardInstanceKind.Other;
            }
        }

        /// <summary>
        /// The enchant roles are checked before Kind, so an enchant card always lands on the Other
        /// tab whatever its kind. A friends tab is never returned, so swipe lookups for friend
        /// cards use the normal Tower or Magic tab.
        /// </summary>
        public static TabKind GetKindFromCard(ICardInstance card)
        {
            if (card.CardType.Role == CardRole.FuseEnchant || card.CardType.Role == CardRole.UseEnchant)
                return TabKind.Other;
            switch (card.Kind)
            {
                case CardInstanceKind.Tower:
                    return TabKind.Tower;
                case CardInstanceKind.Magic:
                    return TabKind.Magic;
                case CardInstanceKind.Creep:
                    return TabKind.Creep;
                case CardInstanceKind.Crew:
                    return TabKind.ShipCrew;
                default:
                    return TabKind.Other;
            }
        }

        public static bool IsFriendKind(TabKind kind)
        {
            return kind == TabKind.FriendsTower || kind == TabKind.FriendsMagic;
        }

        /// <summary>
        /// UpdateTabButtons uses this so that a friends tab highlights the same button as its
        /// normal tab. Every non-friend kind is returned unchanged.
        /// </summary>
        public static TabKind FriendKindToNoremal(TabKind kind)
        {
            if (kind == TabKind.FriendsTower)
                return TabKind.Tower;
            if (kind == TabKind.FriendsMagic)
                return TabKind.Magic;
            return kind;
        }

        /// <summary>
        /// Init creates objects in this order, and the per-tab loops walk this list.
        /// </summary>
        public static TabKind[] TabTypes =
        {
            TabKind.Tower,
            TabKind.Magic,
            TabKind.Creep,
            TabKind.Other,
            TabKind.FriendsTower,
            TabKind.FriendsMagic,
            TabKind.ShipCrew,
        };

        /// <summary>
        /// Per-button setup assigned in the inspector. Active objects are shown while the button's
        /// tab is current and Deactevated objects while it is not. DisableOnLock is read only for
        /// the ShipCrew entry. Counter and CounterLabel show either the new-card count or the
        /// number of free deck slots, depending on the mode.
        /// </summary>
        [System.Serializable]
        public class TabCategorySelection
        {
            public TabKind Kind;
            public List<GameObject> Active;
            public List<GameObject> Deactevated;
            public List<GameObject> DisableOnLock;
            public GameObject Counter;
            public UILabel CounterLabel;
        }

        /// <summary>
        /// UpdateCountInfos calls GetNewInCategory on each entry's Kind, which indexes _tabs, so
        /// every Kind listed here must also be in TabTypes.
        /// </summary>
        [SerializeField]
        private List<TabCategorySelection> _tabPreferences;

        /// <summary>
        /// Init adds one holder child per tab kind under this object and activates it at the end,
        /// even during a preinit.
        /// </summary>
        [SerializeField]
        private GameObject _tabsRoot;

        [SerializeField]
        private CollectionTab _tabPrefab;

        [SerializeField]
        private CollectionInfo _infoPrefab;

        [SerializeField]
        private CollectionDeck _deckPrefab;

        /// <summary>
        /// ApplyMode shows this group in deck mode unless the active tab holds creeps, in which
        /// case _bossSelectButtons is shown instead.
        /// </summary>
        [SerializeField]
        private GameObject _deckButtons;

        [SerializeField]
        private GameObject _infoButtons;

        [SerializeField]
        private GameObject _bossSelectButtons;

        [SerializeField]
        private GameObject _bossSelectActiveButton;

        [SerializeField]
        private GameObject _bossSelectDisabledButton;

        /// <summary>
        /// Init adds all four clips to every holder's Animation under each clip's own name, so they
        /// can be played by name.
        /// </summary>
        [SerializeField]
        private AnimationClip _moveFromLeft;

        [SerializeField]
        private AnimationClip _moveToLeft;

        [SerializeField]
        private AnimationClip _moveFromRight;

        [SerializeField]
        private AnimationClip _moveToRight;

        /// <summary>
        /// UpdateAttackBtnWith fills _attackCost and _costIcon from the context's cost and session
        /// mode.
        /// </summary>
        [SerializeField]
        private UILabel _attackCost;

        [SerializeField]
        private UIAtlasedSprite _costIcon;

        [SerializeField]
        private InfocardTooltip _tooltip;

        /// <summary>
        /// RemoveFromSlotAndAnimate uses this as the target when the removed card's view is not
        /// visible in the grid. Tower tabs use _pivotForTowersMove; every other kind uses this one.
        /// </summary>
        [SerializeField]
        private Transform _pivotForMagicMove;

        [SerializeField]
        private Transform _pivotForTowersMove;

        /// <summary>
        /// Whether this panel is active and enabled serves as the multi-sell flag: Back,
        /// CardSelection and TryEnableMultiSell each check it.
        /// </summary>
        [SerializeField]
        private SellPanel _sellPanel;

        /// <summary>
        /// These dictionaries are filled only in Init, with Dictionary.Add, so running Init twice
        /// throws on a duplicate key. Show calls Init only while _inited is false.
        /// </summary>
        private readonly Dictionary<TabKind, GameObject> _tabsRoots = new Dictionary<TabKind, GameObject>();
        private readonly Dictionary<TabKind, CollectionTab> _tabs = new Dictionary<TabKind, CollectionTab>();
        private readonly Dictionary<TabKind, CollectionInfo> _infos = new Dictionary<TabKind, CollectionInfo>();
        private readonly Dictionary<TabKind, CollectionDeck> _decks = new Dictionary<TabKind, CollectionDeck>();
        private readonly Dictionary<TabKind, Animation> _animations = new Dictionary<TabKind, Animation>();

        /// <summary>
        /// Recomputed from the player's level in UpdateTabButtons. SelectCrew and ShowLockTooltip
        /// read the value from the last time that ran.
        /// </summary>
        private bool _lockedCrew = false;

        [SerializeField]
        GameObject _btnCrewLock;

        /// <summary>
        /// Set at the end of Init. The public lookup and focus methods check it and return false or
        /// null, or return early, when it is not set.
        /// </summary>
        private bool _inited = false;

        public bool Inited
        {
            get { return _inited; }
        }

        /// <summary>
        /// With preinit true, every object is built inactive and bound to the player profile's
        /// collection instead of Context.CardCollection. Show later replaces that collection with
        /// the context's one.
        /// </summary>
        public void Init(bool preinit = false)
        {
            ICardCollection currentCardCollection = preinit ? Core.PlayerProfile.Collection : Context.CardCollection;

            foreach (TabKind tabKind in TabTypes)
            {
                var tabHolder = NGUITools.AddChild(_tabsRoot);
                tabHolder.name = tabKind.ToString();
                tabHolder.SetActive(!preinit);
                _tabsRoots.Add(tabKind, tabHolder);

                var animation = tabHolder.AddComponent<Animation>();
                animation.playAutomatically = false;
                animation.AddClip(_moveFromLeft, _moveFromLeft.name);
                animation.AddClip(_moveToLeft, _moveToLeft.name);
                animation.AddClip(_moveFromRight, _moveFromRight.name);
                animation.AddClip(_moveToRight, _moveToRight.name);
                _animations.Add(tabKind, animation);

                // The tab and the info card come from CreateExternalSubordinate rather than being
                // parented under the holder. That is why EnableTab toggles them separately and
                // TryHideExternals must deactivate them on close.
                var tabInstance = Ui.Get<CommonUiController>().CreateExternalSubordinate("Windows/CollecionTab");
                var tabScript = tabInstance.GetComponent<CollectionTab>();
                tabScript.CardCollection = currentCardCollection;
                // The tab reports its info toggle back through OnToggleInfoHandler, which in deck
                // mode copies the state onto this kind's deck.
                tabScript.ApplyTabKind(tabKind);
                tabScript.ApplyOnToggleInfoCallback(OnToggleInfoHandler);
                _tabs.Add(tabKind, tabScript);
                tabScript.gameObject.SetActive(!preinit);

                // The deck is a child of the holder, so it follows the holder's active state as
                // well as its own.
                var decInstance = NGUITools.AddChild(tabHolder, _deckPrefab.gameObject);
                var decScript = decInstance.GetComponent<CollectionDeck>();
                decScript.CardCollection = currentCardCollection;
                decScript.ApplyKind(tabKind);
                _decks.Add(tabKind, decScript);

                var infoInstance = Ui.Get<CommonUiController>().CreateExternalSubordinate("Windows/CollectionInfoCard");
                var infoScript = infoInstance.GetComponent<CollectionInfo>();
                _infos.Add(tabKind, infoScript);
                infoScript.transform.localPosition = new Vector3(0, 991, 0);
                infoScript.gameObject.SetActive(!preinit);
            }

            _tabsRoot.SetActive(true);

            _inited = true;
        }

        public CollectionTab GetTab(TabKind kind)
        {
            return _tabs[kind];
        }

        public CollectionDeck GetDeck(TabKind kind)
        {
            return _decks[kind];
        }

        public CollectionInfo GetInfo(TabKind kind)
        {
            return _infos[kind];
        }

        /// <summary>
        /// Order matters: the collection is pushed into tabs and decks first, then ApplyMode
        /// configures all tabs. SwitchToActiveTab may then swap a friends tab for its normal tab.
        /// The grid constraint and UpdateTabButtons run afterwards, so they see the final
        /// ActiveTab.
        /// </summary>
        public override void Show(CollectionWindowContext context)
        {
            if (!_inited)
            {
                Init();
            }

            foreach (var deck in _decks.Values)
            {
                deck.CardCollection = context.CardCollection;
            }

            foreach (var tab in _tabs.Values)
            {
                tab.CardCollection = context.CardCollection;
            }

            Enable();
            // Ui.RestoreUiLayer in Hide undoes this call.
            Ui.ExcludeUiLayer();

            ApplyMode();
            SwitchToActiveTab();

            _tabs[Context.ActiveTab].Grid.ConstrainWithinPanel();
            UpdateCountInfos();

            UpdateTabButtons();
        }

        /// <summary>
        /// The external tab and info objects are hidden before the UI layer is restored and the
        /// window disabled, because they are not children of this window.
        /// </summary>
        public override void Hide(bool overlap)
        {
            TryHideExternals();
            Ui.RestoreUiLayer();
            Disable();
        }

        /// <summary>
        /// When the context does not ask for this, the tab and info objects created by
        /// CreateExternalSubordinate stay active after the window closes.
        /// </summary>
        private void TryHideExternals()
        {
            if (Context.HideExternalsOnClose)
            {
                foreach (TabKind tabKind in TabTypes)
                {
                    _tabs[tabKind].gameObject.SetActive(false);
                    _infos[tabKind].gameObject.SetActive(false);
                }
            }
        }

        public CollectionInfo GetCurrentCollectionInfo()
        {
            return _infos[Context.ActiveTab];
        }

        /// <summary>
        /// Back works in two stages. While the sell panel is open, a back press only leaves
        /// multi-sell mode. Otherwise, outside info mode, the level preview is told first: on the
        /// Creep tab this is reported as a null boss selection, on other tabs as a collection back.
        /// Then the window closes.
        /// </summary>
        public void Back()
        {
            if (_sellPanel.isActiveAndEnabled)
            {
                DisableMultiSellMode();
            }
            else
            {
                if (Context.Mode != Mode.CollectionWithInfo)
                {
                    if (Context.ActiveTab == TabKind.Creep)
                    {
                        Ui.Get<SessionUiController>().LevelPreview.OnBossSelected(null);
                    }
                    else
                    {
                        Ui.Get<SessionUiController>().LevelPreview.OnCollectionBack();
                    }
                }

                Ui.CloseWindow();
            }
        }

        public void Attack()
        {
            Context.AttackCallBack?.Invoke();
        }

        /// <summary>
        /// In deck mode, while a friends tab is active, the towers button stays among the friends
        /// tabs. For example, deck mode on FriendsMagic switches to FriendsTower; info mode always
        /// switches to Tower.
        /// </summary>
        public void SelectTowers()
        {
            Ui.PlaySound("ui_click_4");
            if (Context.Mode == Mode.Deck && IsFriendKind(Context.ActiveTab))
            {
                SwitchTab(TabKind.FriendsTower);
                return;
            }

            SwitchTab(TabKind.Tower);
        }

        public void SelectMagic()
        {
            Ui.PlaySound("ui_click_4");
            if (Context.Mode == Mode.Deck && IsFriendKind(Context.ActiveTab))
            {
                SwitchTab(TabKind.FriendsMagic);
                return;
            }

            SwitchTab(TabKind.Magic);
        }

        /// <summary>
        /// While crew is locked, the click is ignored with no sound. ShowLockTooltip explains the
        /// lock instead.
        /// </summary>
        public void SelectCrew()
        {
            if (!_lockedCrew)
            {
                Ui.PlaySound("ui_click_4");
                SwitchTab(TabKind.ShipCrew);
            }
        }

        /// <summary>
        /// SelectBoss, SelectFriendsTowers and SelectFriendsMagic play no click sound, unlike the
        /// other select methods.
        /// </summary>
        public void SelectBoss()
        {
            SwitchTab(TabKind.Creep);
        }

        public void SelectEnchant()
        {
            Ui.PlaySound("ui_click_4");
            SwitchTab(TabKind.Other);
        }

        public void SelectFriendsTowers()
        {
            SwitchTab(TabKind.FriendsTower);
        }

        public void SelectFriendsMagic()
        {
            SwitchTab(TabKind.FriendsMagic);
        }

        /// <summary>
        /// ActiveTab is set before UpdateTabButtons reads it. If SwitchToActiveTab then falls back
        /// from a friends tab to its normal tab, the buttons stay correct, because
        /// FriendKindToNoremal maps both to the same button.
        /// </summary>
        public void SwitchTab(TabKind newTab)
        {
            Context.ActiveTab = newTab;

            UpdateTabButtons();
            SwitchToActiveTab();
        }

        /// <summary>
        /// Crew locks below player level 15. For example, at level 14 the lock button is shown and
        /// the crew entry's DisableOnLock objects are hidden. At 15 or above the lock button is
        /// hidden, and the DisableOnLock objects are left as they are.
        /// </summary>
        public void UpdateTabButtons()
        {
            _lockedCrew = Core.PlayerProfile.Level < 15;

            foreach (var tabPref in _tabPreferences)
            {
                var activeHere = FriendKindToNoremal(Context.ActiveTab) == tabPref.Kind;

                foreach (var obj in tabPref.Active)
                {
                    obj.SetActive(activeHere);
                }

                foreach (var obj in tabPref.Deactevated)
                {
                    obj.SetActive(!activeHere);
                }

                if (tabPref.Kind == TabKind.ShipCrew)
                {
                    _btnCrewLock.SetActive(_lockedCrew);
                    if (_lockedCrew)
                    {
                        foreach (var obj in tabPref.DisableOnLock)
                        {
                            obj.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is shown once crew is unlocked. The message is formatted with the level at which
        /// the next UnlockShip game bonus is granted.
        /// </summary>
        public void ShowLockTooltip(GameObject btn)
        {
            if (_lockedCrew)
            {
                Ui.Get<ModalController>().Tooltip.Show(btn.transform, TextManager.ParseAndFormat("ship_locked_tooltip", ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.UnlockShip)));
            }
        }

        public void HideTooltip()
        {
            Ui.Get<ModalController>().Tooltip.Hide();
        }

        /// <summary>
        /// The sell panel is closed without animation first. Then, if the collection has friend
        /// cards disabled, a friends tab falls back to Tower or Magic. Only the resulting tab's
        /// holder, tab and info are left active, and its cards are synced before the mode-specific
        /// wiring for that one tab.
        /// </summary>
        public void SwitchToActiveTab()
        {
            // This also activates the info card of the active tab; in deck mode that is undone
            // further down.
            DisableMultiSellMode(false);
            if (!Context.CardCollection.EnabledFriendCards)
            {
                if (Context.ActiveTab == TabKind.FriendsMagic)
                {
                    Context.ActiveTab = TabKind.Magic;
                }
                else if (Context.ActiveTab == TabKind.FriendsTower)
                {
                    Context.ActiveTab = TabKind.Tower;
                }
            }

            foreach (var tabKind in TabTypes)
            {
                EnableTab(tabKind, tabKind == Context.ActiveTab);
            }

            _tabs[Context.ActiveTab].SyncWithCollection();

            if (Context.Mode == Mode.CollectionWithInfo)
            {
                ResetInfoToFirtsCardIfNoSelection(Context.ActiveTab);
                _tabs[Context.ActiveTab].ApplyClickCallback(CardSelection);
                _tabs[Context.ActiveTab].ShowNewOnCards(true);
                _tabs[Context.ActiveTab].ShowUpgOnCards(true);
                _tabs[Context.ActiveTab].ShowJobOnCards(false);
            }
            else if (Context.Mode == Mode.Deck)
            {
                _decks[Context.ActiveTab].InfoShown = false;
                _decks[Context.ActiveTab].UpdateContent();
                _decks[Context.ActiveTab].SyncWithCollection();

                _decks[Context.ActiveTab].AddCallBacks(CollectionCardTooltip, ClickOnDeckCard);
                var deckRows = _decks[Context.ActiveTab].GetRows();
                // The tab is taller when the deck has other than two rows: 937 for two rows, 1190
                // otherwise.
                _tabs[Context.ActiveTab].SetYPosition(deckRows == 2 ? 880 : 880);
                _tabs[Context.ActiveTab].SetTabHeight(deckRows == 2 ? 937 : 1190);
                _infos[Context.ActiveTab].gameObject.SetActive(false);
                _decks[Context.ActiveTab].gameObject.SetActive(true);
                _tabs[Context.ActiveTab].InfoOn = false;
                // In deck mode a grid click toggles the card in or out of the deck instead of
                // selecting it. ApplyMode does not set this callback; it is set here for the
                // active tab only.
                _tabs[Context.ActiveTab].ApplyClickCallback(ClickOnTabCardInDeckMode);
                _tabs[Context.ActiveTab].ShowUsagesCountOnCards();
                _tabs[Context.ActiveTab].CheckRunesOnCards(true);
                _tabs[Context.ActiveTab].ShowNewOnCards(false);
                _tabs[Context.ActiveTab].ShowUpgOnCards(false);
                _tabs[Context.ActiveTab].ShowJobOnCards(true);
                foreach (var card in _tabs[Context.ActiveTab].CreatedCards)
                {
                    // Each view's mode mirrors whether its card sits in a deck slot.
                    card.Mode = card.CardInstance.IsInDeck ? CollectionCardView.ViewMode.InDeck : CollectionCardView.ViewMode.Idle;
                }

                _tabs[Context.ActiveTab].ApplyToolTipCallback(CollectionCardTooltip);
                _tabs[Context.ActiveTab].RepositionNow();
            }

            UpdateCountInfos();

            _tabs[Context.ActiveTab].ResetScrollView();
        }

        /// <summary>
        /// In info mode the toggle is ignored; in deck mode the deck of the reporting tab stores
        /// it.
        /// </summary>
        private void OnToggleInfoHandler(CollectionWindow.TabKind tabKind, bool showInfo)
        {
            if (Context.Mode == Mode.Deck)
            {
                _decks[tabKind].InfoShown = showInfo;
            }
        }

        public void HideInfoToggle()
        {
            foreach (var tab in _tabs.Values)
            {
                tab.HideInfo();
            }
        }

        /// <summary>
        /// All three objects are toggled separately, because the tab and info card are not children
        /// of the holder.
        /// </summary>
        private void EnableTab(TabKind kind, bool flag)
        {
            _tabsRoots[kind].SetActive(flag);
            _tabs[kind].gameObject.SetActive(flag);
            _infos[kind].gameObject.SetActive(flag);
        }

        /// <summary>
        /// Runs over every tab in TabTypes, not only the active one, so that switching tabs later
        /// needs no mode setup. Info mode places the grid at y 276 with height 1204, routes clicks
        /// to CardSelection and clears tooltips. Deck mode refreshes deck contents and shows decks
        /// instead of info cards.
        /// </summary>
        private void ApplyMode()
        {
            foreach (var tabKind in TabTypes)
            {
                _tabs[tabKind].Mode = Context.Mode;
                _tabs[tabKind].ResetScrollView();
                _tabs[tabKind].SyncWithCollection();
                if (Context.Mode == Mode.CollectionWithInfo)
                {
                    _tabs[tabKind].SetYPosition(276);
                    _tabs[tabKind].SetTabHeight(1204);
                    _tabs[tabKind].ApplyClickCallback(CardSelection);
                    _tabs[tabKind].ShowEvolOnCards();
                    _tabs[tabKind].CheckRunesOnCards(false);
                    _infos[tabKind].gameObject.SetActive(true);
                    _decks[tabKind].gameObject.SetActive(false);
                    _tabs[tabKind].ApplyToolTipCallback(null);
                    _tabs[tabKind].ShowNewOnCards(true);
                    _tabs[tabKind].ShowUpgOnCards(true);
                    _tabs[tabKind].ShowJobOnCards(false);
                }
                else if (Context.Mode == Mode.Deck)
                {
                    _decks[tabKind].UpdateContent();
                    _infos[tabKind].gameObject.SetActive(false);
                    _decks[tabKind].gameObject.SetActive(true);
                    _tabs[tabKind].ShowNewOnCards(false);
                    _tabs[tabKind].ShowUpgOnCards(false);
                    _tabs[tabKind].ShowJobOnCards(true);
                }

                _tabs[tabKind].RepositionNow();
                _tabs[tabKind].ResetScrollView();
            }

            // For example, deck mode with the Creep tab active shows the boss-select buttons and
            // hides the deck buttons; info mode shows only the info buttons.
            _deckButtons.SetActive(Context.Mode == Mode.Deck && TabTypeToCardType(Context.ActiveTab) != CardInstanceKind.Creep);
            _bossSelectButtons.SetActive(Context.Mode == Mode.Deck && TabTypeToCardType(Context.ActiveTab) == CardInstanceKind.Creep);
            _infoButtons.SetActive(Context.Mode == Mode.CollectionWithInfo);

            UpdateAttackBtnWith(Context);
        }

        /// <summary>
        /// The cost text is copied as given. In a zone event the icon is the stamina sprite.
        /// Otherwise an Essence cost shows its essence icon, and any other cost, including a null
        /// CostType, shows the fixed silver sprite.
        /// </summary>
        private void UpdateAttackBtnWith(CollectionWindowContext context)
        {
            _attackCost.text = context.AttackCost;
            string resSprite;
            switch (context.SessionMode)
            {
                case SessionMode.ZoneEvent:
                    resSprite = ZoneGMEventsExt.GetStaminaSpriteName();
                    break;
                default:
                    resSprite = context.CostType != null && context.CostType.Type == ResourceTypes.Essence
                        ? UiUtils.GetEssenceIconName(context.CostType.EssenceType)
                        : "silver_simetric";
                    break;
            }
            _costIcon.SetSpriteName(resSprite);
        }

        /// <summary>
        /// Ignored while the window is inactive. The first call opens the panel: each card in the
        /// active tab gets its sell mode and a visible price, the info card is hidden, and
        /// SellSelectedCards becomes the panel's confirm callback. Every call, including the one
        /// that opened the panel, then passes the view to CardSelected.
        /// </summary>
        public void TryEnableMultiSell(CollectionCardView cardView)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            Ui.PlaySound("ui_click_1");
            if (!_sellPanel.isActiveAndEnabled)
            {
                foreach (var card in _tabs[Context.ActiveTab].CreatedCards)
                {
                    _sellPanel.UpdateCardMode(card);
                    card.ShowPriceOnCard = true;
                }
                _infos[Context.ActiveTab].gameObject.SetActive(false);
                _sellPanel.Show(cardView.CardInstance, SellSelectedCards);
            }
            _sellPanel.CardSelected(cardView);
        }

        /// <summary>
        /// SwitchToActiveTab calls this on every tab change, with no animation, whether or not the
        /// panel is open. Besides closing the panel, it restores a single selected card, shows the
        /// info card, hides prices and resyncs the grid.
        /// </summary>
        public void DisableMultiSellMode(bool animated = true)
        {
            _sellPanel.Close(animated);
            ResetInfoToFirtsCardIfNoSelection(Context.ActiveTab);
            _infos[Context.ActiveTab].gameObject.SetActive(true);
            _tabs[Context.ActiveTab].ShowPriceOnCards(false);
            _tabs[Context.ActiveTab].SyncWithCollection();
        }

        /// <summary>
        /// Sales go through the player profile's collection, not Context.CardCollection. A profile
        /// commit is requested once if at least one SellCard call returns true; an empty array or
        /// all-failed sales request none. Multi-sell mode ends either way.
        /// </summary>
        public void SellSelectedCards(ICardInstance[] selectedCards)
        {
            bool selected = false;
            foreach (var selectedCard in selectedCards)
            {
                if (Core.PlayerProfile.Collection.SellCard(selectedCard))
                {
                    selected = true;
                }
            }
            if (selected)
            {
                Core.Client.RequestProfileCommit();
            }
            DisableMultiSellMode();
            UpdateCountInfos();
        }

        /// <summary>
        /// While selling, a click only toggles the card in the sell panel. A new card loses its new
        /// flag on its first click, and its labels and the counters are refreshed. Clicking the
        /// card the info card already shows calls OnDoubleClick; any other card becomes the only
        /// Selected view.
        /// </summary>
        public void CardSelection(CollectionCardView cardView)
        {
            Ui.PlaySound("ui_click_1");

            if (_sellPanel.isActiveAndEnabled)
            {
                _sellPanel.CardSelected(cardView);
                return;
            }

            if (cardView.CardInstance.IsNew)
            {
                Context.CardCollection.SetCardNotNew(cardView.CardInstance);
                cardView.UpdateNewLabel();
                cardView.UpdateUpgLabel();
                UpdateCountInfos();
            }

            if (_infos[Context.ActiveTab].CardView == cardView)
            {
                _infos[Context.ActiveTab].OnDoubleClick();
            }
            else
            {
                foreach (var card in _tabs[Context.ActiveTab].CreatedCards)
                {
                    card.Mode = CollectionCardView.ViewMode.Idle;
                }

                if (cardView != null)
                {
                    cardView.Mode = CollectionCardView.ViewMode.Selected;
                }

                _infos[Context.ActiveTab].SetCardView(cardView);
            }
        }

        /// <summary>
        /// Only the deck panel is changed here; callers clear the slot in the collection
        /// themselves. The removal animates to the card's own grid position when that point is
        /// visible. Otherwise it goes to a pivot. For example, a tower card scrolled out of view,
        /// or a null card, goes to _pivotForTowersMove on a tower tab.
        /// </summary>
        private void RemoveFromSlotAndAnimate(CollectionCardView card, int slot)
        {
            bool cardVisible = false;
            Vector3 position = Vector3.zero;
            if (card != null)
            {
                position = card.transform.position;
                cardVisible = _tabs[Context.ActiveTab].IsPointVisibleAtGrid(position);
            }

            var targetPosition = cardVisible
                ? position
                : TabTypeToCardType(Context.ActiveTab) == CardInstanceKind.Tower ? _pivotForTowersMove.position : _pivotForMagicMove.position;
            _decks[Context.ActiveTab].RemoveFromSlot(slot, targetPosition, cardVisible);
        }

        /// <summary>
        /// Does nothing while the tab's info is open or the card is on friend cooldown. A card
        /// already in the deck is removed from its slot. Otherwise the card takes the lowest slot
        /// that is empty, holds a conflicting card, or, for a friend card, holds another friend
        /// card. The conflicting card and the other friend card are removed first.
        /// </summary>
        public void ClickOnTabCardInDeckMode(CollectionCardView card)
        {
            if (_tabs[Context.ActiveTab].InfoOn)
            {
                return;
            }

            if (card.IsOnFriendCd)
            {
                return;
            }

            Ui.PlaySound("ui_click_5");
            ICardCollection currColl = Context.CardCollection;

            if (card.CardInstance.IsInDeck)
            {
                // The slot is captured from the card before removal and passed on to the deck
                // panel's animation.
                int slot = card.CardInstance.DeckSlot;
                currColl.RemoveCardFromDeckSlot(card.CardInstance.Kind, slot);
                RemoveFromSlotAndAnimate(card, slot);

                card.Mode = CollectionCardView.ViewMode.Idle;

                Ui.Get<SessionUiController>().LevelPreview.ApplyDeckCounters();

                UpdateCountInfos();
                return;
            }

            CardInstanceKind cardKind = card.CardInstance.Kind;

            // Only tower and magic tabs have a deck size here. On Creep, Other or ShipCrew the
            // size is 0, so the loop does not run, index stays -1 and the no-free-slots alert is
            // shown.
            int size = Context.ActiveTab == TabKind.Tower ||
                       Context.ActiveTab == TabKind.FriendsTower
                ? currColl.TowerDeckSize
                : Context.ActiveTab == TabKind.Magic ||
                  Context.ActiveTab == TabKind.FriendsMagic
                    ? currColl.MagicDeckSize
                    : 0;

            int index = -1;

            ICardInstance duplicateCard = null;
            ICardInstance friendCard = null;

            var isFriend = card.CardInstance.FriendInfo != null;

            // Example: magic deck of size 4, slot 0 holds an unrelated card, slot 1 is empty, slot
            // 2 holds a deck-exclusive partner of the clicked card. Then index is 1 and the
            // partner is recorded, so it is evicted and the clicked card goes into slot 1.
            for (int i = 0; i < size; i++)
            {
                var inDeckCard = currColl.GetCardInDeckSlot(cardKind, i);
                if (inDeckCard == null)
                {
                    if (index == -1)
                        index = i;
                    continue;
                }

                // A conflict is either a deck-exclusive pair or a foil and non-foil version of the
                // same card. If several slots conflict, only the last one found is evicted.
                if (IsDeckExclusive(inDeckCard.CardType, card.CardInstance.CardType) || IsFoilDuplicates(inDeckCard.CardType.Id, card.CardInstance.CardType.Id))
                {
                    if (index == -1)
                        index = i;
                    duplicateCard = inDeckCard;
                    continue;
                }

                // A deck holds at most one friend card: a friend card being added replaces
                // whatever friend card is already in the deck.
                if (isFriend && inDeckCard.FriendInfo != null)
                {
                    if (duplicateCard == inDeckCard)
                    {
                        continue;
                    }

                    if (index == -1)
                        index = i;
                    friendCard = inDeckCard;
                    continue;
                }
            }

            // Every eviction case also set index, so when index is still -1 below, nothing has
            // been removed.
            if (duplicateCard != null)
            {
                var oldCardView = GetCardView(Context.ActiveTab, duplicateCard);
                if (oldCardView != null)
                {
                    oldCardView.Mode = CollectionCardView.ViewMode.Idle;
                }
                RemoveFromSlotAndAnimate(GetCardView(Context.ActiveTab, duplicateCard), duplicateCard.DeckSlot);
                currColl.RemoveCardFromDeckSlot(duplicateCard);
            }

            if (friendCard != null)
            {
                var oldCardView = GetCardView(Context.ActiveTab, friendCard);
                if (oldCardView != null)
                {
                    oldCardView.Mode = CollectionCardView.ViewMode.Idle;
                }

                RemoveFromSlotAndAnimate(GetCardView(Context.ActiveTab, friendCard), friendCard.DeckSlot);
                currColl.RemoveCardFromDeckSlot(friendCard);
            }

            if (index == -1)
            {
                Ui.Get<CommonUiController>().Notification.Show(
                    TextManager.ParseAndFormat("no_free_slots_in_deck_alert"), 1);
                return;
            }

            currColl.AssignCardToDeckSlot(card.CardInstance, index);
            // The registry flag is set to 1 on every successful assignment.
            Core.PlayerProfile.Registry.SetNumberValue(ProfileRegistryKeys.EquipDeckScenarioStarted, 1);

            card.Mode = CollectionCardView.ViewMode.InDeck;

            _decks[Context.ActiveTab].AddToSlot(card.CardInstance, index, card.transform.position);

            Ui.Get<SessionUiController>().LevelPreview.ApplyDeckCounters();
            UpdateCountInfos();
        }

        /// <summary>
        /// The check is symmetric: same Id, or either card lists the other's Id in its
        /// DeckExclusive list. A null list is skipped.
        /// </summary>
        private static bool IsDeckExclusive(CardType firstCard, CardType secondCard)
        {
            if (firstCard.Id == secondCard.Id)
            {
                return true;
            }

            if (firstCard.DeckExclusive != null && firstCard.DeckExclusive.Any(id => id == secondCard.Id))
            {
                return true;
            }

            if (secondCard.DeckExclusive != null && secondCard.DeckExclusive.Any(id => firstCard.Id == id))
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// True only when one Id is the other plus "_foil". For example, "x_foil" and "x" match;
        /// two identical Ids do not match here, but IsDeckExclusive already catches those.
        /// </summary>
        private static bool IsFoilDuplicates(string firstCardId, string secondCardId)
        {
            if (firstCardId.EndsWith("_foil"))
            {
                var firstCardIdWithoutSuffix = firstCardId.Substring(0, firstCardId.Length - "_foil".Length);
                return firstCardIdWithoutSuffix == secondCardId;
            }

            if (secondCardId.EndsWith("_foil"))
            {
                var secondCardIdWithoutSuffix = secondCardId.Substring(0, secondCardId.Length - "_foil".Length);
                return secondCardIdWithoutSuffix == firstCardId;
            }

            return false;
        }

        /// <summary>
        /// A click in the deck panel removes the card from the collection's slot, then animates the
        /// slot toward the card's view in the grid, if there is one, and returns that view to Idle.
        /// The slot is read before removal.
        /// </summary>
        public void ClickOnDeckCard(CollectionCardView card)
        {
            int slot = card.CardInstance.DeckSlot;
            ICardCollection currColl = Context.CardCollection;

            if (_tabs[Context.ActiveTab].InfoOn)
            {
                return;
            }

            currColl.RemoveCardFromDeckSlot(card.CardInstance);
            RemoveFromSlotAndAnimate(GetCardView(Context.ActiveTab, card.CardInstance), slot);

            var oldCardView = GetCardView(Context.ActiveTab, card.CardInstance);
            if (oldCardView != null)
            {
                oldCardView.Mode = CollectionCardView.ViewMode.Idle;
            }

            Ui.Get<SessionUiController>().LevelPreview.ApplyDeckCounters();
            UpdateCountInfos();
        }

        /// <summary>
        /// The popup is shown only if not already enabled, and hidden only if enabled, so repeated
        /// show or hide calls do nothing. Outside creep tabs, the level preview counters show the
        /// hovered card while the popup is open and go back to the deck counters when it closes.
        /// </summary>
        private void CollectionCardTooltip(CollectionCardView view, bool show)
        {
            var minipop = Ui.Get<ModalController>().SmallPopUp;
            if (show)
            {
                if (!minipop.Enabled)
                {
                    minipop.Show(view);
                    if (TabTypeToCardType(Context.ActiveTab) != CardInstanceKind.Creep)
                    {
                        Ui.Get<SessionUiController>().LevelPreview.ApplyConters(view.CardInstance);
                    }
                }
            }
            else if (minipop.Enabled)
            {
                minipop.Hide();
                if (TabTypeToCardType(Context.ActiveTab) != CardInstanceKind.Creep)
                {
                    Ui.Get<SessionUiController>().LevelPreview.ApplyDeckCounters();
                }
            }
        }

        /// <summary>
        /// Syncing first lets the tab create a view for a card that was just added, before
        /// TrySetInfoFocus looks that view up.
        /// </summary>
        public bool SyncTabAndTrySetInfoFocus(TabKind tabKind, ICardInstance toFocus)
        {
            if (!_inited)
                return false;

            _tabs[tabKind].SyncWithCollection();
            return TrySetInfoFocus(tabKind, toFocus);
        }

        /// <summary>
        /// Returns false before Init or when the tab has no view for the card. Otherwise the info
        /// card shows that view, and it becomes the only Selected one in the tab.
        /// </summary>
        public bool TrySetInfoFocus(TabKind tabKind, ICardInstance toFocus)
        {
            if (!_inited)
                return false;

            CollectionCardView focuesed = GetCardView(tabKind, toFocus);
            if (focuesed == null)
                return false;

            _infos[tabKind].SetCardView(focuesed);
            foreach (var card in _tabs[tabKind].CreatedCards)
            {
                card.Mode = CollectionCardView.ViewMode.Idle;
            }

            focuesed.Mode = CollectionCardView.ViewMode.Selected;

            return true;
        }

        /// <summary>
        /// Always discards the current selection and selects the first card in sorted order. An
        /// empty tab clears the info card.
        /// </summary>
        public void ResetInfoToFirtsCardOrNull(TabKind tabKind)
        {
            if (!_inited)
                return;
            List<CollectionCardView> created = _tabs[tabKind].CreatedCardsSorted;

            foreach (var card in created)
            {
                card.Mode = CollectionCardView.ViewMode.Idle;
            }

            if (created.Count > 0)
            {
                _infos[tabKind].SetCardView(created[0]);
                created[0].Mode = CollectionCardView.ViewMode.Selected;
            }
            else
            {
                _infos[tabKind].SetCardView(null);
            }
        }

        /// <summary>
        /// Keeps the first Selected view found in sorted order and falls back to the first card.
        /// All views are reset to Idle before one is re-marked, so at most one stays Selected. An
        /// empty tab passes null to the info card.
        /// </summary>
        public void ResetInfoToFirtsCardIfNoSelection(TabKind tabKind)
        {
            if (!_inited)
                return;
            List<CollectionCardView> created = _tabs[tabKind].CreatedCardsSorted;
            CollectionCardView oldShownCard = null;
            foreach (var cardView in created)
            {
                if (cardView.Mode == CollectionCardView.ViewMode.Selected)
                {
                    oldShownCard = cardView;
                    break;
                }
            }

            foreach (var card in created)
            {
                card.Mode = CollectionCardView.ViewMode.Idle;
            }

            if (oldShownCard == null && created.Count > 0)
            {
                oldShownCard = created[0];
            }

            if (oldShownCard != null)
            {
                oldShownCard.Mode = CollectionCardView.ViewMode.Selected;
            }

            _infos[tabKind].SetCardView(oldShownCard);
        }

        /// <summary>
        /// The tab is chosen from the card rather than from ActiveTab, so friend cards swipe within
        /// the normal Tower or Magic tab.
        /// </summary>
        public SwipeData<ICardInstance> GetPrevCard(ICardInstance currentCard)
        {
            var kind = GetKindFromCard(currentCard);
            return _tabs[kind].GetPrevCard(currentCard);
        }

        public SwipeData<ICardInstance> GetNextCard(ICardInstance currentCard)
        {
            var kind = GetKindFromCard(currentCard);
            return _tabs[kind].GetNextCard(currentCard);
        }

        public CollectionCardView GetCardView(TabKind type, ICardInstance currentCard)
        {
            return _tabs[type].GetCardView(currentCard);
        }

        /// <summary>
        /// In info mode each button's badge shows its tab's new-card count and hides at zero. In
        /// deck mode it shows free slots: for example, a tower deck of size 5 holding 3 cards shows
        /// "2", and a full deck hides the badge. Kinds other than tower and magic give 0 of 0, so
        /// their badge stays hidden.
        /// </summary>
        public void UpdateCountInfos()
        {
            if (Context.Mode == Mode.CollectionWithInfo)
            {
                foreach (var pref in _tabPreferences)
                {
                    int count = GetNewInCategory(pref.Kind);
                    pref.Counter.SetActive(count > 0);
                    pref.CounterLabel.text = count.ToString();
                }
            }
            else if (Context.Mode == Mode.Deck)
            {
                foreach (var pref in _tabPreferences)
                {
                    int active;
                    int max;
                    GetDeckFillness(TabTypeToCardType(pref.Kind), out active, out max);
                    pref.Counter.SetActive(active != max);
                    pref.CounterLabel.text = (max - active).ToString();
                }

                int deckActive;
                int deckMax;
                GetDeckFillness(TabTypeToCardType(Context.ActiveTab), out deckActive, out deckMax);

                _decks[Context.ActiveTab].UpdateHeaderText(deckActive, deckMax);
            }

            _tabs[Context.ActiveTab].UpdateHeader();
        }

        /// <summary>
        /// Counts only cards that have a view created in the tab, not the whole collection.
        /// </summary>
        private int GetNewInCategory(TabKind kind)
        {
            int cnt = 0;
            foreach (var card in _tabs[kind].CreatedCards)
            {
                if (card.CardInstance.IsNew)
                {
                    ++cnt;
                }
            }

            return cnt;
        }

        /// <summary>
        /// Kinds other than Magic and Tower leave both values at 0.
        /// </summary>
        void GetDeckFillness(CardInstanceKind kind, out int active, out int max)
        {
            active = 0;
            max = 0;
            ICardCollection deck = Context.CardCollection;
            if (kind == CardInstanceKind.Magic)
            {
                active += deck.MagicDeck.Count();
                max = deck.MagicDeckSize;
            }
            else if (kind == CardInstanceKind.Tower)
            {
                active += deck.TowerDeck.Count();
                max = deck.TowerDeckSize;
            }
        }

        public void ConstrainCollectionGrid(TabKind kind)
        {
            _tabs[kind].Grid.ConstrainWithinPanel();
        }

        /// <summary>
        /// Each of these buttons forwards a view mode to the active tab's info card.
        /// </summary>
        public void OnInfoClick()
        {
            _infos[Context.ActiveTab].OnClickButton(NewInfocard.ViewMode.Info);
        }

        public void OnFuseClick()
        {
            _infos[Context.ActiveTab].OnClickButton(NewInfocard.ViewMode.Fuse);
        }

        public void OnRunesClick()
        {
            _infos[Context.ActiveTab].OnClickButton(NewInfocard.ViewMode.Runes);
        }

        public void OnEvoleClick()
        {
            _infos[Context.ActiveTab].OnClickButton(NewInfocard.ViewMode.Evolve);
        }

        /// <summary>
        /// Returns null before Init. Looks only in the deck panel of the active tab.
        /// </summary>
        public CollectionCardView GetCardViewInDeck(string id)
        {
            if (!_inited)
            {
                return null;
            }

            return _decks[Context.ActiveTab].GetCardViewById(id);
        }

        /// <summary>
        /// Returns null before Init. Looks only in the grid of the active tab.
        /// </summary>
        public CollectionCardView GetCardViewInTab(string id)
        {
            if (!_inited)
            {
                return null;
            }
            return _tabs[Context.ActiveTab].GetCardViewById(id);
        }
    }
}
