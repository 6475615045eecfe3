/*
 * Picks a random card id of one kind and rarity from SettingsStorage.CardTypes. The pick can be
 * limited to ids unlocked at a player level, ids in the shop rotation, or ids not picked before.
 * The public pickers each pass a kind filter to RandomCardId, which fills cached id sets when
 * needed and then draws uniformly through RandomExt. All state is static and shared: the unlocked
 * set is rebuilt only when the level changes, the rotation set loads once, and unique picks build
 * up until ClearUniqueCache runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PWD;

namespace Utils
{
    public static class RandomDomain
    {
        private static readonly HashSet<string> UnlockedIds = new HashSet<string>();
        private static readonly HashSet<string> RotationIds = new HashSet<string>();
        /// <summary>
        /// Ids already returned by unique picks.
        /// </summary>
        private static readonly HashSet<string> UniqueIds = new HashSet<string>();
        /// <summary>
        /// Reused buffer for the filtered ids, cleared and refilled on every pick.
        /// </summary>
        private static readonly List<string> SelectionCache = new List<string>();

        /// <summary>
        /// The level that UnlockedIds was built for; -1 means it has not been built yet.
        /// </summary>
        private static int _unlockedIdsLevel = -1;

        /// <summary>
        /// Once this is true, the rotation ids are never read again.
        /// </summary>
        private static bool _rotationLoaded = false;

        public static void ClearUniqueCache()
        {
            UniqueIds.Clear();
        }

        public static EssenceTypes RandomBasicEssence(double value)
        {
            // A uniform pick from 0 to 5, cast to EssenceTypes; value must be in [0,1) or Peek
            // throws.
            var basicEssence = RandomExt.Peek(0, 6, value);
            var result = (EssenceTypes) basicEssence;
            return result;
        }

        public static string RandomTowerId(int rarity, bool isUnlocked, bool isRotation, bool isUnique, int level, double value)
        {
            var result = RandomCardId(
                isUnlocked, isRotation, isUnique, level,
                ct => !ct.NotUsed && ct is TowerCardType && ct.BaseRarity == rarity,
                value);
            return result;
        }

        public static string RandomMagicId(int rarity, bool isUnlocked, bool isRotation, bool isUnique, int level, double value)
        {
            var result = RandomCardId(
                isUnlocked, isRotation, isUnique, level,
                ct => !ct.NotUsed && ct is MagicCardType && ct.BaseRarity == rarity,
                value);
            return result;
        }

        public static string RandomCrewId(int rarity, bool isUnlocked, bool isRotation, bool isUnique, int level, double value)
        {
            var result = RandomCardId(
                isUnlocked, isRotation, isUnique, level,
                ct => !ct.NotUsed && ct is CrewMemberCardType && ct.BaseRarity == rarity,
                value);
            return result;
        }

        public static string RandomRuneId(int rarity, bool isUnlocked, bool isRotation, bool isUnique, int level, double value)
        {
            // Unlike the other kinds, runes match every base rarity up to and including the
            // requested one.
            var result = RandomCardId(
                isUnlocked, isRotation, isUnique, level,
                ct => !ct.NotUsed && ct is RuneCardType && ct.BaseRarity <= rarity,
                value);
            return result;
        }

        private static string RandomCardId(bool isUnlocked, bool isRotation, bool isUnique, int level, Func<CardType, bool> filter, double value)
        {
            // The query is lazy, so the cached sets only have to be ready by the time
            // SelectionCache is filled below.
            var list = SettingsStorage.CardTypes.Values.Where(filter);
            if (isUnlocked)
            {
                InvalidateUnlocksCache(level);
                list = list.Where(ct => UnlockedIds.Contains(ct.Id));
            }

            if (isRotation)
            {
                InvalidateRotationCache();
                list = list.Where(ct => RotationIds.Contains(ct.Id));
            }

            if (isUnique)
            {
                list = list.Where(ct => !UniqueIds.Contains(ct.Id));
            }

            SelectionCache.Clear();
            SelectionCache.AddRange(list.Select(ct => ct.Id));
            // If no card passes every filter, the result is an empty string, not null.
            if (SelectionCache.Count == 0)
            {
                return string.Empty;
            }

            // Every weight is 1, so the pick is uniform. Example: with 4 ids and value 0.6, the
            // totals are 1 to 4 and 2.4 is below 3, so the result is index 2.
            var index = SelectionCache.GetRandomIndex(id => 1d, value);
            var result = SelectionCache[index];
            if (isUnique)
            {
                // Recording the id makes later unique picks skip it until the cache is cleared.
                UniqueIds.Add(result);
            }

            return result;
        }

        private static void InvalidateUnlocksCache(int level)
        {
            if (_unlockedIdsLevel == level)
            {
                return;
            }

            UnlockedIds.Clear();
            foreach (var id in ConstantData.DefaultUnlocks)
            {
                UnlockedIds.Add(id);
            }

            // Unlocks add up across levels: level 3 adds the UnlockContent effects of levels 1, 2
            // and 3 to the default unlocks.
            for (var i = 1; i <= level; i++)
            {
                var levelEffects = ConstantData.GetExpEffects(i);
                foreach (var levelEffect in levelEffects)
                {
                    if (levelEffect.Kind == ConstantData.ExpEffectKind.UnlockContent)
                    {
                        UnlockedIds.Add(levelEffect.UnlockId);
                    }
                }
            }

            _unlockedIdsLevel = level;
        }

        private static void InvalidateRotationCache()
        {
            if (_rotationLoaded)
            {
                return;
            }

            RotationIds.Clear();
            var ids = Core.Settings.shopSettings.shopRotationCardIds;
            foreach (var id in ids)
            {
                RotationIds.Add(id);
            }

            _rotationLoaded = true;
        }

        /// <summary>
        /// Returns a loot tier from 0 to 3 that is never below previous; value is scaled by the sum
        /// of the four weights.
        /// </summary>
        public static int RandomSessionLoot(float[] probabilities, int previous, double value)
        {
            if (probabilities == null)
            {
                throw new ArgumentNullException("probabilities");
            }

            if (probabilities.Length != 4)
            {
                throw new ArgumentOutOfRangeException("probabilities");
            }

            var sum = probabilities.Sum();
            var randomSum = value * sum;
            var s = 0f;
            // Tiers below previous still count toward the running total but cannot be returned, so
            // their share goes to the first tier allowed. Example: four weights of 1, previous 2
            // and value 0.1 give 0.4, which is first matched at tier 2 where the total is 3.
            for (var i = 0; i < 4; i++)
            {
                s += probabilities[i];
                if (i >= previous && randomSum < s)
                {
                    return i;
                }
            }

            // If no tier matches, including when previous is above 3, the result is tier 3.
            return 3;
        }
    }
}
