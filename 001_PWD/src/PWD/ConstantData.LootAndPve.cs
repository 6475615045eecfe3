/*
 * Static game rules for loot, PvE sessions, raid rewards and the random shop, computed from lookup
 * tables held elsewhere in the partial class. Battle loot is chosen in several steps. A per-slot
 * weight table, picked by session kind and difficulty, is paired with each loot element. A
 * weighted random index is drawn, or a predefined index is used. GetBoostLootIndex then picks a
 * neighbouring slot, and all of it is packed into a SessionLoot. The matching Get…VisibleDropRates
 * methods turn the same tables into percentages for display or for the real odds. Initialize runs
 * a fixed set-up sequence once, guarded by a static flag.
 */
using System;
using UnityEngine;
using UnityEngine.Internal;
using System.Collections;
using System.Collections.Generic;
using SharedTypes;
using System.Linq;
using System.Text;

namespace PWD
{
    public static partial class ConstantData
    {
        /// <summary>
        /// Looks up the recipe list for a talent at a given level by the key that
        /// GetTalentRecipeKey builds. If no recipe is stored under that key, it throws a plain
        /// Exception whose message includes the key, rather than returning null or an empty array.
        /// </summary>
        public static TalentRecipe[] GetTalentRecipe(ShipTalentType talent, int level)
        {
            var key = GetTalentRecipeKey(talent, level);

            if (!_talentRecipes.ContainsKey(key))
            {
                throw new Exception("Talent has no recipe: " + key);
            }

            return _talentRecipes[key];
        }

        /// <summary>
        /// Uses the rarity directly as an index into CrewReplaceCost, with no clamping, so the
        /// rarity must be a valid index of that table.
        /// </summary>
        public static int GetCrewReplaceCost(int crewRarity)
        {
            return CrewReplaceCost[crewRarity];
        }

        /// <summary>
        /// Integer division twice, then a floor of 1. For example, 3600 gives 3600/60=60, then
        /// 60/10=6. A value of 500 gives 8, then 0, which is raised to 1. Zero or negative input
        /// also costs 1.
        /// </summary>
        public static int GetTalentCraftFastenCost(int timeLeft)
        {
            return Math.Max(timeLeft / 60 / 10, 1);
        }

        /// <summary>
        /// Multiplies by zero, so the result is 0 for every input.
        /// </summary>
        public static int GetFastenedTalentCraftTime(int timeLeft)
        {
            return (int)(timeLeft * 0);
        }

        /// <summary>
        /// Returns the Value of the first entry, in iteration order, whose Key is at most
        /// healthLeft, and 0 if none match. The highest threshold met is chosen only if the entries
        /// run from the highest key down.
        /// </summary>
        public static int GetLeagueMineLevelIncrease(int healthLeft)
        {
            foreach (var kvp in LeagueMineLevelProgression)
            {
                if (healthLeft >= kvp.Key)
                {
                    return kvp.Value;
                }
            }
            return 0;
        }

        /// <summary>
        /// Extension shorthand that returns the enum member's name via ToString.
        /// </summary>
        public static string str(this GameAchievements that)
        {
            return that.ToString();
        }

        /// <summary>
        /// Returns a constant market-scheme store URI; nothing is looked up.
        /// </summary>
        public static string GetMarketUrl()
        {
            return "market://details?id=APP_PACKAGE_ID";
        }

        /// <summary>
        /// The flag is set before any step runs, so a second call returns at once. That includes a
        /// call made from inside one of these steps, or any call after a step has thrown. The steps
        /// run in a fixed order, with SettingsStorage.Initialize last.
        /// </summary>
        public static void Initialize()
        {
            if (_isInitialized)
                return;

            _isInitialized = true;

            InitExpForFuseTable();

            SetsLevelUpParameter_PvP();

            SetsLevelUpParameter_PvEAndContent();

            SetsLevelUpParameter_PvEGeneral();

            SetsLevelUpParameter_Prime();

            SetsLevelUpParameter_CommonRunes();

            InitLevelDependentParameters();

            InitTalentsRecipes();

            SettingsStorage.Initialize();
        }

        /// <summary>
        /// Builds preview cards for a booster from the large or short preview table. It returns
        /// null when the booster has no entry or the chosen level bracket has no slots.
        /// </summary>
        public static ICardInstance[] TryGetPredictedBoosterCards(string boosterName, CurrencyAction action, bool largeSet)
        {
            SlotsByLvl[] arraySet = null;

            if (largeSet)
            {
                LargePreviewBoostersSettings.TryGetValue(boosterName, out arraySet);
            }
            else
            {
                ShortPreviewBoostersSettings.TryGetValue(boosterName, out arraySet);
            }
            if (arraySet == null) return null;

            SlotsByLvl settings = null;
            // Keeps the last bracket whose Level is at or below the player's level and stops at
            // the first one above it. The array must therefore be sorted by ascending Level.
            // Example: brackets at 1, 10 and 20 with a player at level 15 select the level-10
            // bracket.
            foreach (var settingsByLvl in arraySet)
            {
                if (settingsByLvl.Level > Core.PlayerProfile.Level) break;
                settings = settingsByLvl;
            }

            if (settings == null || settings.Slots == null) return null;

            var cards = new List<ICardInstance>();
            foreach (var slot in settings.Slots)
            {
                // Each slot becomes one card. Resource slots always use CurrencyAction.Temporary,
                // and the passed action is ignored for them. Shard and plain slots take a random
                // card from the slot's Cards list and use the caller's action.
                if (slot.IsResource)
                {
                    var playerResource = new PlayerResource
                    {
                        Type = new PlayerResourceType(slot.ResourceType, slot.EssenceType),
                        Amount = slot.AmountResource
                    };
                    cards.Add(CardInstanceHelper.InstantiateResourceCard(playerResource, CurrencyAction.Temporary));
                }
                else if (slot.Shard)
                {
                    cards.Add(CardInstanceHelper.InstantiateCardShards(slot.Cards.GetRandomItemOrDefault(), 0, action));
                }
                else
                {
                    cards.Add(CardInstanceHelper.InstantiateEmptyCard(slot.Cards.GetRandomItemOrDefault(), action));
                }
            }
            return cards.ToArray();
        }

