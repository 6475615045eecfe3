/*
 * Holds purchase restrictions for a shop item. Each group is an Enabled flag followed by its
 * bounds: time window, count, level range, rating range and number of purchases, with ribbon flags
 * on time and count and a one-time flag. Nothing here checks or applies them.
 */
using System;

using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
    [BsonIgnoreExtraElements]
	public class PremiumShopLimits
	{
		[Member(1)]
		public bool TimeLimitEnabled;
		
		[Member(2)]
		public DateTime StartTime;
		
		[Member(3)]
		public DateTime EndTime;

		[Member(4)]
		public bool TimeLimitRibbon;
		
		[Member(5)]
		public bool CountLimitEnabled;
		
		[Member(6)]
		public SecureInt CountLimit = 0;
		
		[Member(7)]
		public bool CountLimitRibbon;
		
		[Member(8)]
		public bool LevelLimitEnabled;
		
		[Member(9)]
		public SecureInt MinLevel = 0;
		
		[Member(10)]
		public SecureInt MaxLevel = 0;
		
		[Member(11)]
		public bool RatingLimitEnabled;
		
		[Member(12)]
		public SecureInt MinRating = 0;
		
		[Member(13)]
		public SecureInt MaxRating = 0;
		
		[Member(14)]
		public bool PayerLimitEnabled;
		
		[Member(15)]
		public SecureInt MinAmountOfPurchases = 0;
		
		[Member(16)]
		public SecureInt MaxAmountOfPurchases = 0;
		        
		[Member(17)]
		public bool OneTimeOffer;
    }
}
