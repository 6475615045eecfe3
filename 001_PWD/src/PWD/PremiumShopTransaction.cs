/*
 * Records one premium shop purchase: product, item, timestamps, state, receipt, source, price,
 * transaction id and a failure reason.
 */
using System;

using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using static Spark;



namespace PWD
{
    [BsonIgnoreExtraElements]
	public class PremiumShopTransaction
	{
		[Member(1)]
		public string ProductId;
		
		[Member(2)]
		public PremiumShopItem Item;
		
		[Member(3)]
		public DateTime CreatedTimestampUTC;

		[Member(4)]
		public DateTime UpdatedTimestampUTC;
		
		[Member(5)]
		public PremiumShopTransactionState State;
		
		[Member(6)]
		public string Receipt;
		
		[Member(7)]
		public PurchaseSource Source;
		
		[Member(8)]
		public SecureInt Price;
		
		[Member(9)]
		public string TransactionId;
		
		[Member(10)]
		public int FailureReason = -1;

		/// <summary>
		/// Sets only Source; every other field keeps its default, including a FailureReason of -1.
		/// </summary>
		public static PremiumShopTransaction Temp(PurchaseSource source)
		{
			return new PremiumShopTransaction {Source = source};
		}
	}
}
