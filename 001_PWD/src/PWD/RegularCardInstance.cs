/*
 * Models a player's card as persisted in MongoDB and exposes it through ICardInstance. A card is a
 * resource wrapper when PlayerResource is set, and otherwise a regular card found by TypeId in
 * SettingsStorage. Several interface members check this: for resources they return neutral values,
 * or throw where the member makes no sense. CardUpgrades holds rarity, fuse experience, seven rune
 * slots and a use count, and works out the fuse level lazily.
 */
using System;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class ActiveRune
	{
		[Member(1)]
		public string CardTypeId;

		[Member(2)]
		public SecureInt Rarity = 0;

		public ActiveRune Clone()
		{
			return new ActiveRune { CardTypeId = this.CardTypeId, Rarity = Rarity };
		}
	}

	[BsonIgnoreExtraElements]
	public class CardUpgrades
	{
		[Member(2)]
		public SecureInt Rarity = 0;

		[Member(4)]
		public SecureFloat FuseExp = 0;

		/// <summary>
		/// There are seven rune slots, and empty slots may be null; Clone keeps those nulls in
		/// place.
		/// </summary>
		[Member(5)]
		public ActiveRune[] ActiveRunes = new ActiveRune[7];

		[Member(6)]
		public SecureInt UseCount = 0;

		/// <summary>
		/// These cache fields carry no Member attribute. FuseLevel recomputes only when FuseExp
		/// differs from the last value it saw. With the initial values, a FuseExp of 0 returns
		/// level 1 without calling GetFuseLevel.
		/// </summary>
		private SecureFloat _currentFuseExp = 0;
		private SecureInt _fuseLevel = 1;

		public CardUpgrades()
		{
		}

		public CardUpgrades(int rarity)
		{
			Rarity = rarity;
		}

		[BsonIgnore]
		public int FuseLevel
		{
			get
			{
				if (_currentFuseExp != FuseExp)
				{
					_currentFuseExp = FuseExp;
					_fuseLevel = ConstantData.GetFuseLevel(FuseExp, false);
				}
				return _fuseLevel;
			}
		}

		/// <summary>
		/// The runes are cloned one by one. The private cache is not copied, so the new object
		/// recomputes FuseLevel on first read.
		/// </summary>
		public CardUpgrades Clone()
		{
			return new CardUpgrades
			{
				Rarity = Rarity,
				FuseExp = FuseExp,
				ActiveRunes = ActiveRunes.Select(r => r != null ? r.Clone() : null).ToArray(),
				UseCount = UseCount
			};
		}
	}

	[BsonIgnoreExtraElements]
	public class BaseCardInstance
	{
		[Member(1)]
		public string UniqueId;
	}

	[BsonIgnoreExtraElements]
	public class FriendCardInfo
	{
		[Member(1)]
		public string Name;

		[Member(2)]
		public uint Id;

		[Member(3)]
		public DateTime LastTimeUsedUtc;

		[Member(4)]
		public SecureFloat
		 OriginalFuseExp = 0;

        public FriendCardInfo() {  }
	}

	[BsonIgnoreExtraElements]
	public class RegularCardInstance : BaseCardInstance, ICardInstance
	{
		[Member(2)]
		public string TypeId;

		[Member(3)]
		public CardUpgrades Upgrades = new CardUpgrades();

		[Member(4)]
		public bool IsInDeck;

		[Member(5)]
		public int DeckSlot;

		/// <summary>
		/// An empty string means the card is not assigned to a mine. IsUsedInMining compares
		/// against String.Empty.
		/// </summary>
		[Member(6)]
		public string AssignedToMine = String.Empty;

		[Member(7)]
		public bool IsNew = false;

		[Member(8)]
		public CurrencyAction SourceAction = CurrencyAction.Unknown;

		[Member(9)]
		public SecureInt ShardsCount = 0;

		[Member(10)]
		public FriendCardInfo FriendCardInfo;

		[Member(11)]
		public bool IsLockedForFuse;

		[Member(12)]
		public DateTime LastUsed;

		[Member(13)]
		public PlayerResource PlayerResource;

		[Member(14)]
		public bool IsShard;

        public RegularCardInstance() { }

		/// <summary>
		/// Being a resource depends only on PlayerResource being non-null; TypeId is not consulted.
		/// </summary>
		bool IsResource
		{
			get
			{
				return PlayerResource != null;
			}
		}

		string ICardInstance.UniqueId
		{
			get
			{
				return UniqueId;
			}
		}

		public CardType CardType
		{
			get
			{
				// Resource cards have no CardType, and the getter skips the settings lookup for
				// them.
				return IsResource ? null : SettingsStorage.GetCardType(TypeId);
			}
		}

		CardUpgrades ICardInstance.Upgrades
		{
			get
			{
				return Upgrades;
			}
		}

		bool ICardInstance.IsInDeck
		{
			get
			{
				return IsInDeck;
			}
		}

		int ICardInstance.DeckSlot
		{
			get
			{
				if (!IsInDeck)
				{
					// Callers must check IsInDeck before reading DeckSlot through the interface.
					throw new Exception("Card is not in deck");
				}

				return DeckSlot;
			}
		}
        
		public CardInstanceKind Kind
		{
			get
			{
				if (IsResource)
				{
					return CardInstanceKind.Resource;
				}

				// If the lookup returns null or an unlisted class, every "is" check fails and the
				// kind is Other.
				var type = SettingsStorage.GetCardType(TypeId);
				if (type is TowerCardType)
				{
					return CardInstanceKind.Tower;
				}

				if (type is CreepCardType)
				{
					return CardInstanceKind.Creep;
				}

				if (type is MagicCardType)
				{
					return CardInstanceKind.Magic;
				}

				if (type is RuneCardType)
				{
					return CardInstanceKind.Rune;
				}

                if (type is CrewMemberCardType)
                {
                    return CardInstanceKind.Crew;
                }

				return CardInstanceKind.Other;
			}
		}

		CardInstanceKind ICardInstance.Kind
		{
			get
			{
				return Kind;
			}
		}

		bool ICardInstance.IsUsedInMining
		{
			get
			{
				// Only creep cards can count as used in mining, whatever AssignedToMine holds.
				if (Kind != CardInstanceKind.Creep)
				{
					return false;
				}

				return AssignedToMine != String.Empty;
			}
		}

		string ICardInstance.AssignedToMine
		{
			get
			{
				return AssignedToMine;
			}
		}

		bool ICardInstance.IsNew
		{
			get
			{
				return IsNew;
			}
		}

		PlayerResource ICardInstance.Resource
		{
			get
			{
				if (!IsResource)
				{
					// This getter throws for regular cards, so callers must check Kind for
					// Resource first.
					throw new Exception("Card is not a resource");
				}

				return PlayerResource;
			}
		}

		CurrencyAction ICardInstance.SourceAction
		{
			get
			{
				return SourceAction;
			}
		}

		bool ICardInstance.IsShard
		{
			get
			{
				return IsShard;
			}
		}

		int ICardInstance.ShardsCount
		{
			get
			{
				// Resource cards always report 0 shards, no fuse lock and no friend info, whatever
				// the stored fields say.
				return IsResource ? 0 : (int)ShardsCount;
			}
		}

		bool ICardInstance.IsLockedForFuse
		{
			get
			{
				return !IsResource && IsLockedForFuse;
			}
		}

		FriendCardInfo ICardInstance.FriendInfo
		{
			get
			{
				return IsResource ? null : FriendCardInfo;
			}
		}

		DateTime ICardInstance.LastUsed
		{
			get
			{
				return LastUsed;
			}
		}
	}
}
