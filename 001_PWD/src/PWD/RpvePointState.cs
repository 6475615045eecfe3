/*
 * State of a map point played in replayable sessions: its rolled loot, plus a predefined loot
 * index that defaults to -1, the value SettingsStorage returns when no index exists.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class RpvePointState : MapPointState
	{
		[Member(10)] public List<LootElement> Loot = new List<LootElement>();
		[Member(11)] public SecureInt PredefinedLootIndex = -1;

		public override SessionMode SessionMode
		{
			get { return SessionMode.Replayable; }
		}
	}
}
