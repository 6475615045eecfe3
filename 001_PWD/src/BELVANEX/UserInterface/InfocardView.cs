/*
 * Shows one card, or one shop booster, as an infocard panel. SetCard and SetBooster build an
 * InfocardModel, then fill the artwork, title, rarity, description, runes and counters. SetMode
 * fills the level bar, use counts and stat columns for the current view mode, and falls back to
 * Info when that mode does not apply to the card. Later calls redraw parts of the panel from the
 * same Model, CardInstance and EntityModifiers: fuse and evolve updates, rune selection,
 * assembling shards and sharing. OnEnable clears that state, so a panel that has just been shown
 * has no model until one of the Update methods runs.
 */
using PWD.UserInterface;
#pragma warning disable 108,114
namespace BELVANEX.UserInterface
{

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Serialization;
using PWD.Utils;
using PWD;
using Random = UnityEngine.Random;

	public class InfocardView : MonoBehaviour
	{
		[SerializeField] private UILabel _titleLabel;
		[SerializeField] private UILabel _rarityLetter;
		[SerializeField] private UIAtlasedSprite[] _rarityStars;
		[SerializeField] private GameObject _grayStars;

		[SerializeField] private UIAtlasedSprite _border;
		[SerializeField] private UIAtlasedSprite _borderSprite;
		[SerializeField] private UIAtlasedSprite _gem;

		[SerializeField] private UIGrid _leftStatsGrid;
		[SerializeField] private UIGrid _rightStatsGrid;
		[SerializeField] private InfocardStat[] _stats;

		/// <summary>
		/// Bit flags, so an entry can combine a column with the extra check. FillStats and
		/// FillAddStats test LeftColumn first, so an entry with both column bits goes to the left
		/// grid.
		/// </summary>
		public enum CardStatViews
		{
			None = 0,
			LeftColumn = 1 << 0,
			RightColumn = 1 << 1,
			CheckBaseModTypeForStat = 1 << 2,
		}

