/*
 * Declares the data types nested in the static partial class ConstantData: world map area keys
 * compared by name, settings holders for mines, boosters, raids and the random shop, level-up
 * bonus records with their display info, base-plus-boost value pairs, and several enums. Most of
 * the logic is in RaidLootSetting.GetLoot, which decides between prime and essence loot and then
 * rolls an amount. When given a running tally of raid loot, it calls IsPrimeLoot and
 * GetLootEssenceType to steer both choices toward balancing that tally. The LevelUpBonus factories
 * fill only the fields their bonus kind uses, and General and Resource also attach a
 * LevelUpBonusInfo built by the matching LevelUpBonusInfo factory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;


namespace PWD
{
	public static partial class ConstantData
	{
		/// <summary>
		/// Two areas are equal when their Name strings match by ordinal comparison. A
		/// default-constructed value has a null Name, which equals only another null-named value.
		/// </summary>
		public struct NamedWorldMapArea
		{
			public readonly string Name;

			public NamedWorldMapArea(string name)
			{
				Name = name;
			}

			public static bool operator ==(NamedWorldMapArea a, NamedWorldMapArea b)
			{
				return string.Equals(a.Name, b.Name);
			}


			public static bool operator !=(NamedWorldMapArea a, NamedWorldMapArea b)
			{
				return !(a == b);
			}
		}

		public static class WorldMapAreas
		{
			/// <summary>
			/// Shared instances that callers compare against with ==, which works because equality
			/// goes by Name rather than by instance.
			/// </summary>
			public static readonly NamedWorldMapArea MainArea = new NamedWorldMapArea("Area_main");
			public static readonly NamedWorldMapArea GmEventArea = new NamedWorldMapArea("Area_event");
			public static readonly NamedWorldMapArea DevArea = new NamedWorldMapArea("Area_test");
		}


		public class MineTraits
		{
			public int BaseResourcePerHour;
			public int MinBaseCaptureReward;
			public int MaxBaseCaptureReward;
			public int BaseCapacity;
			public int AmountToDisplayIcon;

			public int BaseResourcePerHourTopLevel;
			public int MinBaseCaptureRewardTopLevel;
			public int MaxBaseCaptureRewardTopLevel;
			public int BaseCapacityTopLevel;
			public int AmountToDisplayIconTopLevel;

			public int base_supply;
			public int base_quality;
			public int max_quality;
			public int base_quantity;
			public int max_quantity;
			public SecondsTimeUnit growth_time;
			public SecondsTimeUnit increase_quality_time;
		}


		/// <summary>
		/// Private setters make a recipe unchangeable after construction: an essence type paired
		/// with the count of it needed.
		/// </summary>
		public class TalentRecipe
		{
			public TalentRecipe(EssenceTypes type, int needCount)
			{
				Type = type;
				NeedCount = needCount;
			}

			public EssenceTypes Type { get; private set; }
			public int NeedCount { get; private set; }
		}


		/// <summary>
		/// Immutable loot bundle. IsEmpty looks only at the loot array, so a value with nonzero
		/// Main or Boost but a null or empty array still reports empty.
		/// </summary>
		public struct SessionLoot
		{
			readonly int _main;
			readonly int _boost;
			readonly LootElementWeight[] _loot;

			public SessionLoot(int main, int boost, LootElementWeight[] loot)
			{
				_main = main;
				_boost = boost;
				_loot = loot;
			}

			public int Main
			{
				get { return _main; }
			}

			public int Boost
			{
				get { return _boost; }
			}

			public bool IsEmpty
			{
				get
				{
					return _loot == null || _loot.Length == 0;
				}
			}

			public LootElementWeight[] Loot
			{
				get
				{
					return _loot;
				}
			}
		}
		

		class Slot
		{
			public Slot() {}

			public string[] Cards { get; set; }
			public bool Shard { get; set; }

			public bool IsResource;
			public ResourceTypes ResourceType;
			public EssenceTypes EssenceType;
			public int AmountResource;
		}

		/// <summary>
		/// Pairs a level with its slot array; BoosterSettings maps each string key to an array of
		/// these.
		/// </summary>
		class SlotsByLvl
		{
			public SlotsByLvl() {}

			public int Level { get; set; }
			public Slot[] Slots { get; set; }
		}

		/// <summary>
		/// Being a dictionary, this type carries the per-key slot tables as entries and the
		/// profile-level bounds and probability arrays as ordinary fields next to them.
		/// </summary>
		class BoosterSettings : Dictionary<string, SlotsByLvl[]>
		{
			public int CardPriceProbabilitiesStartProfileLevel;
			public int CardPriceProbabilitiesEndProfileLevel;
			public float[] Probabilities_StartProfileLevel;
			public float[] Probabilities_EndProfileLevel;
		}
		
		class RaidLootSetting
		{
			public int Level;
			public float PrimeChance;
			public int MinPrimeCount;
			public int MaxPrimeCount;

			public float EssenceChance;
			public int MinEssenceCount;
			public int MaxEssenceCount;

			/// <summary>
			/// One process-wide generator that only hands out seeds. Each GetLoot call builds its
			/// own Random from the next seed, so calls made within the same clock tick still get
			/// different sequences.
			/// </summary>
			static readonly Random SeedRandom = new Random();

			public RaidLootSetting() {}

			public RaidLootSetting(int level, float primeChance, int minPrimeCount, int maxPrimeCount, float essenceChance, int minEssenceCount, int maxEssenceCount)
			{
				Level = level;
				PrimeChance = primeChance;
				MinPrimeCount = minPrimeCount;
				MaxPrimeCount = maxPrimeCount;
				EssenceChance = essenceChance;
				MinEssenceCount = minEssenceCount;
				MaxEssenceCount = maxEssenceCount;
			}

			/// <summary>
			/// Requires the tally to hold keys for Prime and all six essence names; a missing key
			/// throws KeyNotFoundException. It computes the prime share of everything collected so
			/// far as a percentage and forces whichever side has fallen below half of its target
			/// share; otherwise it makes a weighted draw.
			/// </summary>
			bool IsPrimeLoot(Dictionary<string, int> currentRaidsLoot, Random random)
			{
				var primeCount = currentRaidsLoot[ResourceTypes.Prime.ToString()];
				var essenceCount = currentRaidsLoot[EssenceTypes.Air.ToString()]
				                   + currentRaidsLoot[EssenceTypes.Fire.ToString()]
				                   + currentRaidsLoot[EssenceTypes.Poison.ToString()]
				                   + currentRaidsLoot[EssenceTypes.Stone.ToString()]
				                   + currentRaidsLoot[EssenceTypes.Water.ToString()]
				                   + currentRaidsLoot[EssenceTypes.Wood.ToString()];
				if (primeCount + essenceCount > 0)
				{
					var primePart = 100d * primeCount / (primeCount + essenceCount);
					// The 0.01 slack keeps a share sitting exactly at the threshold from counting
					// as too low. Example: PrimeChance 60, prime 1, essences 9 gives primePart 10,
					// which is below 29.99, so prime is forced.
					if (primePart < 0.5 * PrimeChance - 0.01)
					{
						return true;
					}
					// This test reads PrimeChance as a percentage out of 100. Example: PrimeChance
					// 60, prime 9, essences 1 gives an essence share of 10, below 19.99, so
					// essence is forced.
					if (100d - primePart < 0.5 * (100f - PrimeChance) - 0.01)
					{
						return false;
					}
				}
				// NextDouble lies in [0,1), so with nonnegative chances this returns true with
				// probability PrimeChance / (PrimeChance + EssenceChance), e.g. 60 and 40 give
				// 0.6. When both are zero the test is 0 > 0, so essence is chosen.
				if (PrimeChance > random.NextDouble() * (PrimeChance + EssenceChance))
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Weights only the unlocked essences. Missing essences are filled first, and otherwise
			/// scarcer essences get more weight. The tally must hold a key for every unlocked
			/// essence.
			/// </summary>
			EssenceTypes GetLootEssenceType(Dictionary<string, int> currentRaidsLoot, EssenceTypes[] unlokedEssences, Random random)
			{
				var size = unlokedEssences.Length;
				var counts = new int[size];

				var totalCount = 0;
				// min only has to detect a zero count; it starts at EssenceTransformCost2 and
				// drops to any smaller count found.
				var min = EssenceTransformCost2;
				var chances = new int[size];
				for (var i = 0; i < size; i++)
				{
					counts[i] = currentRaidsLoot[unlokedEssences[i].ToString()];
					totalCount += counts[i];
					if (min > counts[i])
					{
						min = counts[i];
					}
				}

				// Nothing collected yet, so a uniform pick is made. An empty array would make Next
				// return 0 and the index throw, but GetLoot sends that case to prime before
				// reaching here.
				if (totalCount == 0)
				{
					return unlokedEssences[random.Next(0, unlokedEssences.Length)];
				}

				// Every essence with zero collected gets an equal weight of 100 and all others get
				// 0, so only a missing essence can be chosen.
				if (min == 0)
				{
					for (var i = 0; i < size; i++)
					{
						if (counts[i] == 0)
						{
							chances[i] = 100;
						}
						else
						{
							chances[i] = 0;
						}
					}
				}
				else
				{
					for (var i = 0; i < size; i++)
					{
						// Integer division gives inverse weights: counts 1, 2 and 4 give 100, 50
						// and 25. Any count above 100 gives weight 0.
						chances[i] = 100/counts[i];
					}
				}

				// The identity selector passes each int weight straight to
				// RandomUtils.GetRandomIndex, and the returned index maps back into
				// unlokedEssences.
				return unlokedEssences[RandomUtils.GetRandomIndex(chances, el => el, random)];
			}

			/// <summary>
			/// Precedence of the prime decision: no unlocked essences forces prime; otherwise an
			/// explicit Prime or Essence resourceType wins; otherwise a non-null tally goes through
			/// IsPrimeLoot; otherwise a plain weighted draw is made. A resourceType of any other
			/// kind falls through to the tally or the draw.
			/// </summary>
			public PlayerResource GetLoot(PlayerResourceType resourceType, EssenceTypes[] unlokedEssences, Dictionary<string, int> currentRaidsLoot)
			{
				var loot = new PlayerResource();
				var random = new Random(SeedRandom.Next());
				var primeLoot = false;

				if (unlokedEssences.Length == 0)
				{
					primeLoot = true;
				}
				else if (resourceType != null && resourceType.Type == ResourceTypes.Prime)
				{
					primeLoot = true;
				}
				else if (resourceType != null && resourceType.Type == ResourceTypes.Essence)
				{
					primeLoot = false;
				}
				else if (currentRaidsLoot != null)
				{
					primeLoot = IsPrimeLoot(currentRaidsLoot, random);
				}
				else if (PrimeChance > random.NextDouble() * (PrimeChance + EssenceChance))
				{
					primeLoot = true;
				}

				if (primeLoot)
				{
					loot.Type = PlayerResourceType.Prime();
					// The upper bound of Next is exclusive, hence the +1. MinPrimeCount 5 and
					// MaxPrimeCount 10 yield 5 through 10 inclusive. A Max below Min makes Next
					// throw ArgumentOutOfRangeException.
					loot.Amount = random.Next(MinPrimeCount, MaxPrimeCount + 1);
				}
				else
				{
					// A non-null resourceType here is either the Essence type or a type that fell
					// through the prime decision; either way its EssenceType names the essence.
					if (resourceType != null)
					{
						loot.Type = PlayerResourceType.Essence(resourceType.EssenceType);
					} 
					else if (currentRaidsLoot != null)
					{
						loot.Type = PlayerResourceType.Essence(GetLootEssenceType(currentRaidsLoot, unlokedEssences, random));
					}
					else
					{
						loot.Type = PlayerResourceType.Essence(unlokedEssences[random.Next(0, unlokedEssences.Length)]);
					}

					// Same inclusive rolling as for prime, using the essence bounds.
					loot.Amount = random.Next(MinEssenceCount, MaxEssenceCount + 1);
				}

				return loot;
			}

			/// <summary>
			/// Lists every setting in a single line.
			/// </summary>
			public override string ToString()
			{
				return string.Format("Level: {0}, PrimeChance: {1}, EssenceChance: {2}, MinPrimeCount: {3}, MaxPrimeCount: {4}, MinEssenceCount: {5}, MaxEssenceCount: {6}"
					, Level, PrimeChance, EssenceChance
					, MinPrimeCount, MaxPrimeCount
					, MinEssenceCount, MaxEssenceCount);
			}
		}

		/// <summary>
		/// Immutable set of chances and values, fixed at construction.
		/// </summary>
		public class RandomShopPriceChance
		{
			public readonly float PrimeChance;
			public readonly float PremiumChance;
			public readonly float PrimeValue;
			public readonly float PremiumValue;
			public readonly float PrimeDiscountChance;
			public readonly float PremiumDiscountChance;

			public RandomShopPriceChance(float primeChance, float premiumChance, float primeValue, float premiumValue, float primeDiscountChance, float premiumDiscountChance)
			{
				PrimeChance = primeChance;
				PremiumChance = premiumChance;
				PrimeValue = primeValue;
				PremiumValue = premiumValue;
				PrimeDiscountChance = primeDiscountChance;
				PremiumDiscountChance = premiumDiscountChance;
			}
		}

		public class RandomShopDiscountParams
		{
			public int PriceLimit { get; set; }
			public float Chance { get; set; }
			public float Discount { get; set; }
		}

		public class RandomShopParams
		{
			public ICardInstance Instance { get; set; }
			public Random Random { get; set; }
			public int PlayerLevel { get; set; }
			public ResourceTypes? Currency { get; set; }
			public float Multiplier { get; set; }
			public RandomShopDiscountParams DiscountParams { get; set; }
		}

		public class RandomShopPriceParams
		{
			public int Price { get; set; }
			public ResourceTypes Currency { get; set; }
			public float Discount { get; set; }
		}

		public enum DailyRewardType
		{
			Silver,
			Premium,
			Shards,
			Card,
			Keys,
		}


		/// <summary>
		/// Each factory sets Level and Bonus plus only the fields its kind uses, leaving the rest
		/// at their defaults. Only General and Resource attach an Info; Card, CardShards,
		/// RandomLoot and RequiredChestLoot leave it null.
		/// </summary>
		public class LevelUpBonus
		{
			public string Name;
			public PlayerResource Price;
			public int Level;
			public GameBonus Bonus;
			public int Amount;
			public PlayerResource PlayerResource;
			public LevelUpBonusInfo Info;

			public string CardId;
			public int CardFuseLevel;
			public int CardUseCount;
			public int CardNumShards;
			public int CardRarity;

			public string RandomLootName;

			public bool HideInLevelUpScreen;

			public static LevelUpBonus General(int level, GameBonus bonus, int amount)
			{
				return new LevelUpBonus {
					Level = level,
					Bonus = bonus,
					Amount = amount,
					Info = LevelUpBonusInfo.General(bonus, amount)
				};
			}

			public static LevelUpBonus Resource(int level, PlayerResource resource)
			{
				return new LevelUpBonus {
					Level = level,
					PlayerResource = resource,
					Bonus = GameBonus.IncreaseResource,
					Info = LevelUpBonusInfo.Resource(resource)
				};
			}

			/// <summary>
			/// rarity defaults to -1 when the caller gives none.
			/// </summary>
			public static LevelUpBonus Card(int level, string cardId, int fuseLevel, int useCount, int rarity = -1)
			{
				return new LevelUpBonus {
					Level = level,
					CardId = cardId,
					CardFuseLevel = fuseLevel,
					CardUseCount = useCount,
					CardRarity = rarity,
					Bonus = GameBonus.Card
				};
			}

			public static LevelUpBonus CardShards(int level, string cardId, int shardCount)
			{
				return new LevelUpBonus {
					Level = level,
					CardId = cardId,
					CardNumShards = shardCount,
					Bonus = GameBonus.CardShards
				};
			}

			public static LevelUpBonus RandomLoot(int level, string lootName)
			{
				return new LevelUpBonus {
					Level = level,
					RandomLootName = lootName,
					Bonus = GameBonus.RandomLoot
				};
			}

			/// <summary>
			/// Same fields as RandomLoot but with a different Bonus kind, and it sets
			/// HideInLevelUpScreen.
			/// </summary>
			public static LevelUpBonus RequiredChestLoot(int level, string lootName)
			{
				return new LevelUpBonus {
					Level = level,
					RandomLootName = lootName,
					Bonus = GameBonus.RequiredChestLoot,
					HideInLevelUpScreen = true
				};
			}
		}

		public enum ExpEffectKind
		{
			UpdateParam,
			UnlockForPvp,
			UnlockForPve,
			UnlockContent,
			UnlockForEasyPve,
			UnlockForNormalPve,
			UnlockForHardPve,
			None,
		}
	
		public enum LevelDependentParameter
		{
			None,
			RaidDifficultyLow,
			RaidDifficultyHigh,
			BotDifficultyLow,
			BotDifficultyHigh,
			MatchmakingRatingLow,
			MatchmakingRatingHigh,
			RpveDifficultyLow,
			RpveDifficultyHigh,
			EpveDifficultyLow,
			EpveDifficultyHigh,
		}

		public class ExpEffect
		{
			public int Fraction;
			public ExpEffectKind Kind;
			public string UnlockId;
			public float UnlockWeight;
			public SessionMode ParamSessionMode;
			public MapLevelParameterUpdate ParamUpdate;
		}

		/// <summary>
		/// Holds the text keys and icon used to show one bonus. Atlas defaults to "CommonAtlas"
		/// unless a caller passes another.
		/// </summary>
		public class LevelUpBonusInfo
		{
			const string DESCRIPTION_POSTFIX = "_description";
			const string ICON_POSTFIX = "_icon";

			public LevelUpBonusInfo(string description, string text, string icon, string atlas = "CommonAtlas")
			{
				Description = description;
				Text = text;
				Icon = icon;
				Atlas = atlas;
			}

			public string Description { get; private set; }
			public string Atlas { get; private set; }
			public string Icon { get; private set; }
			public string Text { get; private set; }

			public bool Autosize { get; set; }

			/// <summary>
			/// The defaults come from the lowercased enum name: description key name +
			/// "_description", icon name + "_icon", text the amount. The switch then overrides the
			/// icon or text for listed bonuses. Example: IncreaseMaxQuestCount with amount 2 gives
			/// "increasemaxquestcount_description", text "2" and icon "task_M_icon".
			/// </summary>
			public static LevelUpBonusInfo General(GameBonus bonus, int amount)
			{
				string desc = bonus.ToString().ToLower();
				var text = amount.ToString();
				var icon = desc + ICON_POSTFIX;
				bool autosize = false;
				switch (bonus)
				{
					case GameBonus.IncreaseSessionEntryHp:
						icon = "heartfight_icon";
						break;
					case GameBonus.SetMaxJobQuality:
						// The text shows how many values the enum declares, not the amount passed
						// in.
						text = System.Enum.GetValues(typeof(EssenceTypes)).Length.ToString();
						icon = "task_T_icon";
						break;
					case GameBonus.SetUnlockedTalentSlotsCount:
						text = System.Enum.GetValues(typeof(TalentType)).Length.ToString();
						icon = "plus";
						break;
					case GameBonus.IncreaseSessionCurrency:
						icon = "prime_icon";
						break;
					case GameBonus.UnlockHardMode:
						text = "levelup_unlock";
						icon = "hand_button_ico";
						break;
					case GameBonus.IncreaseMaxHardsNumber:
						icon = "hand_button_ico";
						break;
					case GameBonus.UnlockNewEssenceForJob:
						// Empty text, so no number is shown for this bonus.
						text = string.Empty;
						icon = "rendomshop_icon";
						break;
					case GameBonus.UnlockEvolve:
						text = "levelup_unlock";
						icon = "menu_ico_evo";
						break;
					case GameBonus.UnlockRunes:
						text = "levelup_unlock";
						icon = "menu_ico_runes";
						break;
					case GameBonus.UnlockFriendCards:
						text = "levelup_unlock";
						icon = "friendmail_icon";
						break;
					case GameBonus.IncreaseRandomShopSlotCount:
						icon = "random_shop";
						// Among the bonuses handled here, only this one sets Autosize; all others
						// return false.
						autosize = true;
						break;
					case GameBonus.IncreaseMaxQuestCount:
						icon = "task_M_icon";
						break;
					case GameBonus.IncreaseMaxRuneCardCount:
						icon = "menu_ico_runes";
						break;
				}
				return new LevelUpBonusInfo(desc + DESCRIPTION_POSTFIX, text, icon){ Autosize = autosize };
			}

			/// <summary>
			/// The description key comes from the lowercased string form of the resource type, and
			/// the text from the amount. Types not listed in the switch keep an empty icon and the
			/// common atlas.
			/// </summary>
			public static LevelUpBonusInfo Resource(PlayerResource resource)
			{
				var text = resource.Amount.ToString();
				var atlas = "CommonAtlas";
				var icon = string.Empty;
				var description = resource.Type.ToString().ToLower() + DESCRIPTION_POSTFIX;
				switch (resource.Type.Type)
				{
					case ResourceTypes.Keys:
						icon = "key_silver_1";
						break;
					case ResourceTypes.Crystals:
						atlas = "SessionAtlas";
						// The leading zero is literal, so CrystalLevel 0 gives "crystal_01", while
						// CrystalLevel 9 gives "crystal_010".
						icon = string.Format(@"crystal_0{0}", resource.Type.CrystalLevel + 1);
						break;
					case ResourceTypes.Premium:
						icon = "money_icon";
						break;
					case ResourceTypes.Essence:
						icon = "essences_" + resource.Type.EssenceType.ToString().ToLower();
						// Every essence shares one description key, unlike the per-type key built
						// above.
						description = "essence_description";
						break;
					case ResourceTypes.Prime:
						icon = "silver_simetric";
						break;
				}
				return new LevelUpBonusInfo(description, text, icon, atlas);
			}
		}

		/// <summary>
		/// Keeps the base and boost parts separate so callers can show each part. Total adds them
		/// with ordinary int arithmetic, which wraps on overflow in an unchecked context.
		/// </summary>
		public struct BoostedValueI
		{
			readonly int _baseVal;
			readonly int _boostVal;

			public BoostedValueI(int baseVal, int boostVal)
			{
				_baseVal = baseVal;
				_boostVal = boostVal;
			}

			public int Base
			{
				get { return _baseVal; }
			}

			public int Boost
			{
				get { return _boostVal; }
			}

			public int Total
			{
				get { return _baseVal + _boostVal; }
			}
		}

		/// <summary>
		/// The double counterpart of BoostedValueI, with the same Base, Boost and Total split.
		/// </summary>
		public struct BoostedValueD
		{
			readonly double _baseVal;
			readonly double _boostVal;

			public BoostedValueD(double baseVal, double boostVal)
			{
				_baseVal = baseVal;
				_boostVal = boostVal;
			}

			public double Base
			{
				get { return _baseVal; }
			}

			public double Boost
			{
				get { return _boostVal; }
			}

			public double Total
			{
				get { return _baseVal + _boostVal; }
			}
		}

		/// <summary>
		/// Member names, including the mixed achieve_ and achive_ prefixes, must be used exactly as
		/// written. The declaration order sets each member's integer value, so inserting a member
		/// shifts the values of every member after it.
		/// </summary>
		public enum GameAchievements
		{
			//FBлогин
			achieve_fblogin,

			//Пригласить в игру друзей (3)
			achieve_invite_1,
			achieve_invite_2,
			achieve_invite_3,

			//Повышение уровня персонажа (10,20,30,40,50...)
			achive_levelup_10,
			achive_levelup_20,
			achive_levelup_30,
			achive_levelup_40,
			achive_levelup_50,
			achive_levelup_60,
			achive_levelup_70,
			achive_levelup_80,
			achive_levelup_90,

			achive_openzone_1,
			achive_openzone_2,
			achive_openzone_3,
			achive_openallmap_1,

			//Использовать заклинания (3)
			achive_usemagic_1,
			achive_usemagic_2,
			achive_usemagic_3,

			//Построить башню (3)
			achive_buildtower_1,
			achive_buildtower_2,
			achive_buildtower_3,

			//Улучшить башню (3)
			achive_upgradetower_1,
			achive_upgradetower_2,
			achive_upgradetower_3,

			//Заработать Прайм (3)
			achive_gainprime_1,
			achive_gainprime_2,
			achive_gainprime_3,

			//Заработать серебро (3)
			achive_gainsilver_1,
			achive_gainsilver_2,
			achive_gainsilver_3,

			//Заработать башню с наибольшей редкостью (3)
			achive_gaintowerrarity_1,
			achive_gaintowerrarity_2,
			achive_gaintowerrarity_3,
			
			//Заработать заклинание с наибольшей редкостью (3)
			achive_gainmagicrarity_1,
			achive_gainmagicrarity_2,
			achive_gainmagicrarity_3,

			//Заработать рунную карту с наибольшей редкостью (3)
			achive_gainrunerarity_1,
			achive_gainrunerarity_2,
			achive_gainrunerarity_3,
			
			//Получить карту из ресурсов с базовой редкостью 3 (3)
			achive_gaincardsbaserarity3_1,
			achive_gaincardsbaserarity3_2,
			achive_gaincardsbaserarity3_3,
			//Получить карту из ресурсов с базовой редкостью 4 (3)
			achive_gaincardsbaserarity4_1,
			achive_gaincardsbaserarity4_2,
			achive_gaincardsbaserarity4_3,
			//Получить карту из ресурсов с базовой редкостью 5 (3)
			achive_gaincardsbaserarity5_1,
			achive_gaincardsbaserarity5_2,
			achive_gaincardsbaserarity5_3,

			//Слить карты в магазине (3)
			achive_fuse_1,
			achive_fuse_2,
			achive_fuse_3,

			//Открыть сундучков (3)
			achive_openchest_1,
			achive_openchest_2,
			achive_openchest_3,

			//Выполнить миссии (3)
			achive_completequests_1,
			achive_completequests_2,
			achive_completequests_3,

			//Выполнить работы (3)
			achive_completejobs_1,
			achive_completejobs_2,
			achive_completejobs_3,

			//Победить на сложности (3)
			achive_windifficulty_1,
			achive_windifficulty_2,
			achive_windifficulty_3,

			//Победить на высокой сложности (3)
			achive_winhighdifficulty_1,
			achive_winhighdifficulty_2,
			achive_winhighdifficulty_3,

			//Победить без использования заклинаний (3)
			achive_winwithoutmagic_1,
			achive_winwithoutmagic_2,
			achive_winwithoutmagic_3,

			//Победить с 1 ХП (1)
			achive_winwithonehp_1,

			//Победить в PVP (3)
			achive_winpvp_1,
			achive_winpvp_2,
			achive_winpvp_3,

			//Победить в рейдовых миссиях (3)
			achive_winrpve_1,
			achive_winrpve_2,
			achive_winrpve_3,
			achive_winraidpve_1,
			achive_winraidpve_2,
			achive_winraidpve_3,

			//Победить в миссиях Эпохи (3)
			achive_winepve_1,
			achive_winepve_2,
			achive_winepve_3,

			//Победить на харде (3)
			achive_winhardmodes_1,
			achive_winhardmodes_2,
			achive_winhardmodes_3,

			//Победить на высоком уровне харда (3)
			achive_winhardmodelevel_1,
			achive_winhardmodelevel_2,
			achive_winhardmodelevel_3,

			//Победить без потерь ХП башни (3)
			achive_winwithfullhp_1,
			achive_winwithfullhp_2,
			achive_winwithfullhp_3,

			//Захватить шахты (3)
			achive_controlmines_1,
			achive_controlmines_2,
			achive_controlmines_3,

			//Нанести урон башней (3)
			achive_towerdamage_1,
			achive_towerdamage_2,
			achive_towerdamage_3,

			//Нанести урон заклинанием (3)
			achive_magicdamage_1,
			achive_magicdamage_2,
			achive_magicdamage_3,

			//Убить боссов (3)
			achive_killboss_1,
			achive_killboss_2,
			achive_killboss_3,

			//Убить летунов (3)
			achive_killfly_1,
			achive_killfly_2,
			achive_killfly_3,

			//Убить мелких крипов (3)
			achive_killswarm_1,
			achive_killswarm_2,
			achive_killswarm_3,

			//Убить дамагеров (3)
			achive_killdamager_1,
			achive_killdamager_2,
			achive_killdamager_3,

			//Убить подземных (3)
			achive_killunderground_1,
			achive_killunderground_2,
			achive_killunderground_3,

			//Убить закованных в броню (3)
			achive_killarmored_1,
			achive_killarmored_2,
			achive_killarmored_3,

			//Убить призывателей (3)
			achive_killspawner_1,
			achive_killspawner_2,
			achive_killspawner_3,

			//Убить тотемы (3)
			achive_killtotem_1,
			achive_killtotem_2,
			achive_killtotem_3,
		}
	}
}
