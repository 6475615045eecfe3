/*
 * Serialized mine storage: the resource type, level and mining start time, with counts of prime
 * taken by the owner and by others. The parameterless constructor keeps the defaults, while the
 * other constructor sets the start time, type and level.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class MineResourceStorage
	{
		[Member(1)] public PlayerResourceType ResourceType;
		[Member(2)] public SecureInt Level = 0;
		[Member(3)] public DateTime MiningStartTime;
		[Member(4)] public int PrimeTakenByOwner;
		[Member(5)] public int PrimeTakenByOthers;

		public MineResourceStorage()
		{
		}

		public MineResourceStorage(DateTime miningStartTime, PlayerResourceType resourceType, int level)
		{
			MiningStartTime = miningStartTime;
			ResourceType = resourceType;
			Level = level;
		}
	}
}
