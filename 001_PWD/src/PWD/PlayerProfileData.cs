/*
 * Holds a player's server-side profile as one object that is serialized by Member ordinal and
 * mapped to BSON for MongoDB. Several fields keep older stored element names through BsonElement,
 * so existing documents still load into renamed C# fields. Some fields are excluded with
 * BsonIgnore and live only in memory. Map point progress is split across six typed containers, and
 * the helper methods enumerate those containers either by session mode or all at once.
 * PveSpawnTime pairs a session mode and a difficulty mode with a spawn time, and is stored in
 * NextPveSpawnTimeList.
 */
using System;
using System.Collections.Generic;

using static Spark;
using SharedTypes;

using MongoDB.Bson.Serialization.Attributes;

namespace PWD
{
	/// <summary>
	/// With this attribute, stored documents that contain elements no longer declared here still
	/// deserialize, and the unknown elements are dropped instead of raising an error.
	/// </summary>
	[BsonIgnoreExtraElements]
	public class PlayerProfileData
	{
		public const int PROFILE_DATA_MAJOR_VERSION = 91;
		public const int PROFILE_DATA_MINOR_VERSION = 1;

		// bump this version when it is necessary to change profile contents
		// used in ugly profile versioning system to upgrade
		// PlayerProfileData (server version) and PersistentProfileData (app version)

		[Member(1)] public SecureInt MinorVersion = 0;
		[Member(2)] public string Name;
		[Member(3)] public PlayerProfileResourceData ResourceData = new PlayerProfileResourceData();
		[Member(4)] public SecureInt Level = 0;
		[Member(5)] public PlayerProfileCardCollectionData CardCollectionData = new PlayerProfileCardCollectionData();
		[Member(6)] public Dictionary<string, MapZoneState> ZonesState = new Dictionary<string, MapZoneState>();
		/// <summary>
		/// Unlike most collection fields here, these six containers have no initializer and stay
		/// null until they are assigned or deserialized. GetPvePointsState and PointsContainers use
		/// them as they are, so callers need them populated first.
		/// </summary>
		[Member(7)] public PointsStateContainer<MinePointState> MinesState;
		[Member(8)] public PointsStateContainer<EpvePointState> EpvesState;
		[Member(9)] public PointsStateContainer<StoryPointState> StoriesState;
		[Member(10)] public PointsStateContainer<BonusPointState> BonusesState;
		[Member(11)] public PointsStateContainer<RaidPointState> RaidsState;
		[Member(12)] public PointsStateContainer<RpvePointState> RpvesState;
		/// <summary>
		/// FriendPvesState is marked BsonIgnore, so it is never written to the database. After a
		/// load it starts as the fresh empty dictionary from this initializer.
		/// </summary>
		[BsonIgnore] public Dictionary<string, MapPointState> FriendPvesState = new Dictionary<string, MapPointState>();
		[Member(13)] public DateTime LastUpdatedTimeUtc;
		[Member(14)] public DateTime LastTimeMineAutoAddedUtc;

		// mine groups history contains information about mining the same mine group
		// CardMiningArray.MineGroupName shows the mine group that perticular mine is in
		[Member(15)] public Dictionary<string, DateTimeList> MineGroupsWorkingHistory = new Dictionary<string, DateTimeList>();
		[Member(16)] public Dictionary<string, DateTimeList> MineGroupsDisplayHistory = new Dictionary<string, DateTimeList>();
		[Member(17)] public SecureInt AdvancedTimeMinutes = 0;

		[Member(18)] public DateTime NextEndlessPveSpawn;

		/// <summary>
		/// The value is stored under the element name "EpveLevelParameters", so documents that
		/// carry that name still map onto this field.
		/// </summary>
		[Member(19)][BsonElement("EpveLevelParameters")] public MapLevelParameters Unused5; // never used

		[Member(20)][BsonElement("PvpLevelParameters")] public MapLevelParameters Unused6; // never used
		[Member(21)] public MessageQueue IncomingMessageQueue = new MessageQueue();
		[Member(22)] public SecureInt LastIncomingMessageOrdinal = 0;
		[Member(23)] public DateTime LastTimeOpponentAutoAddedUtc;
		[Member(24)] public MessageQueue OutgoingMessageQueue = new MessageQueue();
		[Member(25)] public SecureInt LastOutgoingMessageOrdinal = 0;

		[Member(26)] public SecureInt PvpSessionsPlayed = 0;
		[Member(27)] public SecureDouble CachedPvpRating = 0;

		[Member(28)] public List<StoredUiMessage> ActiveUiMessages = new List<StoredUiMessage>();

		[Member(29)] public PlayerProfileTaskData TaskData = new PlayerProfileTaskData();
		[Member(30)] public DateTime NextBonusTime;

		/// <summary>
		/// Level num of max aviable epve, for this player.
		/// This level increased when player start last level on this block.
		/// Reseted when new block where created for player
		/// Setted to 0 if player has no epves, left.
		/// </summary>
		[Member(31)] public SecureInt BlockProgressLevel = 0;

