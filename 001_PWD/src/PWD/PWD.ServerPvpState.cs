/*
 * Server-side PvP state holding the mining groups. The list starts empty rather than null.
 */
using System.Collections.Generic;

using static Spark;

using MongoDB.Bson.Serialization.Attributes;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class ServerPvpState
	{
		[Member(1)] public List<MiningGroup> MiningGroups = new List<MiningGroup>();
	}
}
