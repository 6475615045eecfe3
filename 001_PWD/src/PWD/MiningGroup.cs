/*
 * A serialized mining group: its id, map point name, owner player id and current state.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class MiningGroup
	{
		[Member(1)] public string Id;
		[Member(2)] public string PointName;
		[Member(3)] public UInt32 OwnerPlayerId;
		[Member(4)] public MiningGroupState State;
	}
}