		/// <summary>
		/// Recently won missions (win triggers)
		/// </summary>
		[Member(32)] public List<ProfileTrigger> WinTriggers = new List<ProfileTrigger>();

		/// <summary>
		/// Map Level (mission name) -> Prefab Name to override
		/// cheats only
		/// </summary>
		[Member(33)] public Dictionary<string, string> MapPointLevelsOverride = new Dictionary<string, string>();
		[Member(34)] public PlayerProfileTalentsData TalentsData = new PlayerProfileTalentsData();

		[Member(35)] public PlayerProfileRegistryData RegistryData = new PlayerProfileRegistryData();
		
		[Member(36)] public bool IsStopMiningDisabled;

		/// <summary>
		/// LootData is excluded from BSON, so only SerializedLootData below survives a save. On
		/// load, LootData is the new empty instance created by this initializer.
		/// </summary>
		[BsonIgnore] public PlayerProfileLootData LootData = new PlayerProfileLootData();
		[Member(37)] public byte[] SerializedLootData;
		
		/// <summary>
		/// Member ordinal 38 is not assigned to any field in this class, so the numbering jumps
		/// from 37 to 39.
		/// </summary>
		[Member(39)] public bool WasLevelUp;

		[Member(40)] public RegularCardInstance PendingLevelupCardBonus_Deprecated;

		[Member(41)] public List<string> PriorityPvpAssignments = new List<string>();
		
		[Member(42)] public PlayerProfileTutorialData TutorialData = new PlayerProfileTutorialData();

		[Member(43)] public DateTime LastBossExpCalculationUtc;
		
		[Member(44)] public string LastMission; // recently played mission, regardless of level up state
		
		[Member(45)] public string MaxAvailableStoryMission; // maximum story mission

		[Member(46)] public List<PremiumShopTransaction> PremiumShopTransactions = new List<PremiumShopTransaction>();

		[Member(47)] public bool SpeedUp;

		[Member(48)] public MapLevelParameters RaidLevelParameters = new MapLevelParameters();

		[Member(49)] public Dictionary<string, SecureFloat> LevelPrefabsWeight = new Dictionary<string, SecureFloat>();
		[Member(50)] public List<string> UnconfirmedSessionUids = new List<string>();

		[Member(51)] public PlayerProfileRandomShopData RandomShopData = new PlayerProfileRandomShopData();
		[Member(52)] public bool IsHardModeUnlocked;
		[Member(53)] public List<FriendInfo> FriendsInfo;
		[Member(54)] public bool IsFriendCardsUnlocked;
		/// <summary>
		/// These three unlock tables and the RpveLevelParameters field below keep their stored
		/// element names through BsonElement, like the other renamed fields.
		/// </summary>
		[Member(55)][BsonElement("PveUnlockTable")] public List<UnlockElement> Unused4; // never used
		[Member(56)][BsonElement("PvpUnlockTable")] public List<UnlockElement> Unused3; // never used
		[Member(57)][BsonElement("ContentUnlockTable")] public List<UnlockElement> Unused1; // never used

		[Member(58)][BsonElement("RpveLevelParameters")] public MapLevelParameters Unused2; // never used
		[Member(59)]  public SecureInt AdvanceTimeSeconds = 0;
		/// <summary>
		/// new DateTime() is DateTime.MinValue, so a profile that has never been set reads as the
		/// earliest possible time for this field.
		/// </summary>
		[Member(60)][BsonElement("NextPveSpawn")]  public DateTime NextPveSpawn = new DateTime();
		[Member(61)]  public List<string> RequiredChestLoot = new List<string>();
		[Member(62)]  public bool IsPlayerNameSet;

		[Member(63)] public SecureLong FirstLoginUnixTimestamp = 0L;
		[Member(64)] public SecureLong LastLoginUnixTimestamp = 0L;
		[Member(65)] public SecureLong FirstPaymentUnixTimestamp = 0L;
		[Member(66)] public SecureLong LastPaymentUnixTimestamp = 0L;
		[Member(67)] public SecureInt TotalRevenue = 0;
		[Member(68)] public SecureInt ActualLevel = 0;
		/// <summary>
		/// UnlockedBonuses is explicitly null, unlike the other dictionaries, which start empty.
		/// Code that reads it must handle the unset case.
		/// </summary>
		[Member(69)] public Dictionary<GameBonus, SecureInt> UnlockedBonuses = null;

		[Member(70)] public int WinInRowCount = 0;
		/// <summary>
		/// These three fields keep the stored names NextRaidSpawn, NextRpveSpawn and NextEpveSpawn.
		/// Their values therefore still load from older documents into the fields with the Old
		/// suffix.
		/// </summary>
		[Member(71)][BsonElement("NextRaidSpawn")] public DateTime NextRaidSpawnOld = new DateTime();
		[Member(72)][BsonElement("NextRpveSpawn")] public DateTime NextRpveSpawnOld = new DateTime();
		[Member(73)][BsonElement("NextEpveSpawn")] public DateTime NextEpveSpawnOld = new DateTime();
		