		/// <summary>
		/// Stats shown in Info mode, one entry per card kind and stat. Item4 becomes
		/// InfocardStat.Priority, and ComparisonByPriotity sorts each grid in ascending order. For
		/// example, Magic MagicDuration (-1) is placed above Cooldown (0) in the right column.
		/// Entries flagged CheckBaseModTypeForStat are shown only when the card type has a base
		/// modifier for that stat.
		/// </summary>
		public static readonly List<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>> StatsInfoMapping = new List<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>>
		{
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.Damage, CardStatViews.LeftColumn, 0),
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.FireRate, CardStatViews.LeftColumn, 1),
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.Range, CardStatViews.LeftColumn, 2),
			
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.Price, CardStatViews.RightColumn, 0),
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.MaxHP, CardStatViews.RightColumn, 1),
			
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.Damage, CardStatViews.LeftColumn, 0),
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.Range, CardStatViews.LeftColumn, 1),
			
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.Cooldown, CardStatViews.RightColumn, 0),
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.MagicDuration, CardStatViews.RightColumn, -1),
			
			Tuple.Create(InfocardModel.CardKind.Boss, CardStat.MaxHP, CardStatViews.LeftColumn, 0),
			Tuple.Create(InfocardModel.CardKind.Boss, CardStat.MoveSpeed, CardStatViews.LeftColumn, 1),
			
			Tuple.Create(InfocardModel.CardKind.Boss, CardStat.Damage, CardStatViews.RightColumn, 0),
			
			Tuple.Create(InfocardModel.CardKind.Creep, CardStat.MaxHP, CardStatViews.LeftColumn, 0),
			Tuple.Create(InfocardModel.CardKind.Creep, CardStat.MoveSpeed, CardStatViews.LeftColumn, 1),
			
			Tuple.Create(InfocardModel.CardKind.Creep, CardStat.Damage, CardStatViews.RightColumn, 0),
			
			Tuple.Create(InfocardModel.CardKind.Totem, CardStat.MaxHP, CardStatViews.LeftColumn, 0),
			
			Tuple.Create(InfocardModel.CardKind.Totem, CardStat.Damage, CardStatViews.RightColumn | CardStatViews.CheckBaseModTypeForStat, 0),
			
			Tuple.Create(InfocardModel.CardKind.Totem, CardStat.Range, CardStatViews.LeftColumn, 1),
			
			Tuple.Create(InfocardModel.CardKind.Event, CardStat.MaxHP, CardStatViews.LeftColumn | CardStatViews.CheckBaseModTypeForStat, 0),
			
			Tuple.Create(InfocardModel.CardKind.Event, CardStat.Damage, CardStatViews.RightColumn | CardStatViews.CheckBaseModTypeForStat, 0),
		};

		/// <summary>
		/// Stats shown in Fuse mode. Kinds with no entry here get empty stat columns.
		/// </summary>
		public static readonly List<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>> StatsFuseMapping = new List<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>>
		{
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.Damage, CardStatViews.LeftColumn, 0),
			
			Tuple.Create(InfocardModel.CardKind.Boss, CardStat.HPAura, CardStatViews.RightColumn, 0),
			
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.Damage, CardStatViews.LeftColumn, 0),
		};

		/// <summary>
		/// Stats shown in Evolve mode. This list is per instance, while the other mappings are
		/// static.
		/// </summary>
		private readonly List<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>> _statsEvolveMapping = new List<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>>
		{
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.RuneCount, CardStatViews.LeftColumn, 0),
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.MaxUses, CardStatViews.RightColumn, 0),
			
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.RuneCount, CardStatViews.LeftColumn, 0),
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.MaxUses, CardStatViews.RightColumn, 0),
			
			Tuple.Create(InfocardModel.CardKind.Boss,  CardStat.RuneCount, CardStatViews.LeftColumn, 0),
		};

		/// <summary>
		/// Extra stats that only runes can add. In Runes mode they are joined with the kind's Info
		/// stats, and each one is shown only if InfocardStatHelpers.HasRuneValue finds a rune value
		/// for it. The negative priorities sort them above the base stats that use priority 0 or
		/// higher.
		/// </summary>
		public static readonly List<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>> AddStatsMapping = new List<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>>
		{
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.EffectDuration, CardStatViews.LeftColumn, -1),
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.MaxUpgrades, CardStatViews.RightColumn, -2),
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.Chance, CardStatViews.LeftColumn, -1),
			Tuple.Create(InfocardModel.CardKind.Tower, CardStat.EffectPower, CardStatViews.LeftColumn, -2),

			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.EffectDuration, CardStatViews.RightColumn, -2),
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.Chance, CardStatViews.LeftColumn, -1),
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.EffectPower, CardStatViews.LeftColumn, -2),
			Tuple.Create(InfocardModel.CardKind.Magic, CardStat.MaxUpgrades, CardStatViews.RightColumn, -2),
		};

		/// <summary>
		/// The texture shown on the large image. Update touches it every frame so the cache keeps
		/// it, and OnHide sets it to null.
		/// </summary>
		private string _activeTextureName = string.Empty;
		/// <summary>
		/// Set by PlayShardAnimation. ShareFB reads it once to pick the assemble share texts, then
		/// clears it.
		/// </summary>
		private bool _assembledFromShards;
		private List<InfocardStat> _hiddenStats = new List<InfocardStat>();
		/// <summary>
		/// One pooled rune view per rune slot, indexed like Model.ActiveRunes. FillRunes assumes
		/// there are at most seven slots.
		/// </summary>
		private RuneItemView[] _createdRunes = new RuneItemView[7];
		/// <summary>
		/// Pool of counter views, grown as needed and never shrunk. FillCounters hides entries
		/// beyond the current model's counter count.
		/// </summary>
		private List<CardTypeItemView> _createdCounters = new List<CardTypeItemView>();

		/// <summary>
		/// Lazily built rune query for GetRunesInCard. It is set to null on every model change
		/// because the query holds the ActiveRunes array that existed when it was built.
		/// </summary>
		private IEnumerable<ICardInstance> _runes = null;
		[SerializeField] private GameObject _arrow;
		[SerializeField] private GameObject _towersRoot;
		[SerializeField] private GameObject[] _usesCountProgressBar;
		[SerializeField] private GameObject[] _maxUsesCountProgressBar;
		[SerializeField] private UILabel _usesCountLabel;
		[SerializeField] private UIProgressBar _levelProgressBar;
		[SerializeField] private UIProgressBar _nexLevelProgressBar;
		[SerializeField] private UILabel _levelLabel;
		[SerializeField] private GameObject _separator;
		[SerializeField] private Animation _centerRootAnimation;
		[SerializeField] private GameObject _countersFram;
		[SerializeField] private UIGrid _countersGrid;
		[SerializeField] private CardTypeItemView _counterPrefab;
		[SerializeField] private GameObject[] _runesRoots;
		[SerializeField] private GameObject[] _runesLock;
		[SerializeField] private GameObject[] _runesSlots;
		[SerializeField] private GameObject _runeFrame;
		private UIAtlasedSprite _runeFrameSprite;
		[SerializeField] private GameObject _runesFade;
		[SerializeField] private GameObject _runeRoot;
		[SerializeField] private RuneItemView _runePrefab;

		private RuneItemView _runeItem;
		private RuneItemView[] _runeItems;
		[SerializeField] private UIGrid _runesGrid;
		[SerializeField] private GameObject _targetRoot;
		[SerializeField] private UILabel _targetCaption;
		[SerializeField] private UILabel _targetValue;
		[SerializeField] private GameObject _roleRoot;
		[SerializeField] private UITable _roleTable;
		[SerializeField] private UILabel _roleLabel;
		[SerializeField] private Transform _tooltipTransform;

		[SerializeField] private RuneDescriptionController _runeDescriptionController;
		[SerializeField] private BundledUITexture _largeImage;

		[SerializeField] private GameObject _needFuseLevelRoot;
		[SerializeField] private GameObject _evolveFade;

		/// <summary>
		/// Use count at the time of the last fill or animation. ShowCountAnimated animates only
		/// icons at or above this index.
		/// </summary>
		private int _prevCount;

		[SerializeField] private Transform _levelTransform;
		[SerializeField] private Transform _centerRoot;
		[SerializeField] private UILabel _needFuseLevelText;
		[SerializeField] private UILabel _resourceInfo;
		[SerializeField] private UILabel _description;
		[SerializeField] private UILabel _foilDescription;

		[FormerlySerializedAs("_btnSell")]
		[SerializeField] private GameObject _btnSettings;
		[SerializeField] private GameObject _btnShare;
		[SerializeField] private UILabel _shardsCount;
		[SerializeField] private GameObject _fuseRoot;
		[SerializeField] private GameObject _shardRoot;
		[SerializeField] private UIProgressBar _shardProgressBar;
		[SerializeField] private Shader _shardShader;
		[SerializeField] private Shader _defaultShader;
		[SerializeField] private Shader _shardFullShader;
		[SerializeField] private InfocardSettingsView _settingsViwe;

		[SerializeField] private GameObject _prime;
		[SerializeField] private GameObject _premium;
		[SerializeField] private GameObject _keys;
		[SerializeField] private GameObject _essence;
		[SerializeField] private GameObject _exp;
		[SerializeField] private GameObject _boost;

		[SerializeField] private GameObject _cardAnimation;
		[SerializeField] private GameObject _cardAnimationContainer;

		[SerializeField] private GameObject _foilDescriptionContainer;
		
		[SerializeField] private GameObject[] _particles;

		[SerializeField] private Animation _flareAnimation;
		[SerializeField] private GameObject _shardMask;

		[SerializeField] private Transform _foilVfxRoot;

		public GameObject LevelPgrogressbarGO
		{
			get { return _levelProgressBar.gameObject; }
		}

		public GameObject BtnSettings
		{
			get { return _btnSettings; }
		}

		public GameObject BtnShare
		{
			get { return _btnShare; }
		}

		public UIAtlasedSprite Border
		{
			get { return _border; }
		}

		public GameObject TowersRoot
		{
			get { return _towersRoot; }
		}

		/// <summary>
		/// The six resource icon objects. FillTopInfoAndFrameColor hides all of them before it
		/// turns on at most one.
		/// </summary>
		private IEnumerable AllResourceIcons
		{
			get
			{
				yield return _prime;
				yield return _premium;
				yield return _keys;
				yield return _essence;
				yield return _exp;
				yield return _boost;
			}
		}

		public ICardInstance CardInstance { get; private set; }
		public EntityModifiers EntityModifiers { get; private set; }

		public ShopItemSetting Booster { get; private set; }

		public int Price { get; set; }

		public ResourceTypes Currency { get; set; }

		public Action<NewInfocard.Buttons, Action<bool>> PreCloseCallback { get; set; }

		public InfocardModel Model { get; private set; }

		/// <summary>
		/// Buttons start hidden, and BtnSettingsCheckVisability or PlayFuseAnimation shows them
		/// later. The rune frame sprite is read here once for FillRunes.
		/// </summary>
		private void Awake()
		{
			_btnSettings.SetActive(false);
			_btnShare.SetActive(false);

			_runeFrameSprite = _runeFrame.GetComponent<UIAtlasedSprite>();
		}

		/// <summary>
		/// Resolved through the UI registry on every access, so it always points to the infocard's
		/// current fuse panel.
		/// </summary>
		private FusePanel FusePanel
		{
			get { return Ui.Get<WindowController>().NewInfocard.FusePanel; }
		}

		/// <summary>
		/// Installs the priority comparator on both grids before filling, because FillStats calls
		/// Reposition on them. The mode is stored first so that the SetMode call inside
		/// UpdateCardInstance uses it.
		/// </summary>
		public void SetCard(ICardInstance cardInstance, CardType cardType, EntityModifiers modifiers, NewInfocard.ViewMode viewMode, NewInfocard.OpenedFromPlace openFrom)
		{
			_leftStatsGrid.onCustomSort = ComparisonByPriotity;
			_rightStatsGrid.onCustomSort = ComparisonByPriotity;

			_currentViewMode = viewMode;
			UpdateCardInstance(cardInstance, cardType, modifiers, openFrom);
		}

		/// <summary>
		/// Boosters are always shown in Info mode.
		/// </summary>
		public void SetBooster(ShopItemSetting booster)
		{
			_leftStatsGrid.onCustomSort = ComparisonByPriotity;
			_rightStatsGrid.onCustomSort = ComparisonByPriotity;

			_currentViewMode = NewInfocard.ViewMode.Info;
			UpdateBooster(booster);
		}

		public void SetOnSkipEvolve(Action callback)
		{
			_onSkipEvolve = callback;
		}

		/// <summary>
		/// Hides the share button whenever a model is present, and does nothing before a model
		/// exists.
		/// </summary>
		public void BtnShareCheckVisability()
		{
			if (Model == null) return;
			BtnShare.SetActive(false);
		}

		public void BtnSettingsCheckVisability()
		{
			if (Model == null) return;
			BtnSettings.SetActive(Model[InfocardBoolData.HasSettings]);
		}

		/// <summary>
		/// Clears the cached rune query and keeps the booster. The object is activated before Model
		/// is assigned because OnEnable calls OnHide, which would otherwise wipe the new model.
		/// </summary>
		private void UpdateBooster(ShopItemSetting booster)
		{
			_runes = null;
			if (booster == null)
			{
				Log.Error(LogChannels.Pirates, "Booster is null, cannot show infocard.");
				return;
			}

			gameObject.SetActive(true);
			Model = new InfocardModel(booster);

			Booster = booster;

			SetMode(_currentViewMode);
			LoadTexture();
			LoadFoilVfx();

			FillTopInfoAndFrameColor();
			FillDescription();
			FillRunes();
			FillCounters();
		}

		/// <summary>
		/// Clears the previous card and booster first. If both inputs are null, it logs and returns
		/// with CardInstance still null, so a later SetMode does nothing. A card type alone is
		/// turned into a temporary empty instance.
		/// </summary>
		private void UpdateCardInstance(ICardInstance cardInstance, CardType cardType, EntityModifiers modifiers, NewInfocard.OpenedFromPlace openFrom)
		{
			_runes = null;
			Booster = null;
			CardInstance = null;
			if (cardInstance == null && cardType == null)
			{
				Log.Error(LogChannels.Pirates, "CardInstance and CardType are null, cannot show infocard.");
				return;
			}

			// Must run before CardInstance and Model are set. Activating an inactive object fires
			// OnEnable, and OnEnable then calls OnHide, which clears both.
			gameObject.SetActive(true);
			CardInstance = cardInstance ?? CardInstanceHelper.InstantiateEmptyCard(cardType.Id, CurrencyAction.Temporary);
			Model = new InfocardModel(CardInstance, modifiers, openFrom);
			// Modifiers are replaced only for models that use them. If they are given as null,
			// they are built from the instance. Otherwise EntityModifiers keeps its previous
			// value.
			if (Model[InfocardBoolData.HasEntityModifiers])
			{
				EntityModifiers = modifiers ?? EntityBuilder.BuildEntityModifiers(CardInstance);
			}
			_prevCount = Model[InfocardCountData.UseCount];

			SetMode(_currentViewMode);
			LoadTexture();
			LoadFoilVfx();

			FillTopInfoAndFrameColor();
			FillDescription();
			FillRunes();
			FillCounters();
		}

		/// <summary>
		/// Does nothing until a card or booster is loaded. NeedSwitchModeToInfo may replace the
		/// requested mode with Info, and the result is stored so that the Fill methods below read
		/// it. FillShards runs in every mode.
		/// </summary>
		public void SetMode(NewInfocard.ViewMode mode)
		{
			if (CardInstance == null && Booster == null)
			{
				return;
			}
			
			_evolveFade.SetActive(false);
			_runesFade.SetActive(false);

			if (NeedSwitchModeToInfo(mode))
			{
				mode = NewInfocard.ViewMode.Info;
			}

			_currentViewMode = mode;
			switch (mode)
			{
				case NewInfocard.ViewMode.Info:
					FillTargetAndLocation();
					FillRole();
					FillCounts();
					FillLevelInfo();
					FillStats();
					break;
				case NewInfocard.ViewMode.Fuse:
					_evolveFade.SetActive(false);
					FillStats();
					FillLevelInfo();
					FillCounts();
					break;
				case NewInfocard.ViewMode.Evolve:
					_evolveFade.SetActive(true);
					FillStats();
					FillLevelInfo();
					_towersRoot.SetActive(false);
					break;
				case NewInfocard.ViewMode.Runes:
					_evolveFade.SetActive(true);
					FillLevelInfo();
					FillCounts();
					FillStats();
					break;
			}

			FillShards();
		}

		/// <summary>
		/// The table is repositioned even when the role row is hidden, so the rows below it close
		/// the gap.
		/// </summary>
		private void FillRole()
		{
			if (!Model[InfocardBoolData.HasRole])
			{
				_roleRoot.gameObject.SetActive(false);
			}
			else
			{
				_roleRoot.gameObject.SetActive(true);
				_roleLabel.text = TextManager.LocalizeCardRoleTitle(Model.CardRole);
			}

			_roleTable.Reposition();
		}

		/// <summary>
		/// Location takes precedence over target. For movement, underground (the Underground
		/// property or the UndergroundPath flag) is checked before ground, and ground before fly.
		/// For example, Flags containing Ground and Fly show "location_ground". If no key is
		/// chosen, the row stays hidden.
		/// </summary>
		private void FillTargetAndLocation()
		{
			_targetRoot.gameObject.SetActive(false);
			if (Model[InfocardBoolData.HasLocation])
			{
				_targetCaption.text = TextManager.ParseAndFormat("location_caption");
				var movement = string.Empty;
				if (EntityModifiers.Underground || (EntityModifiers.Flags & EntityFlags.UndergroundPath) == EntityFlags.UndergroundPath)
				{
					movement = "location_underground";
				}
				else if ((EntityModifiers.Flags & EntityFlags.Ground) == EntityFlags.Ground)
				{
					movement = "location_ground";
				}
				else if ((EntityModifiers.Flags & EntityFlags.Fly) == EntityFlags.Fly)
				{
					movement = "location_fly";
				}

				if (!string.IsNullOrEmpty(movement))
				{
					_targetRoot.gameObject.SetActive(true);
					_targetValue.text = TextManager.ParseAndFormat(movement);
				}
			}
			else if (Model[InfocardBoolData.HasTarget])
			{
				_targetCaption.text = TextManager.ParseAndFormat("target_caption");
				string target = string.Empty;
				// Only target bits are kept, then matched exactly. For example, TargetFly alone
				// maps to "target_anti_fly", and TargetFly, TargetGround and TargetTower together
				// map to the combined key. Any other combination leaves the row hidden.
				switch (EntityModifiers.Flags & EntityFlags.Targets)
				{
					case EntityFlags.TargetFly:
						target = "target_anti_fly";
						break;
					case EntityFlags.TargetGround:
						target = "target_anti_ground";
						break;
					case EntityFlags.TargetUnderground:
						target = "target_anti_underground";
						break;
					case EntityFlags.TargetGroundAndFly:
						target = "target_anti_ground_and_fly";
						break;
					case EntityFlags.TargetGroundAndUnderground:
						target = "target_anti_ground_and_underground";
						break;
					case EntityFlags.TargetUndergroundAndFly:
						target = "target_anti_underground_and_fly";
						break;
					case EntityFlags.TargetAll:
						target = "target_anti_all";
						break;
					case EntityFlags.TargetTower:
						target = "target_tower";
						break;
					case EntityFlags.TargetFly | EntityFlags.TargetGround | EntityFlags.TargetTower:
						target = "target_tower_and_anti_ground_and_fly";
						break;
				}

				if (!string.IsNullOrEmpty(target))
				{
					_targetRoot.gameObject.SetActive(true);
					_targetValue.text = TextManager.ParseAndFormat(target);
				}
			}
		}

		/// <summary>
		/// Evolve and Runes hide the use-count row even when the card has counts.
		/// </summary>
		private void FillCounts()
		{
			if (Model[InfocardBoolData.HasCounts])
			{
				_towersRoot.SetActive(true);
				switch (_currentViewMode)
				{
					case NewInfocard.ViewMode.Info:
						FillCountIcon();
						_usesCountLabel.text = string.Format("{0}/{1}", Model[InfocardCountData.UseCount], Model[InfocardCountData.MaxUseCountForRarity]);
						break;
					
					// Counts how many uses the fuse deck would add. Cards of the same type, and
					// cards with the UseEnchant role, add 1 each. A shard card adds its whole
					// assembled copies by integer division, so 7 shards needing 5 adds 1. The
					// total is capped at the remaining capacity. With UseCount 3, a rarity maximum
					// of 5 and a deck worth 3, the label reads "3" plus a green "+2".
					case NewInfocard.ViewMode.Fuse:
						int orangeCount = 0;
						foreach (var card in FusePanel.GetDeckCards())
						{
							if (CardInstance.CardType.Id == card.CardType.Id || card.CardType.Role == CardRole.UseEnchant)
							{
								orangeCount += card.IsShard ? card.ShardsCount / card.CardType.GetShardsForAssemble((int)card.Upgrades.Rarity) : 1;
							}
						}

						orangeCount = Mathf.Min(orangeCount, Model[InfocardCountData.MaxUseCountForRarity] - Model[InfocardCountData.UseCount]);

						FillCountIcon();
						_usesCountLabel.text = string.Format("{0}", Model[InfocardCountData.UseCount]) +
						                       (orangeCount > 0 ? string.Format("[00FF00]+{0}[-]", orangeCount) : string.Empty);
						break;

					case NewInfocard.ViewMode.Evolve:
						_towersRoot.SetActive(false);
						break;
					case NewInfocard.ViewMode.Runes:
						_towersRoot.SetActive(false);
						break;
				}
			}
			else
			{
				_towersRoot.SetActive(false);
			}
		}

		/// <summary>
		/// Draws all 13 slots, so both icon arrays need at least MAX_VISIBLE_USES_COUNT entries. A
		/// slot shows a filled icon below UseCount and a dark icon below the rarity maximum. Kinds
		/// other than tower, magic and crew keep their previous sprites. The arrow marks maximums
		/// above 13.
		/// </summary>
		private void FillCountIcon()
		{
			for (var i = 0; i < MAX_VISIBLE_USES_COUNT; ++i)
			{
				switch (CardInstance.Kind)
				{
					case CardInstanceKind.Tower:
						SetTowerIcon(_usesCountProgressBar[i], _maxUsesCountProgressBar[i]);
						break;
					case CardInstanceKind.Magic:
						SetMagicIcon(_usesCountProgressBar[i], _maxUsesCountProgressBar[i]);
						break;
					case CardInstanceKind.Crew:
						SetCrewIcon(_usesCountProgressBar[i], _maxUsesCountProgressBar[i]);
						break;
				}

				_usesCountProgressBar[i].SetActive(i < Model[InfocardCountData.UseCount]);
				_maxUsesCountProgressBar[i].SetActive(i < Model[InfocardCountData.MaxUseCountForRarity]);
			}
			
			_arrow.SetActive(Model[InfocardCountData.MaxUseCountForRarity] > MAX_VISIBLE_USES_COUNT);
		}

		private static void SetTowerIcon(GameObject usesCountIcon, GameObject maxUsesCountIcon)
		{
			usesCountIcon.GetComponent<UIAtlasedSprite>().SetSpriteName("little_tower");
			maxUsesCountIcon.GetComponent<UIAtlasedSprite>().SetSpriteName("little_tower_dark");
		}

		private static void SetMagicIcon(GameObject usesCountIcon, GameObject maxUsesCountIcon)
		{
			usesCountIcon.GetComponent<UIAtlasedSprite>().SetSpriteName("little_magic");
			maxUsesCountIcon.GetComponent<UIAtlasedSprite>().SetSpriteName("little_magic_dark");
		}

		private static void SetCrewIcon(GameObject usesCountIcon, GameObject maxUsesCountIcon)
		{
			usesCountIcon.GetComponent<UIAtlasedSprite>().SetSpriteName("little_crew");
			maxUsesCountIcon.GetComponent<UIAtlasedSprite>().SetSpriteName("little_crew_dark");
		}

		/// <summary>
		/// The fuse-level hint is reset on each call, and only Evolve turns it back on. Without a
		/// level bar the separator takes its place. The center root is reset to y 0 only here and
		/// in Info, so Fuse and Evolve keep whatever offset they had before.
		/// </summary>
		private void FillLevelInfo()
		{
			_needFuseLevelRoot.SetActive(false);
			
			_levelTransform.gameObject.SetActive(Model[InfocardBoolData.HasLevelBar]);
			_separator.SetActive(!Model[InfocardBoolData.HasLevelBar]);

			if (!Model[InfocardBoolData.HasLevelBar])
			{	
				_centerRoot.SetLocalY(0);
				return;
			}

			switch (_currentViewMode)
			{
				case NewInfocard.ViewMode.Info:
					_centerRoot.SetLocalY(0);
					// The FuseEnchant role and the Creep, Boss, Totem, Anomaly and Event kinds
					// show only the level. Other cards show level/max, where max is at least the
					// current level. For example, level 12 with MaxFuseLevel 10 reads "12/12".
					_levelLabel.text = TextManager.ParseAndFormat("infocard_level_info", Model.CardRole == CardRole.FuseEnchant 
						|| Model.Kind == InfocardModel.CardKind.Creep 
						|| Model.Kind == InfocardModel.CardKind.Boss 
						|| Model.Kind == InfocardModel.CardKind.Totem 
						|| Model.Kind == InfocardModel.CardKind.Anomaly
						|| Model.Kind == InfocardModel.CardKind.Event
						? Model[InfocardCountData.FuseLevel].ToString() 
						: string.Format("{0}/{1}", Model[InfocardCountData.FuseLevel], 
						                Mathf.Max(Model[InfocardCountData.FuseLevel], Model[InfocardCountData.MaxFuseLevel])));
					FillProgress();
					break;
				case NewInfocard.ViewMode.Fuse:
					FillProgress();
					// Projects the level the card would reach after fusing the current deck, and
					// shows the gain over MaxFuseLevel in green. For example, a maximum of 10 and
					// a projected level of 12 reads "10 + 2".
					var fuseExp = CardInstanceHelper.GetResultFuseExp(CardInstance, Core.PlayerProfile.Level, FusePanel.GetDeckCards(), true);
					var resultLevel = ConstantData.GetFuseLevel(fuseExp, false);
					var levelDiff = resultLevel - Model[InfocardCountData.MaxFuseLevel];
					_levelLabel.text = TextManager.ParseAndFormat("infocard_level_info", 
					                                              string.Format("{0} ", Model[InfocardCountData.MaxFuseLevel]) +
						                                              (levelDiff > 0 ? string.Format("[00FF00]+ {0}[-]", levelDiff) : string.Empty));
					break;
				case NewInfocard.ViewMode.Evolve:
					FillProgress();
					// Compares the current fuse level cap with the cap that ConstantData gives for
					// the model's rarity, and shows the gain in green.
					var maxFuseLevel = Model[InfocardCountData.MaxFuseLevel];
					var nextMaxFuseLevel = ConstantData.GetMaxFuseLevel(Model[InfocardCountData.Rarity]);
					var fuseLevelDiff = nextMaxFuseLevel - maxFuseLevel;
					var levelText = TextManager.ParseAndFormat("infocard_max_level_info", 
					                                           string.Format("{0} ", maxFuseLevel) +
						(fuseLevelDiff > 0 ? string.Format("[00FF00]+ {0}[-]", fuseLevelDiff) : string.Empty));
					var levelMax = Model[InfocardCountData.MaxFuseLevel];
					// While the fuse level is below the current cap, the main label shows a red
					// requirement, and the gain text moves to the hint label.
					_needFuseLevelRoot.SetActive(Model[InfocardCountData.FuseLevel] < levelMax);

					var needLevelText = "[FF0000]" + TextManager.ParseAndFormat("need_fuse_level", levelMax) + "[-]";
					_levelLabel.text = Model[InfocardCountData.FuseLevel] < levelMax ? needLevelText : levelText;
					_needFuseLevelText.text = levelText;
					break;
				case NewInfocard.ViewMode.Runes:
					// Runes mode moves the center content up and hides the level bar.
					_centerRoot.SetLocalY(250);
					_levelTransform.gameObject.SetActive(false);
					_separator.SetActive(true);
					break;
			}
		}

		/// <summary>
		/// Base progress comes from the card's fuse exp at the player's level.
		/// </summary>
		private void FillProgress()
		{
			var progress = ConstantData.GetFuseProgress(Model[InfocardFloatData.FuseExp], Core.PlayerProfile.Level);
			switch (_currentViewMode)
			{
				// The second bar shows the progress after fusing the deck. Both bars turn to the
				// red sprite when FusePanel.IsFuseOverlimit reports an overlimit.
				case NewInfocard.ViewMode.Fuse:
					_levelProgressBar.value = progress;

					var fuseExp = CardInstanceHelper.GetResultFuseExp(CardInstance, Core.PlayerProfile.Level, FusePanel.GetDeckCards(), true);
					_nexLevelProgressBar.gameObject.SetActive(true);
					_nexLevelProgressBar.value = ConstantData.GetFuseProgress(fuseExp, Core.PlayerProfile.Level);

					_nexLevelProgressBar.foregroundWidget.GetComponent<UIAtlasedSprite>()
					                    .SetSpriteName(FusePanel.IsFuseOverlimit(null) ? "bordercard_levelframe_progress_red" : "bordercard_levelframe_progress");
					_levelProgressBar.foregroundWidget.GetComponent<UIAtlasedSprite>()
					                 .SetSpriteName(FusePanel.IsFuseOverlimit(null) ? "bordercard_levelframe_progress_red" : "bordercard_levelframe_progress");
					break;
				case NewInfocard.ViewMode.Evolve:
					// The cast to float avoids integer division. For example, level 5 of 10 fills
					// half the bar.
					_levelProgressBar.value = (float) Model[InfocardCountData.FuseLevel] / Model[InfocardCountData.MaxFuseLevel];
					_nexLevelProgressBar.value = 0f;
					break;

				// Other modes hide the projection bar and restore the normal sprites, so no red
				// state remains from Fuse.
				default:
					_nexLevelProgressBar.gameObject.SetActive(false);
					_levelProgressBar.value = progress;
					_nexLevelProgressBar.foregroundWidget.GetComponent<UIAtlasedSprite>().SetSpriteName("bordercard_levelframe_progress");
					_levelProgressBar.foregroundWidget.GetComponent<UIAtlasedSprite>().SetSpriteName("bordercard_levelframe_progress");
					break;
			}
		}

		/// <summary>
		/// Every stat is disabled first, then re-enabled only when it is placed. FillAddStats runs
		/// before the Info fallback below, so it still sees the original mode.
		/// </summary>
		private void FillStats()
		{
			HideAllStats();
			if (!Model[InfocardBoolData.HasStats])
			{
				return;
			}

			FillAddStats();

			IEnumerable<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>> stats = null;
			if (NeedSwitchModeToInfo(_currentViewMode))
			{
				_currentViewMode = NewInfocard.ViewMode.Info;
			}
			
			switch (_currentViewMode)
			{
				case NewInfocard.ViewMode.Info:
					stats = StatsInfoMapping.Where(tuple => tuple.Item1 == Model.Kind);
					break;
				case NewInfocard.ViewMode.Fuse:
					stats = StatsFuseMapping.Where(tuple => tuple.Item1 == Model.Kind);
					break;
				case NewInfocard.ViewMode.Evolve:
					stats = _statsEvolveMapping.Where(tuple => tuple.Item1 == Model.Kind);
					break;
				case NewInfocard.ViewMode.Runes:
					break;
			}
			
			if (stats == null)
			{
				_leftStatsGrid.Reposition();
				_rightStatsGrid.Reposition();
				return;
			}

			foreach (var stat in stats)
			{
				// Each stat has one view in _stats, looked up by its CardStat. Stats without a
				// view are skipped.
				var infocardStat = _stats.FirstOrDefault(stat1 => stat1.Stat == stat.Item2);
				if (infocardStat == null)
				{
					continue;
				}

				if (stat.Item3.HasFlag(CardStatViews.CheckBaseModTypeForStat))
				{
					if (!InfocardStatHelpers.HasBaseModTypeForStat(CardInstance.CardType, stat.Item2))
					{
						continue;
					}
				}

				if (stat.Item3.HasFlag(CardStatViews.LeftColumn))
				{
					_leftStatsGrid.AddChild(infocardStat.transform);
				}
				else if (stat.Item3.HasFlag(CardStatViews.RightColumn))
				{
					_rightStatsGrid.AddChild(infocardStat.transform);
				}

				// The view is attached to this infocard and to the current card before it is
				// enabled, and it takes the column's sort priority.
				infocardStat.SetInfocardView(this);
				infocardStat.SetCardInstance(CardInstance, EntityModifiers);
				infocardStat.Priority = stat.Item4;
				infocardStat.Enable();
				infocardStat.SetMode(_currentViewMode);
			}

			_leftStatsGrid.Reposition();
			_rightStatsGrid.Reposition();
		}

		/// <summary>
		/// Resource icons are reset before every branch, so switching from a resource card to
		/// another card leaves none of them visible.
		/// </summary>
		private void FillTopInfoAndFrameColor()
		{
			foreach (GameObject go in AllResourceIcons) go.SetActive(false);

			_titleLabel.text = Model[InfocardStringData.Title];

			if (Booster != null)
			{
				_grayStars.SetActive(false);
				// Clears star slots 0 through 7, so _rarityStars must hold at least eight entries.
				for (int i = 0; i <= 7; ++i) _rarityStars[i].gameObject.SetActive(false);

				_rarityLetter.text = string.Empty;
				_border.color = UiUtils.GetBorderEvolColor(Booster.Rarity);
			}
			else if (!Model[InfocardBoolData.IsResource])
			{
				_grayStars.SetActive(true);
				// The rarity letter key is the prefix followed by the base rarity number. The
				// border and gem use RarityForView instead.
				_rarityLetter.text = TextManager.ParseAndFormat(FUSE_LETTER_LOCALIZATION_PREFIX + Model[InfocardCountData.BaseRarity]);
				_rarityLetter.color = UiUtils.GetTextEvolColor(Model[InfocardCountData.BaseRarity]);
				_border.color = UiUtils.GetBorderEvolColor(Model[InfocardCountData.RarityForView]);
				// The gem material is created once and then reused. Only its _AddColor is updated
				// on later calls.
				if (_gem.material == null)
				{
					_gem.material = new Material(Library.Instance.colorAddShader);
				}

				_gem.material.SetColor("_AddColor", UiUtils.GetCrystalEvolColor(Model[InfocardCountData.RarityForView]));
				_gem.gameObject.SetActive(true);
				FillRarity();
			}
			else
			{
				_grayStars.SetActive(false);
				_rarityLetter.text = string.Empty;
				_gem.gameObject.SetActive(false);
				// Resource cards get a transparent border and no stars. Essence and EventCurrency
				// share the essence icon.
				_border.color = new Color(0, 0, 0, 0);
				foreach (UIAtlasedSprite star in _rarityStars) star.gameObject.SetActive(false);

				switch (CardInstance.Resource.Type.Type)
				{
					case ResourceTypes.Premium:
						_premium.SetActive(true);
						break;
					case ResourceTypes.Prime:
						_prime.SetActive(true);
						break;
					case ResourceTypes.Keys:
						_keys.SetActive(true);
						break;
					case ResourceTypes.Essence:
					case ResourceTypes.EventCurrency:
						_essence.SetActive(true);
						break;
					case ResourceTypes.Exp:
						_exp.SetActive(true);
						break;
					case ResourceTypes.BoostHour:
						_boost.SetActive(true);
						break;
				}
			}
		}

		/// <summary>
		/// Slot 0 is the foil star, shown while BaseFoilLevel is above 0. Slots 1 to 7 show rarity:
		/// slot i + 1 is lit when i &lt;= Rarity. For example, Rarity 2 lights slots 1, 2 and 3,
		/// and Rarity 0 still lights one star.
		/// </summary>
		private void FillRarity()
		{
			for (int i = 0; i < 1; i++)
			{
				bool foilOn = i < Model[InfocardCountData.BaseFoilLevel];
				_rarityStars[i].gameObject.SetActive(foilOn);
				if (foilOn)
					_rarityStars[i].SetSpriteName("little_star_foil");
			}

			for (int i = 0; i <= 6; ++i)
			{
				bool star = i <= Model[InfocardCountData.Rarity];
				int n = i + 1;
				_rarityStars[n].gameObject.SetActive(star);
				if (star)
					_rarityStars[n].SetSpriteName("little_star");
			}

			if (_borderSprite != null)
			{
				_borderSprite.SetSpriteName(Model[InfocardCountData.BaseFoilLevel] > 0 ? "bordercard_back_silver" : "bordercard_back");
			}
			else
			{
				Debug.LogError("_borderSprite is null Fixme");
			}
		}

		/// <summary>
		/// Booster models skip shard handling. A shard card shows its count and fill ratio in place
		/// of the fuse area. For example, 3 of 5 shards reads "3/5" with the bar at 0.6.
		/// </summary>
		private void FillShards()
		{
			if (Model[InfocardBoolData.IsBooster])
			{
				return;
			}

			_shardMask.SetActive(Model[InfocardBoolData.IsShard]);

			_shardRoot.SetActive(Model[InfocardBoolData.IsShard]);
			_fuseRoot.SetActive(!Model[InfocardBoolData.IsShard]);

			if (Model[InfocardBoolData.IsShard])
			{
				var shardsCount = Model[InfocardCountData.ShardsCount];
				var shardForAssemble = Model[InfocardCountData.ShardsForAssemble];
				_shardsCount.text = string.Format("{0}/{1}", shardsCount, shardForAssemble);
				_shardProgressBar.value = (float) Model[InfocardCountData.ShardsCount] / Model[InfocardCountData.ShardsForAssemble];
			}

			SetShaderAndColor();
		}

		/// <summary>
		/// Rune cards use the dedicated rune description controller and hide the role table, when
		/// the controller exists.
		/// </summary>
		private void FillDescription()
		{
			if (CardInstance.Kind == CardInstanceKind.Rune && _runeDescriptionController != null)
			{
				_roleTable.gameObject.SetActive(false);
				_runeDescriptionController.gameObject.SetActive(true);
				_runeDescriptionController.UpdateView(CardInstance, Model[InfocardStringData.ResourceDescription]);

				return;
			}

			if (_runeDescriptionController != null)
			{
				_runeDescriptionController.gameObject.SetActive(false);
			}

			_roleTable.gameObject.SetActive(true);
			// The resource line is also shown for models of the Rune kind that reached this
			// branch, for example when no rune description controller is assigned.
			_resourceInfo.gameObject.SetActive(Model[InfocardBoolData.IsResource] || Model.Kind == InfocardModel.CardKind.Rune);
			_resourceInfo.text = Model[InfocardStringData.ResourceDescription];

			// Padding and line spacing go back to their defaults before each resize.
			// RecalculateDescriptionSize only ever adds padding or tightens spacing, so without
			// this reset a short description would keep the tight layout of a longer one.
			_roleTable.padding = new Vector2(0f, 0f);
			_description.spacingY = 10;
			_description.text = Model[InfocardStringData.Description];
			_foilDescriptionContainer.SetActive(Model[InfocardCountData.BaseFoilLevel] > 0);
			if (Model[InfocardCountData.BaseFoilLevel] > 0)
				_foilDescription.text = Model[InfocardStringData.FoilDescription];

			RecalculateDescriptionSize();
		}

		/// <summary>
		/// Measures the table height once, after a reposition. The vertical offset depends on what
		/// sits below the table: rune rows use -10, counters use 30, and all other cards use -80.
		/// Short text then gets 10 units of padding. Long text with counters, or text taller than
		/// 400 with runes, drops line spacing from 10 to 5 and re-lays the label. With runes,
		/// heights from 360 to 400 stay unchanged.
		/// </summary>
		private void RecalculateDescriptionSize()
		{
			_roleTable.Reposition();
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(_roleTable.transform.parent, _roleTable.transform);

			if (Model[InfocardBoolData.HasRunes] || CardInstance.Kind == CardInstanceKind.Rune)
			{
				_roleTable.transform.SetLocalY(-10);
			}
			else if (Model[InfocardBoolData.HasCounters])
			{
				_roleTable.transform.SetLocalY(30);
			}
			else
			{
				_roleTable.transform.SetLocalY(-80);
			}

			if (Model[InfocardBoolData.HasCounters])
			{
				if (bounds.size.y < 360)
				{
					_roleTable.padding = new Vector2(0f, 10f);
					_roleTable.Reposition();
				}
				else if (_description.spacingY != 5)
				{
					_description.spacingY = 5;
					_description.ProcessText();
					_roleTable.Reposition();
				}
			}
			else if (Model[InfocardBoolData.HasRunes])
			{
				if (bounds.size.y < 360)
				{
					_roleTable.padding = new Vector2(0f, 10f);
					_roleTable.Reposition();
				}
				else if (bounds.size.y > 400 && _description.spacingY != 5)
				{
					_description.spacingY = 5;
					_description.ProcessText();
					_roleTable.Reposition();
				}
			}
			else if (bounds.size.y < 400)
			{
				_roleTable.padding = new Vector2(0f, 10f);
				_roleTable.Reposition();
			}
		}

		/// <summary>
		/// Rebuilds the description with colored values that compare against the fuse level stored
		/// on the fuse panel as OldFuse.
		/// </summary>
		public void ShowFuseResultInDescription()
		{
			if (!_roleTable.gameObject.activeSelf) _roleTable.gameObject.SetActive(true);

			var oldFuse = Ui.Get<WindowController>().NewInfocard.FusePanel.OldFuse;
			Contexts.ContextKeyResolver ctx = Contexts.GetEntityContext(new Contexts.ContextKeyResolverParams
			{
				CardInstance = CardInstance,
				Id = CardInstance.CardType.Id,
				Colored = true,
				Upgrade = Contexts.ContextKeyResolverParams.UpgradeType.Fuse,
				OldFuseLevel = oldFuse
			});
			_description.text = TextManager.ParseAndFormat(CardInstance.CardType.DescriptionKey, ctx);
			RecalculateDescriptionSize();
		}

		/// <summary>
		/// Takes the previous rarity as one below the card's current rarity, so the colored
		/// description compares against that level.
		/// </summary>
		public void ShowEvolveResultInDescription()
		{
			if (!_roleTable.gameObject.activeSelf) _roleTable.gameObject.SetActive(true);

			Contexts.ContextKeyResolver ctx = Contexts.GetEntityContext(new Contexts.ContextKeyResolverParams
			{
				CardInstance = CardInstance,
				Id = CardInstance.CardType.Id,
				Colored = true,
				Upgrade = Contexts.ContextKeyResolverParams.UpgradeType.Evolve,
				OldRarity = CardInstance.Upgrades.Rarity - 1
			});
			_description.text = TextManager.ParseAndFormat(CardInstance.CardType.DescriptionKey, ctx);
			RecalculateDescriptionSize();
		}

		/// <summary>
		/// Pooled counter views are created only when more are needed, and each one keeps its press
		/// handler.
		/// </summary>
		private void FillCounters()
		{
			if (_countersFram == null)
			{
				return;
			}
			
			if (!Model[InfocardBoolData.HasCounters])
			{
				_countersFram.SetActive(false);
				return;
			}

			_countersFram.SetActive(true);
			
			for (var i = 0; i < Model.Counters.Length; i++)
			{
				if (_createdCounters.Count <= i)
				{
					var go = NGUITools.AddChild(_countersGrid.gameObject, _counterPrefab.gameObject);
					var view = go.GetComponent<CardTypeItemView>();
					view.name = i + "_counter";
					view.OnPressCallback = OnPressCounter;
					_createdCounters.Add(view);
				}

				CardType cardType = SettingsStorage.GetCardType(Model.Counters[i]);
				// Foil card types are hidden but still take their index. Trailing views beyond
				// Model.Counters are hidden in the loop below.
				if (cardType.Id.EndsWith("_foil"))
				{
					_createdCounters[i].gameObject.SetActive(false);	
					continue;
				}
				_createdCounters[i].CardTypeId = Model.Counters[i];
				_createdCounters[i].sptire.SetSpriteName(cardType.SmallImage);
				_createdCounters[i].gameObject.SetActive(true);
				_createdCounters[i].sptire.ForceRedraw();
			}

			for (var i = Model.Counters.Length; i < _createdCounters.Count; i++)
			{
				_createdCounters[i].gameObject.SetActive(false);
			}

			_countersGrid.Reposition();
		}

		/// <summary>
		/// On press, the tooltip is built from modifiers for the counter type's base rarity and
		/// base foil level, not from this card's state. On release, the tooltip is hidden.
		/// </summary>
		private void OnPressCounter(CardTypeItemView view, bool down)
		{
			if (down)
			{
				var cardType = SettingsStorage.GetCardType(view.CardTypeId);
				var title = TextManager.GetText(cardType.TitleKey);
				var es = SettingsStorage.GetEntitySettingsByCardType(cardType);
				var rarity = cardType.BaseRarity;
				var foil = cardType.BaseFoilLevel;
				var modifiers = EntityBuilder.BuildEntityModifiers(es, rarity, foil);
				var key = InfocardHelpers.GetShortDescription(cardType, modifiers);
				Ui.Get<ModalController>().Tooltip.Show(view.transform, string.Format("[b]{0}[/b]\n\n{1}", title, key), cardType.BaseRarity + 1);
			}
			else
			{
				Ui.Get<ModalController>().Tooltip.Hide();
			}
		}

		/// <summary>
		/// A rune card shows only the empty rune frame. The silver sprite marks a foil card type.
		/// </summary>
		private void FillRunes()
		{
			if (CardInstance.Kind == CardInstanceKind.Rune)
			{
				HideAllRunes();
				_runeFrame.SetActive(true);
				_runeFrameSprite.SetSpriteName(CardInstance.CardType.BaseFoilLevel > 0 ? "bordercard_runes_silver" : "bordercard_runes");
				return;
			}

			if (!Model[InfocardBoolData.HasRunes])
			{
				HideAllRunes();
				_runeFrame.SetActive(false);
				return;
			}

			_runeFrame.SetActive(true);
			_runeFrameSprite.SetSpriteName(CardInstance.CardType.BaseFoilLevel > 0 ? "bordercard_runes_silver" : "bordercard_runes");
			// Reconciles each slot. An empty slot destroys its view. A view whose rarity or type
			// differs is re-initialised with a new temporary instance. A missing view is created
			// and scaled to 1.3, with an 80 by 80 press area that shows the rune title. A matching
			// view is left as it is.
			for (var i = 0; i < Model.ActiveRunes.Length; i++)
			{
				if (Model.ActiveRunes[i] == null)
				{
					if (_createdRunes[i] != null)
					{
						DestroyImmediate(_createdRunes[i].gameObject);
						_createdRunes[i] = null;
					}

					continue;
				}

				if (_createdRunes[i] != null)
				{
					if (_createdRunes[i].CardInstance.Upgrades.Rarity != Model.ActiveRunes[i].Rarity
					|| _createdRunes[i].CardInstance.CardType.Id != Model.ActiveRunes[i].CardTypeId)
					{
						var icardInstance1 = CardInstanceHelper.InstantiateCardWithRarity(Model.ActiveRunes[i].CardTypeId, (int)Model.ActiveRunes[i].Rarity, CurrencyAction.Temporary);
						_createdRunes[i].gameObject.SetActive(true);
						_createdRunes[i].Init(icardInstance1, false, false);
						_createdRunes[i].SetViewMode(RuneItemView.ViewMode.WithoutStone);
					}
				}

				if (_createdRunes[i] == null)
				{
					var go = NGUITools.AddChild(_runesGrid.gameObject, _runePrefab.gameObject);
					var runeItemView = go.GetComponent<RuneItemView>();
					go.GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
					go.transform.localScale = new Vector3(1.3f, 1.3f);
					runeItemView.SetOnPress(ShowRuneTooltip);
					runeItemView.SetOnRealase(r => HideRuneTooltip());
					var icardInstance = CardInstanceHelper.InstantiateCardWithRarity(Model.ActiveRunes[i].CardTypeId, (int)Model.ActiveRunes[i].Rarity, CurrencyAction.Temporary);
					runeItemView.gameObject.SetActive(true);
					runeItemView.Init(icardInstance, false, false);
					runeItemView.SetViewMode(RuneItemView.ViewMode.WithoutStone);
					runeItemView.name = i + "_rune";
					_createdRunes[i] = runeItemView;
				}
			}

			_runesGrid.Reposition();
		}

		/// <summary>
		/// Removes the grid's child objects without clearing the _createdRunes array.
		/// </summary>
		private void HideAllRunes()
		{
			_runesGrid.transform.RemoveAllChildren();
		}

		private void HideAllStats()
		{
			foreach (var stat in _stats)
			{
				stat.Disable();
			}
		}

		/// <summary>
		/// Stores the active stat views and deactivates them, so the fuse result can reveal them
		/// later.
		/// </summary>
		public void HideAllStatsAnimated()
		{
			_hiddenStats.Clear();
			foreach (var stat in _stats.Where(stat => stat.isActiveAndEnabled))
			{
				_hiddenStats.Add(stat);
				stat.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Only views that are active at call time are animated. A view shows a green "+N" when the
		/// infocard's FuseStatsValues holds a delta for its stat. The shared dictionary is cleared
		/// afterwards, so each delta is shown once.
		/// </summary>
		public void ShowStatsAnimated()
		{
			foreach (var stat in _stats.Where(stat => stat.isActiveAndEnabled))
			{
				var dictionary = Ui.Get<WindowController>().NewInfocard.FuseStatsValues;
				if (dictionary.ContainsKey(stat.Stat))
				{
					stat.SetAnimationState(string.Format("[00FF00]+{0}[-]", dictionary[stat.Stat]));
				}
				stat.AnimateIfNeeded();
			}

			_hiddenStats.Clear();
			Ui.Get<WindowController>().NewInfocard.FuseStatsValues.Clear();
		}

		/// <summary>
		/// Fades the count row in, waits for the clip to end, then plays each icon's animation from
		/// the previous count up to the new count, capped by the array length. For example, going
		/// from 3 to 5 uses animates icons 3 and 4.
		/// </summary>
		public IEnumerator ShowCountAnimated()
		{
			_towersRoot.SetActive(true);
			var anim = _towersRoot.GetComponent<Animation>();
			anim.Play("fadein_widget");
			yield return new WaitForSeconds(anim["fadein_widget"].length);
			
			for (var i = 0; i < Mathf.Min(Model[InfocardCountData.UseCount], _usesCountProgressBar.Length); ++i)
			{
				if (i < _prevCount)
				{
					continue;
				}

				_usesCountProgressBar[i].GetComponent<Animation>().Play();
			}
			
			_prevCount = Model[InfocardCountData.UseCount];
		}

		/// <summary>
		/// Info mode uses a single Tower MaxUpgrades entry with no kind filter, and the rune check
		/// below decides whether it is shown. Runes mode combines the kind's rune-only stats with
		/// its Info stats, as the Russian comment notes. Other modes add nothing.
		/// </summary>
		private void FillAddStats()
		{
			IEnumerable<Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>> stats;
			switch (_currentViewMode)
			{
				case NewInfocard.ViewMode.Info:
					stats = new[]
					{
						new Tuple<InfocardModel.CardKind, CardStat, CardStatViews, int>(InfocardModel.CardKind.Tower, CardStat.MaxUpgrades, CardStatViews.RightColumn, -1)
					};
					break;
				case NewInfocard.ViewMode.Runes:
					stats = AddStatsMapping.Where(tuple => tuple.Item1 == Model.Kind);

					// статы которые мы получим, используя руны
					stats = stats.Concat(StatsInfoMapping.Where(tuple => tuple.Item1 == Model.Kind));
					break;

				default:
					return;
			}

			bool addStat, replaceStat, pasticleStat;
			// Temporary instances of the card's own non-empty runes are passed to the runes panel,
			// which returns the rune instances to check stats against. Its three flag outputs are
			// not used here.
			var addedStats = CardInstance.Upgrades.ActiveRunes.Where(rune => rune != null)
			                                              .Select(rune => CardInstanceHelper.InstantiateCardWithRarity(rune.CardTypeId, (int)rune.Rarity, CurrencyAction.Temporary))
			                                              .ToArray();
			var possibleStats = Ui.Get<WindowController>()
			                      .NewInfocard
			                      .RunesPanel
			                      .GetRunesActiveRunes(out addStat, out replaceStat, out pasticleStat, addedStats)
			                      .ToArray();
			
			foreach (var stat in stats)
			{
				var infocardStat = _stats.FirstOrDefault(stat1 => stat1.Stat == stat.Item2);
				if (infocardStat == null)
				{
					continue;
				}

				if (stat.Item3.HasFlag(CardStatViews.CheckBaseModTypeForStat))
				{
					if (!InfocardStatHelpers.HasBaseModTypeForStat(CardInstance.CardType, stat.Item2))
					{
						continue;
					}
				}

				// A stat is skipped unless the runes give it a value.
				if (!InfocardStatHelpers.HasRuneValue(CardInstance, stat.Item2, possibleStats))
				{
					continue;
				}

				infocardStat.SetCardInstance(CardInstance, EntityModifiers);
				infocardStat.SetInfocardView(this);
				if (stat.Item3.HasFlag(CardStatViews.LeftColumn))
				{
					_leftStatsGrid.AddChild(infocardStat.transform);
				}
				else if (stat.Item3.HasFlag(CardStatViews.RightColumn))
				{
					_rightStatsGrid.AddChild(infocardStat.transform);
				}

				infocardStat.Priority = stat.Item4;
				infocardStat.Enable();
				infocardStat.SetMode(_currentViewMode);
			}
		}

		/// <summary>
		/// A shard card uses the full-shard shader once it has enough shards to assemble. A
		/// non-shard card also gets its tint reset to white.
		/// </summary>
		private void SetShaderAndColor()
		{
			if (Model[InfocardBoolData.IsShard])
			{
				if (Model[InfocardCountData.ShardsCount] >= Model[InfocardCountData.ShardsForAssemble])
				{
					_largeImage.shader = _shardFullShader;
				}
				else
				{
					_largeImage.shader = _shardShader;
				}
			}
			else
			{
				_largeImage.shader = _defaultShader;
				_largeImage.color = Color.white;
			}
		}

		/// <summary>
		/// Hides the rune root first, then sets the large texture and starts loading it into the
		/// cache if it is missing.
		/// </summary>
		private void LoadTexture()
		{
			_runeRoot.SetActive(false);
			_activeTextureName = Model[InfocardStringData.TextureName];
			_largeImage.SetTexture(_activeTextureName);
			if (Core.TextureCache.Get(_activeTextureName) == null)
			{
				Core.TextureCache.Load(_activeTextureName);
			}

			// The large rune view is created once and reused. Its collider is disabled, so
			// pressing it does nothing.
			if (Model.Kind == InfocardModel.CardKind.Rune)
			{
				if (_runeItem == null)
				{
					var go = NGUITools.AddChild(_runeRoot, _runePrefab.gameObject);
					_runeItem = go.GetComponent<RuneItemView>();
					_runeItem.DisableCollider();
					go.transform.localScale = new Vector3(2, 2);
				}

				_runeRoot.SetActive(true);
				_runeItem.gameObject.SetActive(true);
				_runeItem.Init(CardInstance, false, false);
				_runeItem.SetViewMode(RuneItemView.ViewMode.InfoCard);
			}
		}

		/// <summary>
		/// Clears the previous foil effect, then instantiates the library's large foil effect for
		/// this card type if one exists. The flat image is shown only when there is no effect.
		/// </summary>
		private void LoadFoilVfx()
		{
			if (_foilVfxRoot == null) return;

			if (CardInstance.CardType == null)
			{
				_largeImage.gameObject.SetActive(true);
				return;
			}

			_foilVfxRoot.RemoveAllChildren();
			var hasCardFoilEffect = false;
			if (CardInstance.CardType != null)
			{
				var foilEffect = Library.Instance.GetFoilLargeVfx(CardInstance.CardType.Id);
				hasCardFoilEffect = foilEffect != null;
				if (hasCardFoilEffect)
				{
					var go = Instantiate(foilEffect, _foilVfxRoot);
				}
			}

			_largeImage.gameObject.SetActive(!hasCardFoilEffect);
		}

		/// <summary>
		/// Shards always fall back to Info. Fuse falls back when both the fuse and count limits are
		/// reached, or when the card cannot fuse. Evolve falls back at rarity 6 or higher, or when
		/// the card cannot evolve. Runes falls back when the card has no runes. Info never
		/// switches.
		/// </summary>
		public bool NeedSwitchModeToInfo(NewInfocard.ViewMode mode)
		{
			if (mode != NewInfocard.ViewMode.Info && Model[InfocardBoolData.IsShard])
			{
				return true;
			}
			
			switch (mode)
			{
				case NewInfocard.ViewMode.Fuse:
					return (Model[InfocardBoolData.MaxFuseReached] && Model[InfocardBoolData.MaxCountReached]) || !Model[InfocardBoolData.HasFuse];
				case NewInfocard.ViewMode.Evolve:
					return Model[InfocardCountData.Rarity] >= 6 || !Model[InfocardBoolData.HasEvolve];
				case NewInfocard.ViewMode.Runes:
					return !Model[InfocardBoolData.HasRunes];
			}

			return false;
		}

		private void ShowRuneTooltip(RuneItemView rune)
		{
			var title = TextManager.ParseAndFormat(rune.RuneCardType.TitleKey);
			Ui.Get<ModalController>().Tooltip.Show(rune.transform, title, 0);
		}

		private void HideRuneTooltip()
		{
			Ui.Get<ModalController>().Tooltip.Hide();
		}

		/// <summary>
		/// Ascending order by priority, with values within Mathf.Epsilon treated as equal. For
		/// example, priorities -1, 0 and 1 are laid out top to bottom in that order.
		/// </summary>
		private int ComparisonByPriotity(Transform a, Transform b)
		{
			var aa = a.gameObject.GetComponent<InfocardStat>();
			var bb = b.gameObject.GetComponent<InfocardStat>();

			var aaPriority = aa.Priority;
			var bbPriority = bb.Priority;

			if (Math.Abs(aaPriority - bbPriority) < Mathf.Epsilon)
			{
				return 0;
			}

			return aaPriority > bbPriority ? 1 : -1;
		}

		public void Update()
		{
			// поддерживаем кэш текстур на большой картинке в первой вкладке
			Core.TextureCache.Touch(_activeTextureName);
		}

		/// <summary>
		/// The fuse animation and the Info fallback run against the model that was present before
		/// this call. The new model is then built as if opened from the collection, and modifiers
		/// are rebuilt when none are passed. The clear of _runes makes GetRunesInCard read the new
		/// model.
		/// </summary>
		public void UpdateAllInfo(ICardInstance cardInstance, EntityModifiers modifiers, bool needAnimateFuse)
		{
			if (needAnimateFuse)
			{
				_centerRootAnimation.Play("infocard_center_root_fuse_animation");

				FillDescription();

				StartCoroutine(PlayFuseAnimation());
			}

			if (NeedSwitchModeToInfo(_currentViewMode))
			{
				SetMode(NewInfocard.ViewMode.Info);
			}

			if (cardInstance != null)
			{
				CardInstance = cardInstance;
				Model = new InfocardModel(CardInstance, modifiers, NewInfocard.OpenedFromPlace.Collection);
			}

			_runes = null;
			if (modifiers != null) EntityModifiers = modifiers;
			else EntityModifiers = EntityBuilder.BuildEntityModifiers(CardInstance);

			FillStats();
			FillTopInfoAndFrameColor();
			FillDescription();
			FillLevelInfo();
			FillCounts();
			FillRunes();
			FillCounters();
		}

		/// <summary>
		/// Coroutine that fades out the count row, pauses, then fires up to ten card-shot
		/// animations 0.22 seconds apart. It stops early when the infocard reports that the fuse
		/// animation is no longer playing. At the end it shows settings, hides share and turns off
		/// every particle object.
		/// </summary>
		public IEnumerator PlayFuseAnimation()
		{
			Ui.PlaySound("fuse_new1");
			var towerAnim = _towersRoot.GetComponent<Animation>();
			towerAnim.Play("fadeout_widget");
			yield return new WaitForSeconds(towerAnim["fadeout_widget"].length);
			yield return new WaitForSeconds(0.5f); //wait a little before firecracker animation
			var count = Mathf.Clamp(Ui.Get<WindowController>().NewInfocard.FusePanel.LastDeckSize, 0, 10);

			for (var i = 0; i < count; ++i)
			{
				if (!Ui.Get<WindowController>().NewInfocard.FuseAnimationPlaying) break;

				StartCoroutine(PlaySelectCardAnimation("fuse_card_shot_new"));
				yield return new WaitForSeconds(0.22f);
			}

			BtnSettings.SetActive(true);
			BtnShare.SetActive(false);

			foreach (GameObject particle in _particles) particle.SetActive(false);
		}

		public void OnBlockerClick()
		{
		}

		/// <summary>
		/// Spawns a copy of the card animation, lets it play for 1.2 seconds, then destroys it.
		/// </summary>
		IEnumerator PlaySelectCardAnimation(string animatioName)
		{
			var animGo = NGUITools.AddChild(_cardAnimationContainer, _cardAnimation);
			animGo.SetActive(true);
			var animComp = animGo.GetComponentInChildren<Animator>();
			yield return new WaitForSeconds(1f);
			yield return new WaitForSeconds(0.2f);

			animComp.gameObject.SetActive(false);
			GameObject.DestroyImmediate(animGo);
		}

		/// <summary>
		/// Marks the card as assembled so the next share uses the assemble texts, then plays the
		/// image and shake clips.
		/// </summary>
		public void PlayShardAnimation()
		{
			_assembledFromShards = true;
			_largeImage.GetComponent<Animation>().Play();
			gameObject.GetComponent<Animation>().Play("shake_infocard_4");
		}

		/// <summary>
		/// Moves both clips to their end time, so they finish on the next animation update instead
		/// of playing out.
		/// </summary>
		public void SkipAssembleAnimation()
		{
			var imageAnimation = _largeImage.GetComponent<Animation>();
			imageAnimation[imageAnimation.clip.name].time = imageAnimation.clip.length;

			var anim = GetComponent<Animation>();
			anim["shake_infocard_4"].time = anim["shake_infocard_4"].length;
		}

		public void UpdateFuseStats()
		{
			FillStats();
			FillLevelInfo();
			FillCounts();
		}

		/// <summary>
		/// Ignored unless this view is the infocard's current view. The runes fade is shown for a
		/// single-rune selection.
		/// </summary>
		public void OnSelectRune(bool singleRune)
		{
			if (this == Ui.Get<WindowController>().NewInfocard.CurrentView)
			{
				_runesFade.SetActive(singleRune);
				FillStats();
			}
		}

		/// <summary>
		/// Clears the card, booster, model and texture, so SetMode and the Update methods start
		/// from an empty state.
		/// </summary>
		public void OnHide()
		{
			CardInstance = null;
			_activeTextureName = null;
			_largeImage.SetTexture(_activeTextureName);
			Booster = null;
			Model = null;
		}

		/// <summary>
		/// Every activation clears the previous state. For that reason the Update methods activate
		/// the object before they assign a model.
		/// </summary>
		public void OnEnable()
		{
			OnHide();
		}

		/// <summary>
		/// The stored value is a deferred query, so each enumeration creates new temporary rune
		/// instances from the ActiveRunes array captured when the query was built.
		/// </summary>
		public IEnumerable<ICardInstance> GetRunesInCard()
		{
			return _runes ?? (_runes = Model.ActiveRunes.Where(rune => rune != null).Select(rune => CardInstanceHelper.InstantiateCardWithRarity(rune.CardTypeId, (int)rune.Rarity, CurrencyAction.Temporary)));
		}

		public void OnShowRoleTooltip()
		{
			if (_currentViewMode != NewInfocard.ViewMode.Info)
			{
				return;
			}

			Ui.Get<ModalController>().Tooltip.Show(_tooltipTransform, TextManager.LocalizeCardRoleDescription(Model.CardRole, Model.CardInstanceKind), 0);
		}

		public void OnSell()
		{
			Ui.Get<WindowController>().NewInfocard.OnSell();
		}

		/// <summary>
		/// Requires a shard card with enough shards. The essence price depends on rarity. After a
		/// successful purchase the card is assembled in the collection, the model is rebuilt
		/// without modifiers, the shard view is refreshed and the callback runs. If the purchase
		/// does not complete, nothing changes.
		/// </summary>
		public void OnAssemble(Action callback)
		{
			if (!Model[InfocardBoolData.IsShard])
			{
				Log.Error(LogChannels.Pirates, "Cannot assemble not shard card : {0}", Model[InfocardStringData.CardTypeId]);
				return;
			}

			if (Model[InfocardCountData.ShardsCount] < Model[InfocardCountData.ShardsForAssemble])
			{
				Log.Error(LogChannels.Pirates, "Not enough shards for assemble : {0}", Model[InfocardStringData.CardTypeId]);
				return;
			}

			var cnt = ConstantData.GetPriceForAssemble(Model[InfocardCountData.Rarity]);
			ResourcesModalWindows.CheckCurrencyAndBuy(ResourceTypes.Essence,
			                                          cnt,
			                                          () =>
			                                          {
				                                          Core.PlayerProfile.Collection.AssembleCard(CardInstance.CardType, (int)CardInstance.Upgrades.Rarity);
				                                          Model = new InfocardModel(CardInstance, null, NewInfocard.OpenedFromPlace.Collection);
				                                          FillShards();
				                                          if (callback != null) callback();
			                                          },
			                                          null,
			                                          new StatisticData(null, null, CurrencyAction.Assemble.ToString(), null, null, null, null, CardInstance));
		}

		/// <summary>
		/// Toggles the settings panel: hides it when it is open, otherwise opens it for the current
		/// card.
		/// </summary>
		public void ShowSettings()
		{
			if (_settingsViwe.isActiveAndEnabled)
			{
				_settingsViwe.Hide();
			}
			else
			{
				_settingsViwe.Show(CardInstance);
			}
		}

		public void HideSettings()
		{
			_settingsViwe.Hide();
		}

		/// <summary>
		/// The animator's Active flag blocks repeated posts while one is in progress, and the
		/// result callback turns it back on only if the button is still active. A title key with a
		/// "_dative" variant uses that variant. After an assemble, the assemble texts are used once
		/// and the flag is cleared.
		/// </summary>
		public void ShareFB()
		{
			var animator = _btnShare.GetComponent<UIButtonAnimator>();
			if (animator.Active)
			{
				animator.Active = false;
				var key = CardInstance.CardType.TitleKey;
				var title = TextManager.IsText(key + "_dative")
					? TextManager.ParseAndFormat(key + "_dative")
					: TextManager.ParseAndFormat(key);

				var text1 = TextManager.ParseAndFormat("share_card_title", title);
				var text2 = TextManager.ParseAndFormat("share_card_desc");
				if (_assembledFromShards)
				{
					_assembledFromShards = false;
					text1 = TextManager.ParseAndFormat("share_assemble_card_title", title);
					text2 = TextManager.ParseAndFormat("share_assemble_card_desc");
				}

				SharingHelper.FbPostFeed(text1, text2, SharingHelper.Screenshot.UI,
				                         ok =>
				                         {
					                         if (animator.isActiveAndEnabled)
					                         {
						                         animator.Active = true;
					                         }

					                         if (ok)
					                         {
						                         Core.StatisticProvider.FacebookSharedEvent();
					                         }
				                         });
			}
		}

		private Action _onSkipEvolve;

		private const string FUSE_LETTER_LOCALIZATION_PREFIX = "fuse_level_letter_";
		/// <summary>
		/// Number of use-count icons drawn. Higher maximums are indicated by the arrow.
		/// </summary>
		private const int MAX_VISIBLE_USES_COUNT = 13;

		public void OnSkipEvolve()
		{
			if (_onSkipEvolve != null)
			{
				_onSkipEvolve();
			}
		}
		
		/// <summary>
		/// Read by the Fill methods to choose their layout. SetMode and FillStats may replace it
		/// with Info.
		/// </summary>
		private NewInfocard.ViewMode _currentViewMode;
	}
}
