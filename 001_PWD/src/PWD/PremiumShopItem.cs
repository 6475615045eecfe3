/*
 * Describes one premium shop product with price, currency, category, discount and limits. Offer or
 * sale settings are fetched by LootId on first read, depending on Category and SaleMode.
 */
using static Spark;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class PremiumShopItem
	{
		[Member(1)]
		public string ProductId;
		
		[Member(2)]
		public bool ForReal;
		
		[Member(3)]
		public string LootId;

		[Member(5)]
		public SecureInt Price = 0;
		
		[Member(4)]
		public PremiumShopCategory Category;
		
		[Member(6)]
		public ResourceTypes Currency;

		[Member(7)]
		public string IconName;
		
		[Member(8)]
		public string TitleKey;
		
		[Member(9)]
		public SecureInt Priority = 0;

		
		[Member(10)]
		public SecureInt CardNum = 0;
		
		
		[Member(11)]
		public PremiumShopDiscount Discount;
		
		[Member(12)]
		public PremiumShopLimits Limits;

		[Member(13)]
		public uint SteamItemId;

		[Member(14)] 
		public PremiumShopSaleMode SaleMode;

		public OfferItemSetting OfferSetting
		{
			get
			{
				// Offer settings exist only for the Offers category; other categories return null
				// without a lookup. A non-null result is kept for later reads.
				if (IsOffer)
				{
					if (_offerSetting == null)
					{
						_offerSetting = SettingsStorage.GetOfferShopSetting(LootId);
					}
					return _offerSetting;
				}
				
				return null;
			}
		}

		public bool IsOffer
		{
			get { return Category == PremiumShopCategory.Offers; }
		}

		public bool IsSubscription
		{
			get { return Category == PremiumShopCategory.Subscription; }
		}

		public ShopItemSetting SaleSetting
		{
			get
			{
				// Same pattern as OfferSetting, but gated by SaleMode instead of Category.
				if (ForSale)
				{
					if (_saleSetting == null)
					{
						_saleSetting = SettingsStorage.GetSaleShopSetting(LootId);
					}
					return _saleSetting;
				}
				
				return null;
			}
		}

		public bool ForSale
		{
			get { return SaleMode == PremiumShopSaleMode.ForSale; }
		}

		private OfferItemSetting _offerSetting;
		private ShopItemSetting _saleSetting; 

		public int GetPriceWithDiscount()
		{
			// A missing or disabled discount returns the full price, even when IsFree is set.
			if (Discount == null || !Discount.Enabled)
			{
				return Price;
			}

			if (Discount.IsFree)
			{
				return 0;
			}
			// Integer division truncates the discount. Price 99 at Value 10 gives 99 - 9 = 90, and
			// Price 200 at Value 15 gives 200 - 30 = 170.
			return Price - ((Price * Discount.Value) / 100);
		}
	}
}
