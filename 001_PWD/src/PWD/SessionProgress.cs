/*
 * SessionProgress accumulates one battle session's counters, damage totals, kill tallies, loot and
 * context. It is created with the point, player level, card collection and friend ids, and gets a
 * battle uid. Loot is filled from a map point state by SetLootFromMapPointState, or for league
 * mines by SetLeagueBattleLoot. The other types are MongoDB-mapped records: an opponent request, a
 * card's fuse change, session rewards, the session end report that carries many of the same
 * fields, its statistics, and the server's end result.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	public class SessionProgress
	{
		public SecureInt WavesDefended = 0;
		public SecureInt WavesTotal = 0;
		public SecureInt StartPlayerHp = 0;
		public SecureInt PlayerHp = 0;
		public SecureInt StartCurrency = 0;
		public SecureInt LeftCurrency = 0;
		public SecureInt SellCurrency = 0;
		public SecureInt AllSessionCurrency = 0;
		public SecureInt DifficultyLevel = 0;
		public SecureInt EntryFee = 0;
		public SecureInt ChallengeNumber = 0;
	    public SecureInt GainCurrency = 0;
	    public SecureInt UsedMagics = 0;
	    public SecureInt BuiltTowers = 0;
	    public SecureInt UpgradeTowers = 0;
	    public SecureFloat TowerDamage = 0f;
	    public SecureFloat MagicDamage = 0f;
		public SecureInt KilledTotems = 0;
		public SecureInt KilledBosses = 0;
		public SecureInt KilledFly = 0;
		public SecureInt KilledSwarm = 0;
		public SecureInt KilledDamagers = 0;
		public SecureInt KilledArmored = 0;
		public SecureInt KilledSpawners = 0;
		public SecureInt KilledUndergrounds = 0;
		/// <summary>
		/// The three dictionaries map a string key to a kill count.
		/// </summary>
		public Dictionary<string, SecureInt> KilledBySource = new Dictionary<string, SecureInt>();
		public Dictionary<string, SecureInt> KilledUnderSource = new Dictionary<string, SecureInt>();

		public Dictionary<string, SecureInt> KilledUnderSourceBuff = new Dictionary<string, SecureInt>();

		/// <summary>
		/// -1 is the default until an Epve or Rpve point state supplies an index.
		/// </summary>
		public SecureInt PredefinedLootIndex = -1;

		public string FriendHelpId;

		public uint FriendId;
		public string PointName;
		public int PlayerLevel;

        public ICardCollection CardCollection;

		public SessionResult Result;
		public SessionMode Mode;

        public MiningGroup MiningGroup;
        public MiningLeagueGroup MiningLeagueGroup;
        public string[] AllEntities;

		public bool Restart;

        public SecureDouble SessionDuration;

		public string BattleUid;

		public PlayerResource LootResource;
		public SessionEndStatistic StatisticContext;

		public List<LootElement> Loot;

		public DifficultyMode DifficultyMode;

		public SessionProgress(string pointName, int playerLevel, ICardCollection cardCollection, string friendHelpId, uint friendId, string uid = null)
		{
			PointName = pointName;
			CardCollection = cardCollection;
			PlayerLevel = playerLevel;

			// A non-empty uid is kept. Otherwise a new Guid is formatted with "N", which gives 32
			// hex digits with no hyphens.
			BattleUid = !String.IsNullOrEmpty(uid) ? uid : Guid.NewGuid().ToString("N");

			FriendHelpId = friendHelpId;
			FriendId = friendId;
		}

		public bool IsFriendHelp
		{
			get
			{
				// Only FriendId decides this; FriendHelpId is not checked.
				return FriendId != 0u;
			}
		}

		/// <summary>
		/// A Raid state supplies LootResource, while Epve and Rpve states supply both
		/// PredefinedLootIndex and Loot, each passed through Spark.CloneObject. Any other state
		/// leaves the loot fields unchanged.
		/// </summary>
		public void SetLootFromMapPointState(MapPointState state)
		{
			if (state is RaidPointState)
			{
				LootResource = Spark.CloneObject((state as RaidPointState).LootResource);
			}
            else if (state is EpvePointState)
			{
                var epv = state as EpvePointState;
                PredefinedLootIndex = epv.PredefinedLootIndex;
                Loot = Spark.CloneObject(epv.Loot);
			}
            else if (state is RpvePointState)
			{
                var epv = state as RpvePointState;
                PredefinedLootIndex = epv.PredefinedLootIndex;
                Loot = Spark.CloneObject(epv.Loot);
			}
		}

        /// <summary>
        /// Only a LeagueMinePointState has an effect. Loot is then set to the list that the player
        /// profile's LootSystem generates for that mine's group, and any other state leaves Loot as
        /// it was.
        /// </summary>
        public void SetLeagueBattleLoot(MapPointState state)
        {
			// Collect league loot info
			if (state is LeagueMinePointState)
			{
				var leagueMine = state as LeagueMinePointState;
				if (Loot == null)
				{
					Loot = new List<LootElement>();
				}
				else
				{
					Loot.Clear();
				}
				Loot = Core.PlayerProfile.LootSystem.GenerateLootForLeagueBattle(leagueMine.Group);
			}
		}
	}

    [MongoDB.Bson.Serialization.Attributes.BsonIgnoreExtraElements]
    public class OpponentRequestElement
    {
        [Member(1)]
        public string PointName;

        // opponent session tag
        [Member(2)]
        public string OldGroupId;
    }

    [MongoDB.Bson.Serialization.Attributes.BsonIgnoreExtraElements]
    public class CardChange
    {
        [Member(1)]
        public string CardUniqueId;

		/// <summary>
		/// Diagnostics is the only field of CardChange without a Member attribute.
		/// </summary>
		public string Diagnostics;

        [Member(3)]
        public SecureFloat OldFuseExp = 0;
        [Member(5)]
        public SecureFloat NewFuseExp = 0;
    }

    [MongoDB.Bson.Serialization.Attributes.BsonIgnoreExtraElements]
    public class SessionRewards
    {
        [Member(5)]
        public PlayerResource ResourceReward;

        [Member(6)]
        public CurrencyAction Action;

		[Member(7)]
		public LootElementWeight[] Unused7;

        [Member(8)]
        public SecureInt ResultIndex = -1;

        [Member(9)]
        public SecureInt Unused9 = -1;

        [Member(10)]
        public bool Boosted;

        /// <summary>
        /// Only the Boosted flag is set.
        /// </summary>
        public void SetLootElements(bool boosted)
        {
            Boosted = boosted;
        }
    }

    [MongoDB.Bson.Serialization.Attributes.BsonIgnoreExtraElements]
    public class SessionEndReport
    {
        [Member(1)]
        public SecureDouble OldPvpRating = 0;

        [Member(2)]
        public SecureDouble NewPvpRating = 0;

        [Member(3)]
        public SecureInt WavesDefended = 0;

        [Member(4)]
        public SecureInt WavesTotal = 0;

        [Member(5)]
        public SecureInt StartPlayerHp;

        [Member(6)]
        public SecureInt PlayerHp = 0;

        [Member(7)]
        public MiningGroup MiningGroup;

        [Member(8)]
        public SecureInt LengthSeconds = 0;

        [Member(9)]
        public SessionResult Result;

        [Member(10)]
        public SessionMode Mode;

        [Member(11)]
        public List<RegularCardInstance> Deck = new List<RegularCardInstance>();

        [Member(12)]
        public PvpOpponentKind OpponentKind;

        [Member(13)]
        public string PointName;

        [Member(14)]
        public string LevelName;

        [Member(15)]
        public SecureInt ExpBonus = 0;

        [Member(16)]
        public SecureInt PrimeLeft = 0;

        [Member(17)]
        public SecureInt BonusPrime = 0;

        [Member(18)]
        public List<CardChange> CardChanges = new List<CardChange>();

        [Member(20)]
        public DateTime SessionEndTimeUtc;

        /// <summary>
        /// BsonElement sets the stored field name, so AllEntities is saved as "EventEntities" and
        /// StartPlayerPrime as "PlayerPrime". Renaming the C# member does not change the document.
        /// </summary>
        [Member(21), BsonElement("EventEntities")]
        public string[] AllEntities;

        [Member(22), BsonElement("PlayerPrime")]
        public SecureInt StartPlayerPrime = 0;

        [Member(23)]
        public SessionRewards SessionRewards;

		[Member(25)]
		public SecureInt EntryFee = 0;

        [Member(26)]
        public SecureInt ChallengeNumber = 0;

        [Member(27)]
        public SecureInt Difficulty = 0;

        [Member(28)]
        public SecureDouble SessionDuration = 0.0;

        /// <summary>
        /// -1 is the default until a boss HP percentage is set.
        /// </summary>
        [Member(29)]
        public SecureInt BossHpPercent = -1;

        /// <summary>
        /// Member numbers do not follow declaration order here: 24 appears after 29.
        /// </summary>
        [Member(24)]
        public string SessionUid;

		[Member(30)]
		public string BattleUid;

		[Member(31)]
		public SessionEndStatistic StatisticContext;

		[Member(32)]
		public DifficultyMode DifficultyMode;

        [Member(33)]
        public SecureInt PlayerLevel;

		[Member(34)]
		public string FriendHelpId;

		[Member(35)]
		public uint FriendId;

        [Member(36)]
        public MiningLeagueGroup MiningLeagueGroup;

		/// <summary>
		/// BsonIgnore keeps ReceivedLoot and RerollCount out of the stored document, so they hold
		/// values only in memory.
		/// </summary>
		[BsonIgnore]
		public List<ICardInstance> ReceivedLoot = new List<ICardInstance>();

		[BsonIgnore]
		public SecureInt RerollCount;
    }

    [MongoDB.Bson.Serialization.Attributes.BsonIgnoreExtraElements]
    public class SessionEndStatistic
    {
        [Member(1)]
        public SecureInt WavesDefended = 0;

        [Member(2)]
        public SecureInt PlayerHp = 0;
    }

    /// <summary>
    /// Bundles the server's reply at session end: a replacement mining group, a bonus resource and
    /// a PvP rating change that defaults to 0.
    /// </summary>
    public class SessionEndServerResult
    {
        [Member(1)]
        public MiningGroup NewMiningGroup;

        [Member(2)]
        public PlayerResource ResourceBonus;

        [Member(3)]
        public SecureDouble PvpRatingChange = 0.0;
    }
}
