/*
 * Registers game configuration in the static collections of SettingsStorage: evolve recipes, loot
 * settings, and the id lists for the premium shop and random shop pools. Most builders first check
 * their inputs. On bad input they log through Debug.LogError and return without registering,
 * except that evolve recipes throw and the feeder builder logs and keeps building. Each builder
 * then creates LootBucket objects that describe content, weight, level gates and minigame values,
 * and groups them into LootRange arrays. CreateLootSettings is the single place that stores a
 * LootSettings under its id, with the default range first. A small helper also maps FxColor values
 * to Unity colors.
 */
using System.Collections.Generic;
using PWD;
using UnityEngine;
using BELVANEX;

namespace PWD
{
	public static partial class SettingsStorage
	{
		/// <summary>
		/// Shorthand for an EvolveRecipe of the given essence type and need, passing 0 as the
		/// middle constructor argument; it keeps long recipe tables short.
		/// </summary>
		static EvolveRecipe er(EssenceTypes essenceType, int need)
		{
			return new EvolveRecipe(essenceType, 0, need);
		}

		
		/// <summary>
		/// Stores the params array under the key GetEvolveRecipeKey builds from card and rarity, so
		/// each card-rarity pair maps to one set of recipes.
		/// </summary>
		private static void AddEvolveRecipe(string card, int rarity, params EvolveRecipe[] recipes)
		{
			// A card-rarity pair with no recipes is a configuration error and stops initialization
			// with an exception naming the card, rather than registering an empty entry.
			if (recipes.Length == 0)
				throw new System.Exception("Empty evolve recipe for card: " + card);
			_evolveRecipes.Add(GetEvolveRecipeKey(card, rarity), recipes);
		}

		/// <summary>
		/// Maps an effect color enum value to the Unity Color used for it.
		/// </summary>
		public static Color GetRealFxColor(FxColor color)
		{

			switch (color)
			{
				// Invisible is the only case with reduced alpha (0.5), so it is half transparent;
				// the three-argument Color built for Frozen gets alpha 1.
				case FxColor.Invisible:
					return new Color(0.5f, 0.5f, 0.5f, 0.5f);
				case FxColor.Burning:
					return Color.red;
				case FxColor.Frozen:
					return new Color(0, 0.59765625f, 0.796875f);
				case FxColor.Poisoning:
					return Color.green;
				case FxColor.Night:
					return Color.gray;
			}
			// Any enum value without a case falls through to white.
			return Color.white;
		}
		
		/// <summary>
		/// Premium shop settings are recorded by id in _premiumShopLoot before they are built, and
		/// are created with SaveState false.
		/// </summary>
		private static LootSettings CreatePremiumShopLootSettings(string id, LootRange defaultLoot, params LootRange[] ranges)
		{
			_premiumShopLoot.Add(id);
			return CreateLootSettings(id, false, defaultLoot, ranges);
		}

		/// <summary>
		/// Every builder here ends in this step. It puts defaultLoot at element 0 of the range
		/// array and copies the extra ranges after it, so a default plus two ranges gives [default,
		/// r0, r1]. It then stores the setting in _lootSettings under its id and returns it.
		/// </summary>
		private static LootSettings CreateLootSettings(string id, bool save, LootRange defaultLoot, params LootRange[] ranges)
		{
			LootRange[] srcRanges = new LootRange[ranges.Length + 1];
			srcRanges[0] = defaultLoot;
			// With no extra ranges the array holds only the default.
			if (ranges.Length > 0)
				ranges.CopyTo(srcRanges, 1);

			LootSettings lootSetting = new LootSettings
			{
				Id = id,
				Ranges = srcRanges,
				SaveState = save
			};

			_lootSettings.Add(lootSetting.Id, lootSetting);
			return lootSetting;
		}

		/// <summary>
		/// Builds an unsaved fixed offer whose only bucket, weighted 1, names one rune id and
		/// rarity.
		/// </summary>
		private static void GenerateRuneOfferLootSetting(string settingName, string runeId, int rarity, int version)
		{
			// The bucket id is the setting name with a "_bucket" suffix.
			LootBucket bucket = new LootBucket(settingName + "_bucket")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Rune,
					CardId = runeId,
					Rarity = rarity
				},
				BaseWeight = 1,
				CanReceiveLockedContent = false,
				Version = version,
			};

			LootRange range = new LootRange(bucket);

