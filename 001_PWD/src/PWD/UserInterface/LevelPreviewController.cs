/*
 * Drives the pre-battle preview screen for a map point. It lists the wave's enemies as icons in a
 * grid, works out the entry price, and leads from the Attack button through the deck collection
 * window to the fee check that starts the session. Both Show overloads first clear the grid and
 * the swipe lists, then rebuild the icons from the session's preview modifiers. The PvP overload
 * also fills opponent info and the price, while the map-point overload offers the mine button
 * instead of attack. Icon presses open infocards that swipe through a deduplicated card list, and
 * the _attackPrice and _priceType set in Show are read later when the fee is charged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PWD.Utils;
using UnityEngine;
using BELVANEX;
using BELVANEX.UserInterface;


namespace PWD.UserInterface
{
    public class LevelPreviewController : UIControllerSubordinate<SessionUiController>, IInfoCardCardSwipe, IInfoCardSwipe<ICardInstance>
    {
        [SerializeField]
        private EntityPreview _entityPreview;
        [SerializeField]
        private UIGrid _creepsGrid;

        [SerializeField]
        private PVPOpponentInfo _pvpOpponentInfo;

        /// <summary>
        /// Objects hidden while the collection window is open and shown again by OnHideCollection;
        /// the opponent panel is added to this list only for that span.
        /// </summary>
        [SerializeField]
        private List<GameObject> _collectionHides;

        [SerializeField]
        private Transform _allCard;

        [SerializeField]
        private Transform _rewardCount;
        [SerializeField]
        private Transform _attackButton;
        [SerializeField]
        private Transform _botDecor;
        [SerializeField]
        private UILabel _priceAttackLabel;
        [SerializeField]
        private GameObject _exitButton;

        [SerializeField]
        private GameObject _mineButton;

        [SerializeField]
        private GameObject _topPart;

        [SerializeField]
        private Transform _topPanelRoot;

        [SerializeField]
        private UIBasicSprite _topPanelDecor;

        /// <summary>
        /// Both Show overloads keep this inactive.
        /// </summary>
        [SerializeField]
        private PreviewAutoClose _autoClose;

        private MapPointInfo _pointInfo;
        private CollectionWindowContext _collectionContext;

        /// <summary>
        /// Player whose profile refresh was requested in Show; PlayerInfoUpdated ignores updates
        /// for any other id.
        /// </summary>
        private uint _currentOpponentId;

        /// <summary>
        /// Entry price set by Show, zero on a restart, passed as text to the collection window and
        /// as a number to the fee check.
        /// </summary>
        private int _attackPrice;
        /// <summary>
        /// Resource charged for entry: the PvP league branch uses the point's mine resource and the
        /// default branch uses Prime, while the ZoneEvent branch and the map-point Show leave the
        /// previous value.
        /// </summary>
        private PlayerResourceType _priceType;

        /// <summary>
        /// Icons in grid order, creeps first and then bosses; read by the counter methods and
        /// cleared together with the grid.
        /// </summary>
        public List<EntityPreview> EntityPreviews { get; private set; }

        public event Action<EntitySettings> OnPressEntityItem;

        /// <summary>
        /// When true, icon presses do nothing.
        /// </summary>
        public bool BlockWavesPress;


        #region Unity Methods
        public void Awake()
        {
            // Created here so that it exists before any Show call clears or fills it.
            EntityPreviews = new List<EntityPreview>();
        }

        public void Start()
        {
            // Every grid reposition re-fits the width of the top panel decor to the new content.
            _creepsGrid.onReposition = OnBossGridRepositioned;

            Controller.EntityNotificationsPanel.Enable();
        }
        #endregion


        //показать прелив. пошла игра.
        private SessionManager.PreviewMode _previewMode;
        /// <summary>
        /// Order matters here: the grids are cleared, the icons are rebuilt, the notification panel
        /// then reads the grid children, and deck counters run last because they read
        /// EntityPreviews.
        /// </summary>
        public void Show(SessionManager.PreviewMode previewMode)
        {
            SessionManager sessionManager = Core.SessionManager;

            ClearAllGrids();

            _topPart.SetActive(true);
            _mineButton.SetActive(false);
            _attackButton.gameObject.SetActive(true);
            _exitButton.SetActive(true);

            _autoClose.gameObject.SetActive(false);

            UpdateIconForWave(sessionManager.PreviewEnemyModifiers);

            _pvpOpponentInfo.gameObject.SetActive(true);

            // Opponent info comes from the session progress only when ChallengeNumber is zero. A
            // mining group with a non-empty id and a non-zero owner also triggers a profile
            // refresh, whose result arrives through PlayerInfoUpdated.
            if (sessionManager.ChallengeNumber == 0)
            {
                _pvpOpponentInfo.UpdateInfo(sessionManager.SessionProgress);
                if (sessionManager.SessionProgress.MiningGroup != null && !String.IsNullOrEmpty(sessionManager.SessionProgress.MiningGroup.Id) && sessionManager.SessionProgress.MiningGroup.OwnerPlayerId!=0)
                {
                        _currentOpponentId = sessionManager.SessionProgress.MiningGroup.OwnerPlayerId;
                        Core.PlayerProfile.UpdateOpponentInfo(_currentOpponentId);
                }
            }

            //монстряки выскакивают снизу в начале
            NewItemNotifications newItemNotificationPanel = Ui.Get<SessionUiController>().NewItemNotificationPanel;

            // Passes the EntityPreview components of the current grid children, so this must run
            // after UpdateIconForWave has filled the grid.
            newItemNotificationPanel.FillCreeps(_creepsGrid.GetChildList().Select((tr, i) => tr.GetComponent<EntityPreview>()).ToList());
            newItemNotificationPanel.FillEntities();


            switch (sessionManager.SessionMode)
            {
                case SessionMode.PvpLeague:
                    //для лиговой рейды
                    //запрашиваем данные нашей лиги
                    MiningLeagueGroup mlgroup = sessionManager.SessionProgress.MiningLeagueGroup;
                    //из erireps  - смотрим наше место
                    int pl = mlgroup.GroupLeaderboard.FirstOrDefault(e => e.ClientId == Core.Client.PlayerId).MineLevel;
                    // The cost is based on the league, the player's own MineLevel from the group
                    // leaderboard and the mine resource of the selected point.
                    PlayerResourceType selectedResourceType = Core.WorldMapInfo.GetPoint(sessionManager.PointName).MineResource;
                    int q = ConstantData.PvpConfig.CalcBattleCost(mlgroup.League, pl, selectedResourceType);
                    //забираем у них скидку шипа, если есть
                    float talentCutProcent = 1 - Core.PlayerProfile.ShipManager.GetTalentBonus(ShipTalentType.LeagueMineCostCut);
                    // Convert.ToInt32 rounds to the nearest integer with ties to even: a cost of
                    // 200 with factor 0.75 gives 150, and 101 with factor 0.5 gives 50.5, which
                    // becomes 50.
                    int d = Convert.ToInt32(q * talentCutProcent);

                    _attackPrice = sessionManager.Restart ? 0 : d;//уменьшаем стоимо рестарта
                    _priceType = selectedResourceType;

                    break;

                case SessionMode.ZoneEvent:

                    // The zone event fee comes from the stamina helper, which is given the restart
                    // flag.
                    _attackPrice = ZoneGMEventsExt.GetSessionStaminaEntryFee(sessionManager.Restart);
                    break;

                default:
                    //для остальных рейтинговых пвп глав
                    _attackPrice = sessionManager.Restart ? 0 : Core.PlayerProfile.Talents.SessionEntryPrimeCost;
                    _priceType = PlayerResourceType.Prime();

                    break;
            }

            if (_priceAttackLabel!=null)
            {
                // The label may be unassigned; the price still stays in _attackPrice for the later
                // steps.
                _priceAttackLabel.text = _attackPrice.ToString();
            }

            Ui.Get<SessionUiController>().LevelPreview.ApplyDeckCounters();
            _previewMode = previewMode;

            // Fast mode opens the deck window at once without waiting for a press;
            // OnCollectionBack then leaves to the map instead of returning here.
            if (previewMode == SessionManager.PreviewMode.Fast)
            {
                Attack();
            }
        }

        
        /// <summary>
        /// Passes on only the profile updates for the opponent requested in Show.
        /// </summary>
        public void PlayerInfoUpdated(PlayerInfoUpdate upd)
        {
            if (_currentOpponentId == upd.PlayerId)
            {
                _pvpOpponentInfo.UpdateOpponentInfo(upd);
            }
        }

        /// <summary>
        /// Map-point variant: it builds the same icon grid and the Prime entry price, but hides the
        /// attack button and opponent info. The mine button is shown only when hasBoss is true, and
        /// this path does not call ApplyDeckCounters.
        /// </summary>
        public void Show(MapPointInfo info, bool hasBoss, SessionManager.PreviewMode previewMode)
        {
            ClearAllGrids();

            _pointInfo = info;
            
            _autoClose.gameObject.SetActive(false);

            UpdateIconForWave(Core.SessionManager.PreviewEnemyModifiers);

            NewItemNotifications newItemNotificationPanel = Ui.Get<SessionUiController>().NewItemNotificationPanel;

            newItemNotificationPanel.FillCreeps(_creepsGrid.GetChildList().Select((tr, i) => tr.GetComponent<EntityPreview>()).ToList());
            newItemNotificationPanel.FillEntities();


            SessionManager sessionManager = Core.SessionManager;
            // A restart is free; otherwise the talent-based Prime cost applies.
            _attackPrice = sessionManager.Restart ? 0 : Core.PlayerProfile.Talents.SessionEntryPrimeCost;
            if (_priceAttackLabel != null)
            {
                _priceAttackLabel.text = _attackPrice.ToString();
            }

            _mineButton.SetActive(hasBoss);
            _attackButton.gameObject.SetActive(false);
            _exitButton.SetActive(true);
            _pvpOpponentInfo.gameObject.SetActive(false);

            _previewMode = previewMode;
        }

        
        /// <summary>
        /// Hides the card list, the reward count, the attack button and the bottom decor together.
        /// </summary>
        private void DeselectAll()
        {
            _allCard.gameObject.SetActive(false);

            _rewardCount.gameObject.SetActive(false);

            _attackButton.gameObject.SetActive(false);
            _botDecor.gameObject.SetActive(false);
        }

        /// <summary>
        /// Removes the icons and both swipe structures, so cached card instances are built again
        /// after the next Show.
        /// </summary>
        private void ClearAllGrids()
        {
            _creepsGrid.transform.RemoveAllChildren();
            _creepsGrid.Reposition();
            EntityPreviews.Clear();

            _cardsForSwipe.Clear();
            _cardForSwipeCache.Clear();
        }

        /// <summary>
        /// Rebuilds the enemy icons from a map of entity key to modifiers.
        /// </summary>
        private void UpdateIconForWave(Dictionary<string, EntityModifiers> allCreepModifiers)
        {
            _creepsGrid.transform.RemoveAllChildren();
            _creepsGrid.Reposition();

            var creeps = new List<Tuple<EntitySettings, EntityModifiers>>();
            var bosses = new List<Tuple<EntitySettings, EntityModifiers>>();

            // Keys are sorted with the default string comparer, so the icon order stays the same
            // between shows.
            var creepsKeys = allCreepModifiers.Keys.OrderBy(s => s).ToArray();
            for (var i = 0; i < creepsKeys.Length; ++i)
            {
                var key = creepsKeys[i];
                var settings = SettingsStorage.GetEntitySettings(key);
                // An entity with the Boss flag goes to bosses even if it is also a Creep; an
                // entity with neither flag gets no icon.
                if ((settings.Flags & EntityFlags.Creep) == EntityFlags.Creep && (settings.Flags & EntityFlags.Boss) != EntityFlags.Boss)
                {
                    creeps.Add(new Tuple<EntitySettings, EntityModifiers>(settings, allCreepModifiers[key]));
                }
                else if ((settings.Flags & EntityFlags.Boss) == EntityFlags.Boss)
                {
                    bosses.Add(new Tuple<EntitySettings, EntityModifiers>(settings, allCreepModifiers[key]));
                }
            }

            // The swipe list is built from the same split, so swipe order follows icon order.
            FillCacheForSwipe(creeps, bosses);

            for (int i = 0; i < creeps.Count; ++i)
            {
                var preview = CreateEntityPreviewIcon();
                preview.Settings = creeps[i].Item1;
                preview.Modifiers = creeps[i].Item2;
                preview.OnPressAction = OnWaveIconPress;

                preview.SetCreepMode(creeps[i].Item1.Icon);
                // Names come from the running EntityPreviews count, so numbering continues from
                // creeps into bosses: with two creeps, the first boss is named 03.
                preview.gameObject.name = (EntityPreviews.Count + 1).ToString("00");
                _creepsGrid.AddChild(preview.transform);

                // Scale is reset after parenting so the icon keeps unit size inside the grid.
                preview.transform.localScale = Vector3.one;
                EntityPreviews.Add(preview);
            }

            foreach (Tuple<EntitySettings, EntityModifiers> t in bosses)
            {
                var bosspreview = CreateEntityPreviewIcon();
                bosspreview.Settings = t.Item1;
                bosspreview.Modifiers = t.Item2;
                bosspreview.OnPressAction = OnWaveIconPress;

                bosspreview.SetBossMode(t.Item2.FuseLevel.ToString(), t.Item1.Icon);
                bosspreview.gameObject.name = (EntityPreviews.Count+1).ToString("00");
                _creepsGrid.AddChild(bosspreview.transform);

                bosspreview.transform.localScale = Vector3.one;
                EntityPreviews.Add(bosspreview);
            }

            // Reposition also runs the onReposition callback set in Start, which re-fits the top
            // decor.
            _creepsGrid.Reposition();
        }

        public  void RepositionCreepsGrid()
        {
            _creepsGrid.Reposition();
        }

        /// <summary>
        /// Ordered list that infocard swipes walk through; each entity key appears in it once.
        /// </summary>
        private List<Tuple<EntitySettings, EntityModifiers>> _cardsForSwipe = new List<Tuple<EntitySettings, EntityModifiers>>();
        /// <summary>
        /// Card instances by entity key, created lazily by GetCardInstance.
        /// </summary>
        private Dictionary<string, ICardInstance> _cardForSwipeCache = new Dictionary<string, ICardInstance>();

      /// <summary>
      /// The order is creeps, then bosses, then the entities from the notification list. Only
      /// entries with a non-empty key and the HasCard flag are taken, and a false result from
      /// HashSet.Add drops repeats, so the first entry for a key keeps its modifiers.
      /// </summary>
      private  void FillCacheForSwipe(List<Tuple<EntitySettings, EntityModifiers>> creeps, List<Tuple<EntitySettings, EntityModifiers>> bosses)
        {
            _cardsForSwipe.Clear();
            HashSet<string> processedKeys = new HashSet<string>();

            foreach (Tuple<EntitySettings, EntityModifiers> item in creeps)
            {
                if (!string.IsNullOrEmpty(item.Item1.Key)
                    && item.Item1.Flags.Is(EntityFlags.HasCard))
                {
                    if (processedKeys.Add(item.Item1.Key))
                    {
                        _cardsForSwipe.Add(item);
                    }
                }
            }

            foreach (Tuple<EntitySettings, EntityModifiers> item in bosses)
            {
                if (!string.IsNullOrEmpty(item.Item1.Key)
                    && item.Item1.Flags.Is(EntityFlags.HasCard))
                {
                    if (processedKeys.Add(item.Item1.Key))
                    {
                        _cardsForSwipe.Add(item);
                    }
                }
            }

            var notificationItems = EntityManager.Instance.GetAllForNotification();
            foreach (Entity item in notificationItems)
            {
                if (item.Settings != null
                    && !string.IsNullOrEmpty(item.Settings.Key)
                    && item.Settings.Flags.Is(EntityFlags.HasCard))
                {
                    if (processedKeys.Add(item.Settings.Key))
                    {
                        _cardsForSwipe.Add(new Tuple<EntitySettings, EntityModifiers>(item.Settings, item.Modifiers));
                    }
                }
            }
        }

        private void OnBossGridRepositioned()
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, _topPanelRoot);

            // The bounds width is truncated and then padded by 50: bounds 400.7 wide give a width
            // of 450.
            _topPanelDecor.width = (int)(b.size.x) + 50;
        }

        private void OnWaveIconPress(EntityPreview preview)
        {
            if (BlockWavesPress)
            {
                return;
            }

            // Icons without HasCard only log a warning and open nothing.
            if ((preview.Settings.Flags & EntityFlags.HasCard) != EntityFlags.HasCard)
            {
                Log.Warning(LogChannels.UserInterface, "Entity in level {0} preview doesn't have CardType", _pointInfo != null ? _pointInfo.LevelName : string.Empty);
                return;
            }

            // The instance is cached, so repeated presses and swipes reuse the same card.
            ICardInstance card = GetCardInstance(preview.Settings);
            //показ инфо карточки
            WindowController wc = Ui.Get<WindowController>();
            WindowContext context = wc.ActiveContext;
            // If an infocard is already open, the new one is queued as the next window and the
            // current one is closed, so it takes its place; otherwise it opens directly. In both
            // cases CardSwipe = this lets the infocard call GetNextCard and GetPrevCard.
            if (context is InfocardWindowContext)
            {
                Ui.Get<SessionUiController>().NewItemNotificationPanel.HideNewItemNotificator(card.CardType);
                var swContext = new InfocardWindowContext(card, preview.Modifiers, NewInfocard.Buttons.None, null, NewInfocard.OpenedFromPlace.Preview)
                {
                    CardSwipe = this
                };
                wc.SetNextWindow(swContext);
                Ui.CloseWindow();
            }
            else
            {
                Ui.Get<SessionUiController>().NewItemNotificationPanel.HideNewItemNotificator(card.CardType);
                var swContext = new InfocardWindowContext(card, preview.Modifiers, NewInfocard.Buttons.None, null, NewInfocard.OpenedFromPlace.Preview)
                {
                    CardSwipe = this
                };
                Ui.ShowWindow(swContext);
            }

            // Raised only after an infocard was opened; blocked and card-less presses return
            // earlier.
            OnPressEntityItem?.Invoke(preview.Settings);
        }

        /// <summary>
        /// The collection context is created once and reused, so its tab and settings persist
        /// between attacks; only the card collection is refreshed.
        /// </summary>
        public void Attack()
        {
            SessionManager sessionMan = Core.SessionManager;
            
            if (_collectionContext == null)
            {
                _collectionContext = new CollectionWindowContext(sessionMan.CardCollection, CollectionWindow.Mode.Deck, CollectionWindow.TabKind.Tower, StartGame, false);
            }
            else
            {
                _collectionContext.CardCollection = sessionMan.CardCollection;
            }

            // Friend tabs are switched back to Tower in the PvpAttack and PvpLeague modes.
            if (CollectionWindow.IsFriendKind(_collectionContext.ActiveTab) && (sessionMan.SessionMode == SessionMode.PvpAttack || sessionMan.SessionMode == SessionMode.PvpLeague))
            {
                _collectionContext.ActiveTab = CollectionWindow.TabKind.Tower;
            }

            _collectionContext.SessionMode = sessionMan.SessionMode;
            _collectionContext.AttackCost = _attackPrice.ToString();

            _collectionContext.CostType = _priceType;

            Ui.ShowWindow(_collectionContext);
            // Camera control stays off until OnHideCollection turns it back on.
            Core.SessionManager.CameraController.Enabled = false;

            // The opponent panel is added only while visible, so OnHideCollection shows it again
            // and then takes it back out of the list.
            if (_pvpOpponentInfo.gameObject.activeSelf)
            {
                _collectionHides.Add(_pvpOpponentInfo.gameObject);
            }
            foreach (GameObject obj in _collectionHides)
            {
                obj.SetActive(false);
            }
        }

        /// <summary>
        /// Confirm callback of the deck window. The || stops at the first empty deck, so only one
        /// alert appears. After these checks pass, the inventory check gets the fee step as its
        /// continuation, and the camera is restored right after that call.
        /// </summary>
        private void StartGame()
        {
            bool isFalse = ModalWindows.CheckIsTowerDeckEmptyAndShowAlert(Core.SessionManager.CardCollection)
                            || ModalWindows.CheckIsMagicDeckEmptyAndShowAlert(Core.SessionManager.CardCollection);

            if (isFalse)
            {
                return;
            }

            ExpandInventoryAlert.CheckAndShowCommon(CheckBattleEntryFeeAndStart);
            Core.SessionManager.CameraController.RestoreCamera();
        }

        private void CheckBattleEntryFeeAndStart()
        {
            SessionUiController sessionUi = Controller;
            SessionManager sessionManager = Core.SessionManager;

            IZoneGMEventManager zoneGmEventManager = Core.PlayerProfile.GMEventManager.Zones;

            // Switches the UI to the game, ends the preview, closes the window and restores the
            // hidden objects.
            Action startSession = () => {
                sessionUi.SetGame();
                sessionManager.EndPreview();

                Ui.CloseWindow();
                OnHideCollection();
            };

            bool start = true;

            switch (sessionManager.SessionMode)
            {
                case SessionMode.ZoneEvent:
                    // The resource checks receive startSession as their callback. When a check
                    // returns true, this method itself only closes the window and restores the
                    // hidden objects.
                    start = ZoneGMEventStaminaPipeline.CheckStaminaForSessionStart(zoneGmEventManager, startSession);
                    break;

                default:
                    // Проверяем ресурс на вход в бой
                    if (_priceType.Type == ResourceTypes.Essence)
                    {
                        start = ResourcesModalWindows.CheckEssenceAndBuy(_attackPrice, _priceType.EssenceType, startSession);
                    }
                    else
                    {
                        start = ResourcesModalWindows.CheckPrimeAndBuy(_attackPrice, startSession);
                    }
                    break;
            }


            if (start)
            {
                Ui.CloseWindow();
                OnHideCollection();
            }
        }

        /// <summary>
        /// Clears the point and goes to the map; the fast-mode back path and the auto-close
        /// callback also end here.
        /// </summary>
        public void Exit()
        {
            _pointInfo = null;
            Core.GoToMap(null);
        }

        /// <summary>
        /// Returns null when no prefab is assigned; the copy is activated explicitly.
        /// </summary>
        private EntityPreview CreateEntityPreviewIcon()
        {
            EntityPreview pr = null;
            if (_entityPreview != null)
            {
                pr = Instantiate(_entityPreview);
                pr.gameObject.SetActive(true);
            }

            return pr;
        }

        /// <summary>
        /// Undoes Attack: the camera is turned on and the hidden objects are shown, and the
        /// opponent panel is dropped from the list again. Remove does nothing if the panel was not
        /// added.
        /// </summary>
        private void OnHideCollection()
        {
            Core.SessionManager.CameraController.Enabled = true;

            foreach (GameObject obj in _collectionHides)
            {
                obj.SetActive(true);
            }

            _collectionHides.Remove(_pvpOpponentInfo.gameObject);
        }

        /// <summary>
        /// Back from the deck window; in Fast mode the player goes straight back to the map.
        /// </summary>
        public void OnCollectionBack()
        {
            OnHideCollection();
            if (_previewMode == SessionManager.PreviewMode.Fast)
            {
                Exit();
            }
        }

        public override void Reset()
        {

        }

        /// <summary>
        /// Mine path: it requires a non-empty boss deck, hides the exit and mine buttons, and opens
        /// the collection on the Creep tab with no confirm callback.
        /// </summary>
        public void OnStartMine()
        {
            bool isFalse = ModalWindows.CheckIsBossesDeckEmptyAndShowAlert(Core.SessionManager.CardCollection);


            if (isFalse)
            {
                return;
            }

            _exitButton.SetActive(false);
            _mineButton.SetActive(false);

            Ui.ShowWindow(new CollectionWindowContext(Core.SessionManager.CardCollection, CollectionWindow.Mode.Deck, CollectionWindow.TabKind.Creep, null, false));
        }

        public void OnBossSelected(ICardInstance boss)
        {
            // A null boss means none was picked, so both buttons are shown again.
            if (boss == null)
            {
                _mineButton.SetActive(true);
                _exitButton.SetActive(true);
            }
        }

        private void AutoCloseCallback()
        {
            Exit();
        }

        /// <summary>
        /// Rates each icon against the groups of all cards in the deck. A Strong rating is shown as
        /// Norm, and the lowest rating is stored in MinCounterPower; with no icons, that value
        /// stays Strong.
        /// </summary>
        public void ApplyDeckCounters()
        {
            ICardCollection collection = Core.SessionManager.CardCollection;
            var cards = collection.GetCardsInDeck();
            EntityGroups[] entGroups = cards.Select(c => SettingsStorage.GetEntitySettingsByCardType(c.CardType).Groups).ToArray();

            var minPower = CounterPowers.Strong;

            foreach (EntityPreview ep in EntityPreviews)
            {
                CounterPowers cp = CounterCalculator.GetCounterPower(entGroups, ep.Settings.Groups);
                if (cp == CounterPowers.Strong)
                {
                    cp = CounterPowers.Norm;
                }

                // The comparison relies on the numeric order of the CounterPowers values.
                if (cp < minPower)
                {
                    minPower = cp;
                }

                ep.SetCounterMode(cp);
            }

            Core.SessionManager.MinCounterPower = minPower;
        }

        /// <summary>
        /// Returns the first icon in grid order rated Low, No or NoNorm, or null when there is
        /// none.
        /// </summary>
        public GameObject GetNonCounteredEntityPreview()
        {
            foreach (EntityPreview ep in EntityPreviews)
            {
                if (ep.CountersValue == CounterPowers.Low || ep.CountersValue == CounterPowers.No
                    || ep.CountersValue == CounterPowers.NoNorm)
                {
                    return ep.gameObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Rates the icons against the groups of a single card instead of the whole deck, and does
        /// not turn Strong into Norm.
        /// </summary>
        public void ApplyConters(ICardInstance card)
        {
            EntityGroups cardGroup = SettingsStorage.GetEntitySettingsByCardType(card.CardType).Groups;
            foreach (EntityPreview ep in EntityPreviews)
            {
                ep.SetCounterMode(CounterCalculator.GetCounterPower(cardGroup, ep.Settings.Groups, false));
            }
        }

        /// <summary>
        /// Finds the card's entity key in the swipe list and steps forward with wrap-around: with
        /// three entries, index 2 goes to 0. An unknown key, or a list with one entry or none,
        /// returns an empty SwipeData.
        /// </summary>
        public SwipeData<ICardInstance> GetNextCard(ICardInstance instance)
        {
            SwipeData<ICardInstance> swipeData = new SwipeData<ICardInstance>();

            string cardTypeId = instance.CardType.Id;
            int index = _cardsForSwipe.FindIndex(item => item.Item1.Key == cardTypeId);
            if (index < 0 || _cardsForSwipe.Count <= 1)
            {
                return swipeData;
            }

            index++;
            if (index >= _cardsForSwipe.Count)
            {
                index = 0;
            }

            swipeData.Card = GetCardInstance(_cardsForSwipe[index].Item1);
            swipeData.Modifiers = _cardsForSwipe[index].Item2;

            return swipeData;
        }

        /// <summary>
        /// Works like GetNextCard, but steps backward: with three entries, index 0 goes to 2.
        /// </summary>
        public SwipeData<ICardInstance> GetPrevCard(ICardInstance instance)
        {
            SwipeData<ICardInstance> swipeData = new SwipeData<ICardInstance>();

            string cardTypeId = instance.CardType.Id;
            int index = _cardsForSwipe.FindIndex(item => item.Item1.Key == cardTypeId);
            if (index < 0 || _cardsForSwipe.Count <= 1)
            {
                return swipeData;
            }

            index--;
            if (index < 0)
            {
                index = _cardsForSwipe.Count - 1;
            }

            swipeData.Card = GetCardInstance(_cardsForSwipe[index].Item1);
            swipeData.Modifiers = _cardsForSwipe[index].Item2;

            return swipeData;
        }

        /// <summary>
        /// Returns the cached instance for the key. Otherwise it builds a session card with the
        /// spawn manager's boss aura and caches it until ClearAllGrids.
        /// </summary>
        private ICardInstance GetCardInstance(EntitySettings settings)
        {
            if (_cardForSwipeCache.ContainsKey(settings.Key))
            {
                return _cardForSwipeCache[settings.Key];
            }

            ICardInstance card = CardInstanceHelper.InstantiateSessionEntityCard(settings, SpawnManager.Instance.BossAura, CurrencyAction.Temporary);
            _cardForSwipeCache.Add(settings.Key, card);

            return card;
        }
    }
}
