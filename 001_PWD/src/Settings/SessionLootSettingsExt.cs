/*
 * Builds and queries session loot from the settings asset. Init parses each difficulty group's
 * lootParams strings into level groups of drop rows, then checks that exactly three choose-card
 * ids exist in SettingsStorage.CardTypes. GetDrop picks a level group by difficulty and level.
 * GetCurrentDrop and GetNextDrop then walk that group's rows by challenge count, reading basic or
 * boosted rewards. Each Init call appends the parsed groups again, so it is meant to run once
 * before GetDrop.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Data;
using PWD;

namespace Settings
{
    /// <summary>
    /// One reward step. Its boost fields come from the next row's basic box with double the amount,
    /// so the last row of a group has isBoostDefined false.
    /// </summary>
    public class SessionLootDropRow
    {
        public int challengeCount;
        public string basicLootBoxId;
        public int basicLootBoxAmount;

        public bool isBoostDefined;
        public string boostLootBoxId;
        public int boostLootBoxAmount;
    }

    [Serializable]
    public class SessionLootSettingsItem
    {
        [UnityEngine.SerializeField]
        public int minLevel;

        [UnityEngine.SerializeField]
        public string[] lootBoxIds;

        [UnityEngine.SerializeField]
        public int[] lootBoxAmounts;
    }

    [Serializable]
    public class SessionLootPredefinedItem
    {
        [UnityEngine.SerializeField]
        public string pointId;

        [UnityEngine.SerializeField]
        public string cardId;
    }

    public static class SessionLootSettingsExt
    {
        /// <summary>
        /// Format is minLevel/counts/boxes, and the first count must be 0. Each box is a letter
        /// with an optional single digit amount. Example: "5/0:3:7/N:S2:R" means level 5+,
        /// thresholds 0, 3 and 7, and boxes N×1, S×2, R×1.
        /// </summary>
        private const string LootParamsValidate = "^(\\d+)/0(:[\\d]+)*/([N|S|E|R|L]\\d?)(:[N|S|E|R|L]\\d?)*$";

        /// <summary>
        /// Scans in array order and keeps the last group whose minLevel is at or below level,
        /// stopping at the first higher one. This assumes ascending minLevel. Example: minLevels 1,
        /// 5, 10 with level 7 gives index 1. Index 0 is returned even if its minLevel exceeds
        /// level.
        /// </summary>
        public static SessionLootSettingsItem GetLootBoxes(this SessionLootSettings settings, int level)
        {
            if (level < 1)
            {
                throw new ArgumentOutOfRangeException("level");
            }

            var levelSettings = settings.levelGroups;
            int resultIndex = 0;

            for (int i = 0, n = levelSettings.Length; i < n; i++)
            {
                var item = levelSettings[i];
                if (item.minLevel > level)
                {
                    break;
                }

                resultIndex = i;
            }

            return levelSettings[resultIndex];
        }

        /// <summary>
        /// League mode ignores difficulty. None and any other unlisted difficulty fall back to the
        /// normal array.
        /// </summary>
        public static float[] GetProbabilities(this SessionLootSettings settings, SessionMode mode, DifficultyMode difficulty)
        {
            if (mode == SessionMode.PvpLeague)
            {
                return settings.leagueDifficultyProbabilities;
            }

            switch (difficulty)
            {
                case DifficultyMode.Easy:
                    return settings.easyDifficultyProbabilities;
                case DifficultyMode.Hard:
                    return settings.hardDifficultyProbabilities;
                default:
                    return settings.normalDifficultyProbabilities;
            }
        }

        /// <summary>
        /// Example: Normal difficulty, rerollIndexNormal 2, reroll 1 gives index 3. With four
        /// prices that picks the last price; with three it clamps to index 2.
        /// </summary>
        public static int GetRerollPrice(this SessionLootSettings settings, DifficultyMode difficulty, int reroll)
        {
            var value = reroll;
            switch (difficulty)
            {
                case DifficultyMode.Easy:
                    break;
                case DifficultyMode.Hard:
                    value += settings.rerollIndexHard;
                    break;
                default:
                    value += settings.rerollIndexNormal;
                    break;
            }

            var length = settings.rerollPrices.Length;
            if (value >= length)
            {
                value = length - 1;
            }

            return settings.rerollPrices[value];
        }

        /// <summary>
        /// Exact Equals match in array order, so the first matching point wins. Returns an empty
        /// string when no point matches.
        /// </summary>
        public static string GetPredefinedDrop(this SessionLootSettings settings, string pointName)
        {
            foreach (var item in settings.predefined)
            {
                if (item.pointId.Equals(pointName))
                {
                    return item.cardId;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Difficulty groups are parsed before the card check, so an invalid loot string throws
        /// before the choose-three list is looked at.
        /// </summary>
        public static void Init(this SessionLootSettings settings)
        {
            foreach (var difficultyGroup in settings.difficultyGroups)
            {
                Init(settings, difficultyGroup);
            }

            if (settings.chooseThreeCards.Count != 3)
            {
                throw new NotSupportedException("Choose three cards. Exactly 3 card must be defined.");
            }
            foreach (var card in settings.chooseThreeCards)
            {
                if (!SettingsStorage.CardTypes.ContainsKey(card))
                {
                    throw new NotSupportedException(string.Format("Choose three cards. Card not found: {0}", card));
                }
            }
        }

        /// <summary>
        /// Maps a loot-string letter to its configured box id; any other character throws
        /// NotSupportedException.
        /// </summary>
        private static string GetLootBoxId(this SessionLootSettings settings, char code)
        {
            switch (code)
            {
                case 'N':
                    return settings.lootBoxN;
                case 'S':
                    return settings.lootBoxS;
                case 'R':
                    return settings.lootBoxR;
                case 'E':
                    return settings.lootBoxE;
                case 'L':
                    return settings.lootBoxL;
            }

            throw new NotSupportedException(string.Format("Unknown lootbox code: {0}", code));
        }

        /// <summary>
        /// Appends groups in lootParams order. GetDrop's LastOrDefault relies on that order having
        /// ascending minLevel.
        /// </summary>
        private static void Init(this SessionLootSettings settings, SessionLootDropDifficultyGroup difficultyGroup)
        {
            foreach (var param in difficultyGroup.lootParams)
            {
                var levelGroup = ParseLevelGroup(settings, param);
                difficultyGroup.levels.Add(levelGroup);
            }
        }

        private static SessionLootDropLevelGroup ParseLevelGroup(this SessionLootSettings settings, string lootParam)
        {
            if (string.IsNullOrEmpty(lootParam))
            {
                throw new NotSupportedException("Empty loot param found");
            }
            // Validating first guarantees three slash sections and digit-only counts. int.Parse
            // can still overflow on very long digit runs.
            var valid = Regex.IsMatch(lootParam, LootParamsValidate);
            if (!valid)
            {
                throw new NotSupportedException(string.Format("Wrong lootParam string: {0}", lootParam));
            }

            var sections = lootParam.Split('/');
            var minLevel = int.Parse(sections[0]);
            var counts = sections[1].Split(':');
            var boxes = sections[2].Split(':');
            // Counts and boxes must pair one to one, because each row takes its threshold and box
            // from the same position.
            if (counts.Length != boxes.Length)
            {
                throw new NotSupportedException(string.Format("Wrong rewards count: {0}", lootParam));
            }

            var group = new SessionLootDropLevelGroup { minLevel = minLevel };

            for (var index = 0; index < counts.Length; index++)
            {
                var challengeStr = counts[index];
                var lootStr = boxes[index];

                // The amount is the digit after the letter, or 1 without one. "S2" gives 2 and "N"
                // gives 1.
                var row = new SessionLootDropRow
                {
                    challengeCount = int.Parse(challengeStr),
                    basicLootBoxId = GetLootBoxId(settings, lootStr[0]),
                    basicLootBoxAmount = lootStr.Length > 1 ? int.Parse(lootStr.Substring(1)) : 1,
                };

                group.rows.Add(row);
            }

            // lootbox count & boost initialization
            for (var i = 0; i < group.rows.Count - 1; i++)
            {
                // Example: rows N×1, S×2, R×1 give boosts S×4 for row 0 and R×2 for row 1; row 2
                // gets no boost.
                var row = group.rows[i];
                var next = group.rows[i+1];
                row.boostLootBoxId = next.basicLootBoxId;
                row.boostLootBoxAmount = next.basicLootBoxAmount * 2;
                row.isBoostDefined = true;
            }
            
            return group;
        }

        /// <summary>
        /// Gets the drop for level. 
        /// </summary>
        /// <returns>The drop.</returns>
        public static SessionLootDropLevelGroup GetDrop(this SessionLootSettings settings, int level, DifficultyMode difficulty)
        {
            if (difficulty == DifficultyMode.None) difficulty = DifficultyMode.Normal; // by design

            // If several groups share a difficulty, the first one in the list wins.
            var difficultyGroup = settings.difficultyGroups.FirstOrDefault(g => g.difficulty == difficulty);
            if (difficultyGroup == null)
            {
                throw new NotSupportedException(string.Format("Not found difficulty group for {0}", difficulty));
            }

            // Takes the last group whose minLevel is at or below level. Example: minLevels 1, 5,
            // 10 with level 7 gives the group at 5. A level below every minLevel throws.
            var levelGroup = difficultyGroup.levels.LastOrDefault(g => g.minLevel <= level);
            if (levelGroup == null)
            {
                throw new NotSupportedException(string.Format("Not found suitable drop for level {0} in difficulty {1}", level, difficulty));
            }

            return levelGroup;
        }

        /// <summary>
        /// Walks rows while challengeCount is at or below challenge and returns the index of the
        /// last row reached, or -1 with an empty id and amount 0. Example: thresholds 0, 3, 7 with
        /// challenge 5 gives 1. When boosted, the scan stops at the last row because it has no
        /// boost, so challenge 9 still gives 1.
        /// </summary>
        public static int GetCurrentDrop(this SessionLootDropLevelGroup group, int challenge, bool boosted, out string id, out int amount)
        {
            if (group == null || group.rows == null || group.rows.Count == 0)
            {
                throw new NotSupportedException();
            }

            id = string.Empty;
            amount = 0;
            var index = -1;

            for (int i = 0; i < group.rows.Count; i++)
            {
                var row = group.rows[i];
                if (row.challengeCount > challenge || (boosted && !row.isBoostDefined))
                {
                    break;
                }

                id = boosted ? row.boostLootBoxId : row.basicLootBoxId;
                amount = boosted ? row.boostLootBoxAmount : row.basicLootBoxAmount;
                index = i;
            }
            
            return index;
        }

        /// <summary>
        /// Returns the row after prev, so prev -1 gives row 0. It returns -1, with an empty id and
        /// amount 0, past the end or when boosted on the last row. Example: with three rows, prev 1
        /// boosted gives -1.
        /// </summary>
        public static int GetNextDrop(this SessionLootDropLevelGroup group, int prev, bool boosted, out string id, out int amount)
        {
            if (group == null || group.rows == null || group.rows.Count == 0)
            {
                throw new NotSupportedException();
            }

            id = string.Empty;
            amount = 0;

            if (prev + 1 >= group.rows.Count)
            {
                return -1;
            }

            var row = group.rows[prev + 1];
            if (boosted && !row.isBoostDefined)
            {
                return -1;
            }

            id = boosted ? row.boostLootBoxId : row.basicLootBoxId;
            amount = boosted ? row.boostLootBoxAmount : row.basicLootBoxAmount;

            return prev + 1;
        }
    }
}