			CreateLootSettings(settingName, false, range);
		}

		/// <summary>
		/// Same shape as the rune offer, but the single bucket grants one essence type with min and
		/// max both set to count, so the range collapses to one value, e.g. 50..50.
		/// </summary>
		private static void GenerateEssenceOfferLootSetting(string settingName, EssenceTypes essenceResource, int count, int version)
		{
			LootBucket bucket = new LootBucket(settingName + "_bucket")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.Essence,
					EssenceType = essenceResource,
					MinResource = count,
					MaxResource = count
				},
				BaseWeight = 1,
				CanReceiveLockedContent = false,
				Version = version,
			};

			LootRange range = new LootRange(bucket);

			CreateLootSettings(settingName, false, range);
		}

		/// <summary>
		/// Builds a saved setting with one range of two random-rune buckets, tower and magic, of a
		/// single rarity. Validation failures are logged and the method returns without registering
		/// anything.
		/// </summary>
		private static void CreateEPvELootSettingsNew(string id, string bucketBaseId, int version,
			float TowerRuneWeight, float TowerRuneWeightGrowth, float MagicRuneWeight, float MagicRuneWeightGrowth,
			int runeRarity)
		{
			if (TowerRuneWeight < 0 || TowerRuneWeightGrowth < 0 || MagicRuneWeight < 0 || MagicRuneWeightGrowth < 0)
			{
				Debug.LogError("Loot init error for ePvE for lootSetting " + id + ". Some weights are negative.");
				return;
			}

			// Accepted rune rarities are 0 through 6 inclusive; 7 is rejected.
			if (runeRarity < 0 || runeRarity > 6)
			{
				Debug.LogError("Loot init error for ePvE for lootSetting " + id + ". Invalid rune rarity.");
				return;
			}

			// The tower and magic buckets share all old and new content numbers (old 100, new base
			// 50, new growth 30). They differ only in card type and the caller's weights, and
			// their ids are bucketBaseId plus "_tower" or "_magic".
			LootBucket towerBucket = new LootBucket(bucketBaseId + "_tower")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.RandomRune,
					CardType = LootCardType.Tower,
					Rarity = runeRarity
				},
				BaseWeight = TowerRuneWeight,
				WeightGrowth = TowerRuneWeightGrowth,
				OldContentWeight = 100,
				NewContentStartBaseWeight = 50,
				NewContentEndBaseWeight = 50,
				NewContentStartWeightGrowth = 30,
				NewContentEndWeightGrowth = 30,
				CanReceiveLockedContent = false,
				Version = version,
			};

			LootBucket magicBucket = new LootBucket(bucketBaseId + "_magic")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.RandomRune,
					CardType = LootCardType.Magic,
					Rarity = runeRarity
				},
				BaseWeight = MagicRuneWeight,
				WeightGrowth = MagicRuneWeightGrowth,
				OldContentWeight = 100,
				NewContentStartBaseWeight = 50,
				NewContentEndBaseWeight = 50,
				NewContentStartWeightGrowth = 30,
				NewContentEndWeightGrowth = 30,
				CanReceiveLockedContent = false,
				Version = version,
			};

			LootRange range = new LootRange(towerBucket, magicBucket);

			// The single range becomes the default range of a saved setting.
			CreateLootSettings(id, true, range);
		}

		/// <summary>
		/// Card counterpart of the ePvE builder: two buckets, tower and magic, in one saved range,
		/// holding either random cards or shards of one rarity.
		/// </summary>
		private static void CreateRPvELootSettingsNew(string id, string bucketBaseId, int version,
			float TowerWeight, float TowerWeightGrowth, float MagicWeight, float MagicWeightGrowth, int cardRarity, bool isShard, int shardsMin = 1, int shardsMax = 1)
		{
			if (TowerWeight < 0 || TowerWeightGrowth < 0 || MagicWeight < 0 || MagicWeightGrowth < 0)
			{
				Debug.LogError("Loot init error for ePvE for lootSetting " + id + ". Some weights are negative.");
				return;
			}

			// Card rarity must be 0 through 4, narrower than the 0 to 6 allowed for runes.
			if (cardRarity < 0 || cardRarity > 4)
			{
				Debug.LogError("Loot init error for ePvE for lootSetting " + id + ". Invalid card rarity.");
				return;
			}

            // Equal min and max are allowed and give a fixed shard count; the defaults of 1 and 1
            // do exactly that.
            if (shardsMin > shardsMax)
            {
                Debug.LogError("Loot init error for ePvE for lootSetting " + id + ". Invalid shards min and max values.");
                return;
            }

            // isShard switches the content type of both buckets. MinShards and MaxShards are set
            // either way, even when the content is RandomCard.
            LootBucket towerBucket = new LootBucket(bucketBaseId + "_tower")
			{
				Content = new BucketContentSettings
				{
					Type = isShard ? LootContentType.Shards : LootContentType.RandomCard,
					CardType = LootCardType.Tower,
					Rarity = cardRarity,
                    MinShards = shardsMin,
                    MaxShards = shardsMax
                },
				BaseWeight = TowerWeight,
				WeightGrowth = TowerWeightGrowth,
				OldContentWeight = 50,
				NewContentStartBaseWeight = 100,
				NewContentEndBaseWeight = 100,
				NewContentStartWeightGrowth = 0,
				NewContentEndWeightGrowth = 0,
				CanReceiveLockedContent = false,
				Version = version,
			};

			LootBucket magicBucket = new LootBucket(bucketBaseId + "_magic")
			{
				Content = new BucketContentSettings
				{
					Type = isShard ? LootContentType.Shards : LootContentType.RandomCard,
					CardType = LootCardType.Magic,
					Rarity = cardRarity,
                    MinShards = shardsMin,
                    MaxShards = shardsMax
                },
				BaseWeight = MagicWeight,
				WeightGrowth = MagicWeightGrowth,
				OldContentWeight = 50,
				NewContentStartBaseWeight = 100,
				NewContentEndBaseWeight = 100,
				NewContentStartWeightGrowth = 0,
				NewContentEndWeightGrowth = 0,
				CanReceiveLockedContent = false,
				Version = version,
			};

			LootRange range = new LootRange(towerBucket, magicBucket);

			CreateLootSettings(id, true, range);
		}

		/// <summary>
		/// Builds a saved, level-gated setting. One main range mixes card, rune, shard, resource,
		/// essence and enchant buckets, and optional extra ranges hold predefined loot. Every kind
		/// that has tower and magic variants splits its weight by towerProb and magicProb. Any
		/// failed check logs and returns without registering, and the random shop pool is then left
		/// unchanged too.
		/// </summary>
		private static void CreateRandomLootSetting(	string id, string bucketBaseId, int version,
														float towerProb, float magicProb,
														float[] cardWeights, int[] cardMinLevels,
                                                        float[] runeWeights, float[] shardWeights, int[] shardMin,
                                                        int[] shardMax, int shardsUnlockLevel, float essenceWeight,
														int essenceMin, int essenceMax, int essenceMinAtTopLevel, int essenceMaxAtTopLevel,
														int essenceMinLevel, float primeWeight, int primeMin, int primeMax,
														int primeMinAtTopLevel, int primeMaxAtTopLevel, int primeMinLevel,
														float premiumWeight, int premiumMin, int premiumMax, int premiumMinAtTopLevel,
														int premiumMaxAtTopLevel, int premiumMinLevel, 
														float keysWeight, int keysMin, int keysMax, int keysMinAtTopLevel,
														int keysMaxAtTopLevel, int KeysMinLevel, float expWeight,
														int expMin, int expMax, int expMinAtTopLevel, int expMaxAtTopLevel,
														int expMinLevel, float[] fuseEnchantWeights, float[] useEnchantWeights,
														string[] predefinedLootNames, int[] predefinedLootNumbers,
														float[] predefinedLootMinigameValues, LootContentType[] predefinedLootType, int[] predefinedLootRarities,
														bool addToRandomShopLootPool = false)
		{

			// The length of each weight array decides how many rarities of that kind are built, so
			// an empty array builds none of that kind.
			int cardRarities = cardWeights.Length;
			int runeRarities = runeWeights.Length;
			int shardRarities = shardWeights.Length;

			// Predefined loot counts as present only when names are given; in that case all five
			// predefined arrays must have the same length.
			bool predefinedLootExists = predefinedLootNames.Length == 0 ? false : true;

			// Limits: up to 5 card rarities (0..4), each with its own min level; up to 7 rune
			// rarities (0..6); up to 5 shard rarities, each with a min and max count.
			if (cardRarities > 5)
			{
				Debug.LogError("Loot init error for buskets" + bucketBaseId + ". Too many card rarities.");
				return;
			}
			if (cardRarities != cardMinLevels.Length)
			{
				Debug.LogError("Loot init error for buskets" + bucketBaseId + ". Wrong array size for cards.");
				return;
			}
			if (runeRarities > 7)
			{
				Debug.LogError("Loot init error for buskets" + bucketBaseId + ". Too many rune rarities.");
				return;
			}
            if (shardRarities > 5)
            {
                Debug.LogError("Loot init error for buskets" + bucketBaseId + ". Too many shard rarities.");
                return;
            }
            if (shardRarities != shardMin.Length || shardRarities != shardMax.Length)
            {
                Debug.LogError("Loot init error for buskets" + bucketBaseId + ". Wrong number of parameters for shards.");
                return;
            }

            // The split must sum to 1 within 0.01, and each side must lie in [-0.01, 1.01]. For
            // example, 0.6/0.4 passes and 0.5/0.4 (sum 0.9) fails.
            if (towerProb + magicProb > 1.01f || towerProb + magicProb < 0.99f || towerProb < -0.01f || towerProb > 1.01f || magicProb < -0.01f || magicProb > 1.01f)
			{
				Debug.LogError("Loot init error for buskets" + bucketBaseId + ". Bad tower or magic probability.");
				return;
			}

			if (predefinedLootExists)
			{
				if (predefinedLootNames.Length != predefinedLootNumbers.Length || predefinedLootNames.Length != predefinedLootMinigameValues.Length 
					|| predefinedLootNames.Length != predefinedLootType.Length || predefinedLootNames.Length != predefinedLootRarities.Length)
				{
					Debug.LogError("Loot init error for buskets" + bucketBaseId + ". Wrong array size for predefined loot.");
					return;
				}
			}

			int fuseLevelsCount = fuseEnchantWeights.Length;
			int useLevelsCount = useEnchantWeights.Length;

			// Planned size of the main bucket array; it is compared with the number of filled
			// slots after all buckets are placed.
			int bucketsOnLevelCount = 2 * cardRarities + 2 * runeRarities + 2 * shardRarities + 2 * fuseLevelsCount + 2 * useLevelsCount + DEFAULT_TOWER_BASE_MAX_USE_COUNT;
			// counter is the next free slot. Buckets are placed in a fixed order: card pairs, rune
			// pairs, shard pairs, prime, keys, premium, experience, six essences, fuse pairs, use
			// pairs.
			int counter = 0;

			LootBucket[] srcBuckets = new LootBucket[bucketsOnLevelCount];

			// Each card rarity adds a tower and a magic bucket, each weighted by the rarity weight
			// times its side's probability: cardWeights[1] of 10 with towerProb 0.6 gives 6 for
			// tower and 4 for magic. MinigameValue rises by 25 from -15: rarity 0 gives -15, 1
			// gives 10, 2 gives 35.
			for (int i = 0; i < cardRarities; i++)
			{
				srcBuckets[counter++] = new LootBucket(bucketBaseId + "_tower_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.RandomCard,
						CardType = LootCardType.Tower,
						Rarity = i,
						MinPlayerLevel = cardMinLevels[i]
					},
					BaseWeight = towerProb * cardWeights[i],
					Version = version,
					MinigameValue = -15 + 25 * i,
					CanReceiveLockedContent = false,
				};
				srcBuckets[counter++] = new LootBucket(bucketBaseId + "_magic_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.RandomCard,
						CardType = LootCardType.Magic,
						Rarity = i,
						MinPlayerLevel = cardMinLevels[i]
					},
					BaseWeight = magicProb * cardWeights[i],
					Version = version,
					MinigameValue = -15 + 25 * i,
					CanReceiveLockedContent = false,
				};
			}

			// Rune buckets mirror the card buckets and use the same minigame steps, but they set
			// no minimum player level.
			for (int i = 0; i < runeRarities; i++)
			{
				srcBuckets[counter++] = new LootBucket(bucketBaseId + "_towerrune_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.RandomRune,
						CardType = LootCardType.Tower,
						Rarity = i
					},
					BaseWeight = towerProb * runeWeights[i],
					Version = version,
					MinigameValue = -15 + 25 * i,
					CanReceiveLockedContent = false,
				};
				srcBuckets[counter++] = new LootBucket(bucketBaseId + "_magicrune_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.RandomRune,
						CardType = LootCardType.Magic,
						Rarity = i
					},
					BaseWeight = magicProb * runeWeights[i],
					Version = version,
					MinigameValue = -15 + 25 * i,
					CanReceiveLockedContent = false,
				};
			}

            // Shard buckets take per-rarity min and max counts and one unlock level shared by all
            // rarities. Their minigame values rise by 20 from -40: rarity 0 gives -40, rarity 2
            // gives 0.
            for (int i = 0; i < shardRarities; i++)
            {
                srcBuckets[counter++] = new LootBucket(bucketBaseId + "_towershard_" + i.ToString())
                {
                    Content = new BucketContentSettings
                    {
                        Type = LootContentType.Shards,
                        CardType = LootCardType.Tower,
                        Rarity = i,
                        MinShards = shardMin[i],
                        MaxShards = shardMax[i],
                        MinPlayerLevel = shardsUnlockLevel
                    },
                    BaseWeight = towerProb * shardWeights[i],
                    Version = version,
                    MinigameValue = -40 + 20 * i,
                    CanReceiveLockedContent = false,
                };
                srcBuckets[counter++] = new LootBucket(bucketBaseId + "_magicshard_" + i.ToString())
                {
                    Content = new BucketContentSettings
                    {
                        Type = LootContentType.Shards,
                        CardType = LootCardType.Magic,
                        Rarity = i,
                        MinShards = shardMin[i],
                        MaxShards = shardMax[i],
                        MinPlayerLevel = shardsUnlockLevel
                    },
                    BaseWeight = magicProb * shardWeights[i],
                    Version = version,
                    MinigameValue = -40 + 20 * i,
                    CanReceiveLockedContent = false,
                };
            }

            // Four single resource buckets follow, each with its own weight, base and top-level
            // amount ranges, and minimum level. Prime and experience carry minigame value -30;
            // keys and premium carry 30.
            srcBuckets[counter++] = new LootBucket(bucketBaseId + "_prime")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.Prime,
					MinResource = primeMin,
					MaxResource = primeMax,
					MinResourceAtTopLevel = primeMinAtTopLevel,
					MaxResourceAtTopLevel = primeMaxAtTopLevel,
					MinPlayerLevel = primeMinLevel
				},
				BaseWeight = primeWeight,
				Version = version,
				MinigameValue = -30,
				CanReceiveLockedContent = false,
			};

			srcBuckets[counter++] = new LootBucket(bucketBaseId + "_keys")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.Keys,
					MinResource = keysMin,
					MaxResource = keysMax,
					MinResourceAtTopLevel = keysMinAtTopLevel,
					MaxResourceAtTopLevel = keysMaxAtTopLevel,
					MinPlayerLevel = KeysMinLevel
				},
				BaseWeight = keysWeight,
				Version = version,
				MinigameValue = 30,
				CanReceiveLockedContent = false,
			};

			srcBuckets[counter++] = new LootBucket(bucketBaseId + "_premium")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.Premium,
					MinResource = premiumMin,
					MaxResource = premiumMax,
					MinResourceAtTopLevel = premiumMinAtTopLevel,
					MaxResourceAtTopLevel = premiumMaxAtTopLevel,
					MinPlayerLevel = premiumMinLevel
				},
				BaseWeight = premiumWeight,
				Version = version,
				MinigameValue = 30,
				CanReceiveLockedContent = false,
			};
			
			srcBuckets[counter++] = new LootBucket(bucketBaseId + "_experience")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.Exp,
					MinResource = expMin,
					MaxResource = expMax,
					MinResourceAtTopLevel = expMinAtTopLevel,
					MaxResourceAtTopLevel = expMaxAtTopLevel,
					MinPlayerLevel = expMinLevel
				},
				BaseWeight = expWeight,
				Version = version,
				MinigameValue = -30,
				CanReceiveLockedContent = false,
			};

			// One bucket per essence type, for casts 0 to 5 of EssenceTypes; each gets a sixth of
			// essenceWeight, so 0.6 gives 0.1 each.
			for (int i = 0; i < 6; ++i)
			{
				// Types 2, 4 and 5 start at level 12 and the rest at 21. essenceMinLevel can only
				// raise this: with 15, type 2 becomes 15 and type 0 stays 21.
				int minLevel = i == 4 || i == 5 || i == 2 ? 12 : 21;
				if (minLevel < essenceMinLevel)
					minLevel = essenceMinLevel;
				
				srcBuckets[counter++] = new LootBucket(bucketBaseId + "_essence_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.Resource,
						ResourceType = ResourceTypes.Essence,
						EssenceType = (EssenceTypes)i,
						EssenceQuality = 0,
						MinResource = essenceMin,
						MaxResource = essenceMax,
						MinResourceAtTopLevel = essenceMinAtTopLevel,
						MaxResourceAtTopLevel = essenceMaxAtTopLevel,
						MinPlayerLevel = minLevel
					},
					BaseWeight = essenceWeight / 6,
					Version = version,
					MinigameValue = -30,
					CanReceiveLockedContent = false,
				};
			}

			// Enchants fusing
			for(int i = 0; i < fuseLevelsCount; i++)
			{
				// With D as DEFAULT_TOWER_BASE_MAX_USE_COUNT, window i spans i*D+5 to (i+1)*D+5,
				// so window 1 starts where window 0 ends. The required player level also steps by
				// D from 8. Minigame values are 15, then 30, then 45 for any i of 2 or more.
				int minFuse = i * DEFAULT_TOWER_BASE_MAX_USE_COUNT + 5;
				int maxFuse = i * DEFAULT_TOWER_BASE_MAX_USE_COUNT + DEFAULT_TOWER_BASE_MAX_USE_COUNT + 5;
				srcBuckets[counter++] = new LootBucket(bucketBaseId + "_fusetower_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.Card,
						CardId = "fuse_enchant_tower",
						MinFuseLevel = minFuse,
						MaxFuseLevel = maxFuse,
						MinPlayerLevel = 8 + i * DEFAULT_TOWER_BASE_MAX_USE_COUNT,
						Rarity = i
					},
					BaseWeight = towerProb * fuseEnchantWeights[i],
					Version = version,
					MinigameValue = i == 0 ? 15 : (i == 1 ? 30 : 45),
					CanReceiveLockedContent = false,
				};
				srcBuckets[counter++] = new LootBucket(bucketBaseId + "_fusemagic_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.Card,
						CardId = "fuse_enchant_magic",
						MinFuseLevel = minFuse,
						MaxFuseLevel = maxFuse,
						MinPlayerLevel = 8 + i * DEFAULT_TOWER_BASE_MAX_USE_COUNT,
						Rarity = i
					},
					BaseWeight = magicProb * fuseEnchantWeights[i],
					Version = version,
					MinigameValue = i == 0 ? 15 : (i == 1 ? 30 : 45),
					CanReceiveLockedContent = false,
				};
			}

			// Enchants using
			for(int i = 0; i < useLevelsCount; i++)
			{
				// Use-enchant buckets all unlock at level 11 and differ only by rarity. Their
				// minigame value is 30 for rarities 0 and 1, 70 for rarity 2 and 90 above that.
				srcBuckets[counter++] = new LootBucket(bucketBaseId + "_usetower_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.Card,
						CardId = "use_enchant_tower",
						MinPlayerLevel = 11,
						Rarity = i
					},
					BaseWeight = towerProb * useEnchantWeights[i],
					Version = version,
					MinigameValue = i <= 1 ? 30 : (i == 2 ? 70 : 90),
					CanReceiveLockedContent = false,
				};
				srcBuckets[counter++] = new LootBucket(bucketBaseId + "_usemagic_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.Card,
						CardId = "use_enchant_magic",
						MinPlayerLevel = 11,
						Rarity = i
					},
					BaseWeight = magicProb * useEnchantWeights[i],
					Version = version,
					MinigameValue = i <= 1 ? 30 : (i == 2 ? 70 : 90),
					CanReceiveLockedContent = false,
				};
			}

			// If the planned size and the number of filled slots differ, nothing is registered.
			if (bucketsOnLevelCount != counter)
			{
				Debug.LogError("Loot init error. Wrong array size for" + id);
				return;
			}
			LootRange mainRange = new LootRange(srcBuckets);
			// Predefined entries are grouped by their number, and numbers must be non-decreasing
			// so that equal numbers sit next to each other.
			if (predefinedLootExists)
			{
				int numbers = predefinedLootNames.Length;
				bool minigameValues = predefinedLootMinigameValues.Length > 0 ? true : false;
				int routesCount = 0;
				// The first pass counts groups: i skips past each run of equal numbers, and any
				// later number smaller than the current one aborts. For example, [3,3,7] gives two
				// groups, while [3,7,5] fails when 5 follows 7.
				for (int i = 0; i < numbers; routesCount++)
				{
					int repeatCounter = 0;
					for (int j = i; j < numbers; j++)
					{
						if (predefinedLootNumbers[j] == predefinedLootNumbers[i])
							repeatCounter++;
						else
						{
							if (predefinedLootNumbers[j] < predefinedLootNumbers[i])
							{
								Debug.LogError("Loot init error for predefined loot for buckets " + bucketBaseId + ". Predefined loot isn't ordered.");
								return;
							}
							else
								break;
						}
					}

					i += repeatCounter;
				}

				LootRange[] customRanges = new LootRange[routesCount];
				int counterRoutes = 0;
				// The second pass builds one range per group, passing the group's number as both
				// of the first two LootRange arguments.
				for(int i = 0; i < numbers;)
				{
					int bucketsOnLine = 0;
					for (int j = i; j < numbers; j++)
					{
						if (predefinedLootNumbers[j] == predefinedLootNumbers[i])
							bucketsOnLine++;
						else
							break;
					}
					LootBucket[] lineBuckets = new LootBucket[bucketsOnLine];

					for(int j = 0; j < bucketsOnLine; j++)
					{
                        // Ids join the group number and the index within the group, so [3,3,7]
                        // yields _custom_3_0, _custom_3_1 and _custom_7_0. Each bucket gets weight
                        // 100 and a fixed shard count of 5, and unlike every other bucket here it
                        // may receive locked content.
                        lineBuckets[j] = new LootBucket(bucketBaseId + "_custom_" + predefinedLootNumbers[i + j].ToString() + "_" + j.ToString())
                        {
                            Content = new BucketContentSettings
                            {
                                Type = predefinedLootType[i + j],
                                CardId = predefinedLootNames[i + j],
                                MinShards = 5,
                                MaxShards = 5,
                                Rarity = predefinedLootRarities[i + j]
                            },
							BaseWeight = 100,
                            Version = version,
                            MinigameValue = minigameValues ? predefinedLootMinigameValues[i + j] : 0,
                            CanReceiveLockedContent = true,
                        };
					}

					customRanges[counterRoutes++] = new LootRange(predefinedLootNumbers[i], predefinedLootNumbers[i], lineBuckets);
					i += bucketsOnLine;
				}

				// If this group count differs from the first pass, nothing is registered.
				if (counterRoutes != routesCount)
				{
					Debug.LogError("Loot init error. Wrong array size for " + id);
					return;
				}

				// The main range becomes the default range, and the predefined groups follow it in
				// order.
				CreateLootSettings(id, true, mainRange, customRanges);
			}
			else
				CreateLootSettings(id, true, mainRange);

			// Only settings that reached registration are added to the random shop pool.
			if (addToRandomShopLootPool)
				_randomLoot.Add(id);
		}

		/// <summary>
		/// Builds a saved setting of fuse and use enchant cards, where the fuse level is computed
		/// from the player level. Problems with the arrays are logged, but building still
		/// continues.
		/// </summary>
		private static void CreederFeederForBoosterLootSetting(string id, int version, float[] towerWeights, float[] magicWeights, 
			int[] minLevel, int[] maxLevel, float[] power, float[] mult, float[] add, int[] delta,
			float[] towerCountWeights, float[] magicCountWeights)
		{
			// Every per-index array must match the length of towerWeights. Level bounds must lie
			// in 1..80, delta in 0..40, and power and mult must be non-negative.
			int plusPowersCount = towerWeights.Length;

			if (magicWeights.Length != plusPowersCount || minLevel.Length != plusPowersCount || maxLevel.Length != plusPowersCount
				|| power.Length != plusPowersCount || mult.Length != plusPowersCount || add.Length != plusPowersCount || delta.Length != plusPowersCount
				|| plusPowersCount == 0)
			{
				Debug.LogError("Loot init error for loot " + id + ". Wrong array size.");;
			}

			for(int i = 0; i < plusPowersCount; i++)
			{
				if (towerWeights[i] < 0 || magicWeights[i] < 0)
				{
					Debug.LogError("Loot init error for loot " + id + ". Wrong tower of magic feeder weight.");
				}

				if (minLevel[i] <= 0 || maxLevel[i] > 80 || minLevel[i] > maxLevel[i])
				{
					Debug.LogError("Loot init error for loot " + id + ". Wrong min or max feeder level.");
				}

				if (delta[i] < 0 || delta[i] > 40)
				{
					Debug.LogError("Loot init error for loot " + id + ". Wrong feeder level deviation.");
				}

				if (power[i] < 0 || mult[i] < 0)
				{
					Debug.LogError("Loot init error for loot " + id + ". Wrong parameters in the feeder level curve.");
				}
			}
				
			// Layout: tower and magic fuse buckets interleave at 2k and 2k+1, then come the tower
			// count buckets, then the magic count buckets. With 3 curve entries and 2 count
			// weights per side, that gives 10 slots: 0–5, 6–7, 8–9.
			LootBucket[] srcBuckets = new LootBucket[2 * plusPowersCount + towerCountWeights.Length + magicCountWeights.Length];

			for (int levelIndex = 0; levelIndex < plusPowersCount; levelIndex++)
			{
				// These values are copied into locals declared inside the loop so that each lambda
				// captures its own iteration's values. The for loop variable is shared across
				// iterations and would be read at its final value.
				float powerParam = power[levelIndex];
				float multParam = mult[levelIndex];
				float addParam = add[levelIndex];
				int minL = minLevel[levelIndex];
				int maxL = maxLevel[levelIndex];
				int deltaParam = delta[levelIndex];
				
				srcBuckets[levelIndex * 2] = new LootBucket(id + "_bucket_towerExp_" + levelIndex.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.Card,
						CardId = "fuse_enchant_tower",
						GetFuseLevelFunc = (int playerLevel) => 
						{
							// The fuse level is add + mult * playerLevel^power, plus an offset
							// from Unity's integer Random.Range, which excludes its upper bound,
							// so the offset lies in [-delta, delta-1]. The result is truncated and
							// clamped to [minL, maxL]. Example: with add 2, mult 1, power 0.5 and
							// level 16, 2+4 gives 6, and an offset of -2..1 makes it 4..7.
							float baseValue = addParam + multParam * Mathf.Pow(playerLevel, powerParam);
							baseValue += Random.Range(-deltaParam, deltaParam);
							return (int)baseValue < minL ? minL : ((int)baseValue > maxL ? maxL : (int)baseValue);
						}
					},
					BaseWeight = towerWeights[levelIndex],
					WeightGrowth = 100,
					Version = version,
					CanReceiveLockedContent = false
				};
				
				srcBuckets[levelIndex * 2 + 1] = new LootBucket(id + "_bucket_magicExp_" + levelIndex.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.Card,
						CardId = "fuse_enchant_magic",
						GetFuseLevelFunc = (int playerLevel) => 
						{
							// Same curve as the tower bucket, with the magic card id and the magic
							// weight.
							float baseValue = addParam + multParam * Mathf.Pow(playerLevel, powerParam);
							baseValue += Random.Range(-deltaParam, deltaParam);
							return (int)baseValue < minL ? minL : ((int)baseValue > maxL ? maxL : (int)baseValue);
						}
					},
					BaseWeight = magicWeights[levelIndex],
					WeightGrowth = 100,
					Version = version,
					CanReceiveLockedContent = false
				};
			}
			
			// Count buckets use rarity i and no level curve; every bucket in this setting has
			// WeightGrowth 100.
			for (int i = 0; i < towerCountWeights.Length; ++i)
			{
				srcBuckets[i + 2 * plusPowersCount] = new LootBucket(id + "_bucket_towerCount_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
						Type = LootContentType.Card,
						CardId = "use_enchant_tower",
						Rarity = i
					},
					BaseWeight = towerCountWeights[i],
					WeightGrowth = 100,
					Version = version,
					CanReceiveLockedContent = false
				};
			}
			
			for (int i = 0; i < magicCountWeights.Length; ++i)
			{
				// The offset places the magic count buckets after the pairs and the tower count
				// buckets.
				srcBuckets[i + 2 * plusPowersCount + towerCountWeights.Length] = new LootBucket(id + "_bucket_magicCount_" + i.ToString())
				{
					Content = new BucketContentSettings
					{
							Type = LootContentType.Card,
							CardId = "use_enchant_magic",
							Rarity = i
					},
					BaseWeight = magicCountWeights[i],
					WeightGrowth = 100,
					Version = version,
					CanReceiveLockedContent = false
				};
			}
			
			// All buckets form the single default range of the saved setting.
			LootRange mainRange = new LootRange(srcBuckets);
			CreateLootSettings(id, true, mainRange);
		}
	}
}
