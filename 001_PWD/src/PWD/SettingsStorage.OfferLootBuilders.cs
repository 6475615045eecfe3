/*
 * Builds the fixed-amount loot settings that offers draw from, and checks that the registered card
 * types are consistent. Each single-item builder checks its arguments and builds one `LootBucket`
 * with weight 100 wrapped in a `LootRange`. It then registers the result through
 * `CreateOfferLootSettings`, which records the id in `_offerLootSettings` before delegating to
 * `CreateLootSettings`. The batch builders call the single builders over fixed grids of levels,
 * rarities, counts and amounts, read from `GetCardType`, and rely on the single builders to drop
 * combinations the card can't hold. The two validation methods only read `_cardTypes` and log
 * every problem they find rather than stopping at the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BELVANEX;

namespace PWD
{
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Returns false if any entity card type has no entity settings, or if its entity lacks
        /// `EntityFlags.HasCard`; rune and crew member card types are exempt from the flag check.
        /// Every offending card is logged before the result is returned.
        /// </summary>
        private static bool ValidationCardHasEntity()
        {
            bool hasError = false;

            foreach (var cardPair in _cardTypes)
            {
                if (cardPair.Value is EntityCardType)
                {
                    var cardType = cardPair.Value as EntityCardType;
                    if (cardType.EntitySettings == null)
                    {
                        Log.Error(LogChannels.ENTITY, "ValidationCardHasEntity: card type " + cardPair.Value.Id + " hasn't entity settings");
                        hasError = true;
                    }
                    else if (!(cardType is RuneCardType) && !(cardType is CrewMemberCardType) && (cardType.EntitySettings.Flags & EntityFlags.HasCard) == 0)
                    {
                        Log.Error(LogChannels.ENTITY, "ValidationCardHasEntity: entity " + cardType.EntitySettings.Key + " hasn't  EntityFlags.HasCard");
                        hasError = true;
                    }
                }
            }
            // The success message is printed only while the application is playing; outside play
            // mode a clean pass stays silent.
            if (!hasError && Application.isPlaying)
            {
                Log.Info(LogChannels.ENTITY, "ValidationCardHasEntity : all cards have entity settings");
            }

            return !hasError;
        }

        /// <summary>
        /// Returns false when two card types share a `UniqueNumber`. The first card seen with a
        /// number is accepted, and each later card with that number is logged by its `Id`.
        /// </summary>
        private static bool ValidationCardUniqueNumber()
        {
            bool hasError = false;
            HashSet<uint> unique = new HashSet<uint>();
            foreach (var cardPair in _cardTypes)
            {
                // `HashSet.Add` returns false when the number is already present, which is how a
                // duplicate is detected.
                if (!unique.Add(cardPair.Value.UniqueNumber))
                {
                    Log.Error(LogChannels.ENTITY, "ValidationCardUniqueNumber: card type {0} duplicated unique number", cardPair.Value.Id);
                    hasError = true;
                }
            }
            return !hasError;
        }

        /// <summary>
        /// Every offer loot id passes through here, so `_offerLootSettings` holds the ids of all
        /// settings built by this file's builders.
        /// </summary>
        private static LootSettings CreateOfferLootSettings(string id, LootRange defaultLoot, params LootRange[] ranges)
        {
            _offerLootSettings.Add(id);
            return CreateLootSettings(id, false, defaultLoot, ranges);
        }

        /// <summary>
        /// Builds one setting for an exact card level, rarity and use count. Out-of-range arguments
        /// are logged and skipped. Counts the card can't hold are skipped without a log, so the
        /// batch builders can probe wide grids safely.
        /// </summary>
        private static void CreateGMOCardLootSetting(string cardId, int version, int level = 1, int rarity = 0, int count = 1)
        {
            if (level < 1 || level > 90)
            {
                Debug.LogError("Loot init error for GM offer loot setting " + cardId + ". Wrong card level.");
                return;
            }
            if (rarity < 0 || rarity > 6)
            {
                Debug.LogError("Loot init error for GM offer loot setting " + cardId + ". Wrong card rarity.");
                return;
            }
            if (count < 0 || count > 20)
            {
                Debug.LogError("Loot init error for GM offer loot setting " + cardId + ". Wrong card count.");
                return;
            }

            // A rarity below the card's base rarity is silently raised to it. For a card with base
            // rarity 3, rarities 0 to 3 all end up as "_r3" in the ids below and therefore yield
            // the same id.
            int baseRarity = GetCardType(cardId).BaseRarity;
            if (rarity < baseRarity)
            {
                rarity = baseRarity;
            }

            // The allowed count grows with each rarity step above base. For example, with
            // BaseMaxUseCount 3, MaxUseCountBonus 2, base rarity 2 and rarity 4, maxCount is 3 +
            // 2*2 = 7, so a count of 8 is skipped.
            int maxCount = GetCardType(cardId).BaseMaxUseCount + (rarity - baseRarity) * GetCardType(cardId).MaxUseCountBonus;
            if (count > maxCount)
            {
                return;
            }
            if (count < GetCardType(cardId).BaseUseCount)
            {
                return;
            }

            // Min and max fuse level are both set to `level`, so the card always drops at exactly
            // that level. The bucket name and the setting id encode the clamped rarity, the level
            // and the count.
            LootBucket bucket = new LootBucket("GMOffer_bucket_card_" + cardId + "_r" + rarity + "_l" + level + "_c" + count)
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Card,
                    CardId = cardId,
                    Rarity = rarity,
                    MaxFuseLevel = level,
                    MinFuseLevel = level,
                    UseCount = count,
                },
                BaseWeight = 100,
                CanReceiveLockedContent = true,
                Version = version,
            };
            LootRange range = new LootRange(bucket);
            CreateOfferLootSettings("GMOL_card_" + cardId + "_r" + rarity + "_l" + level + "_c" + count, range);
        }

        /// <summary>
        /// Like `CreateGMOCardLootSetting`, but with no rarity argument and fuse levels fixed at 1
        /// normally and 90 at top level. The id ends in "_lAdaptive_c" plus the count instead of a
        /// fixed level.
        /// </summary>
        private static void CreateGMOCardOfPlayerLevelLootSetting(string cardId, int version, int count = 1)
        {
            if (count < 0 || count > 20)
            {
                Debug.LogError("Loot init error for GM offer loot setting " + cardId + ". Wrong card count.");
                return;
            }

            // The cap is `BaseMaxUseCount` alone, with no rarity bonus, because no rarity is set
            // on this content.
            int maxCount = GetCardType(cardId).BaseMaxUseCount;
            if (count > maxCount)
            {
                return;
            }
            if (count < GetCardType(cardId).BaseUseCount)
            {
                return;
            }

            LootBucket bucket = new LootBucket("GMOffer_bucket_cardAdaptive_" + cardId + "_c" + count)
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Card,
                    CardId = cardId,
                    MaxFuseLevel = 1,
                    MinFuseLevel = 1,
                    MaxFuseAtTopLevel = 90,
                    MinFuseAtTopLevel = 90,
                    UseCount = count,
                },
                BaseWeight = 100,
                CanReceiveLockedContent = true,
                Version = version,
            };
            LootRange range = new LootRange(bucket);
            CreateOfferLootSettings("GMOL_card_" + cardId + "_lAdaptive_c" + count, range);
        }

        /// <summary>
        /// Builds a setting that yields between `shardsMin` and `shardsMax` shards of a card. A
        /// `shardsMax` of 0 means a fixed amount, so a call with only 5 gives a 5..5 range and the
        /// id "GMOL_shard_&lt;cardId&gt;_m_5_5".
        /// </summary>
        private static void CreateGMOShardLootSetting(string cardId, int version, int shardsMin, int shardsMax = 0)
        {
            // `shardsMin` must be at least 1. A `shardsMax` above 1 must not be smaller than
            // `shardsMin`.
            if (shardsMin < 1 || (shardsMax > 1 && shardsMax < shardsMin))
            {
                Debug.LogError("Loot init error for GM offer loot setting " + cardId + ". Wrong shards number.");
                return;
            }
            if (shardsMax == 0)
            {
                shardsMax = shardsMin;
            }

            LootBucket bucket = new LootBucket("GMOffer_bucket_shard_" + cardId + "_m_" + shardsMin + "_" + shardsMax)
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardId = cardId,
                    MinShards = shardsMin,
                    MaxShards = shardsMax,
                },
                BaseWeight = 100,
                CanReceiveLockedContent = true,
                Version = version,
            };
            LootRange range = new LootRange(bucket);
            CreateOfferLootSettings("GMOL_shard_" + cardId + "_m_" + shardsMin + "_" + shardsMax, range);
        }

        /// <summary>
        /// Unlike the card builder, a rarity below the rune's base rarity is rejected with an error
        /// instead of being raised. The accepted range is base rarity through 6.
        /// </summary>
        private static void CreateGMORuneLootSetting(string runeId, int version, int rarity)
        {
            int baseRarity = GetCardType(runeId).BaseRarity;
            if (rarity < baseRarity || rarity > 6)
            {
                Debug.LogError("Loot init error for GM offer loot setting " + runeId + ". Wrong rune rarity.");
                return;
            }

            LootBucket bucket = new LootBucket("GMOffer_bucket_rune_" + runeId + "_r" + rarity)
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Rune,
                    CardId = runeId,
                    Rarity = rarity,
                },
                BaseWeight = 100,
                CanReceiveLockedContent = true,
                Version = version,
            };
            LootRange range = new LootRange(bucket);
            CreateOfferLootSettings("GMOL_rune_" + runeId + "_r" + rarity, range);
        }

        /// <summary>
        /// Builds a resource amount from `min` to `max`, where `max` 0 means exactly `min`.
        /// Concatenating the enum puts its name into both the bucket name and the setting id.
        /// </summary>
        private static void CreateGMOCurrencyLootSetting(int version, ResourceTypes resource, int min, int max = 0)
        {
            if (min < 1 || (max > 1 && max < min))
            {
                Debug.LogError("Loot init error for GM offer loot setting " + resource + ". Wrong currency amount.");
                return;
            }
            if (max == 0)
            {
                max = min;
            }

            LootBucket bucket = new LootBucket("GMOffer_bucket_currency_" + resource + "_m_" + min + "_" + max)
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Resource,
                    ResourceType = resource,
                    MinResource = min,
                    MaxResource = max,
                },
                BaseWeight = 100,
                CanReceiveLockedContent = true,
                Version = version,
            };
            LootRange range = new LootRange(bucket);
            CreateOfferLootSettings("GMOL_currency_" + resource + "_m_" + min + "_" + max, range);
        }

        /// <summary>
        /// Same pattern as the currency builder, but the resource type is always
        /// `ResourceTypes.Essence`, and the essence kind is carried separately in `EssenceType`.
        /// </summary>
        private static void CreateGMOEssenceLootSetting(int version, EssenceTypes essence, int min, int max = 0)
        {
            if (min < 1 || (max > 1 && max < min))
            {
                Debug.LogError("Loot init error for GM offer loot setting " + essence + ". Wrong silver amount.");
                return;
            }
            if (max == 0)
            {
                max = min;
            }

            LootBucket bucket = new LootBucket("GMOffer_bucket_essence_" + essence + "_m_" + min + "_" + max)
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = essence,
                    MinResource = min,
                    MaxResource = max,
                },
                BaseWeight = 100,
                CanReceiveLockedContent = true,
                Version = version,
            };
            LootRange range = new LootRange(bucket);
            CreateOfferLootSettings("GMOL_essence_" + essence + "_m_" + min + "_" + max, range);
        }

        /// <summary>
        /// Builds every card-drop offer for one card: counts 1 to 5 at level 1 for each rarity,
        /// adaptive-level counts 1 to 5, and a shard ladder chosen by base rarity. Combinations
        /// whose count exceeds the rarity's cap or falls below `BaseUseCount` are dropped inside
        /// the single builders.
        /// </summary>
        private static void CreateGMOCardAllLootSettings(string cardId, int version)
        {
            // Rarity 0 is raised to the card's base rarity, so this first block covers the base
            // rarity.
            CreateGMOCardLootSetting(cardId, version, 1, 0, 1);
            CreateGMOCardLootSetting(cardId, version, 1, 0, 2);
            CreateGMOCardLootSetting(cardId, version, 1, 0, 3);
            CreateGMOCardLootSetting(cardId, version, 1, 0, 4);
            CreateGMOCardLootSetting(cardId, version, 1, 0, 5);

            // Starts one above base so the base rarity isn't built twice. For example, a base
            // rarity of 4 adds rarities 5 and 6, giving 10 more calls.
            for (int r = GetCardType(cardId).BaseRarity + 1; r <= 6; r++)
            {
                CreateGMOCardLootSetting(cardId, version, 1, r, 1);
                CreateGMOCardLootSetting(cardId, version, 1, r, 2);
                CreateGMOCardLootSetting(cardId, version, 1, r, 3);
                CreateGMOCardLootSetting(cardId, version, 1, r, 4);
                CreateGMOCardLootSetting(cardId, version, 1, r, 5);
            }

            CreateGMOCardOfPlayerLevelLootSetting(cardId, version, 1);
            CreateGMOCardOfPlayerLevelLootSetting(cardId, version, 2);
            CreateGMOCardOfPlayerLevelLootSetting(cardId, version, 3);
            CreateGMOCardOfPlayerLevelLootSetting(cardId, version, 4);
            CreateGMOCardOfPlayerLevelLootSetting(cardId, version, 5);

            // Only base rarities 2, 3, 4 and 5 get shard offers. Any other base rarity leaves the
            // card with no shard settings. Each call passes a single amount, so every shard offer
            // is a fixed quantity.
            switch (GetCardType(cardId).BaseRarity)
            {
                case 2:
                    CreateGMOShardLootSetting(cardId, version, 1);
                    CreateGMOShardLootSetting(cardId, version, 5);
                    CreateGMOShardLootSetting(cardId, version, 9);
                    CreateGMOShardLootSetting(cardId, version, 30);
                    CreateGMOShardLootSetting(cardId, version, 50);
                    CreateGMOShardLootSetting(cardId, version, 100);
                    break;
                case 3:
                    CreateGMOShardLootSetting(cardId, version, 1);
                    CreateGMOShardLootSetting(cardId, version, 5);
                    CreateGMOShardLootSetting(cardId, version, DEFAULT_TOWER_BASE_MAX_USE_COUNT);
                    CreateGMOShardLootSetting(cardId, version, 15);
                    CreateGMOShardLootSetting(cardId, version, 20);
                    CreateGMOShardLootSetting(cardId, version, 75);
                    CreateGMOShardLootSetting(cardId, version, 125);
                    CreateGMOShardLootSetting(cardId, version, 150);
                    CreateGMOShardLootSetting(cardId, version, 250);
                    break;
                case 4:
                case 5:
                    CreateGMOShardLootSetting(cardId, version, 1);
                    CreateGMOShardLootSetting(cardId, version, 5);
                    CreateGMOShardLootSetting(cardId, version, DEFAULT_TOWER_BASE_MAX_USE_COUNT);
                    CreateGMOShardLootSetting(cardId, version, 25);
                    CreateGMOShardLootSetting(cardId, version, 35);
                    CreateGMOShardLootSetting(cardId, version, 50);
                    CreateGMOShardLootSetting(cardId, version, 75);
                    CreateGMOShardLootSetting(cardId, version, 95);
                    CreateGMOShardLootSetting(cardId, version, 150);
                    CreateGMOShardLootSetting(cardId, version, 300);
                    CreateGMOShardLootSetting(cardId, version, 500);
                    CreateGMOShardLootSetting(cardId, version, 1000);
                    break;
            }
        }

        /// <summary>
        /// Builds zero-count offers: one adaptive-level offer, then one for every fifth level from
        /// 5 to 90 (18 levels) at base rarity. A count of 0 survives the single builders only when
        /// the card's `BaseUseCount` is 0 or less; otherwise each call returns without building
        /// anything.
        /// </summary>
        private static void CreateGMOFeederLootSettings(string cardId, int version)
        {
            CreateGMOCardOfPlayerLevelLootSetting(cardId, version, 0);
            for (int l = 5; l <= 90; l += 5)
            {
                CreateGMOCardLootSetting(cardId, version, l, 0, 0);
            }
        }

        /// <summary>
        /// Walks rarities 0 through 5 at level 1 with count 0. Every rarity at or below the card's
        /// base rarity maps to the same clamped id, and rarity 6 is not included.
        /// </summary>
        private static void CreateGMOCountLootSettings(string cardId, int version)
        {
            for (int c = 0; c <= 5; c++)
            {
                CreateGMOCardLootSetting(cardId, version, 1, c, 0);
            }
        }

        /// <summary>
        /// The loop starts at the rune's own base rarity and stops at 6, which matches the range
        /// `CreateGMORuneLootSetting` accepts, so none of these calls hit its rarity error.
        /// </summary>
        private static void CreateGMORuneAllLootSettings(string runeId, int version)
        {
            for (int r = GetCardType(runeId).BaseRarity; r <= 6; r++)
            {
                CreateGMORuneLootSetting(runeId, version, r);
            }
        }

        /// <summary>
        /// Builds a ladder of fixed essence amounts, each with min equal to max. The ladder runs in
        /// steps of 5 up to 100 and then in wider steps up to 50000, one setting per amount.
        /// </summary>
        private static void CreateGMOEssenceAllLootSetting(int version, EssenceTypes essence)
        {
            CreateGMOEssenceLootSetting(version, essence, 5);
            CreateGMOEssenceLootSetting(version, essence, DEFAULT_TOWER_BASE_MAX_USE_COUNT);
            CreateGMOEssenceLootSetting(version, essence, 15);
            CreateGMOEssenceLootSetting(version, essence, 20);
            CreateGMOEssenceLootSetting(version, essence, 25);
            CreateGMOEssenceLootSetting(version, essence, 30);
            CreateGMOEssenceLootSetting(version, essence, 35);
            CreateGMOEssenceLootSetting(version, essence, 40);
            CreateGMOEssenceLootSetting(version, essence, 45);
            CreateGMOEssenceLootSetting(version, essence, 50);
            CreateGMOEssenceLootSetting(version, essence, 55);
            CreateGMOEssenceLootSetting(version, essence, 60);
            CreateGMOEssenceLootSetting(version, essence, 65);
            CreateGMOEssenceLootSetting(version, essence, 70);
            CreateGMOEssenceLootSetting(version, essence, 75);
            CreateGMOEssenceLootSetting(version, essence, 80);
            CreateGMOEssenceLootSetting(version, essence, 85);
            CreateGMOEssenceLootSetting(version, essence, 90);
            CreateGMOEssenceLootSetting(version, essence, 95);
            CreateGMOEssenceLootSetting(version, essence, 100);
            CreateGMOEssenceLootSetting(version, essence, 120);
            CreateGMOEssenceLootSetting(version, essence, 150);
            CreateGMOEssenceLootSetting(version, essence, 200);
            CreateGMOEssenceLootSetting(version, essence, 300);
            CreateGMOEssenceLootSetting(version, essence, 500);
            CreateGMOEssenceLootSetting(version, essence, 700);
            CreateGMOEssenceLootSetting(version, essence, 1000);
            CreateGMOEssenceLootSetting(version, essence, 1500);
            CreateGMOEssenceLootSetting(version, essence, 2000);
            CreateGMOEssenceLootSetting(version, essence, 2500);
            CreateGMOEssenceLootSetting(version, essence, 5000);
            CreateGMOEssenceLootSetting(version, essence, 5500);
            CreateGMOEssenceLootSetting(version, essence, 7500);
            CreateGMOEssenceLootSetting(version, essence, 10000);
            CreateGMOEssenceLootSetting(version, essence, 15000);
            CreateGMOEssenceLootSetting(version, essence, 20000);
            CreateGMOEssenceLootSetting(version, essence, 25000);
            CreateGMOEssenceLootSetting(version, essence, 50000);
        }
    }
}
