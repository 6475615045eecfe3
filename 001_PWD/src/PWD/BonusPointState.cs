/*
 * Saved state of a bonus map point: the loot cards waiting there and the time it spawned.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class BonusPointState : MapPointState
	{
		[Member(10)] public List<BonusLootCard> Loot = new List<BonusLootCard>();
		[Member(11)] public DateTime Cooldown;
	}
}
