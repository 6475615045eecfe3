using System;

using static Spark;

namespace PWD
{
	public class PvpOpponent
	{
		[Member(1)] public PvpPoolSharedInfo SharedInfo;
		[Member(2)] public DateTime TimeGivenUtc;
		[Member(3)] public string MiningGroupId;
		[Member(4)] public PvpOpponentKind Kind;
		[Member(5)] public UInt32 OwnerPlayerId;	// Non-zero, if the opponent was created by some player's device
	}
}
