/*
 * Groups the shop's item list, purchase records and a server config. The config carries a fixed
 * document Id, notification categories, a sale flag and price tables.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;


namespace PWD
{
    [BsonIgnoreExtraElements]
	public class PremiumShopSettings
	{
		[Member(1)]
		public List<PremiumShopItem> Items;
		
		[Member(2)]
		public List<PremiumShopPurchaseData> PurchaseData;

		[Member(3)]
		public PremiumShopConfig ServerConfig;
	}

    [BsonIgnoreExtraElements]
    public class PremiumShopConfig
	{
		[BsonId]
		[Member(1)]
		public string Id = "shop_config";
        
		[Member(2)]
		public List<PremiumShopCategory> Notifications = new List<PremiumShopCategory>();
        
		[Member(3)]
		public bool Sale;
		
		[Member(4)]
		public Dictionary<int, List<int>> StandalonePrices = new Dictionary<int, List<int>>();
		
		/// <summary>
		/// Unlike the other fields, this one has no Member tag.
		/// </summary>
		public Dictionary<PremiumShopLocationGroup, string> LocationGroups = new Dictionary<PremiumShopLocationGroup, string>();

		public PremiumShopConfig Clone()
		{
			// The copy shares the same list and dictionaries as the original, so changes to their
			// contents show in both. Id falls back to its "shop_config" initializer.
			return new PremiumShopConfig()
			{
				Notifications = Notifications,
				Sale = Sale,
				LocationGroups = LocationGroups,
				StandalonePrices = StandalonePrices,
			};
		}
	}
}
