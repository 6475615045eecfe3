/*
 * Request naming a mine point and mining id, with an optional boss card, difficulty, resources and
 * map level.
 */
using static Spark;


namespace PWD
{
	public class MiningRequest
	{
		[Member(1)] public string MinePointName;
		[Member(2)] public string MiningId;

		[Member(3)] public string BossCardId;		// may be null
		[Member(4)] public SecureInt Difficulty = 0;
		[Member(5)] public MineResourceStorage ResourceStorage;
		[Member(6)] public MapLevel MapLevel;
	}
}
