/*
 * Records, for one ProductId, how many times it was purchased and whether the player bought it.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
	public class PremiumShopPurchaseData
	{
		[Member(1)]
		public string ProductId;
		
		[Member(2)]
		public SecureInt TotalPurchased = 0;
		
		[Member(3)]
		public bool PurchasedByPlayer;
	}
}
