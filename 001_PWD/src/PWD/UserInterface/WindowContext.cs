/*
 * Describes how each window affects the shared screen state when it opens and closes. Contexts
 * link through PrevContext and NextContext, and each one carries animation options.
 * ApplyTransition shows the common tint, sets the map UI mode and can switch off the cameras that
 * are not UI. RevertTransition undoes those steps, but keeps the tint when the next context wants
 * one and restores the map only when there is no next context. Subclasses set those options in
 * their constructors and carry the data their window needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELVANEX.UserInterface;

namespace PWD.UserInterface {
	// defines standart window behavior.
	// every window has to reffer to a some class derived from WindowContext
	public class SwipeData<T> {
		/// <summary>
		/// Groups a card with its modifiers, price, currency and a callback run before closing.
		/// </summary>
		public T Card { get; set; }
		public EntityModifiers Modifiers { get; set; }
		public int Price { get; set; }
		public ResourceTypes Currency { get; set; }
		public EssenceTypes EssenceCurrency { get; set; }
		public Action<NewInfocard.Buttons, Action<bool>> PreCloseCallback { get; set; }
	}

	/// <summary>
	/// Defaults: no tint, cameras left on, tint height 2200, collider on, and the Default map mode
	/// both while open and after close.
	/// </summary>
	public class WindowAnomationOptions {
		public bool ShowTint;
		public bool TintIsInstant;
		public bool DisableAllCameras;
		public int TintLayer = 6; // default layer for map
		public bool TintColliderEnabled = true;
		public int TintHeight = 2200;

		/// <summary>
		/// Applied in ApplyTransition. DefaultMapUiSetting is restored in RevertTransition.
		/// </summary>
		public MapUiController.MapUISetting MapUiSetting = MapUiController.MapUISetting.Default;
		public MapUiController.MapUISetting DefaultMapUiSetting = MapUiController.MapUISetting.Default;
		public bool AnimateMapUi = true;
	}

	public abstract class WindowContext {
		public WindowContext PrevContext;
		public WindowContext NextContext;
		public WindowAnomationOptions AnimOptions = new WindowAnomationOptions();

		protected WindowContext() {

		}

		/// <summary>
		/// The tint is shown only when it is not already on, so a window opened over a tinted one
		/// does not play the tint again. Height, depth and collider are set every time. The map
		/// mode is set even when ShowTint is false.
		/// </summary>
		public void ApplyTransition() {
			if (AnimOptions.ShowTint) {
				var tint = Ui.Get<CommonTint>();
				if (!tint.Enabled) {
					if (AnimOptions.TintIsInstant) {
						tint.InstantShow();
					}
					else {
						tint.Show();
					}
				}

				tint.SetCustomeHeight(AnimOptions.TintHeight);
				tint.SetDepthAndCollider(AnimOptions.TintLayer, AnimOptions.TintColliderEnabled);
			}

			// set internal parameters
			Ui.Get<MapUiController>().SetMapUISetting(AnimOptions.MapUiSetting);

			if (AnimOptions.DisableAllCameras) {
				Ui.DisableNonUiCameras();
				Ui.Get<CommonUiController>().WindowBg.SetActive(true);
			}
		}

		public void RevertTransition() {
			var tint = Ui.Get<CommonTint>();
			// The tint stays up when the next context also uses one.
			if (NextContext == null || !NextContext.AnimOptions.ShowTint) {
				if (tint.Enabled) {
					tint.Hide();
				}
			}

			// restore map state if we are closing last modal window
			if (NextContext == null) {
				if (AnimOptions.AnimateMapUi) {
					Ui.Get<MapUiController>().ShowWithAnimation(AnimOptions.DefaultMapUiSetting);
				} else {
					Ui.Get<MapUiController>().SetMapUISetting(AnimOptions.DefaultMapUiSetting);
				}
			}

			// Undoes only the camera and window-background change made by ApplyTransition when the
			// same flag is set.
			if (AnimOptions.DisableAllCameras) {
				Ui.EnableNonUiCameras();
				Ui.Get<CommonUiController>().WindowBg.SetActive(false);
			}
		}

		/// <summary>
		/// Reapplies this window's tint height, depth and collider without showing the tint. It
		/// does nothing when ShowTint is false.
		/// </summary>
		public void RestoreTint() {
			if (AnimOptions.ShowTint) {
				var tint = Ui.Get<CommonTint>();

				tint.SetCustomeHeight(AnimOptions.TintHeight);
				tint.SetDepthAndCollider(AnimOptions.TintLayer, AnimOptions.TintColliderEnabled);
			}
		}
	}

	/// <summary>
	/// Tinted at layer 6 with cameras off and the map UI hidden. AttackCallBack defaults to null
	/// and ResetScrollPosition to false.
	/// </summary>
	public class CollectionWindowContext : WindowContext {
		public ICardCollection CardCollection;
		public readonly CollectionWindow.Mode Mode;
		public CollectionWindow.TabKind ActiveTab;
		public readonly bool ResetScrollPosition;
		public readonly Action AttackCallBack;
		public SessionMode SessionMode;
		public string AttackCost;
		public PlayerResourceType CostType;
		public bool HideExternalsOnClose = true;

		public CollectionWindowContext(ICardCollection cardCollection, CollectionWindow.Mode mode,
			CollectionWindow.TabKind activeTab, Action attackCallBack = null, bool resetScroll = false) {
			CardCollection = cardCollection;
			Mode = mode;
			ActiveTab = activeTab;
			ResetScrollPosition = resetScroll;
			AttackCallBack = attackCallBack;
			// Replacing AnimOptions resets every field not named here to its default.
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = true,
				TintLayer = 6,
				DisableAllCameras = true,
				MapUiSetting = MapUiController.MapUISetting.None
			};
		}
	}

	/// <summary>
	/// Derived contexts pass confirm and cancel through the base constructor, so they share its
	/// tint and camera options.
	/// </summary>
	public class ShoppingConfirmContext : WindowContext {
		public readonly PremiumShopItem Item;
		public readonly Action Confirm;
		public readonly Action Cancel;

		public ShoppingConfirmContext(PremiumShopItem item, Action confirm, Action cancel = null) {
			Item = item;
			Confirm = confirm;
			Cancel = cancel;
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = true,
				TintLayer = 6,
				DisableAllCameras = true
			};
		}
	}

	/// <summary>
	/// Each constructor sets just one of ShopItem, LootBoxShop or LootBoxId. The other two stay
	/// null.
	/// </summary>
	public class LootBoxShoppingConfirmContext : WindowContext {
		public WorldMapPoint ActivePoint { get; set; }
		public ShopItemSetting ShopItem { get; private set; }
		public Settings.LootBoxShopSettingsItem LootBoxShop { get; private set; }
		public string LootBoxId { get; private set; }
		public Action OnConfirm { get; set; }

		public Action OnCancel { get; set; }

		public Action OnConfirmBulk { get; set; }

		public Action OnConfirmVideo { get; set; }

		public bool overridePrice;
		public string currencyIcon;
		public int price;
		public int priceX;
		public int priceX10;

		public LootBoxShoppingConfirmContext(ShopItemSetting settings) {
			ShopItem = settings;
			SetAnimationOptions();
		}

		public LootBoxShoppingConfirmContext(Settings.LootBoxShopSettingsItem settings) {
			LootBoxShop = settings;
			SetAnimationOptions();
		}

		public LootBoxShoppingConfirmContext(string lootBoxId) {
			LootBoxId = lootBoxId;
			SetAnimationOptions();
		}

		private void SetAnimationOptions() {
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = true,
				TintLayer = 6,
				DisableAllCameras = true
			};
		}

		/// <summary>
		/// Sets the overridePrice flag together with the icon and the three price values.
		/// </summary>
		public void OverridePrice(string icon, int priceParam, int priceXParam, int priceX10Param)
		{
			overridePrice = true;
			currencyIcon = icon;
			price = priceParam;
			priceX = priceXParam;
			priceX10 = priceX10Param;

		}

	}

	public class OfferShoppingConfirmContext : ShoppingConfirmContext {
		public readonly OfferItemSetting Setting;
		public readonly Action FbShare;

		public OfferShoppingConfirmContext(PremiumShopItem item, OfferItemSetting setting, Action confirm, Action cancel = null, Action fbShare = null) : base(item, confirm, cancel) {
			Setting = setting;
			FbShare = fbShare;
		}
	}

	public class SaleShoppingConfirmContext : ShoppingConfirmContext {
		public readonly ShopItemSetting Setting;

		public SaleShoppingConfirmContext(PremiumShopItem item, ShopItemSetting setting, Action confirm, Action cancel = null) : base(item, confirm, cancel) {
			Setting = setting;
		}
	}

	/// <summary>
	/// The three constructors fill CardInstance, CardType or Booster respectively, and the rest
	/// keep their default values.
	/// </summary>
	public class InfocardWindowContext : WindowContext {
		public readonly ShopItemSetting Booster;
		public readonly ICardInstance CardInstance;
		public readonly EntityModifiers EntityModifiers;
		public readonly CardType CardType;
		public readonly NewInfocard.Buttons Buttons;
		public readonly Action<NewInfocard.Buttons> Callback;
		public readonly NewInfocard.OpenedFromPlace OpendeFrom;
		public NewInfocard.ViewMode ViewMode;

		public IInfoCardCardSwipe CardSwipe;
		public IInfoCardBoosterSwipe BoosterSwipe;
		public int CardPrice;
		public ResourceTypes Currency;
		public Action<NewInfocard.Buttons, Action<bool>> PreCloseCallback;
		public bool NeedPlayShardAnimation;

		public InfocardWindowContext(ICardInstance cardInstance, EntityModifiers entityModifiers = null, NewInfocard.Buttons buttons = NewInfocard.Buttons.None,
			Action<NewInfocard.Buttons> callback = null, NewInfocard.OpenedFromPlace from = NewInfocard.OpenedFromPlace.Unknown) {
			CardInstance = cardInstance;
			EntityModifiers = entityModifiers;
			Buttons = buttons;
			Callback = callback;
			OpendeFrom = from;
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = true,
				DisableAllCameras = true,
				MapUiSetting = MapUiController.MapUISetting.None
			};
		}

		public InfocardWindowContext(CardType cardType, NewInfocard.Buttons buttons,
			Action<NewInfocard.Buttons> callback = null, NewInfocard.OpenedFromPlace from = NewInfocard.OpenedFromPlace.Unknown) {
			CardType = cardType;
			Buttons = buttons;
			Callback = callback;
			OpendeFrom = from;
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = true,
				DisableAllCameras = true,
				MapUiSetting = MapUiController.MapUISetting.None
			};
		}

		public InfocardWindowContext(ShopItemSetting booster, NewInfocard.Buttons buttons,
			Action<NewInfocard.Buttons> callback = null, NewInfocard.OpenedFromPlace from = NewInfocard.OpenedFromPlace.Unknown) {
			Booster = booster;
			Buttons = buttons;
			Callback = callback;
			OpendeFrom = from;
			// The booster variant leaves the non-UI cameras on, unlike the other two.
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = true,
				MapUiSetting = MapUiController.MapUISetting.None
			};
		}
	}

	/// <summary>
	/// The default options instance is changed in place, so the tint stays off.
	/// </summary>
	public class EssencesInventoryContext : WindowContext {
		public EssencesInventoryContext() {
			AnimOptions.MapUiSetting = MapUiController.MapUISetting.None;
			AnimOptions.DisableAllCameras = true;
		}
	}

	public class TutorialWindowContext : WindowContext {
		public readonly TutorialScreens Screen;

		public TutorialWindowContext(TutorialScreens screen) {
			Screen = screen;
			// Layer 29 puts this tint on a different layer from the map default of 6.
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = true,
				TintLayer = 29,
				DisableAllCameras = true
			};
		}
	}

	public class FeedbackWindowContext : WindowContext {
		public readonly MessageOfTheDay Container;

		/// <summary>
		/// Only the tint is switched on. The cameras stay on and the map keeps the Default mode.
		/// </summary>
		public FeedbackWindowContext(MessageOfTheDay container) {
			Container = container;
			AnimOptions.ShowTint = true;
		}
	}

	public class TaskWindowContext : WindowContext {
		public TasksWindow.Category Category;

		public TaskWindowContext(TasksWindow.Category category = TasksWindow.Category.Quests) {
			Category = category;
			AnimOptions.DisableAllCameras = true;
			AnimOptions.MapUiSetting = MapUiController.MapUISetting.None;
			AnimOptions.ShowTint = false;
		}
	}

	public class MailboxWindowContext : WindowContext {
		public StoredUiMessage LastMessageSelected;

		/// <summary>
		/// With the tint collider off, the tint does not block input. The tint is also shorter than
		/// the 2200 default.
		/// </summary>
		public MailboxWindowContext() {
			AnimOptions.ShowTint = true;
			AnimOptions.TintColliderEnabled = false;
			AnimOptions.TintHeight = 1150;
		}
	}

	public class ShopWindowContext : WindowContext {
		public ShopWindowContext(ShopPanelState state = ShopPanelState.BoosterPanel) {
			State = state;
			// With ShowTint false, ApplyTransition ignores TintLayer.
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = false,
				TintLayer = 6,
				DisableAllCameras = true,
				MapUiSetting = MapUiController.MapUISetting.TopInfoPanel
			};
		}

		public ShopPanelState State { get; set; }
	}

	public class OffersWindowContext : WindowContext {
		public OffersWindowContext(OfferWindowState state = OfferWindowState.RegularPanel) {
			State = state;
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = false,
				TintLayer = 6,
				DisableAllCameras = true,
				MapUiSetting = MapUiController.MapUISetting.TopInfoPanel
			};
		}

		public OfferWindowState State { get; set; }
	}

	public class LeagueWindowContext : WindowContext {
		public LeagueWindowContext(LeaguePanelState state = LeaguePanelState.LeaguesPanel) {
			State = state;
			AnimOptions.DisableAllCameras = true;
			AnimOptions.MapUiSetting = MapUiController.MapUISetting.None;
			AnimOptions.ShowTint = false;
		}

		public LeaguePanelState State { get; set; }
	}

	public class LeagueDetailsPopupContext : WindowContext {
		public System.Action ok;

		/// <summary>
		/// Keeps every default option, so there is no tint, the cameras stay on and the map mode is
		/// Default.
		/// </summary>
		public LeagueDetailsPopupContext(League league = League.Stone3, System.Action okAction = null) {
			this.League = league;
			this.ok = okAction;
		}

		public League League { get; set; }
	}

	public class ShipWindowContext : WindowContext {
		public ShipWindowContext(CollectionWindow.TabKind state = CollectionWindow.TabKind.ShipTalents) {
			State = state;
			AnimOptions = new WindowAnomationOptions() {
				ShowTint = false,
				TintLayer = 6,
				DisableAllCameras = true,
				MapUiSetting = MapUiController.MapUISetting.None
			};
		}

		public CollectionWindow.TabKind State { get; set; }
	}

	public class TakeCardWindowContext : WindowContext {
		public List<BonusLootCard> LootResult;
		public ICardInstance[][] Loots;
		public readonly LootType LootType;
		public readonly string LootId;
		public readonly Action Callback;
		public readonly bool IsChest;
		public readonly Action OnCardTaken;
		public Action OnTinted;

		/// <summary>
		/// Wraps the bonus cards into one row, so 3 bonus cards give Loots of size 1×3. Select
		/// throws on a null lootResult.
		/// </summary>
		public TakeCardWindowContext(List<BonusLootCard> lootResult, LootType lootType, string lootId, bool isChest, Action callback, Action onCardTaken) {
			AnimOptions.TintColliderEnabled = false;
			LootResult = lootResult;
			Loots = new ICardInstance[1][];
			Loots[0] = lootResult.Select(i => i.Card).ToArray();
			LootType = lootType;
			LootId = lootId;
			IsChest = isChest;
			Callback = callback;
			AnimOptions.ShowTint = false;
			AnimOptions.MapUiSetting = MapUiController.MapUISetting.TopInfoPanel;
			OnCardTaken = onCardTaken;
		}

		/// <summary>
		/// This constructor leaves LootResult and OnCardTaken null and IsChest false.
		/// </summary>
		public TakeCardWindowContext(ICardInstance[][] loot, LootType lootType, string lootId = null, Action callback = null) {
			AnimOptions.TintColliderEnabled = false;
			Loots = loot;
			LootType = lootType;
			LootId = lootId;
			IsChest = false;
			Callback = callback;
			AnimOptions.ShowTint = false;
			AnimOptions.MapUiSetting = MapUiController.MapUISetting.TopInfoPanel;
		}
	}

	public class LeaderboardWindowContext : WindowContext {
		public LeaderboardWindowContext() {
			AnimOptions.DisableAllCameras = true;
			AnimOptions.MapUiSetting = MapUiController.MapUISetting.None;
			AnimOptions.ShowTint = false;
		}
	}

	public class LeagueGroupLeaderboardWindowContext : WindowContext {
		public League League;
		public PvpConfig Config;
		public string PointName;
		public WorldMapPoint Point;
		public Action OnCloseAction;
		/// <summary>
		/// Starts as an empty list, never null.
		/// </summary>
		public List<MiningLeaderboardEntry> Leaderboard = new List<MiningLeaderboardEntry>();

		public LeagueGroupLeaderboardWindowContext() {
			AnimOptions.DisableAllCameras = true;
			AnimOptions.MapUiSetting = MapUiController.MapUISetting.None;
			AnimOptions.ShowTint = false;
		}
	}

	public class ProfileAndOptionsWindowContext : WindowContext {
		public bool ShowSyncPanel;
		public Action OnCloseAction;

		public ProfileAndOptionsWindowContext() {
			AnimOptions.DisableAllCameras = true;
			AnimOptions.MapUiSetting = MapUiController.MapUISetting.None;
			AnimOptions.ShowTint = false;
		}
	}

	public class RateUsWindowContext : WindowContext {
		public RateUsWindowContext() {
			AnimOptions.ShowTint = true;
			// Shown with InstantShow instead of the animated Show.
			AnimOptions.TintIsInstant = true;
		}
	}

	public class DailyRewardContext : WindowContext {
		public DailyRewardContext(bool claim) {
			Claim = claim;
			AnimOptions.ShowTint = true;
		}

		public bool Claim { get; private set; }
	}

	/// <summary>
	/// All options keep their defaults, as in the next class.
	/// </summary>
	public class CreditsWindowContex : WindowContext {
		public CreditsWindowContex() {
		}
	}

	public class TalentsWindowContex : WindowContext {
		public TalentsWindowContex() {
		}
	}
}
