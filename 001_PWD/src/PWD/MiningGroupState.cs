/*
 * The serialized state of a mining group: a sequence index, the owner's name, level and two PvP
 * ratings, a boss card, a map level, resource storage and a capture reward.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class MiningGroupState
	{
		[Member(1)] public SecureInt SequenceIdx = 0;
		[Member(2)] public string OwnerName;
		[Member(3)] public int OwnerLevel;
		[Member(4)] public double OwnerPvpRating;
		[Member(5)] public double NormalizedOwnerPvpRating;
		[Member(6)] public string BossCardId;
		[Member(7)] public MapLevel MapLevel;
		[Member(8)] public MineResourceStorage ResourceStorage;
		[Member(9)] public int CaptureReward;
	}
}
