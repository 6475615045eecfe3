/*
 * Bundles imported reward items, loot id arrays, shop icons, zone info and offer data, and renders
 * the array fields as one comma-joined string.
 */
using System.Collections.Generic;
using System.Linq;
using static Spark;

namespace PWD
{
	public class ImportData
	{
		[Member(1)]
		public RewardItem[] RewardItems;

		[Member(2)]
		public string[] LootItems;
		
		[Member(3)]
		public string[] ShopIcons;

		[Member(4)] 
		public List<MapZoneInfo> ZonesInfo;

		[Member(5)]
		public Dictionary<string, string> OfferLoot;
		
		[Member(6)]
		public Dictionary<string, OfferItemRecord> OfferSettings;
		
		[Member(7)]
		public string[] OfferLootSettings; //array of loot ids

		[Member(8)]
		public string[] RandomLoot; //array of loot ids
		
		public override string ToString()
		{
			// Only the five array fields are printed, while ZonesInfo, OfferLoot and OfferSettings
			// are left out. Each printed array must be non-null for Select and string.Join to
			// succeed.
			return string.Join(", ", new string[]
			{
				"RewardItems: " + string.Join(", ", RewardItems.Select(i => i.ToString()).ToArray()), 
				"LootItems: " + string.Join(", ", LootItems),
				"ShopIcons: " + string.Join(", ", ShopIcons),
				"OfferLootSettings: " + string.Join(", ", OfferLootSettings),
				"RandomLoot: " + string.Join(", ", RandomLoot)
			});
		}
    }
}
