/*
 * Describes one spawn entry: which entity spawns, how many, from which tile and along which path.
 * It also holds delays, a Swarm value and extra modifiers.
 */
using Newtonsoft.Json;

using static Spark;

namespace PWD
{
	public class SpawnEntitySettings
	{
		public SpawnEntitySettings ()
		{
		}

		[Member(1)] public string Group;
		[Member(2)] public string EntityName;
		[Member(3)] public string SpawnTileName;
		[Member(4)] public string PathName;
		[Member(8)] public SecureInt Count = 0;
		[Member(5)] public bool CheckDead;
		[Member(6)] public float DelayWave;
		[Member(7)] public float DelayBetween;
		[Member(10)] public SecureInt Swarm = 0;

		[Member(9)] public ModifierSettings[] AdditionalModifiers;
	}
}
