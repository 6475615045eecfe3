/*
 * Provides the loot box offers for the player's level to a grid of item views and runs a purchase
 * when one is clicked. Init loads the price list from shop settings and must run before FillViews
 * or OnClickHandler, which index into it. Free drops the list. A click opens a confirmation window
 * whose single, bulk and video choices all lead to PurchaseLootBox. After payment the boxes are
 * opened and their cards added to the collection. A loot window then shows the cards and, when
 * closed, returns to the shop's booster panel.
 */
using Data;
using Data.LootBox;
using Platforms;
using Settings;
using PWD.UserInterface;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class ShopLootBoxDataSet
	{
		private LootBoxShopSettingsItem[] _lootBoxPrices;

		public ShopLootBoxDataSet()
		{
		}

		public void Init()
		{
			int level = Core.PlayerProfile.Level;
			LootBoxShopSettings settings = Core.Settings.shopSettings.GetLootBoxes(level);
			_lootBoxPrices = settings.lootBoxPrices;
		}

		public void Free()
		{
			_lootBoxPrices = null;
		}

		public int FillViews(UIContainerView views, int rowSize, System.Action<CommonView> onNewView)
		{
			// Rounds the slot count up to whole rows, so 4 boxes with rowSize 3 give 4 + (3 - 1) =
			// 6 slots. Unlike the in-app set, an empty list gives 0 slots and 0 rows.
			int dataCount = _lootBoxPrices.Length%rowSize == 0 ? _lootBoxPrices.Length : _lootBoxPrices.Length + (rowSize - _lootBoxPrices.Length%rowSize);
			views.SetItems(dataCount, onNewView);
			for (int i = 0; i < dataCount; i++)
			{
				ShopItemView view = views.GetItem(i) as ShopItemView;
				if (view == null)
				{
					continue;
				}

				if (i < _lootBoxPrices.Length)
				{
					LootBoxShopSettingsItem settings = _lootBoxPrices[i];
					ShopItemViewModel.FillView(view, settings);
				}
				else
				{
					ShopItemViewModel.FillViewEmpty(view);
				}
			}

			return dataCount/rowSize;
		}

		public void OnClickHandler(int index)
		{
			if (index >= _lootBoxPrices.Length)
			{
				return;
			}

			LootBoxShopSettingsItem settings = _lootBoxPrices[index];
			// Entries that fail IsValid are not offered for purchase.
			if (!settings.IsValid())
			{
				return;
			}

			var purchaseСonfirmContext = new LootBoxShoppingConfirmContext(settings)
			{
				OnConfirm = () => { PurchaseLootBox(settings, false, false); }
				, OnConfirmBulk = () => { PurchaseLootBox(settings, true, false); },
				OnConfirmVideo =  () => { PurchaseLootBox(settings, false, true); },
			};

			Ui.ShowWindow(purchaseСonfirmContext);
		}

		/// <summary>
		/// The video path runs only when the click asked for it and the box allows ads. Otherwise
		/// the box is paid for with the essence or currency it is priced in, at the bulk or single
		/// price.
		/// </summary>
		private void PurchaseLootBox(LootBoxShopSettingsItem settings, bool isBulk, bool isAd = false)
		{
			if (settings.adAvailable && isAd)
			{
				// A failed or skipped video ends the flow with nothing granted.
				ResourcesModalWindows.BuyForVideo(result =>
				                                  {
					                                  if (!result)
					                                  {
						                                  return;
					                                  }

					                                  OnPurchaseLootBoxForVideo(settings);
				                                  }, "EarnFreeBooster", "LootBox_Pack");
			}
			else
			{
				int price = isBulk ? settings.bulkPrice : settings.price;
				if (settings.resourceType == ResourceTypes.Essence)
				{
					// Essence is its own resource kind, so the essence type is checked and spent
					// instead of the resource type.
					ResourcesModalWindows.CheckEssenceAndBuy(price, settings.essenceType, () => { OnPurchaseLootBox(settings, isBulk); });
				}
				else
				{
					ResourcesModalWindows.CheckCurrencyAndBuy(settings.resourceType, price, () => { OnPurchaseLootBox(settings, isBulk); });
				}
			}
		}

		private void OnPurchaseLootBoxForVideo(LootBoxShopSettingsItem settings)
		{
			Core.PlayerProfile.RewardedVideoManager.GivenBooster();
			Core.StatisticProvider.BoosterBoughtEvent("video", 1, settings.lootBoxId, 1);

			OnPurchaseLootBoxOpen(settings, false);
		}

		private void OnPurchaseLootBox(LootBoxShopSettingsItem settings, bool isBulk)
		{
			int price = isBulk ? settings.bulkPrice : settings.price;
			// The spend can still fail after the modal check. On failure an error is logged and no
			// boxes are opened.
			bool purchased = settings.resourceType == ResourceTypes.Essence
				? Core.PlayerProfile.Resources.PurchaseItem(settings.essenceType, price, CurrencyAction.Purchase)
				: Core.PlayerProfile.Resources.PurchaseItem(settings.resourceType, price, CurrencyAction.Purchase);
			if (!purchased)
			{
				Log.Error(LogChannels.Core, "Can't purchase {0} for {1} {2}", settings.lootBoxId, price, settings.resourceType);
				return;
			}

			string resType = settings.resourceType == ResourceTypes.Essence ? settings.essenceType.ToString() : settings.resourceType.ToString();
			// Statistics record the bulk count or 1. The video path records 1 with the source
			// "video".
			var boosterCount = isBulk ? settings.bulkCount : 1;
			Core.StatisticProvider.BoosterBoughtEvent(resType, price, settings.lootBoxId, boosterCount);

			OnPurchaseLootBoxOpen(settings, isBulk);
		}

		private void OnPurchaseLootBoxOpen(LootBoxShopSettingsItem settings, bool isBulk)
		{
			PlayerProfile profile = Core.PlayerProfile;
			// Opening returns one card set per box. Each set goes to the task manager before its
			// cards join the collection.
			ICardInstance[][] cardSets = settings.Open(isBulk, CurrencyAction.Purchase);
			foreach (ICardInstance[] cardInstances in cardSets)
			{
				profile.TaskManager.PurchaseItem(cardInstances);
				foreach (ICardInstance card in cardInstances)
				{
					profile.Collection.AddCard(card);
				}
			}

			// The confirmation window is closed before the loot window opens. The platform setting
			// decides between the simple window and the full card window.
			Ui.CloseWindow();
			
			if(PlatformGraphicsExt.GetSimpleLoot ())
			{
				SimpleLootWindowContext simpleLootWindowContext = new SimpleLootWindowContext(cardSets, OnTakeCardClose);
				Ui.ShowWindow(simpleLootWindowContext);
			}
			else
			{
				TakeCardWindowContext takeCardWindowContext = new TakeCardWindowContext(cardSets, LootType.BOOSTER, settings.lootBoxId, OnTakeCardClose);
				Ui.Get<WindowController>().TakeCardWindow.Show(takeCardWindowContext);
			}
		}

		private void OnTakeCardClose()
		{
			Ui.Get<WindowController>().ShowWindow(new ShopWindowContext(ShopPanelState.BoosterPanel));
		}
	}
}