        /// <summary>
        /// Direct dictionary indexer, so a league missing from BattleLootByLeague throws
        /// KeyNotFoundException.
        /// </summary>
        public static string[] GetBattleLootByLeague(League league)
        {
            return BattleLootByLeague[league];
        }

        /// <summary>
        /// Clamps the slot index into the league's loot-id array, so any index past the end returns
        /// the last id and any negative index returns the first. The array must be non-empty.
        /// </summary>
        public static string GetLeagueBattleLootIdForSlot(League league, int slotIndex)
        {
            var loot = GetBattleLootByLeague(league);
            if (slotIndex >= loot.Length) return loot[loot.Length - 1];
            if (slotIndex < 0) return loot[0];
            return loot[slotIndex];
        }

        /// <summary>
        /// An empty or null list yields SessionLoot(-1, -1, null). Otherwise each element gets the
        /// weight at its position in LeagueBattleLootSlotWeights, or 0 if it lies past the end of
        /// that table, so such elements are never drawn by weight.
        /// </summary>
        public static SessionLoot GetLeagueBattleLootElement(List<LootElement> loot, bool boosted, System.Random random)
        {
            if (loot == null || loot.Count == 0) return new SessionLoot(-1, -1, null);

            var randomLootIndex = -1;
            var weightedLoot = new List<LootElementWeight>();
            for (var i = 0; i < loot.Count; i++)
            {
                var weight = i < LeagueBattleLootSlotWeights.Length ? LeagueBattleLootSlotWeights[i] : 0f;
                var weightedElement = new LootElementWeight(loot[i], weight);
                weightedLoot.Add(weightedElement);
            }

            // The list always holds one entry per loot element here, so for non-empty loot the
            // weighted draw always happens. The supplied random is used so results can follow the
            // caller's generator.
            if (weightedLoot.Count > 0)
            {
                randomLootIndex = RandomUtils.GetRandomIndex(weightedLoot, e => e.Weight, random: random);
            }
            
            // The boost index is a neighbour of the drawn slot; see GetBoostLootIndex.
            var boostLootIndex = GetBoostLootIndex(weightedLoot, randomLootIndex, boosted);

            return new SessionLoot(randomLootIndex, boostLootIndex, weightedLoot.ToArray());
        }

        /// <summary>
        /// Percent chances per slot from the league slot weights. With real=true the raw weights
        /// are used, and slots past the table get 0%. Otherwise every weight is raised to at least
        /// 0.1, and slots past the table count as 0.1, so no slot shows 0%.
        /// </summary>
        public static float[] GetLeagueLootVisibleDropRates(List<LootElement> loot, bool real)
        {
            var lootWeightBySlot = LeagueBattleLootSlotWeights;
            var lootSum = 0f;
            var lootCount = loot.Count;
            // Example with weights [0.7, 0.3, 0] and three elements. Real mode sums to 1.0 and
            // gives 70, 30 and 0. Display mode sums 0.7+0.3+0.1=1.1 and gives about 63.6, 27.3 and
            // 9.1.
            for (var i = 0; i < lootCount; i++)
            {
                if (i < lootWeightBySlot.Length)
                {
                    if (real)
                    {
                        lootSum += lootWeightBySlot[i];
                    }
                    else
                    {
                        lootSum += Math.Max(0.1f, lootWeightBySlot[i]);
                    }
                }
                else if (!real)
                {
                    lootSum += 0.1f;
                }
            }

            // The result length equals loot.Count, so an empty list gives an empty array.
            var result = new float[lootCount];
            for (var i = 0; i < lootCount; i++)
            {
                if (lootSum > 0)
                {
                    if (i < lootWeightBySlot.Length)
                    {
                        if (real)
                        {
                            result[i] = (lootWeightBySlot[i] / lootSum) * 100;
                        }
                        else
                        {
                            result[i] = (Math.Max(0.1f, lootWeightBySlot[i]) / lootSum) * 100;
                        }
                    }
                    else if (!real)
                    {
                        result[i] = (0.1f / lootSum) * 100;
                    }
                }
                else
                {
                    // Only reached when the weight sum is not positive, such as real mode with
                    // all-zero weights. Each slot then gets an equal share, 100/count.
                    result[i] = (100f / lootCount);
                }
            }
            return result;
        }

        /// <summary>
        /// Picks the slot next to main. When boosted it steps one down, except from slot 0, where
        /// it goes to 1. Otherwise it steps one up, except from the last slot, where it goes down
        /// one. With three elements: main 1 boosted gives 0, main 1 unboosted gives 2, and main 2
        /// unboosted gives 1.
        /// </summary>
        public static int GetBoostLootIndex(IList<LootElementWeight> loot, int main, bool boosted)
        {
            var boostLootIndex = boosted
                ? main == 0 ? main + 1 : main - 1
                : main == loot.Count - 1
                    ? main - 1
                    : main + 1;

            return boostLootIndex;
        }

