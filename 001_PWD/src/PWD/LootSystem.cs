/*
 * Generates randomized loot cards from configured loot tables and keeps per-player draw state so
 * the odds shift with each draw. UpdateStates binds the saved profile data and reconciles the
 * stored table and bucket state against the current settings; GetLootState then serves that state
 * or creates it. Each draw in GenerateLoot advances a table's ordinal to pick a range, picks a
 * weighted bucket, rebalances the range's bucket weights, and turns the bucket's content into a
 * card, a shard set or a resource. Public wrappers call GenerateLoot and return the result,
 * convert it to a LootElement, or add it to the profile's collection. ValidateLootSettings is a
 * static pass over the stored settings that only logs problems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELVANEX;

namespace PWD
{
    public class LootSystem
    {
        private readonly PlayerProfile _profile;
        /// <summary>
        /// Assigned only in UpdateStates. GetLootState (for SaveState tables), AddRandomLootCard
        /// and AddPredefinedShopItems all dereference it, so UpdateStates must run before any of
        /// them.
        /// </summary>
        private PlayerProfileLootData _data;
        /// <summary>
        /// Fallback generator for card picks, shard counts and resource amounts whenever no Random
        /// is passed in. Bucket selection falls back to the profile's own generator instead.
        /// </summary>
        private readonly Random _random;
        private IPlayerProfileCommon _common;
        private IPlayerProfileContentUnlockTable _contentUnlockTable;
        /// <summary>
        /// Runtime cache of every table state in use, keyed by loot settings id. It also holds
        /// tables whose SaveState is false; those never reach _data, so they start fresh after each
        /// UpdateStates.
        /// </summary>
        private Dictionary<string, LootState> LootStates = new Dictionary<string, LootState>();

        /// <summary>
        /// Card type id used by EPVERune buckets. It must name a card type before such a bucket is
        /// drawn, because GenerateLoot passes it straight to SettingsStorage.GetCardType and calls
        /// GetNearRarity on the result.
        /// </summary>
        public string CurrentEPVERuneKey;

        public LootSystem(PlayerProfile profile, IPlayerProfileContentUnlockTable contentUnlockTable, IPlayerProfileCommon common)
        {
            _profile = profile;
            // The seed is the current tick count cast to int, so two systems built in the same
            // tick produce the same sequence.
            _random = new Random((int)DateTime.UtcNow.Ticks);
            _contentUnlockTable = contentUnlockTable;
            _common = common;
        }

        /// <summary>
        /// Linear interpolation that returns b once t passes 1. A t below 0 extrapolates past a.
        /// Example: a 2, b 6, t 0.25 gives 2 + 0.25*4 = 3.
        /// </summary>
        private float Lerp(float a, float b, float t)
        {
            if (t > 1.0f)
            {
                return b;
            }
            return a + t * (b - a);
        }

        /// <summary>
        /// Maps the ratio GenerateLoot computes (oldContent count over all candidates) to a base
        /// weight between the bucket's start and end new-content values.
        /// </summary>
        private float LerpWeight(LootBucket bucket, float t)
        {
            return Lerp(bucket.NewContentStartBaseWeight, bucket.NewContentEndBaseWeight, t);
        }

        /// <summary>
        /// Same interpolation for the increment GenerateLoot adds to NewContentWeight once a
        /// bucket's miss streak crosses its threshold.
        /// </summary>
        private float LerpGrowth(LootBucket bucket, float t)
        {
            return Lerp(bucket.NewContentStartWeightGrowth, bucket.NewContentEndWeightGrowth, t);
        }

        /// <summary>
        /// Fresh per-bucket state: the weight starts at BaseWeight, all counters are cleared, and
        /// Version is copied so UpdateLootState can tell when the settings move to a newer version.
        /// </summary>
        private LootBucketState CreateBucketState(LootBucket lootBucket)
        {
            return new LootBucketState()
            {
                Settings = lootBucket,
                NewContentMissCount = 0,
                NewGrowthStart = false,
                NewContentWeight = 0.0f,
                CurrentWeight = lootBucket.BaseWeight,
                MissCount = 0,
                Version = lootBucket.Version,
            };
        }

        /// <summary>
        /// Builds state for a table not seen before, with ordinal 0 and one bucket state per bucket
        /// across all ranges. Bucket ids share one dictionary across ranges, so the same id in two
        /// ranges counts as a duplicate. After the error is logged, Dictionary.Add throws
        /// ArgumentException and no state is returned.
        /// </summary>
        private LootState CreateLootState(LootSettings lootSettings)
        {
            var lootState = new LootState
            {
                Id = lootSettings.Id,
                Ordinal = 0,
            };
            var newStates = new Dictionary<string, LootBucketState>();
            foreach (var range in lootSettings.Ranges)
            {
                foreach (var lootBucket in range.Buckets)
                {
                    if (newStates.ContainsKey(lootBucket.Id))
                    {
                        Log.Error(LogChannels.General, "Duplicate id {0}", lootBucket.Id);
                    }
                    newStates.Add(lootBucket.Id, CreateBucketState(lootBucket));
                }
            }
            lootState.BucketStates = newStates;
            return lootState;
        }

        /// <summary>
        /// Brings saved bucket states in line with the current settings. A state whose Version is
        /// lower than its bucket's Version is replaced with a fresh one, which drops its weight and
        /// miss history. An equal or higher Version keeps its counters and only rebinds Settings to
        /// the current bucket object. Buckets with no saved state get a fresh one. Example: saved
        /// 2, settings 3 resets; saved 3, settings 3 keeps CurrentWeight.
        /// </summary>
        private void UpdateLootState(LootSettings lootSettings, LootState lootState)
        {
            var oldStates = lootState.BucketStates;
            foreach (var range in lootSettings.Ranges)
            {
                foreach (var lootBucket in range.Buckets)
                {
                    LootBucketState state;
                    if (oldStates.TryGetValue(lootBucket.Id, out state))
                    {
                        if (state.Version < lootBucket.Version)
                        {
                            oldStates[lootBucket.Id] = CreateBucketState(lootBucket);
                        }
                        else
                        {
                            state.Settings = lootBucket;
                        }
                    }
                    else
                    {
                        oldStates.Add(lootBucket.Id, CreateBucketState(lootBucket));
                    }
                }
            }
        }

        /// <summary>
        /// Binds the profile's saved loot data and rebuilds the runtime cache from it. Saved tables
        /// whose id is gone from SettingsStorage, or whose settings no longer have SaveState, are
        /// removed from the saved data. The rest go into LootStates and have their bucket states
        /// created, pruned and version-checked. Removals are collected in lists and applied after
        /// each loop, because changing a Dictionary while enumerating it throws
        /// InvalidOperationException.
        /// </summary>
        public void UpdateStates(PlayerProfileLootData data)
        {
            _data = data;
            // Clearing also drops unsaved tables, so their ordinals and weights restart from zero
            // after every call.
            LootStates.Clear();
            var idsToRemove = new List<string>();
            var bucketsToRemove = new List<string>();
            var bucketIds = new HashSet<string>();
            foreach (var state in _data.LootStates)
            {
                LootSettings settings;
                if (!SettingsStorage.LootSettings.TryGetValue(state.Key, out settings))
                {
                    idsToRemove.Add(state.Key);
                    continue;
                }
                if (!settings.SaveState)
                {
                    idsToRemove.Add(state.Key);
                    continue;
                }

                LootStates.Add(state.Key, state.Value);
                // A saved table with no bucket dictionary gets one built here. Unlike
                // CreateLootState, this uses the indexer, so a duplicate id logs an error and the
                // later bucket's state replaces the earlier one instead of throwing.
                if (state.Value.BucketStates == null)
                {
                    state.Value.BucketStates = new Dictionary<string, LootBucketState>();
                    foreach (var lootRanges in settings.Ranges)
                    {
                        foreach (var bucket in lootRanges.Buckets)
                        {
                            if (state.Value.BucketStates.ContainsKey(bucket.Id))
                            {
                                Log.Error(LogChannels.General, "Duplicate id {0}", bucket.Id);
                            }
                            state.Value.BucketStates[bucket.Id] = CreateBucketState(bucket);
                        }
                    }
                }
                else
                {
                    // bucketIds is reused across tables, so it is cleared first and then refilled
                    // with every bucket id the current settings still define.
                    bucketIds.Clear();
                    for (int i = 0; i < settings.Ranges.Length; i++)
                    {
                        foreach (var bucket in settings.Ranges[i].Buckets)
                        {
                            bucketIds.Add(bucket.Id);
                        }
                    }
                    // Saved bucket states whose id no longer appears in any range are removed
                    // before UpdateLootState runs. UpdateLootState then adds states for new ids
                    // and resets outdated ones.
                    foreach (var bucketId in state.Value.BucketStates.Keys)
                    {
                        if (!bucketIds.Contains(bucketId))
                        {
                            bucketsToRemove.Add(bucketId);
                        }
                    }
                    for (var i = 0; i < bucketsToRemove.Count; i++)
                    {
                        state.Value.BucketStates.Remove(bucketsToRemove[i]);
                    }
                    bucketsToRemove.Clear();
                    UpdateLootState(settings, state.Value);
                }
            }
            // Applied only after the foreach over _data.LootStates has finished, for the same
            // enumeration reason.
            for (var i = 0; i < idsToRemove.Count; i++)
            {
                _data.LootStates.Remove(idsToRemove[i]);
            }
        }

        /// <summary>
        /// Returns the card types that match a LootCardType category. MagicOrTower matches both
        /// kinds, and any value not listed matches nothing, which leaves the candidate set empty.
        /// </summary>
        private IEnumerable<EntityCardType> GetCardsOfType(LootCardType type)
        {
            return SettingsStorage.GetCardTypes(s =>
            {
                switch (type)
                {
                    case LootCardType.Magic:
                        return s is MagicCardType;
                    case LootCardType.Tower:
                        return s is TowerCardType;
                    case LootCardType.Boss:
                        return s is BossCardType;
                    case LootCardType.MagicOrTower:
                        return (s is TowerCardType || s is MagicCardType);
                    case LootCardType.Crew:
                        return s is CrewMemberCardType;
                    default:
                        return false;
                }
            }).Cast<EntityCardType>();
        }

        /// <summary>
        /// Rebalances a range after a draw. The chosen bucket's miss count resets and its weight
        /// returns to BaseWeight. Every other bucket counts one more miss and, once its misses
        /// exceed sumBaseWeight divided by its own BaseWeight, gains WeightGrowth on each further
        /// miss. Example with base weights 1 and 3 (sum 4): the weight-3 bucket grows from its 2nd
        /// miss (2 &gt; 1.33), the weight-1 bucket from its 5th (5 &gt; 4).
        /// </summary>
        private void PostSelectBucket(LootState lootState, LootRange range, LootBucketState bucketState)
        {
            float sumBaseWeight = 0.0f;
            var others = new List<LootBucketState>();
            foreach (var bucket in range.Buckets)
            {
                // Every bucket in the range must have a state here, or the lookup throws
                // KeyNotFoundException.
                var state = lootState.BucketStates[bucket.Id];
                if (bucket != bucketState.Settings)
                {
                    state.MissCount++;
                    others.Add(state);
                }
                else
                {
                    state.MissCount = 0;
                    state.CurrentWeight = state.Settings.BaseWeight;
                }
                sumBaseWeight += state.Settings.BaseWeight;
            }

            // Growth is applied only after the loop, because the threshold needs the base weight
            // of the whole range. A BaseWeight of 0 makes the threshold infinite or NaN, so that
            // bucket never grows.
            foreach (var state in others)
            {
                if (state.MissCount > sumBaseWeight / state.Settings.BaseWeight)
                {
                    state.CurrentWeight += state.Settings.WeightGrowth;
                }
            }
        }

        private static void LogError(string message, params object[] args)
        {
            Log.Error(LogChannels.General, "ValidateLootError: " + message, args);
        }

        /// <summary>
        /// Walks every loot table in SettingsStorage and logs each problem through LogError,
        /// without throwing or changing the settings. A table with no ranges, a range with no
        /// buckets, or a bucket with no content skips its deeper checks. The remaining checks
        /// depend on content type: shard counts and shard-capable cards, non-negative new-content
        /// weights, positive resource bounds, rarity within 0..6, and card ids that resolve to a
        /// card type.
        /// </summary>
        public static void ValidateLootSettings()
        {
            foreach (var loot in SettingsStorage.LootSettings)
            {
                if (loot.Value.Ranges == null || loot.Value.Ranges.Length == 0)
                {
                    LogError("Empty ranges in loot({0})", loot.Key);
                    continue;
                }
                foreach (var range in loot.Value.Ranges)
                {
                    // Only the order of Min and Max within each range is checked here.
                    if (range.MaxNumber < range.MinNumber)
                    {
                        LogError("Wrong Min/Max number in loot({0})", loot.Key);
                    }

                    if (range.Buckets == null || range.Buckets.Length == 0)
                    {
                        LogError("Empty buckets array in range. loot({0})", loot.Key);
                        continue;
                    }
                    foreach (var bucket in range.Buckets)
                    {
                        if (string.IsNullOrEmpty(bucket.Id))
                        {
                            LogError("Empty bucket id in loot({0})", loot.Key);
                        }
                        if (bucket.BaseWeight < 0.0f)
                        {
                            LogError("loot({0}) Bucket({1}) Wrong BaseWeight", loot.Key, bucket.Id);
                        }
                        if (bucket.WeightGrowth < 0.0f)
                        {
                            LogError("loot({0}) Bucket({1}) Wrong WeightGrowth", loot.Key, bucket.Id);
                        }
                        if (bucket.Content == null)
                        {
                            LogError("loot({0}) Bucket({1}) content empty", loot.Key, bucket.Id);
                            continue;
                        }
                        if (bucket.Content.Type == LootContentType.Shards)
                        {
                            // An empty CardId means shards of a card that GenerateLoot picks at
                            // random, so the shard-capable check applies only when a specific card
                            // is named.
                            if (!string.IsNullOrEmpty(bucket.Content.CardId) && (SettingsStorage.GetCardType(bucket.Content.CardId) == null || !SettingsStorage.GetCardType(bucket.Content.CardId).AssembledFromShards))
                            {
                                LogError("loot({0}) Bucket({1}) card {2} cant be assembled from shards", loot.Key, bucket.Id, bucket.Content.CardId);
                            }
                            if (bucket.Content.MinShards <= 0)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong MinShards", loot.Key, bucket.Id);
                            }
                            if (bucket.Content.MaxShards <= 0)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong MaxShards", loot.Key, bucket.Id);
                            }
                        }
                        else if (bucket.Content.Type == LootContentType.RandomCard || bucket.Content.Type == LootContentType.RandomRune)
                        {
                            if (bucket.OldContentWeight < 0.0f)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong OldContentWeight", loot.Key, bucket.Id);
                            }
                            if (bucket.NewContentEndBaseWeight < 0.0f)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong NewContentEndBaseWeight", loot.Key, bucket.Id);
                            }
                            if (bucket.NewContentStartBaseWeight < 0.0f)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong NewContentStartBaseWeight", loot.Key, bucket.Id);
                            }
                            if (bucket.NewContentEndWeightGrowth < 0.0f)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong NewContentEndWeightGrowth", loot.Key, bucket.Id);
                            }
                            if (bucket.NewContentStartWeightGrowth < 0.0f)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong NewContentStartWeightGrowth", loot.Key, bucket.Id);
                            }
                        }
                        else if (bucket.Content.Type == LootContentType.Resource)
                        {
                            if (bucket.Content.MinResource <= 0)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong MinCurrency", loot.Key, bucket.Id);
                            }
                            if (bucket.Content.MaxResource <= 0)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong MaxCurrency", loot.Key, bucket.Id);
                            }
                            // The at-top-level bounds are nullable. When they are null the amount
                            // doesn't scale with level, so only values that are set are checked.
                            if (bucket.Content.MinResourceAtTopLevel != null && bucket.Content.MinResourceAtTopLevel <= 0)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong MinCurrencyAtTopLevel", loot.Key, bucket.Id);
                            }
                            if (bucket.Content.MaxResourceAtTopLevel != null && bucket.Content.MaxResourceAtTopLevel <= 0)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong MaxCurrencyAtTopLevel", loot.Key, bucket.Id);
                            }
                        }
                        else if (bucket.Content.Type == LootContentType.EPVERune)
                        {
                            if (bucket.Content.Rarity < 0 || bucket.Content.Rarity > 6)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong Rarity", loot.Key, bucket.Id);
                            }
                        }
                        else if (bucket.Content.Type == LootContentType.Rune || bucket.Content.Type == LootContentType.Card)
                        {
                            if (bucket.Content.Rarity < 0 || bucket.Content.Rarity > 6)
                            {
                                LogError("loot({0}) Bucket({1}) Wrong Rarity", loot.Key, bucket.Id);
                            }
                            if (string.IsNullOrEmpty(bucket.Content.CardId))
                            {
                                LogError("loot({0}) Bucket({1}) Empty CardId", loot.Key, bucket.Id);
                            }
                            else if (SettingsStorage.GetCardType(bucket.Content.CardId) == null)
                            {
                                LogError("loot({0}) Bucket({1}) No card type for {2}", loot.Key, bucket.Id,
                                    bucket.Content.CardId);
                            }
                        }
                        else if (bucket.Content.Type == LootContentType.RandomCardFromList ||
                            bucket.Content.Type == LootContentType.RandomShardFromList)
                        {
                            if (bucket.Content.CardList == null || bucket.Content.CardList.Length < 1)
                            {
                                LogError("loot({0}) Bucket({1}) CardList is empty", loot.Key, bucket.Id);
                            }
                            if (bucket.Content.Type == LootContentType.RandomCardFromList)
                            {
                                if (bucket.OldContentWeight < 0.0f)
                                {
                                    LogError("loot({0}) Bucket({1}) Wrong OldContentWeight", loot.Key, bucket.Id);
                                }
                                if (bucket.NewContentEndBaseWeight < 0.0f)
                                {
                                    LogError("loot({0}) Bucket({1}) Wrong NewContentEndBaseWeight", loot.Key, bucket.Id);
                                }
                                if (bucket.NewContentStartBaseWeight < 0.0f)
                                {
                                    LogError("loot({0}) Bucket({1}) Wrong NewContentStartBaseWeight", loot.Key, bucket.Id);
                                }
                                if (bucket.NewContentEndWeightGrowth < 0.0f)
                                {
                                    LogError("loot({0}) Bucket({1}) Wrong NewContentEndWeightGrowth", loot.Key, bucket.Id);
                                }
                                if (bucket.NewContentStartWeightGrowth < 0.0f)
                                {
                                    LogError("loot({0}) Bucket({1}) Wrong NewContentStartWeightGrowth", loot.Key, bucket.Id);
                                }
                            }
                            if (bucket.Content.Type == LootContentType.RandomShardFromList)
                            {
                                // The MinShards and MaxShards checks sit inside the card loop, so
                                // a bad bound is logged once per list entry.
                                foreach (string content in bucket.Content.CardList)
                                {
                                    if (!string.IsNullOrEmpty(content) && (SettingsStorage.GetCardType(content) == null || !SettingsStorage.GetCardType(content).AssembledFromShards))
                                    {
                                        LogError("loot({0}) Bucket({1}) card {2} cant be assembled from shards", loot.Key, bucket.Id, content);
                                    }
                                    if (bucket.Content.MinShards <= 0)
                                    {
                                        LogError("loot({0}) Bucket({1}) Wrong MinShards", loot.Key, bucket.Id);
                                    }
                                    if (bucket.Content.MaxShards <= 0)
                                    {
                                        LogError("loot({0}) Bucket({1}) Wrong MaxShards", loot.Key, bucket.Id);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any content type not handled by the branches above is reported here.
                            LogError("loot({0}) Bucket({1}) Unknown LootContentType {2}", loot.Key, bucket.Id, bucket.Content.Type);
                        }
                    }

                }
            }
            Log.Info(LogChannels.General, "Validate Loot Complete");
        }

        /// <summary>
        /// Picks the range for the current draw from the table's ordinal, which counts draws from
        /// 0. Ranges after index 0 are tested in order against inclusive MinNumber..MaxNumber
        /// bounds, and the first match wins. ranges[0] is the default, and its own bounds are not
        /// consulted here. Example: if ranges[1] covers 0..2, draws 0, 1 and 2 use it, and draw 3
        /// onward falls back to ranges[0].
        /// </summary>
        private LootRange SelectRange(LootState lootState)
        {
            int ordinal = lootState.Ordinal;
            // The ordinal advances before the bucket is chosen, so a draw whose bucket selection
            // later throws still uses up a position.
            lootState.Ordinal++;
            var ranges = SettingsStorage.LootSettings[lootState.Id].Ranges;
            LootRange range = ranges[0];
            for (int i = 1; i < ranges.Length; i++)
            {
                if (ordinal >= ranges[i].MinNumber && ordinal <= ranges[i].MaxNumber)
                {
                    range = ranges[i];
                    break;
                }
            }
            return range;
        }

        /// <summary>
        /// Collects the eligible buckets in the range and picks one weighted by CurrentWeight. A
        /// bucket is skipped when the player's level is outside its optional Min/MaxPlayerLevel. It
        /// is also skipped when it may not hand out locked content and none of its random
        /// candidates is both unlocked and absent from ignore. Throws LootException when no bucket
        /// is left.
        /// </summary>
        private LootBucketState SelectBucket(LootState lootState, LootRange range, HashSet<string> ignore, Random random)
        {
            var weights = new List<float>();
            var states = new List<LootBucketState>();
            foreach (var bucket in range.Buckets)
            {
                var state = lootState.BucketStates[bucket.Id];
                var content = bucket.Content;
                if (content.MinPlayerLevel != null && content.MinPlayerLevel > _profile.Level)
                {
                    continue;
                }
                if (content.MaxPlayerLevel != null && content.MaxPlayerLevel < _profile.Level)
                {
                    continue;
                }
                // For buckets limited to unlocked content, the candidate list is built here and
                // stored on the state as UnlockedContentCache. GenerateLoot reads that cache
                // instead of rebuilding it, so SelectBucket has to run first on the same state.
                if (!bucket.CanReceiveLockedContent)
                {
                    if (content.Type == LootContentType.RandomCard ||
                            content.Type == LootContentType.RandomRune ||
                            (content.Type == LootContentType.Shards && string.IsNullOrEmpty(content.CardId)))
                    {
                        var cards = new List<string>();
                        // An inverted foil range would match no card, so MinFoilLevel is lowered
                        // to MaxFoilLevel and only that single level is used. Example: Min 3, Max
                        // 2 becomes 2..2.
                        if (content.MaxFoilLevel < content.MinFoilLevel)
                        {
                            Log.Error(LogChannels.General, "Incorrect foil level settings in loot {0} Min {1} Max {2}",
                                lootState.Id, content.MinFoilLevel, content.MaxFoilLevel);
                            content.MinFoilLevel = content.MaxFoilLevel;
                        }

                        IEnumerable<string> cardIds = null;
                        if (content.Type == LootContentType.Shards)
                        {
                            cardIds =
                                GetCardsOfType(content.CardType)
                                    .Where(
                                        c =>
                                            c.AssembledFromShards && c.BaseRarity == content.Rarity &&
                                            c.BaseFoilLevel <= content.MaxFoilLevel && c.BaseFoilLevel >= content.MinFoilLevel)
                                    .Select(c1 => c1.Id);
                        }
                        else if (content.Type == LootContentType.RandomCard)
                        {
                            cardIds =
                                GetCardsOfType(content.CardType)
                                    .Where(
                                        c =>
                                            c.BaseRarity == content.Rarity && c.BaseFoilLevel <= content.MaxFoilLevel &&
                                            c.BaseFoilLevel >= content.MinFoilLevel)
                                    .Select(c1 => c1.Id);
                        }
                        else if (content.Type == LootContentType.RandomRune)
                        {
                            cardIds =
                                SettingsStorage.GetCardTypes(ct => ct is RuneCardType).Where(c => SelectRune(c as RuneCardType, content)).
                                    Select(c1 => c1.Id);
                        }
                        foreach (var card in cardIds)
                        {
                            if (_contentUnlockTable.IsUnlocked(card))
                            {
                                if ((ignore == null) || (!ignore.Contains(card)))
                                {
                                    cards.Add(card);
                                }
                            }
                        }
                        if (cards.Count == 0)
                        {
                            continue;
                        }
                        state.UnlockedContentCache = cards.ToArray();
                    }
                }
                weights.Add(state.CurrentWeight);
                states.Add(state);
            }
            if (weights.Count == 0)
            {
                Log.Error(LogChannels.General, "Error none of buckets selected from loot {0}", lootState.Id);
                throw new LootException();
            }
            // With no caller-supplied generator this uses the profile's Random, not _random.
            // ChanceFloat returns an index into weights, which lines up with states because both
            // lists are appended together.
            var index = RandomUtils.ChanceFloat(weights, random ?? ((IPlayerProfileRandom)_profile).Random);
            var bucketState = states[index];
            return bucketState;
        }

        /// <summary>
        /// Rune filter: the base rarity must be at most the requested rarity, and the slot must be
        /// in RuneSlots when that list is non-empty. A category flag must also match the requested
        /// card type. MagicOrTower accepts any category, while Crew or any other type matches no
        /// rune.
        /// </summary>
        private bool SelectRune(RuneCardType runeCard, BucketContentSettings settings)
        {
            return runeCard.BaseRarity <= settings.Rarity && (settings.RuneSlots == null ||
                settings.RuneSlots.Length == 0 || settings.RuneSlots.Contains(runeCard.Slot)) && ((settings.CardType == LootCardType.Tower && (runeCard.Category & UseCategories.ForTower) != 0) ||
                (settings.CardType == LootCardType.Magic && (runeCard.Category & UseCategories.ForMagic) != 0) ||
                (settings.CardType == LootCardType.Boss && (runeCard.Category & UseCategories.ForBoss) != 0) ||
                (settings.CardType == LootCardType.MagicOrTower));
        }

        /// <summary>
        /// Weighted pick from a card list, where unlocked cards use the unlock table's weight and
        /// locked ones weigh 1. An empty list throws. A single card is returned without drawing, so
        /// the generator's sequence does not advance.
        /// </summary>
        private string SelectRandomCardWeighted(List<string> cards, Random random = null)
        {
            if (cards.Count == 0)
            {
                throw new Exception("Card set is empty");
            }
            if (cards.Count == 1)
            {
                return cards[0];
            }
            var weights = cards.Select(
                c => _contentUnlockTable.IsUnlocked(c) ? _contentUnlockTable.GetCardWeight(c) : 1.0f
            ).ToArray();
            int point = RandomUtils.ChanceFloat(weights, random ?? _random);
            return cards[point];
        }

        /// <summary>
        /// Returns the cached state, or creates one for a known settings id; unknown ids return
        /// null. New states of SaveState tables are also added to _data as the same object, so they
        /// are saved with the profile and keep accumulating across sessions.
        /// </summary>
        private LootState GetLootState(string lootSettingsId)
        {
            LootState state;
            if (LootStates.TryGetValue(lootSettingsId, out state))
            {
                return state;
            }
            LootSettings settings;
            if (!SettingsStorage.LootSettings.TryGetValue(lootSettingsId, out settings))
            {
                return null;
            }

            state = CreateLootState(settings);
            LootStates.Add(lootSettingsId, state);

            if (settings.SaveState)
            {
                _data.LootStates.Add(lootSettingsId, state);
            }
            return state;
        }

        /// <summary>
        /// Runs one full draw: resolve the state, pick a range, pick a bucket, update the weights,
        /// then build the result from the bucket's content. Random-type contents pick a card id
        /// from a candidate set, Resource builds a level-scaled resource card, and EPVERune uses
        /// CurrentEPVERuneKey. Shards with a CardId give that card's shards, and every other type
        /// instantiates content.CardId directly. SetFuseLevel always draws from _random, even when
        /// a random is passed in.
        /// </summary>
        private LootGenerationResult GenerateLoot(string lootSettingsId, CurrencyAction sourceAction, HashSet<string> ignore = null, Random random = null)
        {
            var lootState = GetLootState(lootSettingsId);
            if (lootState == null)
            {
                Log.Error(LogChannels.General, "Invalid loot settings id: {0}", lootSettingsId);
                throw new LootException();
            }
            var range = SelectRange(lootState);
            var bucketState = SelectBucket(lootState, range, ignore, random);
            var bucket = bucketState.Settings;
            var content = bucket.Content;
            // Weights are rebalanced before the content is built, so if a branch below throws, the
            // draw still counts in the miss counters.
            PostSelectBucket(lootState, range, bucketState);
            if (content.Type == LootContentType.RandomCard ||
                content.Type == LootContentType.RandomRune ||
                content.Type == LootContentType.RandomCardFromList ||
                content.Type == LootContentType.RandomShardFromList ||
                (content.Type == LootContentType.Shards && string.IsNullOrEmpty(content.CardId)))
            {
                if (content.MaxFoilLevel < content.MinFoilLevel)
                {
                    Log.Error(LogChannels.General, "Incorrect foil level settings in loot {0} Min {1} Max {2}",
                        lootState.Id, content.MinFoilLevel, content.MaxFoilLevel);
                    content.MinFoilLevel = content.MaxFoilLevel;
                }
                IEnumerable<string> cards;
                // The cache was filled by SelectBucket during this draw for RandomCard, RandomRune
                // and id-less Shards contents.
                if (!bucket.CanReceiveLockedContent)
                {
                    if (bucketState.UnlockedContentCache == null)
                    {
                        Log.Error(LogChannels.General, "Empty locked content cache in loot {0}", lootSettingsId);
                        throw new LootException();
                    }
                    cards = bucketState.UnlockedContentCache;
                }
                else
                {
                    if (content.Type == LootContentType.Shards)
                    {
                        cards =
                            GetCardsOfType(content.CardType)
                                .Where(
                                    c =>
                                        c.AssembledFromShards && c.BaseRarity == content.Rarity &&
                                        c.BaseFoilLevel <= content.MaxFoilLevel && c.BaseFoilLevel >= content.MinFoilLevel)
                                .Select(c => c.EntityId);
                    }
                    else if (content.Type == LootContentType.RandomCard)
                    {
                        cards =
                            GetCardsOfType(content.CardType)
                                .Where(
                                    c =>
                                        c.BaseRarity == content.Rarity && c.BaseFoilLevel <= content.MaxFoilLevel &&
                                        c.BaseFoilLevel >= content.MinFoilLevel)
                                .Select(c => c.EntityId);
                    }
                    else if (content.Type == LootContentType.RandomCardFromList ||
                        content.Type == LootContentType.RandomShardFromList)
                    {
                        cards = content.CardList;
                    }
                    else
                    {
                        cards = SettingsStorage.GetCardTypes(c => c is RuneCardType).Where(c => SelectRune(c as RuneCardType, content)).Select(c => c.Id);
                    }
                }

                string cardId;
                // A nonzero OldContentWeight turns on the old/new split. Candidates are divided by
                // the collection's IsOldContent, ignored cards are dropped, and a two-way weighted
                // choice picks which list to draw from. A weight of 0 skips the split and draws
                // from all candidates at once.
                if (bucket.OldContentWeight != 0.0f)
                {
                    var oldContent = new List<string>();
                    var newContent = new List<string>();
                    foreach (var contentCard in cards)
                    {
                        if (ignore != null && ignore.Count > 0)
                        {
                            if (ignore.Contains(contentCard))
                            {
                                continue;
                            }
                        }
                        if (_profile.Collection.IsOldContent(contentCard))
                        {
                            oldContent.Add(contentCard);
                        }
                        else
                        {
                            newContent.Add(contentCard);
                        }
                    }
                    // Fraction of candidates that IsOldContent flags, from 0 to 1. With 3 flagged
                    // and 1 not, it is 0.75, and LerpWeight(0.75) sits three quarters of the way
                    // from the start to the end base weight.
                    var newContentRatio = (float) oldContent.Count/(oldContent.Count + newContent.Count);
                    // While no growth streak is active, NewContentWeight is recomputed from the
                    // current ratio on every draw. Once NewGrowthStart is set, the grown value is
                    // kept instead.
                    if (!bucketState.NewGrowthStart)
                    {
                        // some magic with weight
                        bucketState.NewContentWeight = LerpWeight(bucketState.Settings, newContentRatio);
                    }
                    bool isNew;
                    // The two-way choice needs both lists to be non-empty. Index 0 is
                    // OldContentWeight, and picking it sets isNew to true, which draws from
                    // oldContent below.
                    if (oldContent.Count != 0 && newContent.Count != 0)
                    {
                        int selectedType = RandomUtils.ChanceFloat(new[]
                        {
                            bucket.OldContentWeight, (float) bucketState.NewContentWeight
                        }, random ?? _random);
                        isNew = selectedType == 0;
                    }
                    else
                    {
                        // With one list empty, isNew is true exactly when newContent is empty,
                        // which sends the draw to the non-empty oldContent list. When oldContent
                        // is empty, the else branch below draws from newContent.
                        isNew = newContent.Count == 0;
                    }

                    if (oldContent.Count == 0 && newContent.Count == 0)
                    {
                        throw new Exception("No old or new cards in bucket. loot_id=" + lootSettingsId);
                    }

                    // This branch draws from oldContent and lengthens the miss streak for the
                    // other list. Once the streak reaches 1 + OldContentWeight /
                    // LerpWeight(ratio), growth starts, and each further miss adds
                    // LerpGrowth(ratio) to NewContentWeight. Example: an OldContentWeight of 3 and
                    // a lerped weight of 1 start growth on the 4th consecutive miss.
                    if (isNew)
                    {
                        cardId = SelectRandomCardWeighted(oldContent, random ?? _random);
                        ++bucketState.NewContentMissCount;
                        var newContentWeight = LerpWeight(bucket, newContentRatio);
                        // calculate a probability to stop growing
                        if (bucketState.NewContentMissCount >= 1 + (bucket.OldContentWeight/newContentWeight))
                        {
                            bucketState.NewGrowthStart = true;
                            // contains old value here
                            bucketState.NewContentWeight += LerpGrowth(bucket, newContentRatio);
                        }
                    }
                    else
                    {
                        // A draw from newContent ends the streak: the counter is cleared, the
                        // weight is reset to its lerped base, and growth stops.
                        cardId = SelectRandomCardWeighted(newContent, random ?? _random);
                        bucketState.NewContentMissCount = 0;
                        bucketState.NewContentWeight = LerpWeight(bucket, newContentRatio);
                        bucketState.NewGrowthStart = false;
                    }
                }
                else
                {
                    cardId = SelectRandomCardWeighted(cards.ToList(), random ?? _random);
                }


                // The chosen card type maps the content's rarity through GetNearRarity. That value
                // is used for both the shard and the whole-card instances below.
                int rarity = SettingsStorage.GetCardType(cardId).GetNearRarity(content.Rarity);

                ICardInstance card;
                if (content.Type == LootContentType.Shards ||
                    content.Type == LootContentType.RandomShardFromList)
                {
                    // Random.Next excludes its upper bound, so MaxShards + 1 makes the count
                    // inclusive: Min 2, Max 5 gives 2 to 5. Next throws
                    // ArgumentOutOfRangeException if MinShards is greater than MaxShards + 1.
                    int numShards = (random == null) ? _random.Next(content.MinShards, content.MaxShards + 1) : random.Next(content.MinShards, content.MaxShards + 1);
                    card = CardInstanceHelper.InstantiateCardShards(cardId, numShards, sourceAction, rarity);
                }
                else
                {
                    card = CardInstanceHelper.InstantiateCardWithRarity(cardId, rarity, sourceAction);
                    SetFuseLevel(card, content);
                    SetUseCount(card, content.UseCount);
                }

                return new LootGenerationResult(card) { MinigameValue = bucket.MinigameValue };
            }
            if (content.Type == LootContentType.Resource)
            {
                // Level scaling factor: level 1 gives 0 and level 90 gives 1, with no clamp
                // outside that span. Example at level 45: 44/89 ≈ 0.494, so MinResource 100 with
                // MinResourceAtTopLevel 300 becomes 100 + (int)(200*0.494) = 198.
                double lerp = (_profile.Level - 1d) / 89d;

                // A null EssenceType is picked uniformly among all EssenceTypes values. That uses
                // one draw from the generator before the amount is drawn.
                var essenceType = content.EssenceType ?? ((EssenceTypes[])Enum.GetValues(typeof(EssenceTypes)))[(random ?? _random).Next(0, ((EssenceTypes[])Enum.GetValues(typeof(EssenceTypes))).Length)];

                var resource = new PlayerResource
                {
                    Type = new PlayerResourceType(content.ResourceType, essenceType, content.EssenceQuality),
                    Amount = (random ?? _random).Next(
                        (int)content.MinResource + (content.MinResourceAtTopLevel.HasValue ? (int)((content.MinResourceAtTopLevel.Value - content.MinResource) * lerp) : 0),
                        (int)content.MaxResource + (content.MaxResourceAtTopLevel.HasValue ? (int)((content.MaxResourceAtTopLevel.Value - content.MaxResource) * lerp) : 0))
                };

                // Premium resources from a FirstPurchase action are doubled after the draw.
                if (sourceAction == CurrencyAction.FirstPurchase && resource.Type.Type == ResourceTypes.Premium)
                {
                    resource.Amount *= 2;
                }
                var card = CardInstanceHelper.InstantiateResourceCard(resource, sourceAction);
                return new LootGenerationResult(card) { MinigameValue = bucket.MinigameValue };
            }
            if (content.Type == LootContentType.EPVERune)
            {
                // The card comes from the externally set CurrentEPVERuneKey; only Rarity is taken
                // from the bucket's content.
                int rarity = SettingsStorage.GetCardType(CurrentEPVERuneKey).GetNearRarity(content.Rarity); 
                ICardInstance card = CardInstanceHelper.InstantiateCardWithRarity(CurrentEPVERuneKey, rarity, sourceAction);
                return new LootGenerationResult(card) { MinigameValue = bucket.MinigameValue };
            }
            // Reached only when CardId is set, since id-less Shards took the random branch above.
            // The count is drawn inclusively from MinShards to MaxShards.
            if (content.Type == LootContentType.Shards)
            {
                int rarity = SettingsStorage.GetCardType(content.CardId).GetNearRarity(content.Rarity);
                var rand = random ?? _random;
                ICardInstance card = CardInstanceHelper.InstantiateCardShards(content.CardId,
                    rand.Next(content.MinShards, content.MaxShards + 1), sourceAction, rarity);
                return new LootGenerationResult(card) { MinigameValue = bucket.MinigameValue };
            }
            else
            {
                // Card, Rune and any remaining types instantiate content.CardId directly, then
                // apply the fuse level and the use count.
                int rarity = SettingsStorage.GetCardType(content.CardId).GetNearRarity(content.Rarity);
                ICardInstance card = CardInstanceHelper.InstantiateCardWithRarity(content.CardId, rarity, sourceAction);
                SetFuseLevel(card, content);
                SetUseCount(card, content.UseCount);

                return new LootGenerationResult(card) { MinigameValue = bucket.MinigameValue };
            }
        }

        /// <summary>
        /// Sets the use count of a whole Magic or Tower card; shards and other card types are left
        /// alone. A request at or below the type's BaseUseCount yields BaseUseCount, and a larger
        /// one is capped at the maximum for the card's rarity. Example: base 3, request 5, rarity
        /// max 4 gives 4. GenerateLoot calls SetFuseLevel first, so a rarity raised there already
        /// affects the cap.
        /// </summary>
        public void SetUseCount(ICardInstance targetCard, int useCount)
        {
            var cardType = targetCard.CardType;
            if (targetCard.IsShard == false)
            {
                if (cardType is MagicCardType || cardType is TowerCardType)
                {
                    if (cardType.BaseUseCount < useCount)
                    {
                        var maxValue = EntityCardType.GetMaxUseCountForRarity(targetCard.Upgrades.Rarity, cardType);
                        if (useCount > maxValue)
                        {
                            targetCard.Upgrades.UseCount = maxValue;
                        }
                        else
                        {
                            targetCard.Upgrades.UseCount = useCount;
                        }
                    }
                    else
                    {
                        targetCard.Upgrades.UseCount = cardType.BaseUseCount;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a fuse level only when the content sets MinFuseLevel, MaxFuseLevel or
        /// GetFuseLevelFunc, and only to Tower, Magic or Boss cards. The function, if set, takes
        /// precedence and is capped at GetMaxFuseLevel(6). Otherwise min and max are optionally
        /// scaled by player level and capped, and a level is drawn between them. A level of 1 or
        /// more raises the rarity to that level's minimum and sets FuseExp to its total; lower
        /// values leave the card unchanged.
        /// </summary>
        public void SetFuseLevel(ICardInstance targetCard, BucketContentSettings contentSettings)
        {
            if (contentSettings.MinFuseLevel != null || contentSettings.MaxFuseLevel != null ||
                contentSettings.GetFuseLevelFunc != null)
            {
                if (targetCard.CardType is TowerCardType || targetCard.CardType is MagicCardType ||
                    targetCard.CardType is BossCardType)
                {
                    int fuseLevel = 1;
                    if (contentSettings.GetFuseLevelFunc != null)
                    {
                        fuseLevel = contentSettings.GetFuseLevelFunc(_profile.Level);
                        if (fuseLevel > ConstantData.GetMaxFuseLevel(6))
                        {
                            fuseLevel = ConstantData.GetMaxFuseLevel(6);
                        }
                    }
                    else
                    {
                        int minFuseLevel = contentSettings.MinFuseLevel ?? 1;
                        int maxFuseLevel = contentSettings.MaxFuseLevel ?? 1;
                        // Scaling factor by player level over the span 1..GetMaxFuseLevel(6),
                        // where level 1 gives 0. Adding 0.5 before the int cast rounds a positive
                        // value to the nearest whole number. Example: Min 1, MinFuseAtTopLevel 5
                        // and a factor of 0.4 give 1 + (int)(1.6 + 0.5) = 3.
                        double lerp = (_profile.Level - 1d)/(ConstantData.GetMaxFuseLevel(6) - 1d);
                        if (contentSettings.MinFuseAtTopLevel != null)
                        {
                            minFuseLevel += (int)((contentSettings.MinFuseAtTopLevel - contentSettings.MinFuseLevel) * lerp + 0.5);
                        }
                        if (contentSettings.MaxFuseAtTopLevel != null)
                        {
                            maxFuseLevel += (int)((contentSettings.MaxFuseAtTopLevel - contentSettings.MaxFuseLevel) * lerp + 0.5);
                        }
                        if (maxFuseLevel > ConstantData.GetMaxFuseLevel(6))
                        {
                            maxFuseLevel = ConstantData.GetMaxFuseLevel(6);
                        }
                        // A minimum above the capped maximum is pulled down so Random.Next gets a
                        // valid range.
                        if (minFuseLevel > maxFuseLevel)
                        {
                            minFuseLevel = maxFuseLevel;
                        }
                        // This draw always uses _random, whatever generator GenerateLoot was
                        // given.
                        fuseLevel = _random.Next(minFuseLevel, maxFuseLevel + 1);
                    }

                    if (fuseLevel >= 1)
                    {
                        var rarity = ConstantData.GetMinRarityForFuseLevel(fuseLevel);
                        if (targetCard.Upgrades.Rarity < rarity)
                        {
                            targetCard.Upgrades.Rarity = rarity;
                        }
                        targetCard.Upgrades.FuseExp = ConstantData.GetTotalExpForFuse(fuseLevel, false);
                    }
                }
            }
        }

        /// <summary>
        /// Runs numCards draws from the same table, each advancing its ordinal and weights. ignore
        /// applies to every draw but is not updated with earlier picks, so one batch can contain
        /// the same card more than once.
        /// </summary>
        public List<LootGenerationResult> GenerateCards(string lootId, int numCards, CurrencyAction sourceAction, HashSet<string> ignore = null)
        {
            var cards = new List<LootGenerationResult>(numCards);
            for (int i = 0; i < numCards; i++)
            {
                var item = GenerateLoot(lootId, sourceAction, ignore);
                cards.Add(item);
            }
            return cards;
        }

        /// <summary>
        /// Looks up the table id for an RPVE slot, quality and difficulty, draws one card, and
        /// returns only its id, rarity, fuse level and shard count. The card is not added to the
        /// collection here.
        /// </summary>
        public LootElement GenerateLootElementForRpveLootSlot(int slotIndex, int quality, DifficultyMode difficultyMode)
        {
            string id = ConstantData.GetRpveLootIdForSlot(slotIndex, quality, difficultyMode);
            ICardInstance card = GenerateLoot(id, CurrencyAction.RpveLoot).CardInstance;
            return new LootElement() { Id = card.CardType.Id, Rarity = card.Upgrades.Rarity, FuseLevel = card.Upgrades.FuseLevel, Amount = card.ShardsCount };
        }

        /// <summary>
        /// Draws four cards for a league battle, one per slot table. Returns an empty list if the
        /// group, its leaderboard or the local player's entry is missing. The generator is seeded
        /// with MapSeed + MineLevel, which fixes its random sequence, but table ordinals and bucket
        /// weights still advance with each call.
        /// </summary>
        public List<LootElement> GenerateLootForLeagueBattle(MiningLeagueGroup leagueGroup)
        {
            var result = new List<LootElement>();
            if (leagueGroup == null || leagueGroup.GroupLeaderboard == null)
            {
                return result;
            }
            var player = leagueGroup.GroupLeaderboard.FirstOrDefault(e => e.ClientId == Core.Client.PlayerId);
            if (player == null)
            {
                return result;
            }
            var rnd = new Random(leagueGroup.MapSeed + player.MineLevel);
            for (int i = 0; i < 4; i++)
            {
                string id = ConstantData.GetLeagueBattleLootIdForSlot(leagueGroup.League, i);
                ICardInstance card = GenerateLoot(id, CurrencyAction.LeagueLoot, null, rnd).CardInstance;
                result.Add(new LootElement { Id = card.CardType.Id, Rarity = card.Upgrades.Rarity, FuseLevel = card.Upgrades.FuseLevel, Amount = card.ShardsCount });
            }
            return result;
        }

        /// <summary>
        /// Same draw as GenerateLootCard, reduced to the id, rarity, fuse level and shard count;
        /// nothing is added to the collection.
        /// </summary>
        public LootElement GenerateLootElement(string lootId, CurrencyAction sourceAction)
        {
            var card = GenerateLoot(lootId, sourceAction).CardInstance;
            var element = new LootElement { Id = card.CardType.Id, Rarity = card.Upgrades.Rarity, FuseLevel = card.Upgrades.FuseLevel, Amount = card.ShardsCount };
            return element;
        }

        /// <summary>
        /// Returns the drawn card without adding it to the collection; the result's MinigameValue
        /// is not passed on.
        /// </summary>
        public ICardInstance GenerateLootCard(string lootId, CurrencyAction sourceAction)
        {
            var generatedCards = GenerateLoot(lootId, sourceAction);
            return generatedCards.CardInstance;
        }

        /// <summary>
        /// Draws one card and adds it straight to the collection through AddCard. No save is
        /// requested here.
        /// </summary>
        public ICardInstance GetAndAddCard(string lootSettingsId, CurrencyAction sourceAction)
        {
            var generatedCard = GenerateLoot(lootSettingsId, sourceAction);
            _profile.Collection.AddCard(generatedCard.CardInstance);
            return generatedCard.CardInstance;
        }

        /// <summary>
        /// Hands out queued predefined cards first, one per call in insertion order, and draws from
        /// the loot table only when the queue is empty. Both paths add the card through
        /// AddPurchasedCard, but only the generated path asks for a deferred local save.
        /// </summary>
        public ICardInstance AddRandomLootCard(string lootSettingsId, CurrencyAction sourceAction)
        {
            // If we have predefined cards - give them first
            if (_data.PredefinedShopQueue.Count > 0)
            {
                var card = _data.PredefinedShopQueue[0];
                _data.PredefinedShopQueue.RemoveAt(0);

                var cardInstance = CardInstanceHelper.InstantiateCardFromObject(card, sourceAction);
                _profile.Collection.AddPurchasedCard(cardInstance);

                return cardInstance;
            }
            
            var generatedCard = GenerateLoot(lootSettingsId, sourceAction);
            _profile.Collection.AddPurchasedCard(generatedCard.CardInstance);
            
            _common.SaveLocalDeferred();
            return generatedCard.CardInstance;
        }

        /// <summary>
        /// Appends to the queue consumed by AddRandomLootCard, behind any items already waiting
        /// there.
        /// </summary>
        public void AddPredefinedShopItems(List<CardPrototype> items)
        {
            _data.PredefinedShopQueue.AddRange(items);
        }
    }
}
