using BELVANEX;
namespace PWD
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static Spark;
    using UnityEngine;
    using MongoDB.Bson.Serialization.Attributes;

    // version wrapper around the player profile
    [BsonIgnoreExtraElements]
    public class VersionedPlayerProfileData
    {
        [Member(2)]
        public PlayerProfileData Data;

        [Member(3)]
        public bool RetryCommit;

        // version defaults to starting version
        [Member(1)]
        public PlayerProfileVersion Version = new PlayerProfileVersion();

        public static string GenerateCommitId()
        {
            return Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Substring(0, 22);
        }
    }

    // container for a UI message stored in mailbox
    [BsonIgnoreExtraElements]
    public class StoredUiMessage
    {
        [Member(1)]
        public DateTime TimeAddedUtc;

        [Member(2)]
        public MailboxMessageContainer Container;

        [Member(3)]
        public bool WasRead;

        public StoredUiMessage()
        {
            
        }

        public StoredUiMessage(MailboxMessageContainer container, DateTime time)
        {
            this.Container = container;
            this.TimeAddedUtc = time;
            this.WasRead = false;
        }

        public void MarkAsRead()
        {
            this.WasRead = true;
        }

        public bool NeedsInteraction
        {
            get
            {
                return this.Container.Message.NeedsInteraction;
            }
        }
    }

    // class keeping track of the player's task execution progresses
    [BsonIgnoreExtraElements]
    public class QuestProgress
    {
        [Member(1)]
        public SecureInt Progress = 0;  // progresses made in the quest

        [Member(2)]
        public DateTime LastProgressTime;  // the last time when the quest progressed

        [Member(4)]
        public bool Completed;

        public TaskSettings Settings { get; set; }  // local reference to the settings object

        public QuestProgress(DateTime startTime)
        {
            this.LastProgressTime = startTime;
        }

        public QuestProgress()
        {
        }
    }

    [BsonIgnoreExtraElements]
    public class CardPrototype
    {
        // id of the card
        [Member(1)]
        public string Id;

        // fuse level of the card
        // default to min fuse
        [Member(2)]
        public SecureInt FuseLevel = 1;

        // rarity of the card
        [Member(3)]
        public SecureInt Rarity = 0;

        public CardPrototype()
        {

        }

        public CardPrototype(string id)
        {
            this.Id = id;
        }

        public CardPrototype(string id, int fuseLevel, int rarity)
        {
            this.Id = id;
            this.FuseLevel = fuseLevel;
            this.Rarity = rarity;
        }
    }

    [BsonIgnoreExtraElements]
    public class ProfileTrigger
    {
        // ui name of the trigger point
        [Member(0)]
        public string PointName;

        // registry key where the profile part is stored
        [Member(1)]
        public ProfileRegistryKeys RegistryKey;
    }

    public class PlayerProfileTutorialData
    {
        [Member(0)]
        public Dictionary<string, TutorialHelperStates> States = new Dictionary<string,TutorialHelperStates>();

        public TutorialHelperStates GetState(string key)
        {
            TutorialHelperStates state;
            if (States.TryGetValue(key, out state))
            {
                return state;
            }
            else
            {
                return TutorialHelperStates.None;
            }
        }
    }

    public class PlayerTalent
    {
        // talent code
        [Member(0)]
        public TalentType Type;

        // talent level
        [Member(3)]
        public SecureInt Level = 0;

        // talent boost flag
        [Member(1)]
        public bool Boost = false;

        // start time from boost
        [Member(2)]
        public DateTime BoostStartTime;

        // bonus, if any attached to the talent
        [Member(4)]
        public PlayerTalentBonus Bonus;

        // optional value attached to the talent
        [Member(5)]
        public SecureInt Value = 0;
    }

    public class ShipTalentState
    {
        // talent boost flag
        [Member(1)]
        public bool Boost;

        // start time from boost
        [Member(2)]
        public DateTime BoostStartTime;

        // end time of the crafting
        [Member(4)]
        public DateTime CraftEndTime;

        // talent level
        [Member(3)]
        public SecureInt Level = 0;

        [Member(5)]
        public bool CraftComplete = true;
    }

    public class CraftingTalentState
    {
        // end time of the crafting
        [Member(0)]
        public DateTime CraftEndTime;

        // crafting completion flag
        [Member(1)]
        public bool CraftComplete;

        // talent being crafted
        [Member(2)]
        public PlayerTalent CraftingTalent;

        // talent boost flag
        [Member(3)]
        public bool Boost = false;
    }

    [BsonIgnoreExtraElements]
    public class PlayerProfileTalentsData
    {
        // total increase granted by talents to player in maximum mining points
        [Member(0)]
        public SecureInt MaximumMinePointsIncrease = 0;

        // all the talents of this player as a combination of type and level
        [Member(2)]
        public List<PlayerTalent> TalentList = new List<PlayerTalent>();

        // talent crafting state
        [Member(1)]
        public CraftingTalentState CraftingState;

        // slot counts
        [Member(4)]
        public SecureInt GunSlots = 0;
        [Member(5)]
        public SecureInt HangarSlots = 0;
        [Member(6)]
        public SecureInt DriveSlots = 0;

        // additional hp for the session entry
        [Member(7)]
        public SecureInt AdditionalSessionEntryHp = 0;

        // the number of slots the player has unlocked
        [Member(8)]
        public SecureInt UnlockedSlotCount = 0;
    }

    [BsonIgnoreExtraElements]
    public class PlayerProfileShipTalentsData
    {
        [Member(0)]
        public Dictionary<ShipTalentType, ShipTalentState> TalentState = new Dictionary<ShipTalentType, ShipTalentState>();

        // the player's selection of the crew members for the session
        [Member(1)]
        public RegularCardInstance[] CrewMembers = new RegularCardInstance[6];
    }

    [BsonIgnoreExtraElements]
    public class PlayerProfileRandomShopData
    {
        // the list of items in the random shop
        [Member(1)]
        public RandomShopSlot[] RandomShopSlots;

        // this is the time that all items were refreshed
        [Member(3)]
        public DateTime TimeSinceSlotsRefresh;

        // has the timer started counting?
        [Member(4)]
        public bool CountingStarted;

        [Member(2)]
        [BsonElement("RandomShopSlotCount")]
        public SecureInt Unused = 0;

        // a flag indicating if the shop has newly added items
        [Member(5)]
        public bool HasNewItems = true;

        // number of free refreshes
        [Member(6)]
        public SecureInt FreeRefreshCount = 0;

        // next reset time of the free refreshes
        [Member(7)]
        public DateTime NextFreeRefreshReset = default(DateTime);
    }

    [BsonIgnoreExtraElements]
    public class PlayerProfileRewardedVideoData
    {
        // list of already obtained shards through watching videos
        [Member(1)]
        public List<string> ObtainedShards = new List<string>();

        // watch count of shard rewarded videos
        [Member(3)]
        public int WatchedShardVideoCount;

        // next refresh time of the watched videos
        [Member(2)]
        public DateTime NextWatchedVideoRefresh = default(DateTime);
        
        // time for next video booster
        [Member(4)]
        public DateTime NextVideoBooster = default(DateTime);

        // watch count of booster rewarded videos
        [Member(5)]
        public SecureInt WatchedBoosterVideoCount = 0;

        // watch count of activate node rewarded videos
        [Member(6)]
        public int WatchedActivateNodeVideoCount;
    }

    [BsonIgnoreExtraElements]
    public class PlayerProfileRegistryData
    {
        // seen-unseen state of the cards
        [Member(1)]
        public Dictionary<string, bool> CardsSeen = new Dictionary<string, bool>();
        
        [Member(2)]
        public Dictionary<ProfileRegistryKeys, string> TextKeys = new Dictionary<ProfileRegistryKeys, string>();

        [Member(3)]
        public Dictionary<ProfileRegistryKeys, int> NumberKeys = new Dictionary<ProfileRegistryKeys, int>();
    }

    [BsonIgnoreExtraElements]
    public class PlayerProfileLootData
    {
        // state for each loot unit
        [Member(1)]
        public Dictionary<string, LootState> LootStates = new Dictionary<string, LootState>();

        // predefined loot of the player for the shop
        [Member(2)]
        public List<CardPrototype> PredefinedShopQueue = new List<CardPrototype>();

        // Lost Loot of the player
        [Member(3)]
        public string LostLootId = string.Empty;

        // Amount of lost loot
        [Member(4)]
        public SecureInt LostLootAmount = 0;

        // action type of the lost loot
        [Member(5)]
        public CurrencyAction LostLootAction = CurrencyAction.Unknown;
    }

    // friend card cooldown data
    public class FriendCardCooldown
    {
        public string CardUid;
        public DateTime LatsUsedUtc;

        public FriendCardCooldown()
        {

        }
    }

    [BsonIgnoreExtraElements]
    public class PlayerProfileCardCollectionData
    {
        // complete list of all cards currently in the inventory
        [Member(1)]
        public List<RegularCardInstance> Collection = new List<RegularCardInstance>();

        [Member(2)]
        public List<string> OldContentTable = new List<string>();

        [Member(3)]
        [BsonElement("MaxRuneCardCount")]
        public SecureInt Unused3 = 0;

        [Member(4)]
        [BsonElement("MaxOtherCardCount")]
        public SecureInt Unused4 = 0;

        // tower deck size
        [Member(5)]
        public SecureInt TowerDeckSize = 0;

        // magic deck size
        [Member(6)]
        public SecureInt MagicDeckSize = 0;

        // number of times the player has increased the rune inventory
        [Member(7)]
        public SecureInt RunesInventoryIncreasedTimes = 0;

        // number of times the player has increased the card inventory
        [Member(8)]
        public SecureInt OtherCardInventoryIncreasedTimes = 0;

        // purchased cards that the player owns
        [Member(9)]
        public List<RegularCardInstance> PurchasedCards = new List<RegularCardInstance>();

        // evolve feature unlock state
        [Member(11)]
        public bool EvolveUnlocked = false;

        // runes feature unlock state
        [Member(12)]
        public bool RunesUnlocked = false;

        // flag that decides if the player selected the shared card manually
        [Member(13)]
        public bool[] IsSharedCardAssignedManually = new bool[2];

        // uid of the shared card
        [Member(14)]
        public string[] SharedCardUid = new string[] { string.Empty, string.Empty };

        // flag that the shared cards were modified
        [Member(15)]
        public bool IsSharedCardsDirty = false;

        // the cards that were provided by the friend
        [Member(16)]
        public List<RegularCardInstance> FriendCards = new List<RegularCardInstance>();

        // version number
        [Member(17)]
        public int Version = 0;

        [Member(18)]
        [BsonElement("IncRuneCardCount")]
        public SecureInt Unused1 = 0;

        [Member(19)]
        [BsonElement("IncOtherCardCount")]
        public SecureInt Unused2 = 0;
    }

    // state container of a loot unit
    [BsonIgnoreExtraElements]
    public class LootState
    {
        // the id of this loot unit
        [Member(1)]
        public string Id;

        // state of individual elements of this loot
        [BsonIgnore]
        public Dictionary<string, LootBucketState> BucketStates;

        // ordinal of the loot
        [Member(2)]
        public SecureInt Ordinal = 0;
    }

    [BsonIgnoreExtraElements]
    public class LootBucketState
    {
        // how much weight is accumulated on this element
        [Member(1)]
        public SecureFloat CurrentWeight = 0f;

        // number of times the loot did not pick this bucket
        [Member(2)]
        public SecureInt MissCount = 0;

        // flag controlling the growth system
        [Member(3)]
        public bool NewGrowthStart;

        [Member(4)]
        public SecureFloat NewContentWeight = 0f;

        [Member(5)]
        public SecureInt NewContentMissCount = 0;

        // version of this particular bucket
        [Member(6)]
        public SecureInt Version = 0;

        [BsonIgnore]
        public string[] UnlockedContentCache;

        // configured settings for this bucket
        public LootBucket Settings;
    }

    [BsonIgnoreExtraElements]
    public class EssenceRecord
    {
        [Member(1)]
        public EssenceTypes Type;

        [Member(2)]
        public SecureInt Quality = 0;

        [Member(3)]
        public SecureInt Count = 0;
    }

    // class keeping track of the progresses of a player's current job
    [BsonIgnoreExtraElements]
    public class JobProgress
    {
        // task execution progresses
        [Member(1)]
        public SecureInt Progress = 0;

        // the essence type of the job
        [Member(2)]
        public EssenceTypes EssenceType;

        // flag to identify progresses that relate to outdated jobs
        [Member(3)]
        public bool Outdated;

        [Member(4)]
        public bool Claimed;

        // local reference to the settings object
        public TaskSettings Settings { get; set; }
    }

    [BsonIgnoreExtraElements]
    public class AchieveProgress
    {
        // achievement progresss
        [Member(1)]
        public SecureInt Progress = 0;

        [Member(5)]
        public List<string> ProgressItems = new List<string>();

        // flag for marking this achievement to be completed
        [Member(2)]
        public bool Completed;

        // time of claim
        [Member(3)]
        public DateTime ClaimedTime;

        // local reference to the settings object
        public TaskSettings Settings { get; set; }

        [Member(4)]
        public bool Shared;
    }

    [BsonIgnoreExtraElements]
    public class PvPRewardProgress
    {
        // PvP Rating
        [Member(1)]
        public SecureInt PvPRating = 0;

        // PvpRewardSettings is completed
        [Member(2)]
        public bool Completed;

        // PvpRewardSettings is claimed before or not
        [Member(3)]
        public bool Claimed;

        [Member(4)]
        public bool IsWeekendReward;

        [Member(5)]
        public bool Active;

        // PvP Rank
        [Member(6)]
        public SecureInt PvPRank = 0;

        // local reference to the settings object
        public PvPRewardSettings Settings { get; set; }
    }

    [BsonIgnoreExtraElements]
    public class LeaguePvPRewardProgress
    {
        // PvPRewardSettings League
        [Member(1)]
        public League League;

        // PvpRewardSettings is completed
        [Member(2)]
        public bool Completed;

        // PvpRewardSettings is claimed before or not
        [Member(3)]
        public bool Claimed;

        // local reference to the settings object
        public PvPRewardSettings Settings { get; set; }
    }


    [BsonIgnoreExtraElements]
    public class PlayerProfileTaskData
    {
        // quests as player profile state
        [Member(1)]
        public Dictionary<string, QuestProgress> QuestProgressDict = new Dictionary<string, QuestProgress>();

        [Member(3)]
        public DateTime TimeSinceLastQuest;

        // jobs as player profile state
        [Member(2)]
        public Dictionary<string, JobProgress> JobProgressDict = new Dictionary<string, JobProgress>();

        [Member(5)]
        [BsonElement("MaxQuestCount")]
        public SecureInt Unused2 = 0;

        // maximum quality of the essences that the player can generate
        [Member(6)]
        public SecureInt MaxJobEssenceQuality = 0;

        [Member(7)]
        [BsonElement("MaxJobQuality")]
        public SecureInt Unused1 = 0;

        [Member(8)]
        [BsonElement("UnlockedEssences")]
        public List<EssenceTypes> Unused3;

        // time of the next job refresh
        [Member(9)]
        public DateTime TimeJobRefresh;

        [Member(10)]
        public Dictionary<string, AchieveProgress> AchieveProgressDict = new Dictionary<string, AchieveProgress>();

        [Member(11)]
        public List<PvPRewardProgress> PvPRewardProgresses = new List<PvPRewardProgress>();

        [Member(12)]
        public DateTime TimePvPRewardRefresh;

        [Member(13)]
        public SecureInt LastPvpRank = 0;

        [Member(14)]
        public Dictionary<League, LeaguePvPRewardProgress> LeaguePvPRewardProgresses = new Dictionary<League, LeaguePvPRewardProgress>();
        
        // last pvp league of the player
        [Member(15)]
        public League LastPvpLeague;
    }

    [BsonIgnoreExtraElements]
    public class PlayerProfileResourceData
    {
        // dictionary of the integer resources keyed by their resource type enumerator
        [Member(1)]
        public Dictionary<ResourceTypes, SecureInt> SimpleResources = new Dictionary<ResourceTypes, SecureInt>();

        // essence states
        [Member(3)]
        public List<EssenceRecord> Essences = new List<EssenceRecord>();

        // crystal storage
        [Member(4)]
        public List<SecureInt> Crystals = new List<SecureInt>();

        // current state of the essence transform
        [Member(2)]
        public EssenceTransformRecord EssenceTransformStatus;
    }

    public class PointsStateContainer<T> : IPointsStateContainer where T : MapPointState
    {
        // byte array to store point states
        [Member(1)]
        public byte[] Serialized;

        // transient storage of deserialized states, not kept in the db
        [BsonIgnore]
        public Dictionary<string, T> TransientPointsState = new Dictionary<string, T>();

        public PointsStateContainer()
        {
        }

        public void Pack()
        {
            this.Serialized = Spark.SerializeNoCompression(this.TransientPointsState);
        }

        public void Unpack()
        {
            if (this.TransientPointsState != null && this.TransientPointsState.Count > 0)
            {
                throw new Exception("Unpack cannot override state");
            }

            this.TransientPointsState = Spark.Deserialize<Dictionary<string, T>>(this.Serialized);
            this.Serialized = null;
        }

        public bool ContainsPoint(string name)
        {
            return this.TransientPointsState.ContainsKey(name);
        }

        public T this[string arg]
        {
            get
            {
                T state;
                return TransientPointsState.TryGetValue(arg, out state) ? state : null;
            }
            set
            {
                this.TransientPointsState[arg] = value;
            }
        }

        public bool TryGet(string name, out T t)
        {
            return this.TransientPointsState.TryGetValue(name, out t); 
        }

        bool IPointsStateContainer.TryGet(string name, out MapPointState state)
        {
            T stateT;
            if (TryGet(name, out stateT))
            {
                state = stateT;
                return true;
            }
            else
            {
                state = null;
                return false;
            }
        }

        public T GetOrDefault(string name)
        {
            T state;
            return TryGet(name, out state) ? state : null;
        }

        public T Get(string name)
        {
            T state;
            if (!TryGet(name, out state))
            {
                throw new Exception("Requested invalid point " + name + " of type " + typeof(T).Name);
            }

            return state;
        }

        public Type PointType()
        {
            return typeof(T);
        }

        IEnumerable<MapPointState> IPointsStateContainer.Points
        {
            get { return this.TransientPointsState.Values.OfType<MapPointState>(); }
        }

        public IEnumerable<T> Points
        {
            get { return this.TransientPointsState.Values; }
        }

        public IEnumerable<T> FindAndSortPoints(Func<T, bool> predicate)
        {
            var sorted = new SortedDictionary<int, T>();
            foreach (var kv in this.TransientPointsState)
            {
                if (predicate(kv.Value))
                {
                    sorted.Add(kv.Value.CachedInfo.Order, kv.Value);
                }
            }

            return sorted.Values;
        }

        public void Init()
        {
            this.TransientPointsState = new Dictionary<string, T>();
        }
    }
}