        /// <summary>
        /// Moves the PvE rating part of the way toward a target value computed from the finished
        /// session. PvP setup and attack sessions leave the rating as it is.
        /// </summary>
        public static int CalcPveRating(int level, int currentRating, SessionProgress sessionProgress)
        {
            if (sessionProgress.Mode == SessionMode.PvpSetup
                || sessionProgress.Mode == SessionMode.PvpAttack)
            {
                return currentRating;
            }
            // Effective difficulty is the session's difficulty level plus the mode offset (Easy
            // -5, Hard +5), floored at 1. Example: level 3 on Easy gives -2, which becomes 1.
            var difInc = sessionProgress.DifficultyLevel + (int)GetPveDifficultyInc(sessionProgress.DifficultyMode);
            if (difInc < 1)
            {
                difInc = 1;
            }
            var result = sessionProgress.Result;
            // Restarts and sessions with no result never change the rating.
            if (result == SessionResult.Restart || result == SessionResult.None)
            {
                return currentRating;
            }
            var critCount = (int)sessionProgress.ChallengeNumber;
            // A loss or abort with at least one challenge completed keeps the rating unchanged.
            if (result == SessionResult.Loss || result == SessionResult.Aborted)
            {
                if (critCount > 0)
                {
                    return currentRating;
                }
            }
            var playerHp = (int)sessionProgress.PlayerHp;
            var defendCount = (int)sessionProgress.WavesDefended;
            var maxDefendCount = (int)sessionProgress.WavesTotal;
            // Fixed coefficients. The HP penalty per lost point is 0.2 when no challenges were
            // done and 0.03 otherwise. The catch-up rate is FuseLevelConstBase below player level
            // 10 and 0.35 from level 10 up.
            var critKoeff = 0.7f;
            var critHpKoeff = critCount == 0 ? 0.2f : 0.03f;
            var healthKoeff = 0.35f;
            var diffKoeff = 10f;
            var rareDifKoeff = 10f;
            var powKoeff = (level < 10 ? FuseLevelConstBase : 0.35f);
            float addRating = currentRating;
            if (result == SessionResult.Win)
            {
                // Target on a win is 10 + 10*(difInc + 0.7*challenges - hpPenalty*(startHp - hp)).
                // If it is below the current rating, the rating stays unchanged.
                addRating = rareDifKoeff + diffKoeff * (difInc + critKoeff * critCount - critHpKoeff * ((int)sessionProgress.StartPlayerHp - playerHp));

                if (addRating < currentRating) // при победе может меняться только в положительную сторону
                {
                    return currentRating;
                }
            }
            else if (result == SessionResult.Loss)
            {
                // Target on a loss is 10 + 10*(difInc - 0.35*(wavesTotal - wavesDefended)). A loss
                // can therefore only lower the rating, or keep it.
                addRating = rareDifKoeff + diffKoeff * (difInc - healthKoeff * (maxDefendCount - defendCount));
                if (addRating > currentRating)
                {
                    return currentRating;
                }
            }
            else
            {
                // Any other result, such as an abort with no challenges done, applies both the HP
                // penalty and the undefended-wave penalty. It can only lower the rating.
                addRating = rareDifKoeff + diffKoeff * (difInc - critHpKoeff * ((int)sessionProgress.StartPlayerHp - playerHp) - healthKoeff * (maxDefendCount - defendCount));
                if (addRating > currentRating)
                {
                    return currentRating;
                }
            }

            // ограничение ниже 0
            if (addRating < 0)
            {
                addRating = 0;
            }
            // Moves by a fraction of the gap, truncated toward zero. Example: a win at difficulty
            // 5 Normal with no challenges and no HP lost gives target 60. At level 20, a rating of
            // 40 becomes 40 + (int)(0.35*20) = 47.
            currentRating += (int)(powKoeff * (addRating - currentRating));

            return currentRating;
        }

        /// <summary>
        /// Difficulty offset added in CalcPveRating: Easy -5, Hard +5, and 0 for None, Normal or
        /// any other value.
        /// </summary>
        public static float GetPveDifficultyInc(DifficultyMode mode)
        {
            switch (mode)
            {
                case DifficultyMode.None:
                    return 0;
                case DifficultyMode.Easy:
                    return -5;
                case DifficultyMode.Normal:
                    return 0;
                case DifficultyMode.Hard:
                    return 5;
            }
            return 0f;
        }

