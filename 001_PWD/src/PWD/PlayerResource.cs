/*
 * Describes a kind of player resource (PlayerResourceType) and an amount of that kind
 * (PlayerResource), both persisted to MongoDB. Type decides which other fields matter: EssenceType
 * and EssenceQuality for essence, CrystalLevel for crystals, and CurrencyCode plus an event id for
 * event currency. The event id is stored in CrystalLevel. Static factories build each kind, and
 * PlayerResource's Create methods wrap those factories with an amount.
 */
using System;
using UnityEngine;
using static Spark;
using MongoDB.Bson.Serialization.Attributes;

namespace PWD
{
	[System.Serializable]
	[BsonIgnoreExtraElements]
	public class PlayerResourceType
	{
		[Member(1)]
		public ResourceTypes Type;

		[Member(2)]
		public EssenceTypes EssenceType;

		[Member(3)]
		public int EssenceQuality;

		[Member(4)]
		public int CrystalLevel;

		[Member(5)]
		public string CurrencyCode;

		/// <summary>
		/// Defaults to Prime. EventCurrency uses this constructor and then overwrites Type in its
		/// initializer.
		/// </summary>
		protected PlayerResourceType()
		{
			Type = ResourceTypes.Prime;
		}

		/// <summary>
		/// Fields that are not passed keep their defaults: Water essence, quality 0 and level 0. A
		/// non-essence type therefore still carries EssenceType Water.
		/// </summary>
		public PlayerResourceType(ResourceTypes type, EssenceTypes essenceType = EssenceTypes.Water, int essenceQuality = 0, int crystalLevel = 0)
		{
			Type = type;
			EssenceType = essenceType;
			EssenceQuality = essenceQuality;
			CrystalLevel = crystalLevel;
		}

		/// <summary>
		/// Not persisted. For essence it yields the essence name, such as "Water", rather than
		/// "Essence"; every other kind yields its Type name, and event currencies ignore
		/// CurrencyCode here.
		/// </summary>
		[BsonIgnore]
		public string CurrencyType
		{
			get
			{
				return Type == ResourceTypes.Essence ? EssenceType.ToString() : Type.ToString();
			}
		}

		public static PlayerResourceType Prime()
		{
			return new PlayerResourceType(ResourceTypes.Prime);
		}

		public static PlayerResourceType Exp()
		{
			return new PlayerResourceType(ResourceTypes.Exp);
		}

		public static PlayerResourceType Premium()
		{
			return new PlayerResourceType(ResourceTypes.Premium);
		}

        public static PlayerResourceType Keys()
        {
            return new PlayerResourceType(ResourceTypes.Keys);
        }

		public static PlayerResourceType Essence(EssenceTypes essenceType, int quality = 0)
		{
			return new PlayerResourceType(ResourceTypes.Essence, essenceType, quality);
		}

		public static PlayerResourceType Crystals(int level)
		{
			return new PlayerResourceType(ResourceTypes.Crystals, EssenceTypes.Water, 0, level);
		}

		/// <summary>
		/// There is no separate event id field, so the id goes into CrystalLevel. ToString reports
		/// it as "for_event".
		/// </summary>
		public static PlayerResourceType EventCurrency(string code, int eventId)
		{
			return new PlayerResourceType()
			{
				Type = ResourceTypes.EventCurrency,
				CurrencyCode = code,
				CrystalLevel = eventId
			};
		}

        public static PlayerResourceType BoostHour()
        {
            return new PlayerResourceType(ResourceTypes.BoostHour);
        }

		public override string ToString()
		{
			var s = Type.ToString();
			if (Type == ResourceTypes.Essence)
			{
				// No separator is added, so Water essence of quality 2 prints as "Essenceessence:
				// Waterq: 2".
				s += "essence: " + EssenceType + "q: " + EssenceQuality;
			}
			else if (Type == ResourceTypes.Crystals)
			{
				s += "crys_level: " + CrystalLevel;
			}
			else if (Type == ResourceTypes.EventCurrency)
			{
				s += "for_event: " + CrystalLevel;
			}

			return s;
		}
	}

	[System.Serializable]
	[BsonIgnoreExtraElements]
	public class PlayerResource
	{
		[Member(1)]
		public PlayerResourceType Type = PlayerResourceType.Prime();

		[Member(2)]
		public SecureInt Amount = 0;

		public PlayerResource()
		{
		}

		public PlayerResource(PlayerResourceType type, int amount)
		{
			Type = type;
			Amount = amount;
		}

		/// <summary>
		/// The essence type, quality and crystal level take the PlayerResourceType constructor
		/// defaults.
		/// </summary>
		public PlayerResource(ResourceTypes type, int amount) : this(new PlayerResourceType(type), amount)
		{
		}

		public static PlayerResource CreatePrime(int amount)
		{
			return new PlayerResource
			{
				Type = PlayerResourceType.Prime(),
				Amount = amount
			};
		}

		/// <summary>
		/// Builds a Premium resource.
		/// </summary>
		public static PlayerResource CreatePremuim(int amount)
		{
			return new PlayerResource
			{
				Type = PlayerResourceType.Premium(),
				Amount = amount
			};
		}

        public static PlayerResource CreateKeys(int amount)
        {
            return new PlayerResource
            {
                Type = PlayerResourceType.Keys(),
                Amount = amount
            };
        }

		public static PlayerResource CreateExp(int amount)
		{
			return new PlayerResource
			{
				Type = PlayerResourceType.Exp(),
				Amount = amount
			};
		}

		public static PlayerResource CreateEssence(int amount, EssenceTypes essenceType, int essenceQuality)
		{
			return new PlayerResource
			{
				Type = PlayerResourceType.Essence(essenceType, essenceQuality),
				Amount = amount
			};
		}

		public static PlayerResource CreateCrystals(int amount, int level)
		{
			return new PlayerResource
			{
				Type = PlayerResourceType.Crystals(level),
				Amount = amount
			};
		}

		/// <summary>
		/// Builds an EventCurrency resource. The event id ends up in the type's CrystalLevel.
		/// </summary>
		public static PlayerResource CreateGMCurrency(int amount, string code, int eventId)
		{
			return new PlayerResource
			{
				Type = PlayerResourceType.EventCurrency(code, eventId),
				Amount = amount
			};
		}

        public static PlayerResource CreateBoostHour(int amount)
        {
            return new PlayerResource
            {
                Type = PlayerResourceType.BoostHour(),
                Amount = amount
            };
        }

		public override string ToString()
		{
			return "amt: " + Amount + " " + Type.ToString();
		}
	}
}
