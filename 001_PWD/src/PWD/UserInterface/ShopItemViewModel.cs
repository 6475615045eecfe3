/*
 * Static helpers that set up a ShopItemView for one shop entry: an empty slot, a loot box offer, a
 * rewarded-video offer or a premium item. Each overload chooses between the video badge and the
 * price and sets the icon, description and price text. Callers pick the overload by the entry's
 * type.
 */
using Data;
using Data.LootBox;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using BELVANEX;

namespace PWD.UserInterface
{
	public class ShopItemViewModel
	{
		public ShopItemViewModel()
		{
		}

		/// <summary>
		/// A blank slot hides the video, price and bonus parts and clears the text and icon.
		/// </summary>
		public static void FillViewEmpty(ShopItemView view)
		{
			view.ShowVideo(false);
			view.ShowPrice(false);
			view.ShowBonus(false);
			view.SetDescription(string.Empty);
			view.SetIconTexture(string.Empty);
		}

		public static void FillView(ShopItemView view, Settings.LootBoxShopSettingsItem data)
		{
			LootBoxStorageKeeper storageKeeper = DataLoader.Get<LootBoxStorageKeeper>();
			LootBoxData lootBoxData = storageKeeper.Storage.Get(data.lootBoxId);

			if (lootBoxData == null)
			{
				// A loot box id with no data throws instead of leaving the slot blank.
				throw new KeyNotFoundException(string.Format("Can't find lootbox with id: {0}", data.lootBoxId));
			}

			string title = TextManager.GetText(data.lootBoxId.GetTitleLocale());
			view.SetDescription(title);

			string textureName = data.lootBoxId.GetTextureId();
			view.SetIconTexture(textureName);

			// A box that allows ads shows the video badge in place of a price.
			bool showVideo = (data.adAvailable);
			if (showVideo)
			{
				view.ShowVideo(true);
				view.ShowPrice(false);
			}
			else
			{
				view.ShowVideo(false);
				view.ShowPrice(true);
				string iconName = UiUtils.GetCurrencyIconName(data.resourceType, data.essenceType);
				string price = data.price.ToString();
				view.SetPrice(iconName, price);
			}
		}

		public static void FillView(ShopItemView view, SupersonicItemSettings data)
		{
			view.SetIconTexture(data.IconName);
			view.ShowVideo(true);
			view.ShowPrice(false);
			view.ShowBonus(false);

			string description = TextManager.GetText(data.TitleKey);
			view.SetDescription(description);
		}

		public static void FillView(ShopItemView view, PremiumShopItem data)
		{
			view.SetIconTexture(data.IconName);
			view.ShowVideo(false);
			view.ShowPrice(true);

			// The bonus badge follows the profile's first-purchase check for this item.
			bool isFirstPurchase = Core.PlayerProfile.IsFirstPremiumPurchase(data);
			view.ShowBonus(isFirstPurchase);

			// Generates one card from the item's loot table with a Temporary currency action, only
			// to read how many stars the item grants. An empty result throws.
			List<LootGenerationResult> loot = Core.PlayerProfile.LootSystem.GenerateCards(data.LootId, 1, CurrencyAction.Temporary, null);
			if (loot.Count < 1)
			{
				throw new NotSupportedException(string.Format("Can't get loot for {0}", data.ProductId));
			}

			ICardInstance card = loot[0].CardInstance;

			// Only a resource card yields a star count. Other kinds give 0, and the title is then
			// shown unformatted.
			int starCount = card.Kind == CardInstanceKind.Resource ? (int) card.Resource.Amount : 0;

			string description = starCount > 0
				? TextManager.ParseAndFormat(data.TitleKey, starCount)
				: TextManager.GetText(data.TitleKey);

			if (starCount > 0)
			{
				// When there is a count, every space becomes a line break, so "100 Stars" is shown
				// on two lines.
				string formattedDescription = description.Replace(" ", "\n");
				view.SetDescription(formattedDescription);
			}
			else
			{
				view.SetDescription(description);
			}

			// A real-money item shows the store's localized price string. Other items show the
			// discounted in-game price with a currency icon. If the store product is missing, an
			// error is logged and the price is left unset.
			if (data.ForReal)
			{
				Product product = Core.PremiumShop.GetPurchasableItem(data.ProductId);
				if (product == null)
				{
					Log.Error(LogChannels.PremiumShop, "Can't find purchase info for {0}", data.ProductId);
					return;
				}

				var fixedPrice = UiUtils.FixRubleSign(product.metadata.localizedPriceString, product.metadata.isoCurrencyCode);
				view.SetPrice("icon_maxupgrade", fixedPrice);
			}
			else
			{
				string iconName = UiUtils.GetCurrencyIconName(data.Currency, EssenceTypes.Air);
				string price = data.GetPriceWithDiscount().ToString();
				view.SetPrice(iconName, price);
			}
		}
	}
}
