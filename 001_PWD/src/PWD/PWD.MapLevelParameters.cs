/*
 * Defines weighted item entries and per-level tuning: pools of weighted totems, anomalies, creeps,
 * events and runes, plus min and max counts and chance values. ItemWeight also resolves its Key to
 * entity settings on demand and keeps the result.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

using static Spark;

namespace PWD
{
	public class ItemWeight
	{
		[Member(1)] public string Key;
		[Member(2)] public float Weight;

		public ItemWeight(string key, float weight)
		{
			Key = key;
			Weight = weight;
		}

		public ItemWeight()
		{
		}

        /// <summary>
        /// Cache behind EntitySettings, filled on first read.
        /// </summary>
        private EntitySettings _entitySettings;
        public EntitySettings EntitySettings
        {
            // The first read looks Key up in SettingsStorage and stores the result, so a later
            // change to Key is not reflected; if the lookup yields null, every read repeats it.
            get { return _entitySettings ?? (_entitySettings = SettingsStorage.GetEntitySettings(Key)); }
        }
	}

	[BsonIgnoreExtraElements]
	public class MapLevelParameters
	{
		/// <summary>
		/// The five Available arrays carry no Member number, unlike the counts below.
		/// </summary>
		public ItemWeight[] AvailableTotems;
		public ItemWeight[] AvailableAnomalies;
		public ItemWeight[] AvailableCreeps;
		public ItemWeight[] AvailableEvents;
		public ItemWeight[] AvailableRunes;

		[Member(3)] public SecureInt MinTotemsCount = 0;
		[Member(4)] public SecureInt MaxTotemsCount = 0;
		[Member(5)] public SecureInt MinAnomaliesCount = 0;
		[Member(6)] public SecureInt MaxAnomaliesCount = 0;
		[Member(7)] public SecureInt MinWavesCount = 0;
		[Member(8)] public SecureInt MaxWavesCount = 0;
		/// <summary>
		/// These chance fields are whole numbers, unlike the float MajorChance in
		/// BaseSpawnSettings.
		/// </summary>
		[Member(9)] public SecureInt ZeroTotemTypeChance = 0;
		[Member(10)] public SecureInt OneTotemTypeChance = 0;
		[Member(11)] public SecureInt TwoTotemTypesChance = 0;
		[Member(12)] public SecureInt ThreeTotemTypesChance = 0;
		[Member(13)] public SecureInt ZeroAnomalyTypeChance = 0;
		[Member(14)] public SecureInt OneAnomalyTypeChance = 0;
		[Member(15)] public SecureInt TwoAnomalyTypesChance = 0;
		[Member(16)] public SecureInt ThreeAnomalyTypesChance = 0;
		[Member(17)] public SecureInt MinCreepMinorTypesCount = 0;
		[Member(18)] public SecureInt MaxCreepMinorTypesCount = 0;
		[Member(19)] public SecureInt MinCreepMajorTypesCount = 0;
		[Member(20)] public SecureInt MaxCreepMajorTypesCount = 0;
		[Member(21)] public SecureInt CreepBossTypesCount = 0;
		[Member(22)] public SecureInt MaxTopologyLevel = 0;
		[Member(23)] public SecureInt MajorWaveChance = 0;
		[Member(24)] public SecureInt EventChance = 0;
		[Member(25)] public SecureInt StartPrime = 0;
		[Member(26)] public SecureInt MinTopologyLevel = 0;
		[Member(27)] public SecureInt OneMoreMajorTypesChance = 0;
		[Member(28)] public SecureInt TwoMoreMajorTypesChance = 0;
	}
}
