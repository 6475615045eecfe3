/*
 * A persisted record of one essence transform: its essence type, target quality, end time and a
 * completion flag.
 */
using System;
using static Spark;
using MongoDB.Bson.Serialization.Attributes;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class EssenceTransformRecord
	{
		[Member(1)]
		public DateTime EndTime;

		[Member(2)]
		public EssenceTypes EssenceType;

		[Member(3)]
		public SecureInt TargetEssenceQuality = 0;

		[Member(4)]
		public bool IsComplete;
	}
}
