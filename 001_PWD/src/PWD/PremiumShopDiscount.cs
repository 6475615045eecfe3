/*
 * Describes a shop item's discount: an enabled flag, optional ribbon text, a percentage Value and
 * a free flag, all read by PremiumShopItem.GetPriceWithDiscount.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
	public class PremiumShopDiscount
	{
		[Member(1)]
		public bool Enabled;
        
		[Member(2)]
		public bool EnabledRibbon = false;

		[Member(3)]
		public string RibbonText;

		[Member(4)]
		public SecureInt Value = 0;
		
		[Member(5)]
		public bool IsFree;
	}
}