		[Member(74)] public Dictionary<string, ContextOfferState> ContextOffers = new Dictionary<string, ContextOfferState>();
		/// <summary>
		/// Spendings is keyed by exact DateTime values. Two amounts recorded at the same DateTime
		/// collide on one key, so there is at most one entry per DateTime.
		/// </summary>
		[Member(75)] public Dictionary<DateTime, SecureInt> Spendings = new Dictionary<DateTime, SecureInt>();
		[Member(76)] public SecureInt CurrentDailyRewardIndex = 0;
		[Member(77)] public DateTime NextDailyRewardTime;
		[Member(78)] public DateTime NextResetProfileAvailableTime;
		[Member(79)] public List<PveSpawnTime> NextPveSpawnTimeList = new List<PveSpawnTime>();
		[Member(80)] public SecureInt CurrentDailyRewardLevel = 0;
		[Member(81)] public List<string> AddedNewZones = new List<string>();
		[Member(82)] public string SpenderGroup;
		[Member(83)] public SecureInt PveRating = 0;
		[Member(84)] public DateTime NextGreaterSpenderGroupTime;
		[Member(85)] public DateTime NextActiveOfferTime;
		[Member(86)] public Dictionary<OfferGroup, OfferGroupState> OfferGroups = new Dictionary<OfferGroup, OfferGroupState>();
		[Member(87)] public TimeSpan DailyRewardTimeOffset;
		[Member(88)] public DateTime NextFriendHelpTime;
		[Member(89)] public List<string> ForceOfferQueue = new List<string>();
		[Member(90)] public SecureInt FixVersion = 0;
		[Member(91)] public PlayerProfileRewardedVideoData RewardedVideoData = new PlayerProfileRewardedVideoData();
		[Member(92)] public PlayerProfileShipTalentsData ShipTalentsData = new PlayerProfileShipTalentsData();

		[Member(93)] public Dictionary<string, PvpMineRecord> LeagueRecords = new Dictionary<string, PvpMineRecord>();

        [Member(94)] public Dictionary<string, TimeOfferState> TimeOffers = new Dictionary<string, TimeOfferState>();
        [Member(95)] public DateTime DailyTimeOffersRefreshTime;
        [Member(96)] public DateTime WeeklyTimeOffersRefreshTime;

        [Member(97)] public PlayerProfileGMEventProgression GMEvents = new PlayerProfileGMEventProgression();

        [Member(98)] public DateTime OperatorTimeOffersEditTime;

        [Member(99)] public SecureLong BoostBegin = 0L;
        [Member(100)] public SecureInt BoostCount = 0;

        [Member(101)] public List<string> PurchasedPremiumItems = new List<string>();

        /// <summary>
        /// This is a lazy iterator that picks one container by mode: Endless reads EpvesState, Raid
        /// reads RaidsState and Replayable reads RpvesState. Any other SessionMode yields nothing
        /// at all. The container field is read only when enumeration starts, so a null container
        /// surfaces there rather than at the call.
        /// </summary>
        public IEnumerable<MapPointState> GetPvePointsState(SessionMode sessionMode)
		{
			// Each point type here must convert to MapPointState for the yield return to compile,
			// which lets callers treat the results uniformly.
			if (sessionMode == SessionMode.Endless)
			{
				foreach (var state in EpvesState.Points) yield return state;
			}
			else if (sessionMode == SessionMode.Raid)
			{
				foreach (var state in RaidsState.Points) yield return state;
			}
			else if (sessionMode == SessionMode.Replayable)
			{
				foreach (var state in RpvesState.Points) yield return state;
			}
		}

		/// <summary>
		/// This overload yields the points of all three PvE containers in a fixed order: endless
		/// first, then raid, then replayable. Mines, stories and bonuses are not included.
		/// </summary>
		public IEnumerable<MapPointState> GetPvePointsState()
		{
			foreach (var state in EpvesState.Points) yield return state;
			foreach (var state in RaidsState.Points) yield return state;
			foreach (var state in RpvesState.Points) yield return state;
		}

		/// <summary>
		/// This yields all six containers in declaration order, without any null check, as the
		/// IPointsStateContainer interface. That lets a caller run the same step over every point
		/// type. For example, a profile with StoriesState unset still yields six items, and the
		/// third one is null.
		/// </summary>
		public IEnumerable<IPointsStateContainer> PointsContainers()
		{
			yield return MinesState;
			yield return EpvesState;
			yield return StoriesState;
			yield return BonusesState;
			yield return RaidsState;
			yield return RpvesState;
		}
	}

	/// <summary>
	/// This is one scheduled PvE spawn entry. Time defaults to DateTime.MinValue when it is not
	/// set.
	/// </summary>
	public class PveSpawnTime
	{
		[Member(1)]  public SessionMode SessionMode;
		[Member(2)]  public DifficultyMode DifficultyMode;
		[Member(3)]  public DateTime Time = new DateTime();
	}
}
