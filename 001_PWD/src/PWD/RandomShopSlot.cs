/*
 * One slot of a random shop: the card offered, its currency and price, a purchased flag and a
 * float discount.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using static Spark;



namespace PWD
{
    [BsonIgnoreExtraElements]
	public class RandomShopSlot
	{        
		[Member(2)]
		public ResourceTypes Currency;
		
 		[Member(3)]
		public RegularCardInstance CardInstance;
		
		[Member(5)]
		public SecureInt Price = 0;
		
		[Member(6)]
		public bool Purchased;
		
		[Member(7)]
		public float Discount;
    }
}
