/*
 * State of a map point played as a raid, adding its loot resource; stored fields unknown to this
 * class are skipped on deserialization.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class RaidPointState : MapPointState
	{
		[Member(10)] public PlayerResource LootResource;

		/// <summary>
		/// Always Raid, whatever the stored data holds.
		/// </summary>
		public override SessionMode SessionMode
		{
			get { return SessionMode.Raid; }
		}
	}
}
