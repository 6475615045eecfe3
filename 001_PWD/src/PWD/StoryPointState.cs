/*
 * Story map point state that adds play, win and loss counters; BSON reading skips unknown stored
 * fields.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class StoryPointState : MapPointState
	{
		[Member(10)] public int PlayCount;
		[Member(11)] public int WinCount;
		[Member(12)] public int LossCount;
	}
}
