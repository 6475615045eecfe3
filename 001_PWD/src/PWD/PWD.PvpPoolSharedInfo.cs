/*
 * Information held in a PvP pool about an owner's mining run: owner name and level, mine point,
 * boss card, difficulty and map.
 */
using System;

using static Spark;

namespace PWD
{
	public class PvpPoolSharedInfo
	{
		[Member(2)] public string OwnerName;
		[Member(3)] public string MinePointName;
		[Member(4)] public string BossCardId;
		[Member(1)] public SecureDouble NormalizedPvpRating = (SecureDouble) 0;
		[Member(5)] public SecureInt Difficulty = 0;
		[Member(6)] public DateTime TimeStartedUtc;
		/// <summary>
		/// PvpRating is a plain double, while NormalizedPvpRating uses SecureDouble.
		/// </summary>
		[Member(8)] public double PvpRating;
		[Member(9)] public SecureInt OwnerLevel = 0;
		[Member(10)] public MapLevel MapLevel;
		[Member(11)] public MineResourceStorage ResourceStorage;
		[Member(12)] public SecureInt CaptureReward = 0;
	}
}
