/*
 * Shows a confirmation window for buying a shop item or a loot box, or a read-only preview of a
 * loot box, each with a grid of sample cards the purchase could yield. Show picks one of three
 * setup paths from whichever context field is set; each path fills labels, price blocks and
 * buttons and then draws the card grid. The rolled loot box preview is kept in _predictedLoot
 * across shows and cleared only by the confirm and cancel handlers, which close the window before
 * running the context callback. Clicking a card opens an info card window that swipes through
 * _cardsForSwipe using this window's prev and next methods.
 */
using System;
using Data;
using Data.LootBox;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class ShoppingConfirmWithCards : Window<LootBoxShoppingConfirmContext>, IInfoCardCardSwipe, IInfoCardSwipe<ICardInstance>
	{
		[SerializeField] private UILabel _title;
		[SerializeField] private UILabel _descriptionText;
		[SerializeField] private UILabel _questionText;
		[SerializeField] private UILabel _priceTextSilver;
		[SerializeField] private UILabel _priceTextStar;
		[SerializeField] private UILabel _priceTextEssence;
		[SerializeField] private UILabel _x10priceTextSilver;
		[SerializeField] private UILabel _x10priceTextStar;
		[SerializeField] private UILabel _x10priceTextEssence;
		[SerializeField] private UILabel _bonusLootText;

		[SerializeField] private GameObject _priceStars;
		[SerializeField] private GameObject _priceSilver;
		[SerializeField] private GameObject _priceEssence;
		[SerializeField] private GameObject _x10priceStars;
		[SerializeField] private GameObject _x10priceSilver;
		[SerializeField] private GameObject _x10priceEssence;
		[SerializeField] private UIAtlasedSprite _priceEssenceIcon;
		[SerializeField] private UIAtlasedSprite _x10priceEssenceIcon;

		[SerializeField] private GameObject _x10Button;
		[SerializeField] private GameObject _confirmButton;
		[SerializeField] private GameObject _confirmVideoButton;
		[SerializeField] private GameObject _cancelButton;

		[SerializeField] private Vector3[] _x10ButtonPositions;
		[SerializeField] private Vector3[] _buttonPositions;

		[SerializeField] private UITable _textTable;
		[SerializeField] private UITable _mainTable;
		[SerializeField] private UIGrid _predictedItemsGrid;
		[SerializeField] private UILabel _xTimeBtnLabel;
		[SerializeField] private GameObject _cardPrefab;
		[SerializeField] private GameObject _andMoreCardPrefab;
		[SerializeField] private Transform shopButtonsRoot;
		[SerializeField] private Transform backButtonRoot;

		private LootBoxShoppingConfirmContext _context;
		/// <summary>
		/// Cached roll for the loot box modes. While it is non-null, Show reuses it instead of
		/// rolling again, so the same cards reappear until a confirm or cancel handler sets it to
		/// null.
		/// </summary>
		private ICardInstance[] _predictedLoot;
		/// <summary>
		/// Cards the info card swipe cycles through, set by whichever draw method ran last.
		/// </summary>
		private ICardInstance[] _cardsForSwipe;
		private int MAX_PREVIEW_CARDS = 11;

		public override void Show(LootBoxShoppingConfirmContext context)
		{
			_context = context;

			Ui.Get<MapUiController>().PushTopInfo(true, 120);

			// Precedence: ShopItem wins over LootBoxShop, which wins over LootBoxId. With none of
			// them set, no setup runs and Enable is never called.
			if (context.ShopItem != null)
			{
				SetShopItemPurchase();
			}
			else if (context.LootBoxShop != null)
			{
				if (_predictedLoot == null)
				{
					_predictedLoot = GetPredictedLoot(context.LootBoxShop.lootBoxId);
				}
				SetLootBoxPurchase();
			}
			else if (!String.IsNullOrEmpty(context.LootBoxId))
			{
				if (_predictedLoot == null)
				{
					_predictedLoot = GetPredictedLoot(context.LootBoxId);
				}
				SetLootBoxPreview();
			}
		}

		public override void Hide(bool overlap)
		{
			Ui.Get<MapUiController>().PushTopInfo(true, 60);
			Ui.Get<ModalController>().DisableModalMode();
			Disable();
		}

		private void SetShopItemPurchase()
		{
			ShopItemSetting shopItem = _context.ShopItem;
			// With overridePrice, the count and both prices come from the context instead of the
			// shop item. Example: overridePrice false and XTimes 1 give countX1Loot 1, so
			// x10Available is false, the x10 button hides, and confirm and cancel move to
			// _buttonPositions[0] and [1].
			int countX1Loot = _context.overridePrice ? _context.priceX : shopItem.XTimes;
			string price = _context.overridePrice ? _context.price.ToString() : shopItem.Price.ToString();
			string priceX10 = _context.overridePrice ? _context.priceX10.ToString() : shopItem.XTimesPrice.ToString();
			// An overridden price is always shown as essence, whatever the item's currency.
			bool isEssence = shopItem.Currency == ResourceTypes.Essence || _context.overridePrice;
			bool x10Available = countX1Loot > 1;

			_x10Button.SetActive(x10Available);
			_bonusLootText.gameObject.SetActive(x10Available && !String.IsNullOrEmpty(shopItem.BonusLootLocalization));

			// _x10ButtonPositions needs at least three entries and _buttonPositions at least two,
			// one set for each layout.
			_x10Button.transform.localPosition = _x10ButtonPositions[0];
			_confirmButton.transform.localPosition = x10Available ? _x10ButtonPositions[1] : _buttonPositions[0];
			_cancelButton.transform.localPosition = x10Available ? _x10ButtonPositions[2] : _buttonPositions[1];

			// The video button shows only when the item allows videos, a rewarded video is
			// available and the profile can still get a video booster.
			if (shopItem.ForWatchingVideos)
			{
				if (!Core.SupersonicManager.RewardedVideoAvailability)
				{
					_confirmVideoButton.SetActive(false);
				}
				else if (!Core.PlayerProfile.RewardedVideoManager.CanGetVideoBooster())
				{
					_confirmVideoButton.SetActive(false);
				}
				else
				{
					_confirmVideoButton.SetActive(true);
				}
			}
			else
			{
				_confirmVideoButton.SetActive(false);
			}

			Enable();

			_title.text = TextManager.ParseAndFormat(shopItem.TitleKey);
			_descriptionText.text = TextManager.ParseAndFormat(shopItem.Description);
			_bonusLootText.text = TextManager.GetText(shopItem.BonusLootLocalization);
			_questionText.gameObject.SetActive(true);
			// Repositioned after the texts and the question visibility change, so the table lays
			// out the final sizes.
			_textTable.Reposition();

			// All three price labels get the same text, and the currency decides which block is
			// visible: Prime shows silver, Premium shows stars.
			_priceTextSilver.text = price;
			_priceTextStar.text = price;
			_priceTextEssence.text = price;
			_priceSilver.SetActive(!isEssence && shopItem.Currency == ResourceTypes.Prime);
			_priceStars.SetActive(!isEssence && shopItem.Currency == ResourceTypes.Premium);
			_priceEssence.SetActive(isEssence);

			_x10priceTextSilver.text = priceX10;
			_x10priceTextStar.text = priceX10;
			_x10priceTextEssence.text = priceX10;
			_x10priceSilver.SetActive(!isEssence && shopItem.Currency == ResourceTypes.Prime);
			_x10priceStars.SetActive(!isEssence && shopItem.Currency == ResourceTypes.Premium);
			_x10priceEssence.SetActive(isEssence);

			if (isEssence)
			{
				// An overridden price uses the context's icon name; otherwise the icon comes from
				// the item's essence currency.
				string essenceIconName = _context.overridePrice ? _context.currencyIcon : UiUtils.GetEssenceIconName(shopItem.EssenceCurrency);
				_priceEssenceIcon.SetSpriteName(essenceIconName);
				_x10priceEssenceIcon.SetSpriteName(essenceIconName);
			}

			// The button label is formatted with the actual bulk count, which need not be ten.
			_xTimeBtnLabel.text = TextManager.ParseAndFormat("btn_x10", countX1Loot);
			// Predefined booster cards are preferred. When that lookup returns null, a random loot
			// set is generated from the shop item instead, fresh on every show, unlike the cached
			// loot box roll.
			ICardInstance[] loot = ConstantData.TryGetPredictedBoosterCards(_context.ShopItem.Header, CurrencyAction.Temporary, false) ??
			                       Core.PlayerProfile.GenerateRandomLoot(_context.ShopItem, CurrencyAction.Temporary, true);

			DrawPredictedLootFromBooster(loot);
			_mainTable.Reposition();
			// The purchase modes show the shop buttons and hide the back button; preview mode does
			// the opposite.
			shopButtonsRoot.gameObject.SetActive(true);
			backButtonRoot.gameObject.SetActive(false);
		}

		/// <summary>
		/// Same layout as the shop item path, but every value comes from the loot box shop entry;
		/// here overridePrice only changes the essence icon.
		/// </summary>
		private void SetLootBoxPurchase()
		{
			Settings.LootBoxShopSettingsItem lootBoxShop = _context.LootBoxShop;
			int countX1Loot = lootBoxShop.bulkCount;
			string price = lootBoxShop.price.ToString();
			string priceX10 = lootBoxShop.bulkPrice.ToString();
			bool x10Available = lootBoxShop.bulkCount > 1;

			_x10Button.SetActive(x10Available);
			// The bonus text shows whenever a bonus loot box id is set, whether or not bulk buying
			// is available, and displays that bonus box's description.
			_bonusLootText.gameObject.SetActive(!string.IsNullOrEmpty(lootBoxShop.bonusLootBoxId));
			_x10Button.transform.localPosition = _x10ButtonPositions[0];
			_confirmButton.transform.localPosition = x10Available ? _x10ButtonPositions[1] : _buttonPositions[0];
			_cancelButton.transform.localPosition = x10Available ? _x10ButtonPositions[2] : _buttonPositions[1];

			if (lootBoxShop.adAvailable)
			{
				if (!Core.SupersonicManager.RewardedVideoAvailability)
				{
					_confirmVideoButton.SetActive(false);
				}
				else if (!Core.PlayerProfile.RewardedVideoManager.CanGetVideoBooster())
				{
					_confirmVideoButton.SetActive(false);
				}
				else
				{
					_confirmVideoButton.SetActive(true);
				}
			}
			else
			{
				_confirmVideoButton.SetActive(false);
			}

			Enable();

			_title.text = TextManager.GetText(LootBoxExt.GetTitleLocale(lootBoxShop.lootBoxId));
			_descriptionText.text = TextManager.GetText(LootBoxExt.GetDescriptionLocale(lootBoxShop.lootBoxId));
			_bonusLootText.text = String.IsNullOrEmpty(lootBoxShop.bonusLootBoxId)
				? String.Empty
				: TextManager.GetText(LootBoxExt.GetDescriptionLocale(lootBoxShop.bonusLootBoxId));
			_questionText.gameObject.SetActive(true);
			_textTable.Reposition();

			_priceTextSilver.text = price;
			_priceTextStar.text = price;
			_priceTextEssence.text = price;
			_priceSilver.SetActive(lootBoxShop.resourceType == ResourceTypes.Prime);
			_priceStars.SetActive(lootBoxShop.resourceType == ResourceTypes.Premium);
			_priceEssence.SetActive(lootBoxShop.resourceType == ResourceTypes.Essence);

			_x10priceTextSilver.text = priceX10;
			_x10priceTextStar.text = priceX10;
			_x10priceTextEssence.text = priceX10;
			_x10priceSilver.SetActive(lootBoxShop.resourceType == ResourceTypes.Prime);
			_x10priceStars.SetActive(lootBoxShop.resourceType == ResourceTypes.Premium);
			_x10priceEssence.SetActive(lootBoxShop.resourceType == ResourceTypes.Essence);

			if (lootBoxShop.resourceType == ResourceTypes.Essence)
			{
				string essenceIconName = _context.overridePrice ? _context.currencyIcon : UiUtils.GetEssenceIconName(lootBoxShop.essenceType);
				_priceEssenceIcon.SetSpriteName(essenceIconName);
				_x10priceEssenceIcon.SetSpriteName(essenceIconName);
			}

			_xTimeBtnLabel.text = TextManager.ParseAndFormat("btn_x10", countX1Loot);
			DrawPredictedLoot(_predictedLoot);
			_mainTable.Reposition();
			shopButtonsRoot.gameObject.SetActive(true);
			backButtonRoot.gameObject.SetActive(false);
		}

		/// <summary>
		/// Preview mode shows only the title and description, with no prices or confirm buttons.
		/// </summary>
		private void SetLootBoxPreview()
		{
			string titleKey = LootBoxExt.GetTitleLocale(_context.LootBoxId);
			_title.text = TextManager.ParseAndFormat(titleKey);

			string descriptionKey = LootBoxExt.GetDescriptionLocale(_context.LootBoxId);
			_descriptionText.text = TextManager.ParseAndFormat(descriptionKey);

			_questionText.gameObject.SetActive(false);
			_bonusLootText.gameObject.SetActive(false);

			Enable();

			DrawPredictedLoot(_predictedLoot);
			shopButtonsRoot.gameObject.SetActive(false);
			backButtonRoot.gameObject.SetActive(true);
		}

		/// <summary>
		/// Resolves the shop loot box, follows its LootPreviewId to a second loot box, and rolls
		/// that one at the player's current level with the profile's random source. Any missing id
		/// or data logs an error and returns null, which DrawPredictedLoot reports again while
		/// leaving the grid empty.
		/// </summary>
		private ICardInstance[] GetPredictedLoot(string lootBoxId)
		{
			if (String.IsNullOrEmpty(lootBoxId))
			{
				Log.Error(LogChannels.Ballance, "Loot box id is null");
				return null;
			}

			LootBoxData shopLootboxData = StorageBase<LootBoxData>.Instance.Get(lootBoxId);
			if (shopLootboxData == null)
			{
				Log.Error(LogChannels.Ballance, String.Format("Loot box data id-{0} is null", lootBoxId));
				return null;
			}

			string lootPreviewId = shopLootboxData.LootPreviewId;
			if (String.IsNullOrEmpty(lootPreviewId))
			{
				Log.Error(LogChannels.Ballance, "Loot box for preview is not set");
				return null;
			}

			LootBoxData previewLootboxData = StorageBase<LootBoxData>.Instance.Get(lootPreviewId);
			if (previewLootboxData == null)
			{
				Log.Error(LogChannels.Ballance, String.Format("Loot box data id: {0} is null.", lootPreviewId));
				return null;
			}

			IPlayerProfileRandom random = Core.PlayerProfile;
			int currentPlayerLevel = Core.PlayerProfile.Level;
			return LootBoxRollController.Open(previewLootboxData, currentPlayerLevel, CurrencyAction.Temporary, random.GetNextRandom, true);
		}

		/// <summary>
		/// Removes old children first, so a null input leaves the grid empty while _cardsForSwipe
		/// keeps its previous cards. Each card gets a view in loot preview mode.
		/// </summary>
		private void DrawPredictedLoot(ICardInstance[] predictedLoot)
		{
			_predictedItemsGrid.transform.RemoveAllChildren();
			if (predictedLoot == null)
			{
				Log.Error(LogChannels.Ballance, "Predicted loot is null");
				return;
			}

			_cardsForSwipe = predictedLoot;
			for (int i = 0; i < predictedLoot.Length; i++)
			{
				ICardInstance cardInstance = predictedLoot[i];

				GameObject cardGo = NGUITools.AddChild(_predictedItemsGrid.gameObject, _cardPrefab.gameObject);
				cardGo.SetActive(true);

				CollectionCardView view = cardGo.GetComponent<CollectionCardView>();
				view.SetCard(cardInstance);
				view.Mode = CollectionCardView.ViewMode.LootPreview;
				// The handler uses the captured view, not its argument. It opens an info card only
				// when no info card window is already active, and passes this window as the swipe
				// source.
				view.OnCardClick += view1 =>
				{
					if (view.CardInstance != null &&
					    !(Ui.Get<WindowController>().ActiveContext is InfocardWindowContext))
					{
						Ui.Get<WindowController>().ShowWindow(new InfocardWindowContext(view.CardInstance){CardSwipe = this});
					}
				};
			}

			// The and-more card is appended after the cards, even when the array is empty.
			GameObject moreCardGo = NGUITools.AddChild(_predictedItemsGrid.gameObject, _andMoreCardPrefab);
			moreCardGo.SetActive(true);

			_predictedItemsGrid.Reposition();
		}
		
		/// <summary>
		/// Same drawing as DrawPredictedLoot for the shop item path, except that _cardsForSwipe is
		/// set before the grid is cleared.
		/// </summary>
		private void DrawPredictedLootFromBooster(ICardInstance[] predictedLoot)
		{
			_cardsForSwipe = predictedLoot;

			_predictedItemsGrid.transform.RemoveAllChildren();

			foreach (var cardInstance in predictedLoot)
			{
				GameObject cardGo = NGUITools.AddChild(_predictedItemsGrid.gameObject, _cardPrefab.gameObject);
				cardGo.SetActive(true);

				CollectionCardView view = cardGo.GetComponent<CollectionCardView>();
				view.SetCard(cardInstance);
				view.Mode = CollectionCardView.ViewMode.LootPreview;
				view.OnCardClick += view1 =>
				{
					if (view.CardInstance != null &&
					    !(Ui.Get<WindowController>().ActiveContext is InfocardWindowContext))
					{
						Ui.Get<WindowController>().ShowWindow(new InfocardWindowContext(view.CardInstance){CardSwipe = this});
					}
				};
			}

			GameObject moreCardGo = NGUITools.AddChild(_predictedItemsGrid.gameObject, _andMoreCardPrefab);
			moreCardGo.SetActive(true);

			_predictedItemsGrid.Reposition();
		}

		/// <summary>
		/// Closes the window, then clears the cache so the next Show rolls new loot, then runs the
		/// callback if one is set.
		/// </summary>
		public void OnConfirm()
		{
			Ui.CloseWindow();
			_predictedLoot = null;
			if (_context.OnConfirm != null)
				_context.OnConfirm();
		}

		public void OnConfirmX10()
		{
			Ui.CloseWindow();
			_predictedLoot = null;
			if (_context.OnConfirmBulk != null)
				_context.OnConfirmBulk();
		}

		public void OnConfirmVideo()
		{
			Ui.CloseWindow();
			_predictedLoot = null;
			if (_context.OnConfirmVideo != null)
				_context.OnConfirmVideo();
		}

		/// <summary>
		/// After the cancel callback, reopens the map pop-up menu for the context's active point
		/// when one is set.
		/// </summary>
		public void OnCancel()
		{
			Ui.CloseWindow();
			_predictedLoot = null;

			if (_context.OnCancel != null)
				_context.OnCancel();

			if (_context.ActivePoint != null)
			{
				Ui.Get<MapUiController>().PopUpMenu.Show(_context.ActivePoint);
			}
		}

		/// <summary>
		/// Returns the card before the given one, wrapping from the first to the last; with fewer
		/// than two cards it returns null. Example: with three cards, passing the first gives index
		/// -1, which wraps to 2. A card not in the array gives IndexOf -1, then -2, which also
		/// wraps to the last card.
		/// </summary>
		public SwipeData<ICardInstance> GetPrevCard(ICardInstance card)
		{
			if (_cardsForSwipe == null || _cardsForSwipe.Length < 2)
			{
				return null;
			}

			int index = Array.IndexOf(_cardsForSwipe, card);
			if (--index < 0)
			{
				index = _cardsForSwipe.Length - 1;
			}
			
			return new SwipeData<ICardInstance>() { Card = _cardsForSwipe[index] };
		}

		/// <summary>
		/// Wraps from the last card to the first. Example: with three cards, passing the last gives
		/// index 3, which wraps to 0. A card not in the array gives -1, then 0, the first card.
		/// </summary>
		public SwipeData<ICardInstance> GetNextCard(ICardInstance card)
		{
			if (_cardsForSwipe == null || _cardsForSwipe.Length < 2)
			{
				return null;
			}

			int index = Array.IndexOf(_cardsForSwipe, card);
			if (++index >= _cardsForSwipe.Length)
			{
				index = 0;
			}
			return new SwipeData<ICardInstance>() { Card = _cardsForSwipe[index] };
		}
	}
}