        /// <summary>
        /// Cap on active PvE points per difficulty and session mode. Easy allows 1 in every listed
        /// mode. Normal allows 0 below level 4 (12 for Endless), 2 below MaxLevel, and 1 at
        /// MaxLevel or above. Hard allows 0 below level 30, 28 or 32 (Replayable, Raid, Endless), 1
        /// below MaxLevel, and 2 at MaxLevel or above. Any other session or difficulty mode yields
        /// 0.
        /// </summary>
        public static int GetMaxActivePveCount(int playerLevel, SessionMode sessionMode, DifficultyMode difficultyMode, int visibleCount)
        {
            int result = 0;
            switch (difficultyMode)
            {
                case DifficultyMode.Easy:
                    switch (sessionMode)
                    {
                        case SessionMode.Replayable:
                            result = 1;
                            break;
                        case SessionMode.Raid:
                            result = 1;
                            break;
                        case SessionMode.Endless:
                            result = 1;
                            break;
                    }
                    break;
                case DifficultyMode.Normal:
                    switch (sessionMode)
                    {
                        case SessionMode.Replayable:
                            result = playerLevel < 4 ? 0 : playerLevel < MaxLevel ? 2 : 1;
                            break;
                        case SessionMode.Raid:
                            result = playerLevel < 4 ? 0 : playerLevel < MaxLevel ? 2 : 1;
                            break;
                        case SessionMode.Endless:
                            result = playerLevel < 12 ? 0 : playerLevel < MaxLevel ? 2 : 1;
                            break;
                    }
                    break;
                case DifficultyMode.Hard:
                    switch (sessionMode)
                    {
                        case SessionMode.Replayable:
                            result = playerLevel < 30 ? 0 : playerLevel < MaxLevel ? 1 : 2;
                            break;
                        case SessionMode.Raid:
                            result = playerLevel < 28 ? 0 : playerLevel < MaxLevel ? 1 : 2;
                            break;
                        case SessionMode.Endless:
                            result = playerLevel < 32 ? 0 : playerLevel < MaxLevel ? 1 : 2;
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Chooses the difficulty for a newly spawned point. An allowed difficulty with nothing
        /// active wins outright, checked in the order Normal, Easy, Hard. Otherwise a weighted
        /// random roll decides.
        /// </summary>
        public static DifficultyMode CalcDifficultyMode(int playerLevel, SessionMode sessionMode, int easyCount, int normalCount, int hardCount, int allCount, System.Random random)
        {
            int maxEasy = GetMaxActivePveCount(playerLevel, sessionMode, DifficultyMode.Easy, allCount);
            int maxNormal = GetMaxActivePveCount(playerLevel, sessionMode, DifficultyMode.Normal, allCount);
            int maxHard = GetMaxActivePveCount(playerLevel, sessionMode, DifficultyMode.Hard, allCount);

            if (normalCount == 0 && maxNormal > 0) return DifficultyMode.Normal;
            if (easyCount == 0 && maxEasy > 0) return DifficultyMode.Easy;
            if (hardCount == 0 && maxHard > 0) return DifficultyMode.Hard;

            float normal, easy, hard;
            // A difficulty gets weight 0 if it is not allowed, or if it has reached its cap while
            // another is still below its own cap. Otherwise its weight is cap/active, so a
            // difficulty with more room relative to its cap is picked more often.
            if (maxNormal == 0 || normalCount > 0 && (hardCount == 0 && maxHard > 0 || easyCount == 0 && maxEasy > 0) ||
                normalCount >= maxNormal && (hardCount < maxHard || easyCount < maxEasy))
            {
                normal = 0f;
            }
            else
            {
                normal = ((float)maxNormal / normalCount);
            }

            // Same test as for Normal, applied to Easy against the other two counts.
            if (maxEasy == 0 || easyCount > 0 && (normalCount == 0 && maxNormal > 0 || hardCount == 0 && maxHard > 0) ||
                easyCount >= maxEasy && (hardCount < maxHard || normalCount < maxNormal))
            {
                easy = 0f;
            }
            else
            {
                easy = ((float)maxEasy / easyCount);
            }

            // Same test again for Hard.
            if (maxHard == 0 || hardCount > 0 && (normalCount == 0 && maxNormal > 0 || easyCount == 0 && maxEasy > 0) ||
                hardCount >= maxHard && (normalCount < maxNormal || easyCount < maxEasy))
            {
                hard = 0f;
            }
            else
            {
                hard = ((float)maxHard / hardCount);
            }

            // Normalizes the three weights to sum to 1. Example: Normal cap 2 with 1 active, Easy
            // cap 1 with 1 active, Hard cap 0. The weights are 2, 0 and 0, so Normal is always
            // chosen.
            float sum = normal + hard + easy;
            normal /= sum;
            hard /= sum;
            easy /= sum;

            // The weights are laid out along [0,1) in the order Normal, Easy, Hard, and the random
            // draw picks whichever span it falls in.
            var r = (float)random.NextDouble();
            if (r <= normal) return DifficultyMode.Normal;
            if (r <= normal + easy) return DifficultyMode.Easy;
            return DifficultyMode.Hard;
        }

        /// <summary>
        /// Cooldown before the next PvE spawn: the base minutes for the mode and difficulty,
        /// doubled once per active point up to 8 doublings. A negative activeCount skips the loop,
        /// leaving the factor at 1.
        /// </summary>
        public static TimeSpan GetPveSpawnCooldown(SessionMode sessionMode, DifficultyMode difficultyMode, int activeCount)
        {
            var baseDegree = 1.0d;
            var periodInDegreeStep = 1;
            var degreeStep = 2;
            // Получаем base в степени (кол-во остаток от деления итео / период)
            var deltaValue = activeCount / periodInDegreeStep;
            if (deltaValue > 8)
            {
                deltaValue = 8;
            }
            while (deltaValue > 0)
            {
                baseDegree = baseDegree * degreeStep;
                deltaValue--;
            }
            // Применяем к базовому значению степени
            var result = GetPveSpawnBaseFinal(sessionMode, difficultyMode) * baseDegree;
            // Округляем в меньшую сторону до ближайших 5ти
            return TimeSpan.FromMinutes(Math.Max(0, 0.02d + 5 * ((int)(result + 0.5) / 5)));
        }

        /// <summary>
        /// Weight is the product of the two other active counts plus 0.35 times their sum. Example:
        /// 2 and 3 give 6 + 1.75 = 7.75.
        /// </summary>
        private static float GetMapPointTypeWeight(int myActive, int other1Active, int other2Active, int myDeactive, int other1Deactive, int other2Deactive)
        {
            return other1Active * other2Active + 0.35f * (other1Active + other2Active);
        }

        /// <summary>
        /// Returns 0 for every mode.
        /// </summary>
        public static int GetDifficultyUp(SessionMode mode)
        {
            switch (mode)
            {
                case SessionMode.Endless: return 0;
                case SessionMode.Replayable: return 0;
                case SessionMode.Raid: return 0;
            }
            return 0;
        }

        /// <summary>
        /// Base spawn minutes: 350 for Endless, Replayable and Raid, and 0 for any other mode. Easy
        /// and Hard scale it by 2.0286, while Normal leaves it as is.
        /// </summary>
        private static float GetPveSpawnBaseFinal(SessionMode mode, DifficultyMode difficultyMode)
        {
            var value = 0f;
            switch (mode)
            {
                case SessionMode.Endless: value = 350f; break;
                case SessionMode.Replayable: value = 350f; break;
                case SessionMode.Raid: value = 350f; break;
            }
            switch (difficultyMode)
            {
                case DifficultyMode.Easy:   value *= 2.0286f; break;
                case DifficultyMode.Normal: value *= 1.0f; break;
                case DifficultyMode.Hard:   value *= 2.0286f; break;
            }
            return value;
        }

        /// <summary>
        /// Reset price is a multiplier times GetSessionEntryBaseCost, truncated to int. The
        /// multiplier is 35 for Easy, 65 for Normal, and 100 for Hard or any other difficulty.
        /// </summary>
        public static int GetResetPrice(DifficultyMode difficultyMode, int playerLevel)
        {
            var playerResourceMult = 100f;
            switch (difficultyMode)
            {
                case DifficultyMode.Easy: playerResourceMult = 35f; break;
                case DifficultyMode.Normal: playerResourceMult = 65f; break;
                case DifficultyMode.Hard: playerResourceMult = 100f; break;
            }
            return (int)(playerResourceMult * GetSessionEntryBaseCost(playerLevel));
        }

        /// <summary>
        /// Activation price is 5, 9 or 15 for Easy, Normal or Hard, and free for other
        /// difficulties. When activating the next point with a known spawn time, the price falls as
        /// the spawn nears and reaches 0 once the spawn time has passed.
        /// </summary>
        public static int GetActivatePrice(SessionMode mode, DifficultyMode difficultyMode, bool isNext, DateTime currenTime, DateTime nextSpawnTime)
        {
            var playerResourceMult = 0;
            var speedUpCooldownMinutes = 0f;
            switch (mode)
            {
                case SessionMode.Endless: speedUpCooldownMinutes = 350f; break;
                case SessionMode.Replayable: speedUpCooldownMinutes = 350f; break;
                case SessionMode.Raid: speedUpCooldownMinutes = 350f; break;
            }
            switch (difficultyMode)
            {
                case DifficultyMode.Easy: playerResourceMult = 5; break;
                case DifficultyMode.Normal: playerResourceMult = 9; break;
                case DifficultyMode.Hard: playerResourceMult = 15; break;
            }
            if (playerResourceMult == 0)
            {
                return 0;
            }
            if (isNext)
            {
                if (nextSpawnTime != default(DateTime))
                {
                    var leftMinutes = (float)(nextSpawnTime - currenTime).TotalMinutes;
                    if (leftMinutes <= 0)
                    {
                        return 0;
                    }
                    if (leftMinutes < speedUpCooldownMinutes)
                    {
                        // Within the 350-minute window the price is reduced by
                        // floor((base-1)*elapsedFraction + 1). Example: Normal with 175 minutes
                        // left reduces by floor(8*0.5+1)=5, giving 4. Just under 350 left it
                        // reduces by 1, giving 8. Near zero it gives 1. Modes outside the switch
                        // have a 0-minute window, so they always pay full price until the spawn is
                        // due.
                        playerResourceMult = Math.Max(0, playerResourceMult - (int)Math.Floor((playerResourceMult - 1) * (speedUpCooldownMinutes - leftMinutes) / speedUpCooldownMinutes + 1));
                    }
                }
            }
            return playerResourceMult;
        }

        /// <summary>
        /// Percent chances for EPvE loot slots. Real odds with a valid predefined index put 100 on
        /// that slot and 0 on the rest.
        /// </summary>
        public static float[] GetEpveLootVisibleDropRates(List<LootElement> loot, DifficultyMode difficultyMode, int predefinedLootIndex, int epveWinHardsCount, bool real)
        {
            // Для сервера задефайнен шанс выигрыша — всегда теперь должен быть 100
            if (real && predefinedLootIndex >= 0 && predefinedLootIndex < loot.Count)
            {
                var result1 = new float[loot.Count];
                result1[predefinedLootIndex] = 100;
                return result1;
            }

            var lootWeightBySlot = _defaultEpveLootWeightBySlotNormal;
            switch (difficultyMode)
            {
                case DifficultyMode.Easy:
                    lootWeightBySlot = _defaultEpveLootWeightBySlotEasy;
                    break;
                // In real mode, the first-tries Hard table applies while hard wins are at most 1.
                // Display mode always shows the default Hard table.
                case DifficultyMode.Hard:
                    // Преф по сплитам и так применен к конечному шансу выбора слота,
                    // на клиенте визуально он должен быть таким же
                    if (real && epveWinHardsCount <= 1)
                    {
                        lootWeightBySlot = _1stTriesEpveLootWeightBySlotHard;
                    }
                    else {
                        lootWeightBySlot = _defaultEpveLootWeightBySlotHard;
                    }
                    break;
            }

            var lootSum = 0f;
            // Unlike the league and RPvE versions, the result covers only min(table length, loot
            // count) slots, so loot past the table gets no entry at all. Display mode again floors
            // each weight at 0.1.
            var lootCount = Math.Min(lootWeightBySlot.Length, loot.Count);
            for (var i = 0; i < lootCount; i++)
            {
                if (real)
                {
                    lootSum += lootWeightBySlot[i];
                }
                else
                {
                    lootSum += Math.Max(0.1f, lootWeightBySlot[i]);
                }
            }

            var result = new float[lootCount];
            for (var i = 0; i < lootCount; i++)
            {
                if (lootSum > 0)
                {
                    if (real)
                    {
                        result[i] = (lootWeightBySlot[i] / lootSum) * 100;
                    }
                    else
                    {
                        result[i] = (Math.Max(0.1f, lootWeightBySlot[i]) / lootSum) * 100;
                    }
                }
                else
                {
                    // Equal split, used only when the weights sum to zero or less.
                    result[i] = 100f / lootCount;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds EPvE loot for a map point. It prefers runes generated for the point and player
        /// level, each turned into a LootElement carrying the rune's Id and base rarity.
        /// </summary>
        public static LootElement[] GenerateEpveLoot(MapPointState state, LootSystem lootSystem, int playerLevel, int incRarity, System.Random random)
        {
            var epveRunes = SettingsStorage.GenerateEpveRunes(state.PointName, playerLevel, random);
            if (epveRunes == null) // не у обоих слотов есть руна для уровня игрока, или старые данные с сервера.
            {
                // Fallback row selection: incRarity of 0 or less uses row 0, values inside the
                // table use that row, and larger values use the last row. Each id in the row is
                // generated through the loot system with CurrencyAction.EpveLoot.
                var loot = _epveLootsBySlot[0];
                if (incRarity > 0)
                {
                    if (incRarity < _epveLootsBySlot.Length)
                    {
                        loot = _epveLootsBySlot[incRarity];
                    }
                    else
                    {
                        loot = _epveLootsBySlot[_epveLootsBySlot.Length - 1];
                    }
                }

                var result = new LootElement[loot.Length];
                for (var i = 0; i < result.Length; i++)
                {
                    result[i] = lootSystem.GenerateLootElement(loot[i], CurrencyAction.EpveLoot);
                }

                return result;
            }
            else
            {
                var result = new LootElement[epveRunes.Length];
                for (var i = 0; i < result.Length; i++)
                {
                    result[i] = new LootElement();
                    result[i].Id = epveRunes[i].Id;
                    result[i].Rarity = (SecureInt)epveRunes[i].BaseRarity;
                }
                return result;
            }
        }

        /// <summary>
        /// Pairs each EPvE loot element with the weight at the same index in the table for the
        /// difficulty. The index is used directly, so loot must not be longer than that table. Hard
        /// uses the first-tries table while hardWins is at most 1, whether or not the odds are
        /// real.
        /// </summary>
        public static SessionLoot GetEpveLootElement(List<LootElement> loot, int predefined, DifficultyMode difficultyMode, int hardWins, bool boosted, System.Random random)
        {
            if (loot == null || loot.Count == 0) return new SessionLoot(-1, -1, null);

            var randomLootIndex = -1;

            var weightedLoot = new List<LootElementWeight>();
            switch (difficultyMode)
            {
                case DifficultyMode.Easy:
                    var easyElements = loot.Select((element, i) => new LootElementWeight(element, _defaultEpveLootWeightBySlotEasy[i]));
                    weightedLoot.AddRange(easyElements);
                    break;
                case DifficultyMode.Hard:
                    if (hardWins <= 1)
                    {
                        var hardElements = loot.Select((element, i) => new LootElementWeight(element, _1stTriesEpveLootWeightBySlotHard[i]));
                        weightedLoot.AddRange(hardElements);
                    }
                    else
                    {
                        var hardElements = loot.Select((t, i) => new LootElementWeight(t, _defaultEpveLootWeightBySlotHard[i]));
                        weightedLoot.AddRange(hardElements);
                    }
                    break;
                default:
                    var normalElements = loot.Select((element, i) => new LootElementWeight(element, _defaultEpveLootWeightBySlotNormal[i]));
                    weightedLoot.AddRange(normalElements);
                    break;
            }

            // A predefined index inside the list replaces the random draw. The boost neighbour is
            // still derived from it.
            if (predefined >= 0 && predefined < loot.Count)
            {
                randomLootIndex = predefined;
            }
            else if (weightedLoot.Count > 0)
            {
                randomLootIndex = RandomUtils.GetRandomIndex(weightedLoot, e => e.Weight, random: random);
            }

            var boostLootIndex = GetBoostLootIndex(weightedLoot, randomLootIndex, boosted);

            return new SessionLoot(randomLootIndex, boostLootIndex, weightedLoot.ToArray());
        }

        /// <summary>
        /// Loot-id tables indexed by quality, then slot. Any difficulty other than Easy or Hard,
        /// including None, uses the Normal table.
        /// </summary>
        public static string[][] RpveLootByQuality(DifficultyMode difficultyMode)
        {
            switch (difficultyMode)
            {
                case DifficultyMode.Easy:
                    return EasyRpveLootByQuality;
                case DifficultyMode.Hard:
                    return HardRpveLootByQuality;
                default:
                    return NormalRpveLootByQuality;
            }
        }

        /// <summary>
        /// Quality 3 and above needs an upgrade, and anything lower does not.
        /// </summary>
        public static bool NeedUpgradeRpveLoot(int newQuality)
        {
            if (newQuality < 3) return false;
            return true;
        }

        /// <summary>
        /// Clamps both quality and slot into range, so out-of-range values take the nearest end row
        /// or id. Each row must be non-empty.
        /// </summary>
        public static string GetRpveLootIdForSlot(int slotIndex, int quality, DifficultyMode difficultyMode)
        {
            var all = RpveLootByQuality(difficultyMode);

            if (quality < 0) quality = 0;
            else if (quality >= all.Length) quality = all.Length - 1;
            var loot = all[quality];

            if (slotIndex >= loot.Length) return loot[loot.Length - 1];
            if (slotIndex < 0) return loot[0];
            return loot[slotIndex];
        }

        /// <summary>
        /// RPvE drop percentages, built the same way as the league version but with
        /// difficulty-specific weight tables. Real odds with a valid predefined index give 100 on
        /// that slot.
        /// </summary>
        public static float[] GetRpveLootVisibleDropRates(List<LootElement> loot, DifficultyMode difficultyMode, int predefinedLootIndex, int rpveWinHardsCount, bool real)
        {
            // Для сервера задефайнен шанс выигрыша — всегда теперь должен быть 100
            if (real && predefinedLootIndex >= 0 && predefinedLootIndex < loot.Count)
            {
                var result1 = new float[loot.Count];
                result1[predefinedLootIndex] = 100;
                return result1;
            }

            var lootWeightBySlot = NormalRpveLootSlotWeights;
            switch (difficultyMode)
            {
                case DifficultyMode.Easy:
                    lootWeightBySlot = EasyRpveLootSlotWeights;
                    break;
                case DifficultyMode.Hard:
                    // The first-tries Hard weights are shown only for real odds while hard wins
                    // are at most 1. Display mode uses the regular Hard table.
                    if (real && rpveWinHardsCount <= 1)
                    {
                        lootWeightBySlot = FirstTriesHardRpveLootSlotWeights;
                    }
                    else
                    {
                        lootWeightBySlot = HardRpveLootSlotWeights;
                    }
                    break;
            }

            var lootSum = 0f;
            var lootCount = loot.Count;
            for (var i = 0; i < lootCount; i++)
            {
                if (i < lootWeightBySlot.Length)
                {
                    if (real)
                    {
                        lootSum += lootWeightBySlot[i];
                    }
                    else
                    {
                        lootSum += Math.Max(0.1f, lootWeightBySlot[i]);
                    }
                }
                else if (!real)
                {
                    lootSum += 0.1f;
                }
            }

            var result = new float[lootCount];
            for (var i = 0; i < lootCount; i++)
            {
                if (lootSum > 0)
                {
                    if (i < lootWeightBySlot.Length)
                    {
                        if (real)
                        {
                            result[i] = (lootWeightBySlot[i] / lootSum) * 100;
                        }
                        else
                        {
                            result[i] = (Math.Max(0.1f, lootWeightBySlot[i]) / lootSum) * 100;
                        }
                    }
                    else if (!real) {
                        result[i] = (0.1f / lootSum) * 100;
                    }
                }
                else
                {
                    result[i] = (100f / lootCount);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the weighted RPvE loot list. Elements past the chosen table get weight 0 instead
        /// of failing. A valid predefined index overrides the draw, and the boost neighbour is
        /// added afterwards.
        /// </summary>
        public static SessionLoot GetRpveLootElement(List<LootElement> loot, int predefined, DifficultyMode difficultyMode, int hardWins, bool boosted, System.Random random)
        {
            if (loot == null || loot.Count == 0) return new SessionLoot(-1, -1, null);

            var randomLootIndex = -1;

            var weightedLoot = new List<LootElementWeight>();
            float[] weightBySlot;
            switch (difficultyMode)
            {
                case DifficultyMode.Easy:
                    weightBySlot = EasyRpveLootSlotWeights;
                    break;
                case DifficultyMode.Hard:
                    weightBySlot = hardWins <= 1 ? FirstTriesHardRpveLootSlotWeights : HardRpveLootSlotWeights;
                    break;
                default:
                    weightBySlot = NormalRpveLootSlotWeights;
                    break;
            }
            for (var i = 0; i < loot.Count; i++)
            {
                var weight = i < weightBySlot.Length ? weightBySlot[i] : 0f;
                var weightedElement = new LootElementWeight(loot[i], weight);
                weightedLoot.Add(weightedElement);
            }

            if (predefined >= 0 && predefined < loot.Count)
            {
                randomLootIndex = predefined;
            }
            else if (weightedLoot.Count > 0)
            {
                randomLootIndex = RandomUtils.GetRandomIndex(weightedLoot, e => e.Weight, random: random);
            }

            var boostLootIndex = GetBoostLootIndex(weightedLoot, randomLootIndex, boosted);

            return new SessionLoot(randomLootIndex, boostLootIndex, weightedLoot.ToArray());
        }

        /// <summary>
        /// Raid reward for a player level. The settings table is scanned in order, so it must be
        /// sorted by ascending Level, and the player's level must not be below its first entry.
        /// </summary>
        public static PlayerResource GetRaidLoot(int playerLevel, DifficultyMode difficultyMode, EssenceTypes[] unlokedEssences, PlayerResourceType resourceType = null, Dictionary<string, int> currentRaidsLoot = null)
        {
            RaidLootSetting curSetting = null;
            for (var i = 0; i < _raidLootSettings.Length; i++)
            {
                if (_raidLootSettings[i].Level == playerLevel)
                {
                    curSetting = _raidLootSettings[i];
                    break;
                }
                // Between two table levels, every chance and count is interpolated linearly.
                // Example: level 15 between a level-10 entry (PrimeChance 0.2, MinPrimeCount 2)
                // and a level-20 entry (0.4, 6) gives mul 0.5, chance 0.3 and a minimum of 4.
                // Counts are truncated to int.
                if (_raidLootSettings[i].Level > playerLevel)
                {
                    var prevSetting = _raidLootSettings[i-1];
                    var currSetting = _raidLootSettings[i];
                    curSetting = new RaidLootSetting
                    {
                        Level = playerLevel
                    };
                    var mul = (float)(playerLevel - prevSetting.Level) / (currSetting.Level - prevSetting.Level);
                    curSetting.PrimeChance = (currSetting.PrimeChance - prevSetting.PrimeChance)*mul + prevSetting.PrimeChance;
                    curSetting.MinPrimeCount = (int)((currSetting.MinPrimeCount - prevSetting.MinPrimeCount)*mul + prevSetting.MinPrimeCount);
                    curSetting.MaxPrimeCount = (int)((currSetting.MaxPrimeCount - prevSetting.MaxPrimeCount)*mul + prevSetting.MaxPrimeCount);
                    curSetting.EssenceChance = (currSetting.EssenceChance - prevSetting.EssenceChance)*mul + prevSetting.EssenceChance;
                    curSetting.MinEssenceCount = (int)((currSetting.MinEssenceCount - prevSetting.MinEssenceCount)*mul + prevSetting.MinEssenceCount);
                    curSetting.MaxEssenceCount = (int)((currSetting.MaxEssenceCount - prevSetting.MaxEssenceCount)*mul + prevSetting.MaxEssenceCount);
                    break;
                }
                // Levels beyond the last entry reuse the last entry unchanged.
                if (i == _raidLootSettings.Length - 1)
                {
                    curSetting = _raidLootSettings[i];
                    break;
                }
            }

            var loot = curSetting.GetLoot(resourceType, unlokedEssences, currentRaidsLoot);
            // Easy halves and Hard doubles the rolled amount, truncated to int. Other difficulties
            // keep the amount as rolled.
            switch (difficultyMode)
            {
                case DifficultyMode.Easy:
                    loot.Amount = (int)(loot.Amount * 0.5f);
                    break;
                case DifficultyMode.Hard:
                    loot.Amount = (int)(loot.Amount * 2f);
                    break;
            }
            return loot;
        }

        /// <summary>
        /// Maps a percent to a label key. From 49.95 up is high, and 15 up to 49.95 is medium.
        /// Above 5 up to 15 is low, and above 0 up to 5 is lowest. Zero or below is none. Exactly
        /// 15 counts as medium, but exactly 5 counts as lowest.
        /// </summary>
        public static string GetDropRateKey(float rate)
        {
            if (rate >= 49.95f)
            {
                return "droprate_high";
            }
            if (rate >= 15f)
            {
                return "droprate_medium";
            }
            if (rate > 5f)
            {
                return "droprate_low";
            }
            if (rate > 0)
            {
                return "droprate_lowest";
            }
            return "droprate_none";
        }

        /// <summary>
        /// Only the named starting point, before it has ever been completed, enters with no
        /// preview. Every other point uses the fast preview.
        /// </summary>
        public static SessionManager.PreviewMode GetEnterPreviewMode(MapPointState state)
        {
            if (state.CompleteCount == 0 && state.PointName == "Zone01_Start/rPvE")
            {
                return SessionManager.PreviewMode.None;
            }

            return SessionManager.PreviewMode.Fast;
        }

        /// <summary>
        /// Scouting unlocks at player level 5.
        /// </summary>
        public static bool ScoutIsEnabled(int playerLevel)
        {
            return playerLevel >= 5;
        }

        /// <summary>
        /// Returns the stored dictionary itself, so any change a caller makes is seen by every
        /// later reader.
        /// </summary>
        public static Dictionary<SpenderGroup, RandomShopDiscountParams> RandomShopDiscounts { get { return _discounts; } }

        /// <summary>
        /// Prices one random-shop slot: it picks the currency, then the price, then a possible
        /// discount. Every draw comes from rsParams.Random, so changing the order or number of
        /// calls changes the results for a given generator state.
        /// </summary>
        public static RandomShopPriceParams GetCurrencyAndPriceForRandomShopSlot(RandomShopParams rsParams)
        {
            var result = new RandomShopPriceParams();
            RandomShopPriceChance chance = null;
            // Row selection order matters. Resources are looked up by resource type, with an error
            // logged if the type is missing. Use and fuse enchants go by upgrade rarity and are
            // checked before shards, so an enchant shard is priced as an enchant. Other shards go
            // by kind and base rarity, runes by upgrade rarity, and everything else by kind and
            // base rarity.
            if (rsParams.Instance.Kind == CardInstanceKind.Resource)
            {
                if (!_randomShopResourcesPrice.TryGetValue(rsParams.Instance.Resource.Type.Type, out chance))
                {
                    Debug.LogError("Cant find "+ rsParams.Instance.Resource.Type.Type + " in _randomShopResourcesPrice");
                }
            }
            else if (rsParams.Instance.CardType.Role == CardRole.UseEnchant)
            {
                chance = _useEnchantChances[(int)rsParams.Instance.Upgrades.Rarity];
            }
            else if (rsParams.Instance.CardType.Role == CardRole.FuseEnchant)
            {
                chance = _fuseEnchantChances[(int)rsParams.Instance.Upgrades.Rarity];
            }
            else if (rsParams.Instance.IsShard)
            {
                chance = _shardsRarityPrice[rsParams.Instance.Kind][rsParams.Instance.CardType.BaseRarity];
            }
            else if (rsParams.Instance.Kind == CardInstanceKind.Rune)
            {
                chance = _cardRarityPrice[rsParams.Instance.Kind][(int)rsParams.Instance.Upgrades.Rarity];
            }
            else
            {
                chance = _cardRarityPrice[rsParams.Instance.Kind][rsParams.Instance.CardType.BaseRarity];
            }
            // && binds before ||. With no preset currency, Prime wins when PrimeChance exceeds a
            // draw in [0, Prime+Premium), which happens with probability Prime/(Prime+Premium). A
            // preset of Prime forces Prime, and any other preset gives Premium.
            var isPrime = rsParams.Currency == null && chance.PrimeChance > rsParams.Random.NextDouble()*(chance.PrimeChance + chance.PremiumChance) || rsParams.Currency == ResourceTypes.Prime;
            result.Currency = isPrime ? ResourceTypes.Prime : ResourceTypes.Premium;
            var priceValueBase = isPrime ? chance.PrimeValue : chance.PremiumValue;
            // The unit price is multiplied by the resource amount for resources and by the shard
            // count for shards, then by the slot multiplier.
            var amount = 1;
            if (rsParams.Instance.Kind == CardInstanceKind.Resource)
            {
                amount = rsParams.Instance.Resource.Amount;
            }
            if (rsParams.Instance.IsShard)
            {
                amount = rsParams.Instance.ShardsCount;
            }
            result.Price = (int)(priceValueBase * amount * rsParams.Multiplier);
            // Random.Next(20)-10 gives a jitter from -10% to +9%, truncated. Example: 200 with a
            // draw of 3 gives 200 + (int)(200*-0.07) = 186. The price is then floored at 1.
            result.Price += (int)(result.Price * (rsParams.Random.Next(20) - 10)/100f);
            if (result.Price < 1)
            {
                result.Price = 1;
            }
            result.Discount = 0;
            // From player level 10, a discount is rolled with the chance for the chosen currency
            // and applies the group's Discount rate.
            if (rsParams.PlayerLevel >= 10)
            {
                if (isPrime)
                {
                    result.Discount = chance.PrimeDiscountChance > rsParams.Random.NextDouble() ? rsParams.DiscountParams.Discount : 0f;
                }
                else
                {
                    result.Discount = chance.PremiumDiscountChance > rsParams.Random.NextDouble() ? rsParams.DiscountParams.Discount : 0f;
                }
            }
            // A Premium slot with no discount yet and a price above the group's limit gets a
            // second roll using the group's own Chance.
            if (!isPrime
                && result.Discount <= Mathf.Epsilon
                && result.Price > rsParams.DiscountParams.PriceLimit)
            {
                result.Discount = rsParams.DiscountParams.Chance > rsParams.Random.NextDouble() ? rsParams.DiscountParams.Discount : 0f;
            }
            return result;
        }

        /// <summary>
        /// Rounds the discounted price up. Example: 186 at a 0.25 discount is 139.5, which becomes
        /// 140.
        /// </summary>
        public static int GetSlotPriceWithDiscount(RandomShopSlot slot)
        {
            return Mathf.CeilToInt(slot.Price*(1 -slot.Discount));
        }

        /// <summary>
        /// Resources and runes never yield shards. Other cards yield them only at base rarity 2 or
        /// higher, and never when they are use or fuse enchants.
        /// </summary>
        public static bool CanObtainsShards(ICardInstance cardInstance)
        {
            if (cardInstance.Kind == CardInstanceKind.Resource || cardInstance.Kind == CardInstanceKind.Rune)
            {
                return false;
            }
            var card = cardInstance.CardType;
            return card.BaseRarity >= 2 && card.Role != CardRole.FuseEnchant && card.Role != CardRole.UseEnchant;
        }

        /// <summary>
        /// Collects every essence whose unlock level is at most the player's level, in table order.
        /// For example, entries at levels 1, 5 and 20 with a player at level 10 return the first
        /// two.
        /// </summary>
        public static EssenceTypes[] UnlockedEssences(int playerLevel)
        {
            var list = new List<EssenceTypes>();
            for (var i = 0; i < EssenceTypesUnlockLevel.Length; i++)
            {
                if (EssenceTypesUnlockLevel[i].Item1 <= playerLevel)
                {
                    list.Add(EssenceTypesUnlockLevel[i].Item2);
                }
            }
            return list.ToArray();
        }
    }
}
