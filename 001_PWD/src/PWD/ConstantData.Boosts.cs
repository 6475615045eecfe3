/*
 * Answers static game-data queries and computes boost bonuses. The query methods read the shared
 * tables EssenceTypesUnlockLevel, ExpEffects and PvpLeagueRewards, falling back to an empty
 * sequence or DEFAULT_LEAGUE_REWARD when a key is absent. Each Boost method pairs the source value
 * with a bonus that is zero when inactive, and otherwise either the full source or half of it.
 */
namespace PWD
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary> This is the constant data for the game. </summary>
    public static partial class ConstantData
    {
        public static EssenceTypes[] UnlockedDropEssences(int playerLevel)
        {
            // Keeps the table's order and drops the four hero and crystal types even once
            // unlocked. For example, with playerLevel 5, an entry unlocked at level 5 is included
            // but one at level 6 is not.
            var result =
                from unlock in EssenceTypesUnlockLevel
                where unlock.Item1 <= playerLevel &&
                      unlock.Item2 != EssenceTypes.HeroBronze &&
                      unlock.Item2 != EssenceTypes.HeroSilver &&
                      unlock.Item2 != EssenceTypes.HeroGold &&
                      unlock.Item2 != EssenceTypes.RedCrystals
                select unlock.Item2;

            return result.ToArray();
        }

        public static IEnumerable<ExpEffect> GetAllExpEffects()
        {
            // Flattening is lazy, so the dictionary is read only when the result is enumerated.
            return ExpEffects.Values.SelectMany(list => list);
        }

        public static IEnumerable<ExpEffect> GetExpEffects(int level)
        {
            List<ExpEffect> effects;
            // A level with no entry yields an empty sequence rather than null, so callers can
            // enumerate without checking.
            var expEffects = ExpEffects.TryGetValue(level, out effects) ? effects : Enumerable.Empty<ExpEffect>();

            return expEffects;
        }

        public static string[] GetPvpLeagueReward(League league, LeagueRewardState rewardState)
        {
            Dictionary<LeagueRewardState, string[]> levelRewardCodePair;
            string[] value;
            // Both the league and the reward state must be present; a miss at either level returns
            // the default reward.
            if (PvpLeagueRewards.TryGetValue(league, out levelRewardCodePair) &&
                levelRewardCodePair.TryGetValue(rewardState, out value))
            {
                return value;
            }

            return DEFAULT_LEAGUE_REWARD;
        }

        public static BoostedValueI BoostEventDropAddValue(int source, bool active)
        {
            // Event drop and stamina boosts add the whole source; the other boosts add half.
            var result = active ? source : 0;
            return new BoostedValueI(source, result);
        }

        public static BoostedValueI BoostEventStaminaValue(int source, bool active)
        {
            var result = active ? source : 0;
            return new BoostedValueI(source, result);
        }

        public static BoostedValueI BoostBonusPointResourceValue(int source, bool active)
        {
            // Integer division truncates, so a source of 5 gives a bonus of 2.
            var result = active ? source / 2 : 0;
            return new BoostedValueI(source, result);
        }

        public static BoostedValueI BoostJobResourceValue(int source, bool active)
        {
            var result = active ? source / 2 : 0;
            return new BoostedValueI(source, result);
        }

        public static BoostedValueD BoostMineIncome(double source, bool active)
        {
            // Halving in double keeps fractions, so a source of 5 gives 2.5.
            var result = active ? source / 2d : 0d;
            return new BoostedValueD(source, result);
        }

        public static BoostedValueD BoostMineCapacity(double source, bool active)
        {
            var result = active ? source / 2d : 0d;
            return new BoostedValueD(source, result);
        }

        public static BoostedValueD BoostSessionCardFuse(double source, bool active)
        {
            var result = active ? source / 2d : 0d;
            return new BoostedValueD(source, result);
        }

        public static BoostedValueI BoostSessionPlayerExp(int source, bool active)
        {
            var result = active ? source / 2 : 0;
            return new BoostedValueI(source, result);
        }
    }
}
