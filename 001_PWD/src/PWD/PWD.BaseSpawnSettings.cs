/*
 * Holds a level's spawn setup (wave counts, weighted creeps, named paths and starting entities)
 * and offers lookups over those arrays. Paths and StartEntities must be non-null before their
 * lookups run.
 */
using System.Linq;

using static Spark;

using Newtonsoft.Json;
using MongoDB.Bson.Serialization.Attributes;

namespace PWD
{
	/// <summary>
	/// Stored documents that carry fields this class lacks still deserialize instead of failing.
	/// </summary>
	[BsonIgnoreExtraElements]
	public class BaseSpawnSettings
	{
		[Member(1)] public SecureInt WavesCount = 0;
		[Member(2)] public ItemWeight[] CreepSet;
		[Member(3)] public PathSettings[] Paths;
		[Member(4)] public SpawnEntitySettings[] StartEntities;
		[Member(5)] public SecureInt MinorWavesCount = 0;
		[Member(6)] public SecureFloat MajorChance = (SecureFloat) 0f;
		[Member(7)] public SessionMode Mode;
		[Member(8)] public string LevelName;
		[Member(9)] public SecureInt StartPrime = 0;
		[Member(10)] public SecureFloat TopologyDifficaltyInc = 0;
		[Member(11)] public SecureInt CompleteCount = 0;
		[Member(12)] public string[] SpawnNodesForPositiveEvents;

		/// <summary>
		/// Scans Paths in order and returns the first entry whose Name matches exactly, or null
		/// when none does.
		/// </summary>
		public PathSettings GetPathByName(string name)
		{
			for (int i = 0; i < Paths.Length; i++)
			{
				if (Paths[i].Name == name)
				{
					return Paths[i];
				}
			}
			return null;
		}

		public bool ContainesNight()
		{
			for (int i = 0; i < StartEntities.Length; i++)
			{
				if (StartEntities[i].EntityName == "night_magic")
					return true;
			}
			return false;
		}

		public string[] CreepSetStatistic()
		{
			// Returns null, not an empty array, when CreepSet is null.
			return CreepSet?.Select(iw => iw.Key).ToArray();
		}
	}
}
