/*
 * Mailbox message payloads for PvP attacks, rewards, friend help, ratings, notifications and
 * forced server-side changes, plus the small records they nest. Each MailboxMessage subclass
 * decides from its own fields how long the client keeps it and whether it needs interaction. A
 * message with a reward present reports a zero lifetime and needs interaction; one without expires
 * after a fixed span. PvpAttackMessage and OpponentGaveUpMessage are turned into
 * PvpAttackDisplayInfoMessage by copy methods. Localized text sits in ExternalLocalizedString,
 * which RewardMessage and ProductMessage fill through AddLocalization and which RewardMessage
 * reads with an English fallback.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
	public class FindOpponentMessage : MailboxMessage
	{
		[Member(1)]
		public string PointName;
		[Member(2)]
		public FindOpponentResultType Type;

		public FindOpponentMessage()
		{
		}
	}

	public class SocialNetworkUpdatedMessage : MailboxMessage
	{
		[Member(1)]
		public SocialNetwork Network;

		public SocialNetworkUpdatedMessage()
		{
		}
	}

	public class PrimeUpdatedMessage : MailboxMessage
	{
		[Member(1)]
		public SecureInt Value = 0;

		public PrimeUpdatedMessage()
		{
		}
	}

	public class ServerNotificationMessage : MailboxMessage
	{
		[Member(1)]
		public string Message;

		public ServerNotificationMessage()
		{
		}

		/// <summary>
		/// A null Message gives just "Notification: ", because string concatenation treats null as
		/// empty.
		/// </summary>
		public override string ToString()
		{
			return "Notification: " + Message;
		}
	}

	/// <summary>
	/// Not a mailbox message; it travels inside ServiceMessage, and LeagueSessionConfirmation below
	/// has the same two fields and travels inside LeagueUpdateMessage.
	/// </summary>
	[BsonIgnoreExtraElements]
	public class GameSessionConfirmation
	{
		[Member(1)]
		public SessionEndReport StrippedReport;
		[Member(2)]
		public SessionEndServerResult ServerResult;

		public GameSessionConfirmation()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class LeagueSessionConfirmation
	{
		[Member(1)]
		public SessionEndReport StrippedReport;
		[Member(2)]
		public SessionEndServerResult ServerResult;

		public LeagueSessionConfirmation()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class FriendInfo
	{
		[Member(1)]
		public uint Id;
		[Member(2)]
		public string Name;
		/// <summary>
		/// Level is tagged 5 yet declared before tags 3 and 4, so tags do not follow declaration
		/// order; keep each field's existing number when moving fields.
		/// </summary>
		[Member(5)]
		public SecureInt Level = 0;
		[Member(3)]
		public RegularCardInstance SharedMagic;
		[Member(4)]
		public RegularCardInstance SharedTower;

		public FriendInfo()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class ServiceMessage : MailboxMessage
	{
		[Member(1)]
		public ServiceMessageType MessageType;
		[Member(2)]
		public int LogsCount;
		[Member(3)]
		public string Info;
		[Member(4)]
		public GameSessionConfirmation GameSessionConfirmation;
		[Member(5)]
		public List<FriendInfo> FriendInfos;

		/// <summary>
		/// Two spaces follow "ServiceMessage", and Info is appended only when non-empty; with Info
		/// "abc" the result is "ServiceMessage  &lt;type&gt; abc", with Info null just
		/// "ServiceMessage  &lt;type&gt;".
		/// </summary>
		public override string ToString()
		{
			string str = "ServiceMessage  " + this.MessageType;
			if (!string.IsNullOrEmpty(this.Info))
				str = str + " " + this.Info;
			return str;
		}

		public ServiceMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class LeagueUpdateMessage : MailboxMessage
	{
		[Member(1)]
		public LeagueMessageType MessageType;
		[Member(2)]
		public LeagueSessionConfirmation LeagueSessionConfirmation;
		[Member(3)]
		public MiningLeagueGroup UpdatedLeagueMineGroup;
		[Member(4)]
		public PvpMineRecord RunEndRecord;
		[Member(5)]
		public string GroupToStopId;

		public LeagueUpdateMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class ProfileCommittedMessage : MailboxMessage
	{
		[Member(1)]
		public UpdatePlayerProfileResponse.Code Code;
		[Member(2)]
		public string ClientCommitId;
		[Member(3)]
		public int Sequence;

		public ProfileCommittedMessage()
		{
		}

		public override string ToString()
		{
			return "Profile commited: " + this.Code + " " + this.ClientCommitId + " " + this.Sequence;
		}
	}

	[BsonIgnoreExtraElements]
	public class SessionEndMessage : MailboxMessage
	{
		[Member(1)]
		public SessionEndReport Report;
		[Member(2)]
		public System.DateTime TimeReceivedUtc;

		public SessionEndMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class PvpRatingChangeMessage : MailboxMessage
	{
		[Member(1)]
		public double NewPvpRating;
		[Member(2)]
		public int NewNumSessionsPlayed;

		public PvpRatingChangeMessage()
		{
		}

		public static PvpRatingChangeMessage Create(uint playerId, double newRating, int newNumSessionsPlayed)
		{
			return new PvpRatingChangeMessage()
			{
				NewPvpRating = newRating,
				NewNumSessionsPlayed = newNumSessionsPlayed
			};
		}
	}

	public class ExternalLocalizedStringEntry
	{
		[Member(1)]
		public string LocaleId;
		[Member(2)]
		public string Text;

		public ExternalLocalizedStringEntry()
		{
		}
	}

	/// <summary>
	/// Both collections start empty rather than null, so Get and AddLocalization work on a freshly
	/// built instance.
	/// </summary>
	public class ExternalLocalizedString
	{
		[Member(1)]
		public List<ExternalLocalizedStringEntry> Localizations = new List<ExternalLocalizedStringEntry>();
		[Member(2)]
		public string LocalizationKey;
		[Member(3)]
		public Dictionary<string, string> FormatterParams = new Dictionary<string, string>();

		/// <summary>
		/// Returns the Text of the first entry whose LocaleId equals locale by ordinal,
		/// case-sensitive string comparison, or null when no entry matches.
		/// </summary>
		public string Get(string locale)
		{
			ExternalLocalizedStringEntry localizedStringEntry = Enumerable.FirstOrDefault<ExternalLocalizedStringEntry>(this.Localizations, x => x.LocaleId == locale);
			return localizedStringEntry == null ? null : localizedStringEntry.Text;
		}
	}

	[BsonIgnoreExtraElements]
	public class RewardMessage : MailboxMessage
	{
		[Member(1)]
		public PlayerResource PlayerResource;
		[Member(2)]
		public string CardTypeId;
		[Member(3)]
		public CardUpgrades CardUpgrades;
		[Member(4)]
		public ExternalLocalizedString LocalizedMessage = new ExternalLocalizedString();
		[Member(5)]
		public SecureInt ShardsCount = 0;
		[Member(6)]
		public CurrencyAction SourceAction;
		[Member(7)]
		public System.DateTime CreatedUtc;

		/// <summary>
		/// A zero lifetime, paired with NeedsInteraction always true below, holds for every reward
		/// message whatever it contains.
		/// </summary>
		public override System.TimeSpan ClientTimeToLiveDays
		{
			get
			{
				return new TimeSpan();
			}
		}

		public override bool NeedsInteraction
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Never returns null: a missing locale falls back to the "English" entry, and if that is
		/// missing too the result is "". With only an English entry, asking for "French" yields the
		/// English text.
		/// </summary>
		public string GetLocalizedMessage(string locale)
		{
			string str = this.LocalizedMessage.Get(locale);
			if (str == null)
				str = this.LocalizedMessage.Get("English");
			if (str == null)
				str = string.Empty;
			return str;
		}

		/// <summary>
		/// Throws when Get already finds text for the locale. Because the check goes through Get,
		/// an existing entry whose Text is null does not count, and a second entry for that locale
		/// is added.
		/// </summary>
		public void AddLocalization(string locale, string text)
		{
			if (this.LocalizedMessage.Get(locale) != null)
				throw new Exception("Localization already added: " + locale);
			this.LocalizedMessage.Localizations.Add(new ExternalLocalizedStringEntry()
			{
				LocaleId = locale,
				Text = text
			});
		}

		/// <summary>
		/// Card reward: PlayerResource stays null. Shards are set only when shardsCount is above
		/// zero, so 0 or -3 both leave ShardsCount at its default 0.
		/// </summary>
		public static RewardMessage RegularCardReward(string cardTypeId, CardUpgrades upgrades, CurrencyAction sourceAction, int shardsCount = 0)
		{
			RewardMessage rewardMessage = new RewardMessage();
			rewardMessage.CardTypeId = cardTypeId;
			rewardMessage.CardUpgrades = upgrades;
			rewardMessage.SourceAction = sourceAction;
			if (shardsCount > 0)
				rewardMessage.ShardsCount = shardsCount;
			return rewardMessage;
		}

		/// <summary>
		/// Resource reward: CardTypeId and CardUpgrades stay null. LocalizationKey is set only when
		/// locKey is given, otherwise it stays null.
		/// </summary>
		public static RewardMessage ResourceCardReward(PlayerResource resource, CurrencyAction sourceAction, string locKey = null)
		{
			RewardMessage rewardMessage = new RewardMessage();
			rewardMessage.PlayerResource = resource;
			rewardMessage.SourceAction = sourceAction;
			if (locKey != null)
				rewardMessage.LocalizedMessage.LocalizationKey = locKey;
			return rewardMessage;
		}

		public RewardMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class ProductMessage : MailboxMessage
	{
		[Member(1)]
		public ExternalLocalizedString LocalizedMessage = new ExternalLocalizedString();
		[Member(2)]
		public CurrencyAction SourceAction;
		[Member(3)]
		public PremiumShopItem Item;
		[Member(4)]
		public System.DateTime CreatedUtc;

		/// <summary>
		/// Same duplicate-locale rule as RewardMessage.AddLocalization. ProductMessage keeps the
		/// base one-day lifetime and no-interaction default.
		/// </summary>
		public void AddLocalization(string locale, string text)
		{
			if (this.LocalizedMessage.Get(locale) != null)
				throw new Exception("Localization already added: " + locale);
			this.LocalizedMessage.Localizations.Add(new ExternalLocalizedStringEntry()
			{
				LocaleId = locale,
				Text = text
			});
		}

		public ProductMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class FriendHelpMessage : MailboxMessage
	{
		[Member(1)]
		public string HelpId;
		[Member(2)]
		public uint PlayerId;
		[Member(3)]
		public string PlayerName;
		[Member(4)]
		public string FacebookId;
		[Member(5)]
		public System.DateTime CreatedUtc;
		[Member(6)]
		public int PlayerLevel;

		/// <summary>
		/// Client lifetime follows ConstantData.FriendHelpStateCooldown, so changing that constant
		/// also changes how long this message is kept.
		/// </summary>
		public override System.TimeSpan ClientTimeToLiveDays
		{
			get
			{
				return ConstantData.FriendHelpStateCooldown;
			}
		}

		public override bool NeedsInteraction
		{
			get
			{
				return false;
			}
		}
	}

	[BsonIgnoreExtraElements]
	public class FriendHelpExpiredMessage : MailboxMessage
	{
		[Member(1)]
		public string HelpId;
		[Member(2)]
		public string PointName;
		[Member(3)]
		public SessionMode PointSessionMode;
		[Member(4)]
		public DifficultyMode PointDifficultyMode;
		[Member(5)]
		public int PointDifficultyLevel;
		[Member(6)]
		public System.DateTime CreatedUtc;

		public override System.TimeSpan ClientTimeToLiveDays
		{
			get
			{
				return TimeSpan.FromDays(3.0);
			}
		}

		public override bool NeedsInteraction
		{
			get
			{
				return false;
			}
		}
	}

	[BsonIgnoreExtraElements]
	public class FriendHelpRewardMessage : MailboxMessage
	{
		[Member(1)]
		public string HelpId;
		[Member(2)]
		public uint PlayerId;
		[Member(3)]
		public string PlayerName;
		[Member(4)]
		public string FacebookId;
		[Member(5)]
		public int PlayerLevel;
		[Member(6)]
		public int ChallengeNumber;
		[Member(7)]
		public List<RegularCardInstance> Deck;
		[Member(8)]
		public List<RegularCardInstance> Loot;
		[Member(9)]
		public string PointName;
		[Member(10)]
		public SessionMode PointSessionMode;
		[Member(11)]
		public DifficultyMode PointDifficultyMode;
		[Member(12)]
		public int PointDifficultyLevel;
		[Member(13)]
		public System.DateTime CreatedUtc;

		/// <summary>
		/// A null or empty Loot gives five days. Any loot gives a zero lifetime, matching
		/// NeedsInteraction below.
		/// </summary>
		public override System.TimeSpan ClientTimeToLiveDays
		{
			get
			{
				if (this.Loot == null || this.Loot.Count <= 0)
					return TimeSpan.FromDays(5.0);
				return new TimeSpan();
			}
		}

		public override bool NeedsInteraction
		{
			get
			{
				// A null Loot is treated as no loot, so interaction is needed only for a non-empty
				// list.
				if (this.Loot != null)
					return this.Loot.Count > 0;
				return false;
			}
		}
	}

	[BsonIgnoreExtraElements]
	public class PvpAttackDisplayInfoMessage : MailboxMessage
	{
		[Member(1)]
		public string AttackerName;
		[Member(2)]
		public SecureInt HpLeft = 0;
		[Member(3)]
		public SecureInt NumWavesDefended = 0;
		[Member(4)]
		public SecureDouble PvpRatingChange = 0;
		[Member(5)]
		public string MinePointName;
		[Member(6)]
		public bool AttackerWon;
		[Member(7)]
		public bool UnusedMineWasCaptured;
		[Member(10)]
		public SecureInt AttackerLevel = 0;
		[Member(9)]
		public double AttackerPvpRating;
		/// <summary>
		/// Stored list behind the AttackerCards property; filled through SetAttackerCards.
		/// </summary>
		[Member(11)]
		public List<RegularCardInstance> _attackerCards;
		[Member(13)]
		public System.DateTime AttackTimeUtc;
		[Member(14)]
		public SecureInt PrimeReward = 0;
		[Member(15)]
		public bool OpponentGaveUp;
		[Member(16)]
		public string AttackerFacebooId;
		[Member(17)]
		public PvpInfoMessageType Type;

		/// <summary>
		/// Needs _attackerCards set first, because Enumerable.OfType throws ArgumentNullException
		/// on a null source. Elements not implementing ICardInstance are dropped.
		/// </summary>
		public IEnumerable<ICardInstance> AttackerCards
		{
			get
			{
				return Enumerable.OfType<ICardInstance>(this._attackerCards);
			}
		}

		public override bool NeedsInteraction
		{
			get
			{
				// A PrimeReward of 12 needs interaction; 0 or less does not.
				return (int)this.PrimeReward > 0;
			}
		}

		public override System.TimeSpan ClientTimeToLiveDays
		{
			get
			{
				// Lifetime mirrors NeedsInteraction: a PrimeReward of 0 keeps the message five
				// days, 12 gives a zero lifetime.
				if (!((int)this.PrimeReward > 0))
					return TimeSpan.FromDays(5.0);
				return new TimeSpan();
			}
		}

		/// <summary>
		/// Stores the list reference itself, so later changes to the caller's list show through
		/// AttackerCards.
		/// </summary>
		public void SetAttackerCards(List<RegularCardInstance> cards)
		{
			this._attackerCards = cards;
		}

		/// <summary>
		/// True when OpponentGaveUp is set or Type is ReduceMineLevel. Those are exactly the
		/// messages built by CreateGaveUpMessage and CreateReduceMineLevelMessage, neither of which
		/// sets attacker cards, hp or rating.
		/// </summary>
		public bool WithoutDetails()
		{
			if (!this.OpponentGaveUp)
				return this.Type == PvpInfoMessageType.ReduceMineLevel;
			return true;
		}

		public PvpAttackDisplayInfoMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class OpponentGaveUpMessage : MailboxMessage
	{
		[Member(1)]
		public string AttackerName;
		[Member(2)]
		public string MinePointName;
		[Member(3)]
		public SecureInt PrimeReward = 0;
		[Member(4)]
		public System.DateTime CreatedTimeUtc;

		/// <summary>
		/// Copies name, mine point, reward and time, and marks OpponentGaveUp so WithoutDetails is
		/// true. Type stays at its default, and a positive PrimeReward makes the result need
		/// interaction.
		/// </summary>
		public PvpAttackDisplayInfoMessage CreateGaveUpMessage()
		{
			return new PvpAttackDisplayInfoMessage()
			{
				AttackerName = this.AttackerName,
				AttackerWon = false,
				OpponentGaveUp = true,
				MinePointName = this.MinePointName,
				PrimeReward = this.PrimeReward,
				AttackTimeUtc = this.CreatedTimeUtc
			};
		}
	}

	[BsonIgnoreExtraElements]
	public class PvpAttackMessage : MailboxMessage
	{
		[Member(1)]
		public SessionEndReport Report;
		[Member(2)]
		public SecureDouble PVPRatingChange = 0.0;
		[Member(3)]
		public string AttackerName;
		[Member(4)]
		public System.DateTime AttackTimeUTC;
		[Member(5)]
		public MiningGroup NewMiningGroup;
		[Member(6)]
		public SecureInt AttackerLevel = 0;
		[Member(7)]
		public SecureDouble AttackerPvpRating;
		[Member(8)]
		public bool IsOpponentRefresh;
		[Member(10)]
		public SecureInt PrimeDefenseReward = 0;
		[Member(11)]
		public PvpAttackMessageType Type;
		[Member(12)]
		public string PrevMiningGroupId;
		[Member(13)]
		public SecureInt PrevMiningGroupSequenceIdx = 0;
		[Member(14)]
		public SecureInt LostMineResource = 0;
		[Member(15)]
		public bool NeedSendPointData;
		[Member(16)]
		public string AttackerFacebooId;
		[Member(17)]
		public MiningLeagueGroup NewLeagueMiningGroup;

		/// <summary>
		/// Same false as the base class; the lifetime is left at the base one day.
		/// </summary>
		public override bool NeedsInteraction
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Report and Report.MiningGroup must be non-null or this throws. On a win PrimeReward
		/// takes LostMineResource, otherwise PrimeDefenseReward: with 30 and 10, a win gives 30 and
		/// a loss 10. Type stays at its default.
		/// </summary>
		public PvpAttackDisplayInfoMessage CreateDisplayMessage()
		{
			PvpAttackDisplayInfoMessage displayInfoMessage = new PvpAttackDisplayInfoMessage()
			{
				AttackerName = this.AttackerName,
				HpLeft = this.Report.PlayerHp,
				NumWavesDefended = this.Report.WavesDefended,
				PvpRatingChange = this.PVPRatingChange,
				MinePointName = this.Report.MiningGroup.PointName,
				AttackerWon = this.Report.Result == SessionResult.Win,
				AttackTimeUtc = this.AttackTimeUTC,
				AttackerPvpRating = (double)this.AttackerPvpRating,
				AttackerLevel = this.AttackerLevel,
				PrimeReward = this.Report.Result == SessionResult.Win ? this.LostMineResource : this.PrimeDefenseReward,
				AttackerFacebooId = this.AttackerFacebooId
			};
			// The display message shares Report.Deck's list object rather than a copy.
			displayInfoMessage.SetAttackerCards(this.Report.Deck);
			return displayInfoMessage;
		}

		/// <summary>
		/// NewMiningGroup must be non-null. Only the defense reward and point name are carried, and
		/// Type ReduceMineLevel makes WithoutDetails true.
		/// </summary>
		public PvpAttackDisplayInfoMessage CreateReduceMineLevelMessage()
		{
			return new PvpAttackDisplayInfoMessage()
			{
				AttackerWon = false,
				Type = PvpInfoMessageType.ReduceMineLevel,
				PrimeReward = this.PrimeDefenseReward,
				MinePointName = this.NewMiningGroup.PointName
			};
		}

		public override string ToString()
		{
			return "PvpAttackMessage " + this.Type;
		}

		public PvpAttackMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class ForceSetCardContext
	{
		[Member(1)]
		public int Rarity = -1;
		[Member(2)]
		public int FuseLevel;
		[Member(3)]
		public string[] RunesToRemove;
		[Member(4)]
		public int UseCount;

		public ForceSetCardContext()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class ForceServerSetMessage : MailboxMessage
	{
		[Member(1)]
		public string Name;
		[Member(2)]
		public int Level;
		[Member(3)]
		public double PvpRating;
		[Member(4)]
		public Dictionary<ResourceTypes, int> SimpleResources;
		[Member(5)]
		public Dictionary<EssenceTypes, int> Essences;
		[Member(6)]
		public string[] CardsToRemove;
		[Member(7)]
		public Dictionary<string, ForceSetCardContext> CardChanges;

		public ForceServerSetMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class ResourceTransactionMessage : MailboxMessage
	{
		/// <summary>
		/// Both ids default to "" rather than null.
		/// </summary>
		[Member(1)]
		public string LocationName = string.Empty;
		[Member(2)]
		public string MiningGroupId = string.Empty;
		[Member(3)]
		public CurrencyAction Action;
		[Member(4)]
		public PlayerResourceType ResourceType;
		[Member(5)]
		public SecureInt Delta = 0;
		[Member(6)]
		public System.DateTime TimestampUtc;

		public override string ToString()
		{
			// Delta and the two enums are formatted through their own ToString, for example
			// "Resource: <action> <delta> <type>".
			return "Resource: " + this.Action + " " + this.Delta + " " + this.ResourceType;
		}

		public ResourceTransactionMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class ClientNotificationMessage : MailboxMessage
	{
		[Member(1)]
		public ClientNotification Notification;
		[Member(2)]
		public SecureDouble Value = 0.0;
		[Member(3)]
		public string StringValue;
		[Member(4)]
		public System.DateTime TimestampUtc;
		/// <summary>
		/// Starts empty, not null, so it can be added to at once.
		/// </summary>
		[Member(5)]
		public List<string> StringList = new List<string>();
		[Member(6)]
		public bool BoolValue;
		[Member(7)]
		public OpponentRequestContext OpReqContext;

		public override string ToString()
		{
			// StringValue is wrapped in single quotes, so a null or empty value shows as ''.
			return string.Format("ClientNotificationMessage type={0} value={1} string='{2}'", Notification, this.Value, this.StringValue);
		}

		public ClientNotificationMessage()
		{
		}
	}

	[BsonIgnoreExtraElements]
	public class OpponentRequestContext
	{
		[Member(1)]
		public int MineLevel;
		[Member(2)]
		public FindMineLevelMode LevelMode;
		[Member(3)]
		public OpponentRequestType Type;

		/// <summary>
		/// Computed from Type and not stored; true only for OpponentRequestType.ChangeMine.
		/// </summary>
		[BsonIgnore]
		public bool Owns
		{
			get
			{
				return this.Type == OpponentRequestType.ChangeMine;
			}
		}
	}
}
