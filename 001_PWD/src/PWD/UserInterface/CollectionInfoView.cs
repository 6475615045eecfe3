/*
 * Shows the details of one selected collection card in an NGUI panel and starts actions on that
 * card. SetCardView (or UpdateCard) is the entry point: it builds an InfocardModel from the card
 * view's instance, and the Fill methods then read that model's flags and counts to show, hide and
 * fill widgets. SetMode switches the panel between the Info, Fuse and Runes layouts, and the runes
 * methods keep CurrentSockets and the rune stat rows in step with the card's kind and rarity. Most
 * public methods return early until Model is set. The class also opens the full infocard window
 * through a prepared context, handles shard assembly and rewarded-video shards, shows tooltips and
 * stores the chosen stat set in PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class CollectionInfoView : MonoBehaviour
    {
        /// <summary>
        /// Number of use icons the panel has room for. _usesCount and _maxUsesCount need at least
        /// this many entries, and a larger maximum is signalled by _arrow.
        /// </summary>
        private const int MAX_VISIBLE_USES_COUNT = 7;
        /// <summary>
        /// PlayerPrefs key that holds the stat-set choice as an int: 1 means the first set and 0
        /// means the second.
        /// </summary>
        private const string PREFS_KEY = "CollectionInfo_ActiveStatSet";
        
        [Header("Labels")]
        [SerializeField] private UILabel _fuseProgressLabel;
        [SerializeField] private UILabel _shardsCount;
        [SerializeField] private UILabel _levelLabel;
        [SerializeField] private UILabel _rarityLetter;
        [SerializeField] private UILabel _levelTitle;
        [SerializeField] private UILabel _description;
        [SerializeField] private UILabel _usesLabel;
        [SerializeField] private UILabel _assemblePrice;
        [SerializeField] private UILabel _addCount;
        [SerializeField] private UILabel _roleName;
        [SerializeField] private UILabel _shardVideoBtn;

        [Space(10f)]
        [Header("Progress bars")]
        [SerializeField] private UIProgressBar _fuseProgress;
        [SerializeField] private UIProgressBar _nextFuseProgress;
        [SerializeField] private UIProgressBar _shardsProgress;

        [Space(10f)]
        [Header("Sprites And Textures")]
        [SerializeField] private BundledUITexture _icon;
        [SerializeField] private Transform _foilVfxRoot;
        [SerializeField] private UIAtlasedSprite _gem;
        [SerializeField] private UIAtlasedSprite _border;
        [SerializeField] private UIBasicSprite _evolColor;
        [SerializeField] private UIAtlasedSprite[] _rarityStars;

        [Space(10f)]
        [Header("GameObjects")]
        [SerializeField] private GameObject[] _runesLock;
        [SerializeField] private GameObject[] _runesGem;
        [SerializeField] private GameObject[] _usesCount;
        [SerializeField] private GameObject[] _maxUsesCount;

        [SerializeField] private GameObject _countRoot;
        [SerializeField] private GameObject _arrow;
        [SerializeField] private GameObject _firstStatsSet;
        [SerializeField] private GameObject _secondStatsSet;
        [SerializeField] private GameObject _switchers;
        [SerializeField] private GameObject _runesRoot;
        [SerializeField] private GameObject _shardsRoot;
        [SerializeField] private GameObject _fuseRoot;
        [SerializeField] private GameObject _levelRoot;
        [SerializeField] private GameObject _upgradeBtn;
        [SerializeField] private GameObject _addCountAnim;
        [SerializeField] private GameObject _addCountTower;
        [SerializeField] private GameObject _addCountMagic;
        [SerializeField] private GameObject _addCountCrew;
        [SerializeField] private GameObject _roleRoot;
        [SerializeField] private GameObject _upgradeMarker;
        [SerializeField] private GameObject _runesShirt;
        [SerializeField] private GameObject _collectionCard;
        [SerializeField] private GameObject _sharedMark;
        [SerializeField] private GameObject _multiSellBtn;

        [Space(10f)] 
        [Header("Prefabs")]
        [SerializeField] private InfocardStat _runeStatPrefab;
        [SerializeField] private InfocardStat _statPrefab;

        [Space(10f)]
        [Header("Others")]
        [SerializeField] private UIToggle _attackToggle;
        [SerializeField] private UIToggle _towerToggle;
        [SerializeField] private UIGrid _statsGrid;
        [SerializeField] private UIWidget _blackBack;
        [SerializeField] private UIButtonAnimator _assembleBtn;
        [SerializeField] private UIGrid _runeStatsGrid;
        [SerializeField] private GameObject _shirtTower;
        [SerializeField] private SocketItemView[] _towerRunesSockets;  
        [SerializeField] private GameObject _shirtMagic;
        [SerializeField] private SocketItemView[] _magicRunesSockets; 
        [SerializeField] private UIButtonAnimator _videoBtn;

        /// <summary>
        /// Context used to open the full infocard window. SetCardView and UpdateCard rebuild it
        /// with the Evolve, Fuse and Runes buttons, ShowInfoCard and OnClickButton overwrite its
        /// ViewMode before showing it, and OnAssemble replaces it with the newly assembled card.
        /// </summary>
        private InfocardWindowContext _infocardWindowContext;
        /// <summary>
        /// Base stat rows in _statsGrid. FillStats builds them once, and later calls and
        /// UpdateStats only refresh them.
        /// </summary>
        private readonly List<InfocardStat> _baseStats = new List<InfocardStat>();
        /// <summary>
        /// Rune stat rows in _runeStatsGrid, one per stat. FillRunesStats adds and removes entries
        /// as rune values appear and disappear, and every path that empties the grid also clears
        /// this dictionary.
        /// </summary>
        private readonly Dictionary<CardStat, InfocardStat> _createdStats = new Dictionary<CardStat, InfocardStat>();
        
        /// <summary>
        /// Which base stats FillStats shows for each instance kind. A kind with no entries, such as
        /// Crew, gets an empty stats grid.
        /// </summary>
        private static readonly List<System.Tuple<CardInstanceKind, CardStat>> _statsInfoMapping = new List<System.Tuple<CardInstanceKind, CardStat>>
        {
            System.Tuple.Create(CardInstanceKind.Tower, CardStat.Damage),
            System.Tuple.Create(CardInstanceKind.Tower, CardStat.Range),
            System.Tuple.Create(CardInstanceKind.Tower, CardStat.Price),
            System.Tuple.Create(CardInstanceKind.Magic, CardStat.Damage),
            System.Tuple.Create(CardInstanceKind.Magic, CardStat.Range),
            System.Tuple.Create(CardInstanceKind.Magic, CardStat.Cooldown),
            System.Tuple.Create(CardInstanceKind.Creep, CardStat.MaxHP),
            System.Tuple.Create(CardInstanceKind.Creep, CardStat.MoveSpeed),
        };
        
        private CollectionCardView _cardView;
        /// <summary>
        /// Name of the texture now shown on _icon. Update keeps touching it in the texture cache,
        /// and SetCardView compares against it to decide whether the icon needs a forced redraw.
        /// </summary>
        private string _activeTexture;
        /// <summary>
        /// Foil level seen by the last FillRarity call, used to redraw the border only when foil
        /// switches on or off.
        /// </summary>
        private int _activeFoilLevel;
        /// <summary>
        /// Extra-use count from the last UpdateFuseStats call. Zero means the add-count badge is
        /// hidden, so the show or hide animation plays only when the count crosses zero.
        /// </summary>
        private int _prevCount;

        public CollectionCardView CardView
        {
            get { return _cardView; }
        }

        public GameObject DescriptionGO
        {
            get { return _description.gameObject; }
        }

        public GameObject UpgrageBtnGo
        {
            get { return _upgradeBtn; }
        }

        public GameObject TowersGo
        {
            get { return _countRoot.gameObject; }
        }

        public GameObject DamageStatGo
        {
            // Finds the base stat row for Damage. This needs FillStats to have built the rows for
            // a kind that has a Damage stat.
            get { return _baseStats.FirstOrDefault(stat => stat.Stat == CardStat.Damage).gameObject; }
        }

        public GameObject CounterIconGo
        {
            get { return _addCountAnim.gameObject; }
        }

        public GameObject RunesStatsGo
        {
            get { return _runeStatsGrid.gameObject; }
        }

        public GameObject FuseExpGo
        {
            get { return _fuseRoot; }
        }

        public GameObject ShardsGo
        {
            get { return _shardsRoot; }
        }

        public SocketItemView[] CurrentSockets { get; private set; }

        public InfocardModel Model { get; private set; }

        public ICardInstance CardInstance { get; private set; }

        /// <summary>
        /// Static and backed by PlayerPrefs, so every instance shares it and the value survives
        /// restarts. The first read with no stored key writes 1, saves and returns true, so the
        /// first set is the default. After that, any stored value above zero counts as the first
        /// set.
        /// </summary>
        public static bool FirstStatsSetActivated
        {
            get
            {
                if (!PlayerPrefs.HasKey(PREFS_KEY))
                {
                    PlayerPrefs.SetInt(PREFS_KEY, 1);
                    PlayerPrefs.Save();
                    return true;
                }

                return PlayerPrefs.GetInt(PREFS_KEY) > 0;
            }

            set
            {
                PlayerPrefs.SetInt(PREFS_KEY, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Hands the card view to the collection window, which decides whether multi-sell can be
        /// turned on.
        /// </summary>
        public void OpenMultiSellTab(CollectionCardView cardView)
        {
            Ui.Get<WindowController>().CollectionWindow.TryEnableMultiSell(cardView);
        }

        /// <summary>
        /// A null card view hides the panel and clears the rune stat rows. The base stat rows are
        /// kept so FillStats can reuse them. Otherwise the new model is built, sockets and shirts
        /// are picked by kind, and every section is filled in order. The Fill methods read Model
        /// and CardInstance, so those two must be assigned first.
        /// </summary>
        public void SetCardView(CollectionCardView cardView)
        {
            _cardView = cardView;
            if (_cardView == null)
            {
                gameObject.SetActive(false);
                _runeStatsGrid.transform.RemoveAllChildren();
                _createdStats.Clear();
                return;
            }

            _shardVideoBtn.text = TextManager.ParseAndFormat("freeshard_title", 1);
            _upgradeMarker.SetActive(Core.PlayerProfile.Collection.HasUpgrade(_cardView.CardInstance));
            Model = new InfocardModel(_cardView.CardInstance, null, NewInfocard.OpenedFromPlace.Collection);
            CardInstance = _cardView.CardInstance;
            // Magic cards use the magic socket set and shirt, and every other kind uses the tower
            // ones. The runes methods repeat this choice so CurrentSockets always matches the
            // current card.
            if (CardInstance.Kind == CardInstanceKind.Magic)
            {
                CurrentSockets = _magicRunesSockets;
                _shirtMagic.SetActive(true);
                _shirtTower.SetActive(false);
            }
            else
            {
                CurrentSockets = _towerRunesSockets;
                _shirtTower.SetActive(true);
                _shirtMagic.SetActive(false);
            }

            // Compared before LoadTexture, because LoadTexture overwrites _activeTexture. The icon
            // is redrawn only when the texture name really changed.
            var textureChanged = _activeTexture != Model[InfocardStringData.TextureName];
            LoadTexture();
            LoadFoilVfx();

            if (textureChanged)
            {
                _icon.ForceRedraw();
            }
            // Resets the panel to the Info layout before the sections are filled.
            SetMode(NewInfocard.ViewMode.Info);
            _upgradeBtn.SetActive(Model[InfocardBoolData.HasFuse] || Model[InfocardBoolData.HasEvolve]);
            FillCounts();
            FillRunes();
            FillRarity();
            FillFuse();
            FillShards();
            FillStats();
            FillEnchant();
            FillAssemble();
            FillRole();
            UpdateSockets();
            FillActiveRunes();
            // This runs after SetMode and the Fill calls, so it sets the final upgrade button
            // state: shown when the card can fuse or evolve, unless it is a shard or an enchant.
            _upgradeBtn.SetActive((Model[InfocardBoolData.HasFuse] || Model[InfocardBoolData.HasEvolve]) && !Model[InfocardBoolData.IsShard] && !Model[InfocardBoolData.IsEnchante]);
            // Enchant cards, and crew cards for the description, use a different vertical layout
            // for the description and the black backing.
            _description.transform.SetLocalY((Model[InfocardBoolData.IsEnchante] || Model.Kind == InfocardModel.CardKind.Crew) ? 803 : 615);
            _blackBack.transform.SetLocalY(Model[InfocardBoolData.IsEnchante] ? 898 : 820);
            _blackBack.height = Model[InfocardBoolData.IsEnchante] ? 538 : 458;
            _infocardWindowContext = new InfocardWindowContext(CardInstance, null, NewInfocard.Buttons.Evolve | NewInfocard.Buttons.Fuse | NewInfocard.Buttons.Runes, null, NewInfocard.OpenedFromPlace.Collection);
            _infocardWindowContext.ViewMode = NewInfocard.ViewMode.Fuse;
            
            
            // The shared mark needs both conditions: the collection reports the card as shared,
            // and the platform's local user is authenticated.
            _sharedMark.SetActive(Core.PlayerProfile.Collection.IsCardShared(CardInstance) && Core.FacebookPlatform.localUser.authenticated);
            
        }

        /// <summary>
        /// Loads the model's texture into the cache before assigning it to the icon, and records
        /// its name for Update and for the next change check.
        /// </summary>
        private void LoadTexture()
        {
            _activeTexture = Model[InfocardStringData.TextureName];
            Core.TextureCache.Load(_activeTexture);
            _icon.SetTexture(_activeTexture);
        }

        /// <summary>
        /// Replaces any previous foil effect with the large foil prefab from the library for this
        /// card type. The static icon is hidden while an effect is present, and shown when there is
        /// no card type or no prefab.
        /// </summary>
        private void LoadFoilVfx()
        {
            if (_foilVfxRoot == null)
            {
                return;
            }

            _foilVfxRoot.RemoveAllChildren();
            var hasVfx = false;
            if (CardInstance.CardType != null)
            {
                var vfxPrefab = Library.Instance.GetFoilLargeVfx(CardInstance.CardType.Id);
                hasVfx = vfxPrefab != null;

                if (hasVfx)
                {
                    var vfx = Instantiate(vfxPrefab, _foilVfxRoot) as GameObject;
                }
            }

            _icon.gameObject.SetActive(!hasVfx);
        }

        /// <summary>
        /// OnEnable can run before any card is set, so sockets default to the tower set and the
        /// rest is skipped while Model is null. Once a card exists, reopening reloads and redraws
        /// the icon, switches back to the first stat set and returns to the Info layout.
        /// </summary>
        private void OnEnable()
        {
            if (CurrentSockets == null)
            {
                CurrentSockets = _towerRunesSockets;
            }

            if (Model == null)
            {
                return;
            }

            _activeTexture = Model[InfocardStringData.TextureName];
            Core.TextureCache.Load(_activeTexture);
            _icon.SetTexture(_activeTexture);
            _icon.ForceRedraw();
            SwitchStatSet(true);
            SetMode(NewInfocard.ViewMode.Info);
        }

        /// <summary>
        /// Touches the active texture in the cache every frame while a texture name is set.
        /// </summary>
        private void Update()
        {
            if (string.IsNullOrEmpty(_activeTexture))
            {
                return;
            }

            Core.TextureCache.Touch(_activeTexture);
        }

        /// <summary>
        /// Enchant cards show no base stats. Rows are created once from _statsInfoMapping for the
        /// kind of the card shown at that time, and each row is bound to the instance in Info mode.
        /// Later calls only refresh the existing rows through UpdateStats, so the grid is rebuilt
        /// only while it is empty.
        /// </summary>
        private void FillStats()
        {
            if (Model[InfocardBoolData.IsEnchante])
            {
                return;
            }

            if (_baseStats.Count != 0)
            {
                UpdateStats();
                return;
            }

            _baseStats.Clear();
            _statsGrid.transform.RemoveAllChildren();
            var availableStats = _statsInfoMapping.Where(tuple => tuple.Item1 == Model.CardInstanceKind);
            foreach (var availableStat in availableStats)
            {
                var go = NGUITools.AddChild(_statsGrid.gameObject, _statPrefab.gameObject);
                var stat = go.GetComponent<InfocardStat>();
                stat.Stat = availableStat.Item2;
                stat.SetCardInstance(CardInstance);
                stat.SetMode(NewInfocard.ViewMode.Info);
                stat.SetInfocardView(null);
                stat.gameObject.SetActive(true);
                _baseStats.Add(stat);
            }

            _statsGrid.Reposition();
        }

        /// <summary>
        /// Decides whether the assemble button shows for a shard. Non-shards never show it. Shards
        /// show it when video shards are disabled for the player's spender group, when this card
        /// cannot get shards, or when enough shards are owned. Only a shard that could earn video
        /// shards but is still short hides it. For example, 4 of 10 shards with video shards
        /// enabled and obtainable gives false.
        /// </summary>
        private bool NeedShowAssembleBtn
        {
            get
            {
                var isShard = Model[InfocardBoolData.IsShard];
                if (!isShard)
                {
                    return false;
                }

                if (!ConstantData.VideoRewardConfig.CardShardsEnabled(Core.PlayerProfile.GetSpenderGroup()))
                {
                    return true;
                }

                if (!ConstantData.CanObtainsShards(CardInstance))
                {
                    return true;
                }

                if (Model[InfocardCountData.ShardsCount] >= Model[InfocardCountData.ShardsForAssemble])
                {
                    return true;
                }

                if (Model[InfocardCountData.ShardsCount] < Model[InfocardCountData.ShardsForAssemble])
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The video button is offered only where assembling is not, for obtainable shards outside
        /// standalone builds. For any shard the two buttons never show together.
        /// </summary>
        private bool NeedShowVideoBtn
        {
            get { return !NeedShowAssembleBtn && Model[InfocardBoolData.IsShard] && !Core.IsStandalone && ConstantData.CanObtainsShards(CardInstance); }
        }
        
        /// <summary>
        /// Does nothing until fuse is unlocked for the player. Otherwise it opens the infocard in
        /// Fuse mode, if the card allows it.
        /// </summary>
        public void OnMoreClick()
        {
            if (!Core.PlayerProfile.IsUnlocked(GameBonus.UnlockFuse))
            {
                return;
            }

            ShowInfoCard(NewInfocard.ViewMode.Fuse);
        }

        public void OnDoubleClick()
        {
            ShowInfoCard(NewInfocard.ViewMode.Info);
        }
        
        /// <summary>
        /// A lighter refresh than SetCardView. It rebuilds Model from the new card view and refills
        /// counts, runes, stats, enchant, assemble, shards, role and sockets. It leaves the
        /// texture, foil effect, rarity, fuse, view mode and shared mark alone, and refreshes the
        /// existing stat rows instead of rebuilding them.
        /// </summary>
        public void UpdateCard(CollectionCardView cardView)
        {
            _cardView = cardView;
            Model = new InfocardModel(_cardView.CardInstance, null, NewInfocard.OpenedFromPlace.Collection);
            _upgradeBtn.SetActive(Model[InfocardBoolData.HasFuse] || Model[InfocardBoolData.HasEvolve]);
            FillCounts();
            FillRunes();
            UpdateStats();
            FillEnchant();
            FillAssemble();
            FillShards();
            FillRole();
            UpdateSockets();
            FillActiveRunes();
            _upgradeBtn.SetActive((Model[InfocardBoolData.HasFuse] || Model[InfocardBoolData.HasEvolve]) && !Model[InfocardBoolData.IsShard] && !Model[InfocardBoolData.IsEnchante]);
            _description.transform.SetLocalY((Model[InfocardBoolData.IsEnchante] || Model.Kind == InfocardModel.CardKind.Crew) ? 803 : 615);
            _blackBack.transform.SetLocalY(Model[InfocardBoolData.IsEnchante] ? 898 : 820);
            _blackBack.height = Model[InfocardBoolData.IsEnchante] ? 538 : 458;

            _infocardWindowContext = new InfocardWindowContext(CardInstance, null, NewInfocard.Buttons.Evolve | NewInfocard.Buttons.Fuse | NewInfocard.Buttons.Runes, null, NewInfocard.OpenedFromPlace.Collection);
            _infocardWindowContext.ViewMode = NewInfocard.ViewMode.Fuse;
        }

        /// <summary>
        /// The caller can hide the button, but it can show it only when the card can fuse or
        /// evolve.
        /// </summary>
        public void SetUpgradeBtnVisibility(bool value)
        {
            _upgradeBtn.SetActive(value && (Model[InfocardBoolData.HasFuse] || Model[InfocardBoolData.HasEvolve]));
        }

        /// <summary>
        /// The marker is shown only if the caller allows it and the collection reports an upgrade
        /// for this card.
        /// </summary>
        public void SetUpgradeMarkVisibility(bool value)
        {
            _upgradeMarker.SetActive(value && Core.PlayerProfile.Collection.HasUpgrade(CardInstance));
        }

        /// <summary>
        /// Compares this panel with the active view of the collection window's current info, so
        /// rune stats are only built on the panel the player is looking at.
        /// </summary>
        private bool IsActiveView()
        {
            return Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().ActiveView == this;
        }

        /// <summary>
        /// Builds the rune stat rows for the current socket selection. The stats come from the
        /// add-stats mapping, then the base mapping, for the model's kind. The runes panel reports
        /// the active runes and three flags. Several cases empty the grid and stop: an inactive
        /// view of a card with runes, a first rune whose category does not match the card kind, a
        /// card of another kind, or runes cleared with none left. Otherwise each stat gets a row
        /// while the card has a rune value for it, and loses its row when it no longer does.
        /// </summary>
        public void FillRunesStats()
        {
            if (Model == null || CardInstance == null)
            {
                return;
            }

            var availableStats = InfocardView.AddStatsMapping.Where(tuple => tuple.Item1 == Model.Kind)
                .ToArray();
            availableStats = availableStats.Concat(InfocardView.StatsInfoMapping.Where(tuple => tuple.Item1 == Model.Kind)).ToArray();
            bool playerClearedRunesFromCard, CardHasRunes;
            bool isDead = false;
            bool isEnough = false;
            if (CardInstance.Kind == CardInstanceKind.Magic)
            {
                CurrentSockets = _magicRunesSockets;
                _shirtMagic.SetActive(true);
                _shirtTower.SetActive(false);
            }
            else
            {
                CurrentSockets = _towerRunesSockets;
                _shirtTower.SetActive(true);
                _shirtMagic.SetActive(false);
            }
            // Runes already placed in the sockets go to the runes panel as the current selection.
            // Empty sockets are skipped.
            var selectedRunes = CurrentSockets.Select(view => view.CardInstance).Where(instance => instance != null).ToArray();
            var activeRunes = Ui.Get<WindowController>().NewInfocard.RunesPanel.GetRunesActiveRunes(out playerClearedRunesFromCard, out CardHasRunes, out isEnough, selectedRunes).ToArray();
            if (!IsActiveView() && CardHasRunes)
            {
                _runeStatsGrid.transform.RemoveAllChildren();
                _createdStats.Clear();
                return;
            }

            // The category is checked only on the first active rune. A Magic card needs ForMagic
            // bits and a Tower card needs ForTower bits, and any other kind clears the grid.
            if (isEnough && activeRunes.Length > 0)
            {
                UseCategories category;
                switch (CardInstance.Kind)
                {
                    case CardInstanceKind.Magic:
                        category = UseCategories.ForMagic;
                        break;
                    case CardInstanceKind.Tower:
                        category = UseCategories.ForTower;
                        break;
                    default:
                        _runeStatsGrid.transform.RemoveAllChildren();
                        _createdStats.Clear();
                        return;
                }

                if ((activeRunes[0].CardType.Category & category) != category)
                {
                    _runeStatsGrid.transform.RemoveAllChildren();
                    _createdStats.Clear();
                    return;
                }
            }

            if (playerClearedRunesFromCard && activeRunes.Length == 0)
            {
                _runeStatsGrid.transform.RemoveAllChildren();
                _createdStats.Clear();
                return;
            }

            // With no stats for the kind, or when the runes panel reports enough runes or existing
            // card runes, the grid is emptied here and then rebuilt from scratch in the loop
            // below.
            if (!availableStats.Any() || isEnough || CardHasRunes)
            {
                _runeStatsGrid.transform.RemoveAllChildren();
                _createdStats.Clear();
            }

            foreach (var availableStat in availableStats)
            {
                if (CardInstance.HasRuneValue(availableStat.Item2, activeRunes))
                {
                    // A missing entry, or one whose object has been destroyed (Unity's null
                    // comparison), gets a new row. A stat listed in both mappings still ends up
                    // with a single row that is refreshed on its second pass.
                    if (!_createdStats.ContainsKey(availableStat.Item2) || _createdStats[availableStat.Item2] == null)
                    {
                        var go = NGUITools.AddChild(_runeStatsGrid.gameObject, _runeStatPrefab.gameObject);
                        var stat = go.GetComponent<InfocardStat>();
                        stat.Stat = availableStat.Item2;
                        stat.SetMode(NewInfocard.ViewMode.Runes);
                        stat.SetCardInstance(CardInstance);
                        go.SetActive(true);
                        _createdStats[availableStat.Item2] = stat;
                    }
                    else
                    {
                        _createdStats[availableStat.Item2].SetCardInstance(CardInstance);
                    }
                }
                else if (_createdStats.ContainsKey(availableStat.Item2))
                {
                    var stat = _createdStats[availableStat.Item2];
                    _createdStats.Remove(availableStat.Item2);
                    // Destroyed at once rather than at the end of the frame, so the Reposition
                    // below lays out the grid without this row.
                    DestroyImmediate(stat.gameObject);
                }
            }

            _runeStatsGrid.Reposition();
        }

        /// <summary>
        /// Adds a row for every stat of the model's kind, whether or not a rune gives it a value.
        /// Each row is bound with the instance's built entity modifiers and recorded in
        /// _createdStats, replacing any earlier entry for the same stat.
        /// </summary>
        public void UpdateRunesStats()
        {
            var availableStats = InfocardView.AddStatsMapping.Where(tuple => tuple.Item1 == Model.Kind);
            availableStats = availableStats.Concat(InfocardView.StatsInfoMapping.Where(tuple => tuple.Item1 == Model.Kind));

            foreach (var availableStat in availableStats)
            {
                var go = NGUITools.AddChild(_runeStatsGrid.gameObject, _runeStatPrefab.gameObject);
                var stat = go.GetComponent<InfocardStat>();
                stat.Stat = availableStat.Item2;
                stat.SetMode(NewInfocard.ViewMode.Runes);
                stat.SetCardInstance(CardInstance, CardInstance.BuildEntityModifiers());
                go.SetActive(true);
                _createdStats[availableStat.Item2] = stat;
            }

            _runeStatsGrid.Reposition();
        }

        /// <summary>
        /// HideExternalsOnClose is set only around the Disable call. It is true when the card
        /// cannot fuse or fuse is locked, and it is restored to true afterwards. If an infocard is
        /// already the active window, only its mode changes. Otherwise the prepared context opens
        /// in the requested mode only when fuse is available and unlocked, and in Info mode
        /// otherwise.
        /// </summary>
        public void ShowInfoCard(NewInfocard.ViewMode mode)
        {
            if (CardView != null)
            {
                SetUpgradeBtnVisibility(false);
                var collectionWindowContext = Ui.Get<WindowController>().CollectionWindow.Context;
                collectionWindowContext.HideExternalsOnClose = !Model[InfocardBoolData.HasFuse] || Model[InfocardBoolData.LockedFuse];
                Ui.Get<WindowController>().CollectionWindow.Disable();
                if (Ui.Get<WindowController>().ActiveContext is InfocardWindowContext)
                {
                    Ui.Get<WindowController>().NewInfocard.SetMode(mode);
                }
                else
                {
                    _infocardWindowContext.ViewMode = Model[InfocardBoolData.HasFuse] && !Model[InfocardBoolData.LockedFuse] ? mode : NewInfocard.ViewMode.Info;
                    _infocardWindowContext.CardSwipe = Ui.Get<WindowController>().CollectionWindow;
                    Ui.ShowWindow(_infocardWindowContext);
                }
                collectionWindowContext.HideExternalsOnClose = true;
            }
        }

        /// <summary>
        /// Opens the infocard in exactly the requested mode, without the fuse checks that
        /// ShowInfoCard makes, with the collection window as the swipe source.
        /// </summary>
        public void OnClickButton(NewInfocard.ViewMode mode)
        {
            if (CardView != null)
            {
                Ui.Get<WindowController>().CollectionWindow.Disable();
                _infocardWindowContext.ViewMode = mode;
                _infocardWindowContext.CardSwipe = Ui.Get<WindowController>().CollectionWindow;
                Ui.ShowWindow(_infocardWindowContext);
            }
        }

        /// <summary>
        /// Picks the text by the name of the GameObject that was hovered. An unknown name shows an
        /// empty tooltip, and OpenInfoCard shows nothing once fuse is unlocked. Keys end in 0 for
        /// the player's own card and 1 otherwise. For example, a shard that is not the player's own
        /// gives infocard_level_shard_description_1, and a Tower count tooltip uses
        /// infocard_count_description_tower.
        /// </summary>
        public void ShowTooltip(GameObject go)
        {
            string text = string.Empty;
            switch (go.name)
            {
                case "Role":
                    text = TextManager.LocalizeCardRoleDescription(Model.CardRole, Model.CardInstanceKind);
                    break;
                case "Count":
                    text = TextManager.ParseAndFormat(string.Format("infocard_count_description_{0}", Model.CardInstanceKind.ToString().ToLower()));
                    break;
                case "Runes":
                    text = TextManager.ParseAndFormat("infocard_runes_description");
                    break;
                case "Level":
                    text = TextManager.ParseAndFormat(string.Format("{0}_{1}", Model[InfocardBoolData.IsShard] ? "infocard_level_shard_description" : "infocard_level_description", Model[InfocardBoolData.IsMyCard] ? "0" : "1"));
                    break;
                case "CardName":
                    text = TextManager.ParseAndFormat("infocard_cardname_description");
                    break;
                case "RarityLetter":
                    // Enchants describe their current rarity and other cards their base rarity.
                    // For example, rarity 2 on the player's own card gives
                    // infocard_rarity_2_description_0.
                    var index = Model[InfocardBoolData.IsEnchante] ? Model[InfocardCountData.Rarity] : Model[InfocardCountData.BaseRarity];
                    text = TextManager.ParseAndFormat(string.Format("infocard_rarity_{0}_description_", index) + (Model[InfocardBoolData.IsMyCard] ? "0" : "1"));
                    break;
                case "ShardBack":
                    text = TextManager.ParseAndFormat("infocard_level_shard_description");
                    break;
                case "OpenInfoCard":
                    if (Core.PlayerProfile.IsUnlocked(GameBonus.UnlockFuse))
                    {
                        return;
                    }

                    // Tells the player the level at which fuse unlocks, worked out from their
                    // current level.
                    text = TextManager.ParseAndFormat("infocard_fuse_locked_tooltip", ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.UnlockFuse));
                    break;
            }

            Ui.Get<ModalController>().Tooltip.Show(go.transform, text);
        }

        /// <summary>
        /// Builds the key from the stat, an optional _dot part and the model kind, all in lower
        /// case. The _dot part is added only for Damage on an entity card type whose flags include
        /// HasDOT. For example, Damage on such a card of a kind named Tower gives
        /// infocard_stat_damage_dot_tower_description.
        /// </summary>
        public void ShowStatTooltip(InfocardStat stat)
        {
            var isDOTTower = false;
            var targetType = CardInstance.CardType as EntityCardType;
            if (targetType != null)
            {
                isDOTTower = ((targetType.EntitySettings.Flags & EntityFlags.HasDOT) == EntityFlags.HasDOT &&
                              stat.Stat == CardStat.Damage);
            }
            Ui.Get<ModalController>().Tooltip.Show(stat.transform, TextManager.ParseAndFormat(string.Format("infocard_stat_{0}{2}_{1}_description", stat.Stat.ToString().ToLower(), Model.Kind.ToString().ToLower(), isDOTTower ? "_dot" : string.Empty)));
        }
        
        public void HideTootip()
        {
            Ui.Get<ModalController>().Tooltip.Hide();
        }

        /// <summary>
        /// Only shards can be assembled. A short count raises an alert, and no purchase is
        /// attempted. The crystal price depends on the model's rarity, and the callback runs only
        /// after the currency check and purchase go through.
        /// </summary>
        public void OnAssemble()
        {
            if (!Model[InfocardBoolData.IsShard])
            {
                return;
            }

            if (Model[InfocardCountData.ShardsCount] < Model[InfocardCountData.ShardsForAssemble])
            {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("not_enough_shards_warning_msg"));
                return;
            }

            var price = ConstantData.GetPriceForAssemble(Model[InfocardCountData.Rarity]);
            ResourcesModalWindows.CheckCurrencyAndBuy(ResourceTypes.Crystals, price, () =>
            {
                // Assembles the card at the shard instance's rarity. The collection window then
                // switches to the new card's tab and focus before the infocard opens on it.
                var card = Core.PlayerProfile.Collection.AssembleCard(_cardView.CardInstance.CardType, (int)_cardView.CardInstance.Upgrades.Rarity); 
                FillAssemble();

                Ui.Get<WindowController>().CollectionWindow.SwitchToActiveTab();
                Ui.Get<WindowController>().CollectionWindow.SyncTabAndTrySetInfoFocus(CollectionWindow.GetKindFromCard(card), card);

                _infocardWindowContext = new InfocardWindowContext(card, null, NewInfocard.Buttons.Evolve | NewInfocard.Buttons.Fuse | NewInfocard.Buttons.Runes, null, NewInfocard.OpenedFromPlace.Collection);
                _infocardWindowContext.ViewMode = NewInfocard.ViewMode.Info;
                _infocardWindowContext.CardSwipe = Ui.Get<WindowController>().CollectionWindow;
                // The shard animation flag is set only for this ShowWindow call and cleared
                // straight after, so a later reuse of the context does not carry it.
                _infocardWindowContext.NeedPlayShardAnimation = true;
                Ui.ShowWindow(_infocardWindowContext);

                _infocardWindowContext.NeedPlayShardAnimation = false;
            },
            null,
            new StatisticData(null, null, CurrencyAction.Assemble.ToString(), null, null, null, null, CardInstance));
        }

        /// <summary>
        /// Three checks run in order, each showing an alert and stopping: the video provider's
        /// limit, the daily-style shard limit, and whether a video shard was already taken for this
        /// card type. On a successful video, one shard of the model's rarity is added and the
        /// profile is committed. The card type is then recorded as obtained, and the tab, card view
        /// and this panel are refreshed through SetCardView.
        /// </summary>
        public void OnVideoReward()
        {
            if (Core.SupersonicManager.IsLimitReached)
            {
                Ui.Get<ModalController>().Alert("warning_title", "video_novideo_warning");
                return;
            }

            if (Core.PlayerProfile.RewardedVideoManager.IsShardsLimitReached())
            {
                Ui.Get<ModalController>().Alert("warning_title", TextManager.ParseAndFormat("addshard_limit_warning", 10));
                return;
            }

            if (Core.PlayerProfile.RewardedVideoManager.IsShardObtained(Model[InfocardStringData.CardTypeId]))
            {
                Ui.Get<ModalController>().Alert("warning_title", "addshard_cooldown_warning");
                return;
            }

            ResourcesModalWindows.BuyForVideo(result =>
            {
                if (result)
                {
                    var instance = CardInstanceHelper.InstantiateCardShards(Model[InfocardStringData.CardTypeId], 1, CurrencyAction.VideoReward, Model[InfocardCountData.Rarity]);
                    Core.PlayerProfile.Collection.AddCard(instance);
                    Core.Client.RequestProfileCommit();
                    Core.PlayerProfile.RewardedVideoManager.ShardObtained(Model[InfocardStringData.CardTypeId]);
                    FillAssemble();
                    FillShards();

                    var tabKind = CollectionWindow.GetKindFromCard(CardInstance);
                    Ui.Get<WindowController>().CollectionWindow.GetTab(tabKind).SyncWithCollection();
                    _cardView.SetCard(_cardView.CardInstance);
                    SetCardView(_cardView);
                }

            }, "EarnFreeShards", "Tower_shards");
        }

        /// <summary>
        /// The stat switchers are always hidden here. Non-enchant cards show the base stats grid,
        /// and enchants hide it and force the first stat set and the description on.
        /// </summary>
        private void FillEnchant()
        {
            _switchers.gameObject.SetActive(false);
            _statsGrid.gameObject.SetActive(!Model[InfocardBoolData.IsEnchante]);
            if (!Model[InfocardBoolData.IsEnchante])
            {
                return;
            }

            _firstStatsSet.SetActive(true);
            _secondStatsSet.SetActive(false);
            _description.gameObject.SetActive(true);
        }

        /// <summary>
        /// Writes the preference first and reads it back, so the toggles and the two stat-set
        /// objects always match what is stored.
        /// </summary>
        private void SwitchStatSet(bool first)
        {
            FirstStatsSetActivated = first;
            _attackToggle.value = FirstStatsSetActivated;
            _towerToggle.value = !FirstStatsSetActivated;
            _firstStatsSet.SetActive(FirstStatsSetActivated);
            _secondStatsSet.SetActive(!FirstStatsSetActivated);
        }

        /// <summary>
        /// Both buttons follow the two visibility rules above. The video button is enabled only if
        /// this card type has no video shard yet and neither video limit is reached. For shards,
        /// assemble is enabled only with enough shards, and its price label shows the crystal cost
        /// for the model's rarity.
        /// </summary>
        private void FillAssemble()
        {
            _assembleBtn.gameObject.SetActive(NeedShowAssembleBtn);
            _videoBtn.gameObject.SetActive(NeedShowVideoBtn);
            _videoBtn.Active = !Core.PlayerProfile.RewardedVideoManager.IsShardObtained(Model[InfocardStringData.CardTypeId]) && !Core.SupersonicManager.IsLimitReached && !Core.PlayerProfile.RewardedVideoManager.IsShardsLimitReached();
            if (Model[InfocardBoolData.IsShard])
            {
                _assembleBtn.Active = Model[InfocardCountData.ShardsCount] >= Model[InfocardCountData.ShardsForAssemble];
                _assemblePrice.text = ConstantData.GetPriceForAssemble(Model[InfocardCountData.Rarity]).ToString();
            }
        }

        /// <summary>
        /// Plays the assemble animation on the button's parent, and does not restart it while it is
        /// already playing.
        /// </summary>
        public void AnimateAssembeBtn()
        {
            var anim = _assembleBtn.transform.parent.GetComponent<Animation>();
            if (!anim.IsPlaying("assemble_btn_animation"))
            {
                anim.Play("assemble_btn_animation");
            }
        }

        /// <summary>
        /// Always walks rune slots 0 to 6, so Model.ActiveRunes, _runesLock and _runesGem need at
        /// least seven entries. Slots above the rarity show a lock. For example, rarity 2 locks
        /// slots 3 to 6. A filled slot shows a gem tinted by the rune's rarity.
        /// </summary>
        private void FillRunes()
        {
            _runesRoot.SetActive(!Model[InfocardBoolData.IsEnchante] && Model[InfocardBoolData.HasRunes]);
            if (!Model[InfocardBoolData.IsEnchante])
            {
                for (var i = 0; i <= 6; ++i)
                {
                    var rune = Model.ActiveRunes[i];
                    _runesLock[i].SetActive(i > Model[InfocardCountData.Rarity]);
                    _runesGem[i].SetActive(rune != null);
                    if (rune != null)
                    {
                        _runesGem[i].GetComponent<UIAtlasedSprite>().color = UiUtils.GetTextEvolColor((int)rune.Rarity);
                    }
                }
            }
        }

        /// <summary>
        /// Each of the seven icon pairs gets the sprite for the instance kind. A filled icon shows
        /// for each use and a dark one up to the maximum for the rarity. For example, 3 uses with a
        /// maximum of 9 light icons 0 to 2, show all seven dark icons, set the label to 3/9 and
        /// show the arrow because 9 is above 7.
        /// </summary>
        private void FillCounts()
        {
            if (Model[InfocardBoolData.HasCounts])
            {
                _countRoot.SetActive(true);
                for (var i = 0; i < MAX_VISIBLE_USES_COUNT; ++i)
                {
                    switch (CardInstance.Kind)
                    {
                        case CardInstanceKind.Tower:
                            _usesCount[i].GetComponent<UIAtlasedSprite>().SetSpriteName("little_tower");
                            _maxUsesCount[i].GetComponent<UIAtlasedSprite>().SetSpriteName("little_tower_dark");
                            break;
                        case CardInstanceKind.Magic:
                            _usesCount[i].GetComponent<UIAtlasedSprite>().SetSpriteName("little_magic");
                            _maxUsesCount[i].GetComponent<UIAtlasedSprite>().SetSpriteName("little_magic_dark");
                            break;
                        case CardInstanceKind.Crew:
                            _usesCount[i].GetComponent<UIAtlasedSprite>().SetSpriteName("little_crew");
                            _maxUsesCount[i].GetComponent<UIAtlasedSprite>().SetSpriteName("little_crew_dark");
                            break;
                    }

                    _usesCount[i].SetActive(i < Model[InfocardCountData.UseCount]);
                    _maxUsesCount[i].SetActive(i < Model[InfocardCountData.MaxUseCountForRarity]);
                }

                _usesLabel.text = string.Format("{0}/{1}", Model[InfocardCountData.UseCount], Model[InfocardCountData.MaxUseCountForRarity]);
                _arrow.SetActive(Model[InfocardCountData.MaxUseCountForRarity] > MAX_VISIBLE_USES_COUNT);
                return;
            }

            _countRoot.SetActive(false);
        }

        /// <summary>
        /// First restores the default Info layout: description and collection card shown, rune grid
        /// and shirt hidden, next-fuse bar hidden, normal progress sprite, and fuse bar hidden for
        /// shards. Each mode then changes only what differs. At the end the add-count badge is
        /// hidden and _prevCount is reset, and the upgrade button is shown as locked while fuse is
        /// locked.
        /// </summary>
        public void SetMode(NewInfocard.ViewMode mode)
        {
            if (Model == null)
            {
                return;
            }

            _description.gameObject.SetActive(true);
            _runeStatsGrid.gameObject.SetActive(false);
            _collectionCard.SetActive(true);
            _runesShirt.SetActive(false);
            _nextFuseProgress.gameObject.SetActive(false);
            _fuseProgress.foregroundWidget.GetComponent<UIAtlasedSprite>().SetSpriteName("card_level_exp");
            _fuseProgress.foregroundWidget.GetComponent<UIAtlasedSprite>().ForceRedraw();
            _fuseProgress.gameObject.SetActive(!Model[InfocardBoolData.IsShard]);

            _upgradeBtn.SetActive(false);
            switch (mode)
            {
                case NewInfocard.ViewMode.Fuse:
                    _nextFuseProgress.gameObject.SetActive(true);
                    _upgradeBtn.SetActive(false);
                    _multiSellBtn.SetActive(false);
                    UpdateFuseStats();
                    break;
                case NewInfocard.ViewMode.Runes:
                    _description.gameObject.SetActive(false);
                    _runeStatsGrid.gameObject.SetActive(true);
                    _collectionCard.SetActive(false);
                    _runesShirt.SetActive(true);
                    _upgradeBtn.SetActive(false);
                    _multiSellBtn.SetActive(false);
                    // Sockets are cleared and refilled before the rune stats are built, because
                    // FillRunesStats reads the runes placed in CurrentSockets.
                    UpdateSockets();
                    FillActiveRunes();
                    FillRunesStats();
                    break;
                case NewInfocard.ViewMode.Info:
                    _upgradeBtn.SetActive((Model[InfocardBoolData.HasFuse] || Model[InfocardBoolData.HasEvolve]) && !Model[InfocardBoolData.IsShard] && !Model[InfocardBoolData.IsEnchante]);
                    if (Model != null)
                    {
                        FillFuse();
                        FillShards();
                    }

                    // Multi-sell is offered in Info mode only for a card instance that is not a
                    // shard.
                    var canSell = CardInstance != null && !CardInstance.IsShard;
                    _multiSellBtn.SetActive(canSell);
                    break;
                default:
                    _multiSellBtn.SetActive(false);
                    if (Model != null)
                    {
                        FillFuse();
                        FillShards();
                    }
                    break;
            }

            _addCountAnim.SetActive(false);
            _prevCount = 0;
            UiUtils.SetLockButton(_upgradeBtn, !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockFuse));
        }

        /// <summary>
        /// The role block is shown only for enchants, but its title is always set.
        /// </summary>
        private void FillRole()
        {
            _roleRoot.SetActive(Model[InfocardBoolData.IsEnchante]);
            _roleName.text = TextManager.LocalizeCardRoleTitle(Model.CardRole);
        }

        /// <summary>
        /// Refreshes every existing base row with the instance's built entity modifiers and puts it
        /// back in Info mode. It returns when there is no instance or it has no upgrades.
        /// </summary>
        public void UpdateStats()
        {
            if (CardInstance == null || CardInstance.Upgrades == null)
            {
                return;
            }

            foreach (var stat in _baseStats)
            {
                stat.SetCardInstance(CardInstance, CardInstance.BuildEntityModifiers());
                stat.SetMode(NewInfocard.ViewMode.Info);
            }
        }

        /// <summary>
        /// Previews fusing with the cards chosen in the infocard fuse panel. The level label shows
        /// the current fuse level plus the gain in NGUI green markup. For example, level 3 reaching
        /// level 5 reads "3 [00FF00]+ 2[-]". The current bar shows the stored experience, and the
        /// next bar shows the experience after fusing. Both bars turn red when the panel reports an
        /// over-limit fuse.
        /// </summary>
        public void UpdateFuseStats()
        {
            if (Model == null)
            {
                return;
            }

            var currentProgress = ConstantData.GetFuseProgress(Model[InfocardFloatData.FuseExp], Core.PlayerProfile.Level);

            var view = Ui.Get<WindowController>().NewInfocard.FusePanel;
            if (CardInstance == null)
            {
                return;
            }

            var resultFuseExp = CardInstanceHelper.GetResultFuseExp(CardInstance, Core.PlayerProfile.Level, view.GetDeckCards(), true);
            var fuseLevel = ConstantData.GetFuseLevel(resultFuseExp, false);
            var fuseLevelDelta = fuseLevel - Model[InfocardCountData.FuseLevel];
            _levelLabel.text = string.Format("{0} ", Model[InfocardCountData.FuseLevel]) + (fuseLevelDelta > 0 ? string.Format("[00FF00]+ {0}[-]", fuseLevelDelta) : string.Empty);
            _fuseProgress.value = currentProgress;

            var expGain = CardInstanceHelper.GetResultFuseExp(CardInstance, Core.PlayerProfile.Level, view.GetDeckCards(), true);
            _nextFuseProgress.gameObject.SetActive(true);
            _nextFuseProgress.value = ConstantData.GetFuseProgress(expGain, Core.PlayerProfile.Level);

            _nextFuseProgress.foregroundWidget.GetComponent<UIAtlasedSprite>().SetSpriteName(view.IsFuseOverlimit() ? "card_level_exp_red" : "card_level_exp");
            _fuseProgress.foregroundWidget.GetComponent<UIAtlasedSprite>().SetSpriteName(view.IsFuseOverlimit() ? "card_level_exp_red" : "card_level_exp");
            _nextFuseProgress.foregroundWidget.GetComponent<UIAtlasedSprite>().ForceRedraw();
            _fuseProgress.foregroundWidget.GetComponent<UIAtlasedSprite>().ForceRedraw();

            foreach (var stat in _baseStats)
            {
                stat.SetMode(NewInfocard.ViewMode.Fuse);
                stat.SetCardInstance(CardInstance);
            }


            // Counts extra uses from deck cards of the same type or with the UseEnchant role. A
            // whole card adds 1, and a shard stack adds its full assemblies. For example, 25
            // shards where 10 make a card add 2 through integer division.
            var deckCount = 0;
            var deckCards = view.GetDeckCards();
            foreach (var card in deckCards)
            {
                if (CardInstance.CardType.Id == card.CardType.Id || card.CardType.Role == CardRole.UseEnchant)
                {
                    deckCount += (card.IsShard ? card.ShardsCount / card.CardType.GetShardsForAssemble((int)card.Upgrades.Rarity) : 1);
                }
            }

            // The total is capped at the uses still free. For example, 4 candidates with 7 of 9
            // uses taken show +2, and a card already at its maximum shows no badge.
            deckCount = Mathf.Min(deckCount, Model[InfocardCountData.MaxUseCountForRarity] - Model[InfocardCountData.UseCount]);

            if (deckCount > 0)
            {
                _addCountTower.SetActive(CardInstance.Kind == CardInstanceKind.Tower);
                _addCountMagic.SetActive(CardInstance.Kind == CardInstanceKind.Magic);
                _addCountCrew.SetActive(CardInstance.Kind == CardInstanceKind.Crew);
                _addCountAnim.SetActive(true);
                if (_prevCount == 0)
                {
                    var anim = _addCountAnim.GetComponent<Animation>();
                    anim.Play("infocard_count_show");
                    anim.PlayQueued("infocard_count_animation");
                }

                _addCount.text = "+" + deckCount;
            }
            else if (_prevCount != 0)
            {
                var anim = _addCountAnim.GetComponent<Animation>();
                anim.Play("infocard_count_hide");
            }

            _prevCount = deckCount;
        }

        /// <summary>
        /// Shards show the shard counter and bar instead of the fuse block. The counter text is
        /// always set, and the bar is the owned share of the shards needed. For example, 7 of 10
        /// gives 7/10 and 0.7.
        /// </summary>
        public void FillShards()
        {
            if (Model == null)
            {
                return;
            }

            _fuseRoot.SetActive(!Model[InfocardBoolData.IsShard]);
            _shardsProgress.gameObject.SetActive(Model[InfocardBoolData.IsShard]);
            _shardsCount.gameObject.SetActive(Model[InfocardBoolData.IsShard]);

            _shardsCount.text = string.Format("{0}/{1}", Model[InfocardCountData.ShardsCount], Model[InfocardCountData.ShardsForAssemble]);
            if (Model[InfocardBoolData.IsShard])
            {
                _shardsProgress.value = (float)Model[InfocardCountData.ShardsCount] / Model[InfocardCountData.ShardsForAssemble];
            }
        }

        /// <summary>
        /// UseEnchant cards blank the level texts and leave the bar at 0. FuseEnchant cards show a
        /// bare level with an empty bar. Other cards show level over maximum, such as 4/10, with
        /// progress from the stored experience. The parent table is repositioned because the label
        /// widths change.
        /// </summary>
        public void FillFuse()
        {
            if (Model == null)
            {
                return;
            }

            _fuseProgress.value = 0;
            if (Model.CardRole != CardRole.UseEnchant)
            {
                _levelLabel.text = Model.CardRole == CardRole.FuseEnchant ? Model[InfocardCountData.FuseLevel].ToString() : Model[InfocardCountData.FuseLevel] + "/" + Model[InfocardCountData.MaxFuseLevel];
                _fuseProgress.value = Model.CardRole == CardRole.FuseEnchant ? 0 : ConstantData.GetFuseProgress(Model[InfocardFloatData.FuseExp], Core.PlayerProfile.Level);
                _fuseProgressLabel.text = string.Empty;
                _levelTitle.text = TextManager.GetText("collection_cardinfo_lvl");
            }
            else
            {
                _levelLabel.text = string.Empty;
                _levelTitle.text = string.Empty;
            }

            var table = _levelTitle.GetComponentInParent<UITable>();
            if (table != null)
            {
                table.Reposition();
            }
        }

        /// <summary>
        /// Walks stars 0 to 7, so _rarityStars needs eight entries. Stars are shown up to rarity
        /// plus foil level, and the first foil-level stars use the foil sprite. For example, rarity
        /// 2 with foil 1 shows stars 0 to 3, with star 0 foiled. The letter and colours follow base
        /// rarity, and the gem tint follows the rarity used for display.
        /// </summary>
        public void FillRarity()
        {
            if (Model == null)
            {
                return;
            }

            var foilLevel = Model[InfocardCountData.BaseFoilLevel];
            for (var i = 0; i <= 7; ++i)
            {
                var active = i <= Model[InfocardCountData.Rarity] + foilLevel;
                _rarityStars[i].gameObject.SetActive(active);
                _rarityStars[i].SetSpriteName(i < foilLevel ? "little_star_foil" : "little_star");
                if (active)
                {
                    _rarityStars[i].ForceRedraw();
                }
            }

            _rarityLetter.text = TextManager.ParseAndFormat("fuse_level_letter_" + Model[InfocardCountData.BaseRarity]);
            var textColor = UiUtils.GetTextEvolColor(Model[InfocardCountData.BaseRarity]);
            _rarityLetter.color = textColor;
            _evolColor.color = UiUtils.GetSmallBorderEvolColor(Model[InfocardCountData.BaseRarity]);
            // The gem's additive-colour material is created once, on first use, and then reused
            // for every later card.
            if (_gem.material == null)
            {
                _gem.material = new Material(Library.Instance.colorAddShader);
            }

            _gem.material.SetColor("_AddColor", UiUtils.GetCrystalEvolColor(Model[InfocardCountData.RarityForView]));
            if (_border != null)
            {
                _border.SetSpriteName(foilLevel > 0 ? "card_border_middle_foil" : "card_border_middle");
                // Redraws the border only when foil turns on or off, which is tracked through
                // _activeFoilLevel.
                if (_activeFoilLevel == 0 && foilLevel != 0 || _activeFoilLevel != 0 && foilLevel == 0)
                {
                    _border.ForceRedraw();
                }
            }
            else
            {
                Debug.LogError(string.Format("_border is null in {0} object Fixme", gameObject.name));
            }

            _activeFoilLevel = foilLevel;
        }

        /// <summary>
        /// Picks sockets by kind and makes a socket available when its index is at or below the
        /// rarity. Sockets with no matching active rune are cleared. FillActiveRunes only fills
        /// sockets and never clears them, so this runs first. When ActiveRunes is set, it needs at
        /// least as many entries as there are sockets.
        /// </summary>
        public void UpdateSockets()
        {
            if (Model == null)
            {
                return;
            }

            if (CardInstance.Kind == CardInstanceKind.Magic)
            {
                CurrentSockets = _magicRunesSockets;
                _shirtMagic.SetActive(true);
                _shirtTower.SetActive(false);
            }
            else
            {
                CurrentSockets = _towerRunesSockets;
                _shirtTower.SetActive(true);
                _shirtMagic.SetActive(false);
            }

            for (var i = 0; i < CurrentSockets.Length; ++i)
            {
                CurrentSockets[i].Available = i <= Model[InfocardCountData.Rarity];
                if (Model.ActiveRunes == null || (Model.ActiveRunes != null && Model.ActiveRunes[i] == null))
                {
                    CurrentSockets[i].Clear();
                }
            }
        }

        /// <summary>
        /// Places each active rune in the socket with the same index and skips empty entries.
        /// CurrentSockets must be at least as long as ActiveRunes. Availability follows the same
        /// rarity rule as UpdateSockets.
        /// </summary>
        public void FillActiveRunes()
        {
            if (Model == null || Model.ActiveRunes == null)
            {
                return;
            }

            if (CardInstance.Kind == CardInstanceKind.Magic)
            {
                CurrentSockets = _magicRunesSockets;
                _shirtMagic.SetActive(true);
                _shirtTower.SetActive(false);
            }
            else
            {
                CurrentSockets = _towerRunesSockets;
                _shirtTower.SetActive(true);
                _shirtMagic.SetActive(false);
            }

            for (var i = 0; i < Model.ActiveRunes.Length; ++i)
            {
                CurrentSockets[i].Available = i <= Model[InfocardCountData.Rarity];
                var rune = Model.ActiveRunes[i];
                if (rune == null)
                {
                    continue;
                }

                CurrentSockets[i].SetRune(rune);
            }
        }

        /// <summary>
        /// Looks for an available socket that accepts the given rune slot. With canInsert true the
        /// socket must also be empty. With false, an occupied socket also counts.
        /// </summary>
        public bool HasFreeSlotForRune(RuneSlots slot, bool canInsert)
        {
            return CurrentSockets.Any(view => view.Available && view.CandidateForRune(slot) && (!canInsert || !view.HasRune));
        }
    }
}
