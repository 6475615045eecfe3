/*
 * MapLevel ties a prefab and map to groups and spawn settings. EpveProgress records stage index,
 * prime, health and towers, each tower keyed by node.
 */
using static Spark;

using MongoDB.Bson.Serialization.Attributes;


namespace PWD
{
	public class EpveTowerInfo
	{
		[Member(1)] public string NodeId;
		[Member(2)] public string EntityName;
		[Member(3)] public SecureFloat Health = (SecureFloat)0f;
	}

	public class EpveProgress
	{
		/// <summary>
		/// With BsonIgnoreIfDefault, a zero stage index or a null Towers array is left out of the
		/// stored document.
		/// </summary>
		[Member(1)][BsonDefaultValue(0)][BsonIgnoreIfDefault] public SecureInt EndlessStageIndex = 0;
		[Member(3)][BsonDefaultValue(null)][BsonIgnoreIfDefault] public EpveTowerInfo[] Towers;
		[Member(4)] public SecureInt Prime = 0;
		[Member(5)] public SecureInt Health = 0;
	}

	public class MapLevel
	{
		[Member(1)] public string PrefabName;
		[Member(2)] public string MapName;
		[Member(3)] public SecureInt Prime = 0;
		[Member(4)] public GroupSetting[] Groups;
		[Member(5)] public BaseSpawnSettings BaseSpawnSettings;
		/// <summary>
		/// Unlike the other fields, SpawnSettings carries no Member number.
		/// </summary>
		public SpawnSettings SpawnSettings;
	}
}
