/*
 * Builds the list of in-app shop entries for a grid of item views and sends clicks on them to a
 * rewarded video or a premium purchase. Init or an update callback rebuilds the list. Video
 * rewards come first, when a rewarded video is ready and the spender group allows it. Premium
 * items that pass FilterPremiumItem follow, sorted by priority and price. FillViews pads the list
 * to whole rows and fills each view by position, so a view's DataIndex matches the list index that
 * OnClickHandler reads. RequestUpdate stores one completion callback, which each call replaces,
 * and invokes it after the list is rebuilt.
 */
using System.Linq;
using PWD;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class ShopInAppDataSet
	{
		private enum ShopInAppDataItemType
		{
			Premium,
			Video
		}

		/// <summary>
		/// Acts as a tagged union: only the property matching ItemType is set, and the other keeps
		/// its default.
		/// </summary>
		private struct ShopInAppDataItem
		{
			public ShopInAppDataItemType ItemType { get; private set; }
			public SupersonicItemSettings Video { get; private set; }
			public PremiumShopItem Premium { get; private set; }

			public static ShopInAppDataItem Create(SupersonicItemSettings video)
			{
				return new ShopInAppDataItem {ItemType = ShopInAppDataItemType.Video, Video = video};
			}

			public static ShopInAppDataItem Create(PremiumShopItem premium)
			{
				return new ShopInAppDataItem {ItemType = ShopInAppDataItemType.Premium, Premium = premium};
			}
		}

		/// <summary>
		/// Holds only the most recent RequestUpdate callback, so a pending earlier one is
		/// overwritten.
		/// </summary>
		private System.Action _onUpdateComplete;
		private readonly System.Collections.Generic.List<ShopInAppDataItem> _items = new System.Collections.Generic.List<ShopInAppDataItem>();

		public ShopInAppDataSet()
		{
		}

		public void Init()
		{
			GetShopItems();
		}

		public void Free()
		{
			_items.Clear();
		}

		public int FillViews(UIContainerView views, int rowSize, System.Action<CommonView> onNewView)
		{
			int count = _items.Count;
			// Pads the slot count up to whole rows and shows one empty row when there are no
			// items. With rowSize 3, 0 items give 3 slots, 6 give 6, and 7 give 7 + (3 - 1) = 9. A
			// rowSize of 0 would divide by zero.
			int dataCount = count == 0 ? rowSize : count%rowSize == 0 ? count : count + (rowSize - count%rowSize);
			views.SetItems(dataCount, onNewView);
			for (int i = 0; i < dataCount; i++)
			{
				// A slot whose view is not a ShopItemView is skipped and left as it was.
				ShopItemView view = views.GetItem(i) as ShopItemView;
				if (view == null)
				{
					continue;
				}

				// Padding slots past the real items are drawn as empty.
				if (i >= _items.Count)
				{
					ShopItemViewModel.FillViewEmpty(view);
					continue;
				}

				ShopInAppDataItem item = _items[i];
				switch (item.ItemType)
				{
					case ShopInAppDataItemType.Video:
						ShopItemViewModel.FillView(view, item.Video);
						break;
					case ShopInAppDataItemType.Premium:
						ShopItemViewModel.FillView(view, item.Premium);
						break;
				}
			}

			// Returns the row count the caller uses to size the container. The padding makes the
			// division exact, e.g. 9 / 3 = 3.
			return dataCount/rowSize;
		}

		public void RequestUpdate(System.Action onComplete)
		{
			_onUpdateComplete = onComplete;
			// The list is rebuilt and the callback fired in OnUpdateHandler once the premium shop
			// reports back.
			Core.PremiumShop.UpdateShopItems(OnUpdateHandler);
		}

		private void GetShopItems()
		{
			// Clearing first stops a rebuild from duplicating entries. The add order matters
			// because FillViews and OnClickHandler index into the list: videos come before
			// currency items.
			_items.Clear();

			AddVideoItem();
			AddCurrencyItems();
		}

		private void AddVideoItem()
		{
			if (!Core.SupersonicManager.RewardedVideoAvailability)
			{
				return;
			}

			// Video offers are left out when no rewarded video is ready or when the video reward
			// config turns off star purchases for the player's spender group.
			if (!ConstantData.VideoRewardConfig.BuyStarsEnabled(Core.PlayerProfile.GetSpenderGroup()))
			{
				return;
			}

			System.Collections.Generic.IEnumerable<SupersonicItemSettings> array = SettingsStorage.SupersonicItemSettings.Values;
			var videos = array.Where(item => item.Type == SupersonicItemSettings.RewardType.Video && item.AvaibleInShop).Select<SupersonicItemSettings, ShopInAppDataItem>(ShopInAppDataItem.Create);
			_items.AddRange(videos);
		}

		private void AddCurrencyItems()
		{
			// Premium items are filtered, then ordered by SortPremiumItem, then wrapped as
			// entries.
			var availableItems = Core.PremiumShop.PremiumItems()
				.Where(FilterPremiumItem)
				.Sorted(SortPremiumItem)
				.Select<PremiumShopItem, ShopInAppDataItem>(ShopInAppDataItem.Create);
			_items.AddRange(availableItems);
		}

		private void OnUpdateHandler()
		{
			GetShopItems();

			if (_onUpdateComplete != null)
			{
				_onUpdateComplete();
			}
		}

		public void OnClickHandler(int index, System.Action onRefresh)
		{
			// Indexes past the list, such as padding slots, are ignored.
			if (index >= _items.Count)
			{
				return;
			}

			ShopInAppDataItem item = _items[index];
			if (item.ItemType == ShopInAppDataItemType.Video)
			{
				var videoItem = item.Video;
				// onRefresh runs whatever the video result is.
				Core.SupersonicManager.ShowRewardedVideo(videoItem.Placement, true, "EarnFreeStars", result => { onRefresh(); });
			}
			else
			{
				var premiumItem = item.Premium;
				// A sale item first shows a confirmation window, and the purchase starts only on
				// confirm. In both branches the shop items are updated after the purchase
				// completes and onRefresh then runs, whatever the result.
				if (premiumItem.ForSale)
				{
					var purchaseСonfirmContext = new SaleShoppingConfirmContext(premiumItem, premiumItem.SaleSetting, () =>
					{
						Core.PremiumShop.PurchaseItem(premiumItem, (loot, result) => { Core.PremiumShop.UpdateShopItems(onRefresh); }, PurchaseSource.Shop);
					});
					Ui.ShowWindow(purchaseСonfirmContext);
				}
				else
				{
					Core.PremiumShop.PurchaseItem(premiumItem, (loot, result) => { Core.PremiumShop.UpdateShopItems(onRefresh); }, PurchaseSource.Shop);
				}
			}
		}

		/// <summary>
		/// Orders by ascending Priority and breaks ties by ascending Price.
		/// </summary>
		private static int SortPremiumItem(PremiumShopItem a, PremiumShopItem b)
		{
			int cp = a.Priority.CompareTo(b.Priority);
			if (cp != 0)
			{
				return cp;
			}

			return a.Price.CompareTo(b.Price);
		}

		/// <summary>
		/// Keeps an item only if every check passes, in this order. A real-money item needs a store
		/// product that is available to purchase. The category must be Cash. The sale mode must be
		/// Always or match whether a sale is running. When Limits exist, each enabled limit is
		/// checked: time window, purchase count, level, PvP rating, total revenue and one-time
		/// offer. Bounds are inclusive, so a level equal to MinLevel or MaxLevel passes.
		/// </summary>
		private static bool FilterPremiumItem(PremiumShopItem item)
		{
			if (item.ForReal)
			{
				var product = Core.PremiumShop.GetPurchasableItem(item.ProductId);
				if (product == null || !product.availableToPurchase)
				{
					return false;
				}
			}

			if (item.Category != PremiumShopCategory.Cash)
			{
				return false;
			}

			if (item.SaleMode != PremiumShopSaleMode.Always)
			{
				var currentMode = Core.PremiumShop.Sale ? PremiumShopSaleMode.ForSale : PremiumShopSaleMode.NoSale;
				if (item.SaleMode != currentMode)
				{
					return false;
				}
			}

			if (item.Limits == null)
			{
				return true;
			}

			if (item.Limits.TimeLimitEnabled)
			{
				if (Core.PlayerProfile.CurrentTime < item.Limits.StartTime)
				{
					return false;
				}

				if (Core.PlayerProfile.CurrentTime > item.Limits.EndTime)
				{
					return false;
				}
			}

			// With CountLimit 3 and TotalPurchased 3 the remainder is 0 and the item is hidden.
			// With no purchase record for the product the item stays.
			if (item.Limits.CountLimitEnabled && Core.PremiumShop.PurchaseData != null)
			{
				var purchased = Core.PremiumShop.PurchaseData.FirstOrDefault(d => d.ProductId == item.ProductId);
				if (purchased != null)
				{
					if ((int)(item.Limits.CountLimit - purchased.TotalPurchased) <= 0)
					{
						return false;
					}
				}
			}

			if (item.Limits.LevelLimitEnabled)
			{
				int level = Core.PlayerProfile.Level;
				if (level < item.Limits.MinLevel)
				{
					return false;
				}

				if (level > item.Limits.MaxLevel)
				{
					return false;
				}
			}

			if (item.Limits.RatingLimitEnabled)
			{
				int rating = (int)Core.PlayerProfile.PVPRating;
				if (rating < item.Limits.MinRating)
				{
					return false;
				}

				if (rating > item.Limits.MaxRating)
				{
					return false;
				}
			}

			if (item.Limits.PayerLimitEnabled)
			{
				var totalPayment = Core.PlayerProfile.TotalRevenue;
				if (totalPayment < item.Limits.MinAmountOfPurchases)
				{
					return false;
				}

				if (totalPayment > item.Limits.MaxAmountOfPurchases)
				{
					return false;
				}
			}

			if (item.Limits.OneTimeOffer && Core.PremiumShop.PurchaseData != null)
			{
				var purchased = Core.PremiumShop.PurchaseData.FirstOrDefault(d => d.ProductId == item.ProductId);
				if (purchased != null)
				{
					if (purchased.PurchasedByPlayer)
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
