/*
 * Fills the talent upgrade cost table with one private static method. It calls AddTalentRecipe
 * once per level of each of thirteen ShipTalentType tracks, passing the talent, a level number and
 * two TalentRecipe values, each an EssenceTypes member with an integer amount. The method has no
 * branches, loops or fields of its own, so all 708 calls run in the order written every time it is
 * invoked. Tracks are 6, 7, 15, 30 or 91 levels long. Most 91-level tracks reuse one shared ladder
 * of amounts that grows about six percent per level, and their second amount is roughly half the
 * first.
 */
using PWD;

namespace PWD
{
    public static partial class ConstantData
    {
        /// <summary>
        /// Declared without an access modifier, so it is private and can be called only from code
        /// inside ConstantData. It takes no arguments and returns nothing. Its entire effect is the
        /// sequence of AddTalentRecipe calls below, grouped by talent in this order: BaseHPRegen,
        /// CabinLevel, ComboBonus, HeroEfficiency, MagicCDReduction, MineReward, LeagueMineCostCut,
        /// NodeSpawnCDReduction, NodesQuantity, OrdersQuantity, ReturnPrimeSpeed, StartPrime,
        /// UnlockCabin. Within every group, levels start at 1 and rise by one with no gaps and no
        /// repeats, so a talent and level together pick out exactly one line of this method.
        /// </summary>
        static void InitTalentsRecipes()
        {
            // BaseHPRegen has six levels, each costing Air first and Fire second. The Air amounts
            // 27, 58, 124, 264, 563 and 1201 each grow by roughly 2.13 times (58 / 27 ≈ 2.15, 1201
            // / 563 ≈ 2.13). Each Fire amount is within one unit of half the Air amount: 27 pairs
            // with 13 and 58 with 29.
            AddTalentRecipe(ShipTalentType.BaseHPRegen, 1, new TalentRecipe(EssenceTypes.Air, 27), new TalentRecipe(EssenceTypes.Fire, 13));
            // Level 2's 58 Air is also the shared ladder's value at level 26, and level 1's 27 is
            // the ladder's level 13. Each level of this short track lands on the ladder thirteen
            // places further along, and thirteen six-percent steps compound to about 1.06^13 ≈
            // 2.13, matching the growth seen here.
            AddTalentRecipe(ShipTalentType.BaseHPRegen, 2, new TalentRecipe(EssenceTypes.Air, 58), new TalentRecipe(EssenceTypes.Fire, 29));
            // 124 Air is the ladder's level-39 value. Fire 62 is exactly half of 124, so this line
            // needs no rounding.
            AddTalentRecipe(ShipTalentType.BaseHPRegen, 3, new TalentRecipe(EssenceTypes.Air, 124), new TalentRecipe(EssenceTypes.Fire, 62));
            // 264 Air matches the ladder at level 52, and 132 Fire is its exact half. The step
            // from level 3 is 264 / 124 ≈ 2.13.
            AddTalentRecipe(ShipTalentType.BaseHPRegen, 4, new TalentRecipe(EssenceTypes.Air, 264), new TalentRecipe(EssenceTypes.Fire, 132));
            // 563 is odd, so half is 281.5, and the line stores 281. Any edit that changes the Air
            // amount changes the pair only if the Fire amount is edited too, because the two
            // amounts are separate literals.
            AddTalentRecipe(ShipTalentType.BaseHPRegen, 5, new TalentRecipe(EssenceTypes.Air, 563), new TalentRecipe(EssenceTypes.Fire, 281));
            // The final BaseHPRegen level, matching the ladder at level 78. Adding all six lines
            // gives 27 + 58 + 124 + 264 + 563 + 1201 = 2237 Air and 13 + 29 + 62 + 132 + 281 + 600
            // = 1117 Fire over the whole track.
            AddTalentRecipe(ShipTalentType.BaseHPRegen, 6, new TalentRecipe(EssenceTypes.Air, 1201), new TalentRecipe(EssenceTypes.Fire, 600));

            // CabinLevel runs seven levels with Stone first and Air second. Here the first amount
            // is the smaller one. Stone takes the values of BaseHPRegen's Fire column (13, 29, 62,
            // 132, 281, 600), and Air takes its Air column (27, 58, 124, 264, 563, 1201), so the
            // "about half" relation runs from the second recipe to the first in this block.
            AddTalentRecipe(ShipTalentType.CabinLevel, 1, new TalentRecipe(EssenceTypes.Stone, 13), new TalentRecipe(EssenceTypes.Air, 27));
            // Level 2 repeats the BaseHPRegen level-2 numbers in the opposite order: 29 Stone
            // against 58 Air.
            AddTalentRecipe(ShipTalentType.CabinLevel, 2, new TalentRecipe(EssenceTypes.Stone, 29), new TalentRecipe(EssenceTypes.Air, 58));
            AddTalentRecipe(ShipTalentType.CabinLevel, 3, new TalentRecipe(EssenceTypes.Stone, 62), new TalentRecipe(EssenceTypes.Air, 124));
            // 132 Stone and 264 Air are exactly one to two, the same as BaseHPRegen level 4 with
            // the essence positions swapped.
            AddTalentRecipe(ShipTalentType.CabinLevel, 4, new TalentRecipe(EssenceTypes.Stone, 132), new TalentRecipe(EssenceTypes.Air, 264));
            AddTalentRecipe(ShipTalentType.CabinLevel, 5, new TalentRecipe(EssenceTypes.Stone, 281), new TalentRecipe(EssenceTypes.Air, 563));
            // Level 6 reaches 600 Stone and 1201 Air, the highest values the BaseHPRegen columns
            // reach. The next line goes beyond them.
            AddTalentRecipe(ShipTalentType.CabinLevel, 6, new TalentRecipe(EssenceTypes.Stone, 600), new TalentRecipe(EssenceTypes.Air, 1201));
            // Level 7 is the one CabinLevel line without a BaseHPRegen counterpart. It has round
            // amounts, 1250 Stone and 2500 Air, exactly one to two, and 2500 / 1201 ≈ 2.08 times
            // level 6's Air. Summing the track gives 13 + 29 + 62 + 132 + 281 + 600 + 1250 = 2367
            // Stone and 27 + 58 + 124 + 264 + 563 + 1201 + 2500 = 4737 Air.
            AddTalentRecipe(ShipTalentType.CabinLevel, 7, new TalentRecipe(EssenceTypes.Stone, 1250), new TalentRecipe(EssenceTypes.Air, 2500));

            // ComboBonus is the first 91-level track. Its Poison column is the shared ladder the
            // other 91-level tracks reuse: 13, 14, 14, 15, 16, 17, 19, 20, … up to 2416. Each
            // entry is within rounding of six percent above the one before. The second recipe is
            // Wood for levels 1 to 16 and Stone from level 17. Its amounts run at roughly half the
            // Poison amount, for example 13 paired with 6.
            AddTalentRecipe(ShipTalentType.ComboBonus, 1, new TalentRecipe(EssenceTypes.Poison, 13), new TalentRecipe(EssenceTypes.Wood, 6));
            // Levels 2 and 3 hold identical amounts, 14 Poison and 7 Wood. At these small sizes
            // the integer ladder does not rise on every step, so two adjacent levels can cost the
            // same.
            AddTalentRecipe(ShipTalentType.ComboBonus, 2, new TalentRecipe(EssenceTypes.Poison, 14), new TalentRecipe(EssenceTypes.Wood, 7));
            AddTalentRecipe(ShipTalentType.ComboBonus, 3, new TalentRecipe(EssenceTypes.Poison, 14), new TalentRecipe(EssenceTypes.Wood, 7));
            // 15 Poison pairs with 8 Wood, which is above the exact half of 7.5, while level 1
            // pairs 13 with 6, below 6.5. So the second amount is not a fixed rounding of the
            // first.
            AddTalentRecipe(ShipTalentType.ComboBonus, 4, new TalentRecipe(EssenceTypes.Poison, 15), new TalentRecipe(EssenceTypes.Wood, 8));
            AddTalentRecipe(ShipTalentType.ComboBonus, 5, new TalentRecipe(EssenceTypes.Poison, 16), new TalentRecipe(EssenceTypes.Wood, 8));
            AddTalentRecipe(ShipTalentType.ComboBonus, 6, new TalentRecipe(EssenceTypes.Poison, 17), new TalentRecipe(EssenceTypes.Wood, 9));
            // 19 Poison and 9 Wood. The Wood amount stays at 9 from level 6, while Poison rises
            // from 17 to 19.
            AddTalentRecipe(ShipTalentType.ComboBonus, 7, new TalentRecipe(EssenceTypes.Poison, 19), new TalentRecipe(EssenceTypes.Wood, 9));
            AddTalentRecipe(ShipTalentType.ComboBonus, 8, new TalentRecipe(EssenceTypes.Poison, 20), new TalentRecipe(EssenceTypes.Wood, 10));
            AddTalentRecipe(ShipTalentType.ComboBonus, 9, new TalentRecipe(EssenceTypes.Poison, 21), new TalentRecipe(EssenceTypes.Wood, 11));
            // Level 10's 22 Poison is the ladder value at ten places. Compared with level 1, 22 /
            // 13 ≈ 1.69, close to 1.06^9 ≈ 1.69 for the nine steps between them.
            AddTalentRecipe(ShipTalentType.ComboBonus, 10, new TalentRecipe(EssenceTypes.Poison, 22), new TalentRecipe(EssenceTypes.Wood, 11));
            AddTalentRecipe(ShipTalentType.ComboBonus, 11, new TalentRecipe(EssenceTypes.Poison, 24), new TalentRecipe(EssenceTypes.Wood, 12));
            AddTalentRecipe(ShipTalentType.ComboBonus, 12, new TalentRecipe(EssenceTypes.Poison, 25), new TalentRecipe(EssenceTypes.Wood, 13));
            AddTalentRecipe(ShipTalentType.ComboBonus, 13, new TalentRecipe(EssenceTypes.Poison, 27), new TalentRecipe(EssenceTypes.Wood, 13));
            AddTalentRecipe(ShipTalentType.ComboBonus, 14, new TalentRecipe(EssenceTypes.Poison, 29), new TalentRecipe(EssenceTypes.Wood, 14));
            AddTalentRecipe(ShipTalentType.ComboBonus, 15, new TalentRecipe(EssenceTypes.Poison, 30), new TalentRecipe(EssenceTypes.Wood, 15));
            // Level 16 is the last ComboBonus line with Wood as its second essence, at 32 Poison
            // and 16 Wood. Summing Wood over levels 1 to 16 gives 6 + 7 + 7 + 8 + 8 + 9 + 9 + 10 +
            // 11 + 11 + 12 + 13 + 13 + 14 + 15 + 16 = 169.
            AddTalentRecipe(ShipTalentType.ComboBonus, 16, new TalentRecipe(EssenceTypes.Poison, 32), new TalentRecipe(EssenceTypes.Wood, 16));
            // From here on the second recipe names Stone instead of Wood. The amount carries on
            // from the Wood half-ladder without a break: 16 Wood at level 16, then 17 Stone at
            // level 17.
            AddTalentRecipe(ShipTalentType.ComboBonus, 17, new TalentRecipe(EssenceTypes.Poison, 34), new TalentRecipe(EssenceTypes.Stone, 17));
            AddTalentRecipe(ShipTalentType.ComboBonus, 18, new TalentRecipe(EssenceTypes.Poison, 36), new TalentRecipe(EssenceTypes.Stone, 18));
            AddTalentRecipe(ShipTalentType.ComboBonus, 19, new TalentRecipe(EssenceTypes.Poison, 39), new TalentRecipe(EssenceTypes.Stone, 19));
            // Level 20, at 41 Poison and 20 Stone. The same Poison amount sits at level 20 of
            // every 91-level track built on this ladder.
            AddTalentRecipe(ShipTalentType.ComboBonus, 20, new TalentRecipe(EssenceTypes.Poison, 41), new TalentRecipe(EssenceTypes.Stone, 20));
            AddTalentRecipe(ShipTalentType.ComboBonus, 21, new TalentRecipe(EssenceTypes.Poison, 43), new TalentRecipe(EssenceTypes.Stone, 22));
            AddTalentRecipe(ShipTalentType.ComboBonus, 22, new TalentRecipe(EssenceTypes.Poison, 46), new TalentRecipe(EssenceTypes.Stone, 23));
            AddTalentRecipe(ShipTalentType.ComboBonus, 23, new TalentRecipe(EssenceTypes.Poison, 49), new TalentRecipe(EssenceTypes.Stone, 24));
            AddTalentRecipe(ShipTalentType.ComboBonus, 24, new TalentRecipe(EssenceTypes.Poison, 52), new TalentRecipe(EssenceTypes.Stone, 25));
            AddTalentRecipe(ShipTalentType.ComboBonus, 25, new TalentRecipe(EssenceTypes.Poison, 55), new TalentRecipe(EssenceTypes.Stone, 27));
            AddTalentRecipe(ShipTalentType.ComboBonus, 26, new TalentRecipe(EssenceTypes.Poison, 58), new TalentRecipe(EssenceTypes.Stone, 29));
            AddTalentRecipe(ShipTalentType.ComboBonus, 27, new TalentRecipe(EssenceTypes.Poison, 61), new TalentRecipe(EssenceTypes.Stone, 30));
            AddTalentRecipe(ShipTalentType.ComboBonus, 28, new TalentRecipe(EssenceTypes.Poison, 65), new TalentRecipe(EssenceTypes.Stone, 32));
            AddTalentRecipe(ShipTalentType.ComboBonus, 29, new TalentRecipe(EssenceTypes.Poison, 69), new TalentRecipe(EssenceTypes.Stone, 34));
            // Ten levels after level 20, Poison has grown from 41 to 73, a factor of about 1.78,
            // which is close to 1.06^10 ≈ 1.79.
            AddTalentRecipe(ShipTalentType.ComboBonus, 30, new TalentRecipe(EssenceTypes.Poison, 73), new TalentRecipe(EssenceTypes.Stone, 36));
            AddTalentRecipe(ShipTalentType.ComboBonus, 31, new TalentRecipe(EssenceTypes.Poison, 78), new TalentRecipe(EssenceTypes.Stone, 39));
            AddTalentRecipe(ShipTalentType.ComboBonus, 32, new TalentRecipe(EssenceTypes.Poison, 82), new TalentRecipe(EssenceTypes.Stone, 41));
            AddTalentRecipe(ShipTalentType.ComboBonus, 33, new TalentRecipe(EssenceTypes.Poison, 87), new TalentRecipe(EssenceTypes.Stone, 43));
            AddTalentRecipe(ShipTalentType.ComboBonus, 34, new TalentRecipe(EssenceTypes.Poison, 92), new TalentRecipe(EssenceTypes.Stone, 46));
            AddTalentRecipe(ShipTalentType.ComboBonus, 35, new TalentRecipe(EssenceTypes.Poison, 98), new TalentRecipe(EssenceTypes.Stone, 49));
            AddTalentRecipe(ShipTalentType.ComboBonus, 36, new TalentRecipe(EssenceTypes.Poison, 104), new TalentRecipe(EssenceTypes.Stone, 52));
            AddTalentRecipe(ShipTalentType.ComboBonus, 37, new TalentRecipe(EssenceTypes.Poison, 110), new TalentRecipe(EssenceTypes.Stone, 55));
            AddTalentRecipe(ShipTalentType.ComboBonus, 38, new TalentRecipe(EssenceTypes.Poison, 117), new TalentRecipe(EssenceTypes.Stone, 58));
            AddTalentRecipe(ShipTalentType.ComboBonus, 39, new TalentRecipe(EssenceTypes.Poison, 124), new TalentRecipe(EssenceTypes.Stone, 61));
            // Level 40: 131 Poison, 65 Stone. 131 / 73 ≈ 1.79, the same ten-level factor as the
            // previous decade of levels.
            AddTalentRecipe(ShipTalentType.ComboBonus, 40, new TalentRecipe(EssenceTypes.Poison, 131), new TalentRecipe(EssenceTypes.Stone, 65));
            AddTalentRecipe(ShipTalentType.ComboBonus, 41, new TalentRecipe(EssenceTypes.Poison, 139), new TalentRecipe(EssenceTypes.Stone, 69));
            AddTalentRecipe(ShipTalentType.ComboBonus, 42, new TalentRecipe(EssenceTypes.Poison, 147), new TalentRecipe(EssenceTypes.Stone, 73));
            AddTalentRecipe(ShipTalentType.ComboBonus, 43, new TalentRecipe(EssenceTypes.Poison, 156), new TalentRecipe(EssenceTypes.Stone, 78));
            AddTalentRecipe(ShipTalentType.ComboBonus, 44, new TalentRecipe(EssenceTypes.Poison, 166), new TalentRecipe(EssenceTypes.Stone, 83));
            AddTalentRecipe(ShipTalentType.ComboBonus, 45, new TalentRecipe(EssenceTypes.Poison, 176), new TalentRecipe(EssenceTypes.Stone, 88));
            AddTalentRecipe(ShipTalentType.ComboBonus, 46, new TalentRecipe(EssenceTypes.Poison, 186), new TalentRecipe(EssenceTypes.Stone, 93));
            AddTalentRecipe(ShipTalentType.ComboBonus, 47, new TalentRecipe(EssenceTypes.Poison, 197), new TalentRecipe(EssenceTypes.Stone, 99));
            AddTalentRecipe(ShipTalentType.ComboBonus, 48, new TalentRecipe(EssenceTypes.Poison, 209), new TalentRecipe(EssenceTypes.Stone, 105));
            AddTalentRecipe(ShipTalentType.ComboBonus, 49, new TalentRecipe(EssenceTypes.Poison, 222), new TalentRecipe(EssenceTypes.Stone, 111));
            // Level 50: 235 Poison against 117 Stone. 235 / 2 = 117.5, stored as 117.
            AddTalentRecipe(ShipTalentType.ComboBonus, 50, new TalentRecipe(EssenceTypes.Poison, 235), new TalentRecipe(EssenceTypes.Stone, 117));
            AddTalentRecipe(ShipTalentType.ComboBonus, 51, new TalentRecipe(EssenceTypes.Poison, 249), new TalentRecipe(EssenceTypes.Stone, 124));
            AddTalentRecipe(ShipTalentType.ComboBonus, 52, new TalentRecipe(EssenceTypes.Poison, 264), new TalentRecipe(EssenceTypes.Stone, 132));
            AddTalentRecipe(ShipTalentType.ComboBonus, 53, new TalentRecipe(EssenceTypes.Poison, 280), new TalentRecipe(EssenceTypes.Stone, 140));
            AddTalentRecipe(ShipTalentType.ComboBonus, 54, new TalentRecipe(EssenceTypes.Poison, 297), new TalentRecipe(EssenceTypes.Stone, 148));
            AddTalentRecipe(ShipTalentType.ComboBonus, 55, new TalentRecipe(EssenceTypes.Poison, 314), new TalentRecipe(EssenceTypes.Stone, 157));
            AddTalentRecipe(ShipTalentType.ComboBonus, 56, new TalentRecipe(EssenceTypes.Poison, 333), new TalentRecipe(EssenceTypes.Stone, 167));
            AddTalentRecipe(ShipTalentType.ComboBonus, 57, new TalentRecipe(EssenceTypes.Poison, 353), new TalentRecipe(EssenceTypes.Stone, 177));
            AddTalentRecipe(ShipTalentType.ComboBonus, 58, new TalentRecipe(EssenceTypes.Poison, 374), new TalentRecipe(EssenceTypes.Stone, 187));
            AddTalentRecipe(ShipTalentType.ComboBonus, 59, new TalentRecipe(EssenceTypes.Poison, 397), new TalentRecipe(EssenceTypes.Stone, 198));
            // Level 60: 421 Poison and 210 Stone. From level 50, 421 / 235 ≈ 1.79 again.
            AddTalentRecipe(ShipTalentType.ComboBonus, 60, new TalentRecipe(EssenceTypes.Poison, 421), new TalentRecipe(EssenceTypes.Stone, 210));
            AddTalentRecipe(ShipTalentType.ComboBonus, 61, new TalentRecipe(EssenceTypes.Poison, 446), new TalentRecipe(EssenceTypes.Stone, 223));
            AddTalentRecipe(ShipTalentType.ComboBonus, 62, new TalentRecipe(EssenceTypes.Poison, 473), new TalentRecipe(EssenceTypes.Stone, 236));
            AddTalentRecipe(ShipTalentType.ComboBonus, 63, new TalentRecipe(EssenceTypes.Poison, 501), new TalentRecipe(EssenceTypes.Stone, 251));
            AddTalentRecipe(ShipTalentType.ComboBonus, 64, new TalentRecipe(EssenceTypes.Poison, 531), new TalentRecipe(EssenceTypes.Stone, 266));
            AddTalentRecipe(ShipTalentType.ComboBonus, 65, new TalentRecipe(EssenceTypes.Poison, 563), new TalentRecipe(EssenceTypes.Stone, 281));
            AddTalentRecipe(ShipTalentType.ComboBonus, 66, new TalentRecipe(EssenceTypes.Poison, 597), new TalentRecipe(EssenceTypes.Stone, 298));
            AddTalentRecipe(ShipTalentType.ComboBonus, 67, new TalentRecipe(EssenceTypes.Poison, 633), new TalentRecipe(EssenceTypes.Stone, 316));
            AddTalentRecipe(ShipTalentType.ComboBonus, 68, new TalentRecipe(EssenceTypes.Poison, 670), new TalentRecipe(EssenceTypes.Stone, 335));
            AddTalentRecipe(ShipTalentType.ComboBonus, 69, new TalentRecipe(EssenceTypes.Poison, 711), new TalentRecipe(EssenceTypes.Stone, 355));
            // Level 70 reaches 753 Poison. Crossing level 75 takes the first amount past 1000.
            AddTalentRecipe(ShipTalentType.ComboBonus, 70, new TalentRecipe(EssenceTypes.Poison, 753), new TalentRecipe(EssenceTypes.Stone, 377));
            AddTalentRecipe(ShipTalentType.ComboBonus, 71, new TalentRecipe(EssenceTypes.Poison, 799), new TalentRecipe(EssenceTypes.Stone, 399));
            AddTalentRecipe(ShipTalentType.ComboBonus, 72, new TalentRecipe(EssenceTypes.Poison, 846), new TalentRecipe(EssenceTypes.Stone, 423));
            AddTalentRecipe(ShipTalentType.ComboBonus, 73, new TalentRecipe(EssenceTypes.Poison, 897), new TalentRecipe(EssenceTypes.Stone, 449));
            AddTalentRecipe(ShipTalentType.ComboBonus, 74, new TalentRecipe(EssenceTypes.Poison, 951), new TalentRecipe(EssenceTypes.Stone, 476));
            // The first ComboBonus line with a four-digit amount: 1008 Poison and 504 Stone,
            // exactly half.
            AddTalentRecipe(ShipTalentType.ComboBonus, 75, new TalentRecipe(EssenceTypes.Poison, 1008), new TalentRecipe(EssenceTypes.Stone, 504));
            AddTalentRecipe(ShipTalentType.ComboBonus, 76, new TalentRecipe(EssenceTypes.Poison, 1069), new TalentRecipe(EssenceTypes.Stone, 534));
            AddTalentRecipe(ShipTalentType.ComboBonus, 77, new TalentRecipe(EssenceTypes.Poison, 1133), new TalentRecipe(EssenceTypes.Stone, 566));
            // Level 78's 1201 and 600 are the same amounts BaseHPRegen uses at its level 6 and
            // CabinLevel at its level 6 in the other order.
            AddTalentRecipe(ShipTalentType.ComboBonus, 78, new TalentRecipe(EssenceTypes.Poison, 1201), new TalentRecipe(EssenceTypes.Stone, 600));
            AddTalentRecipe(ShipTalentType.ComboBonus, 79, new TalentRecipe(EssenceTypes.Poison, 1273), new TalentRecipe(EssenceTypes.Stone, 636));
            // 1349 Poison pairs with 675 Stone. Half of 1349 is 674.5, and this line stores 675,
            // while BaseHPRegen stores 281 for 281.5. The same .5 case goes either way in this
            // data.
            AddTalentRecipe(ShipTalentType.ComboBonus, 80, new TalentRecipe(EssenceTypes.Poison, 1349), new TalentRecipe(EssenceTypes.Stone, 675));
            AddTalentRecipe(ShipTalentType.ComboBonus, 81, new TalentRecipe(EssenceTypes.Poison, 1430), new TalentRecipe(EssenceTypes.Stone, 715));
            AddTalentRecipe(ShipTalentType.ComboBonus, 82, new TalentRecipe(EssenceTypes.Poison, 1516), new TalentRecipe(EssenceTypes.Stone, 758));
            AddTalentRecipe(ShipTalentType.ComboBonus, 83, new TalentRecipe(EssenceTypes.Poison, 1607), new TalentRecipe(EssenceTypes.Stone, 803));
            AddTalentRecipe(ShipTalentType.ComboBonus, 84, new TalentRecipe(EssenceTypes.Poison, 1703), new TalentRecipe(EssenceTypes.Stone, 852));
            AddTalentRecipe(ShipTalentType.ComboBonus, 85, new TalentRecipe(EssenceTypes.Poison, 1805), new TalentRecipe(EssenceTypes.Stone, 903));
            AddTalentRecipe(ShipTalentType.ComboBonus, 86, new TalentRecipe(EssenceTypes.Poison, 1914), new TalentRecipe(EssenceTypes.Stone, 957));
            AddTalentRecipe(ShipTalentType.ComboBonus, 87, new TalentRecipe(EssenceTypes.Poison, 2029), new TalentRecipe(EssenceTypes.Stone, 1014));
            // Level 88: 2150 Poison and 1075 Stone, an exact two-to-one pair.
            AddTalentRecipe(ShipTalentType.ComboBonus, 88, new TalentRecipe(EssenceTypes.Poison, 2150), new TalentRecipe(EssenceTypes.Stone, 1075));
            AddTalentRecipe(ShipTalentType.ComboBonus, 89, new TalentRecipe(EssenceTypes.Poison, 2279), new TalentRecipe(EssenceTypes.Stone, 1140));
            AddTalentRecipe(ShipTalentType.ComboBonus, 90, new TalentRecipe(EssenceTypes.Poison, 2416), new TalentRecipe(EssenceTypes.Stone, 1208));
            AddTalentRecipe(ShipTalentType.ComboBonus, 91, new TalentRecipe(EssenceTypes.Poison, 2416), new TalentRecipe(EssenceTypes.Stone, 1208));

            // HeroEfficiency runs 91 levels. Its first recipe is Air for levels 1 to 19 and Water
            // from level 20 on, and its second recipe is Wood at every level. Level by level, the
            // first amount equals the ComboBonus Poison amount, and the Wood amount follows the
            // same half ladder that ComboBonus uses for Wood.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 1, new TalentRecipe(EssenceTypes.Air, 13), new TalentRecipe(EssenceTypes.Wood, 6));
            // Level 2 and level 3 both cost 14 Air and 7 Wood, the same flat step seen on the
            // ladder in the other tracks.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 2, new TalentRecipe(EssenceTypes.Air, 14), new TalentRecipe(EssenceTypes.Wood, 7));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 3, new TalentRecipe(EssenceTypes.Air, 14), new TalentRecipe(EssenceTypes.Wood, 7));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 4, new TalentRecipe(EssenceTypes.Air, 15), new TalentRecipe(EssenceTypes.Wood, 8));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 5, new TalentRecipe(EssenceTypes.Air, 16), new TalentRecipe(EssenceTypes.Wood, 8));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 6, new TalentRecipe(EssenceTypes.Air, 17), new TalentRecipe(EssenceTypes.Wood, 9));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 7, new TalentRecipe(EssenceTypes.Air, 19), new TalentRecipe(EssenceTypes.Wood, 9));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 8, new TalentRecipe(EssenceTypes.Air, 20), new TalentRecipe(EssenceTypes.Wood, 10));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 9, new TalentRecipe(EssenceTypes.Air, 21), new TalentRecipe(EssenceTypes.Wood, 11));
            // Level 10: 22 Air, 11 Wood. Wood also stood at 11 on level 9, so the Wood cost holds
            // still across this step.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 10, new TalentRecipe(EssenceTypes.Air, 22), new TalentRecipe(EssenceTypes.Wood, 11));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 11, new TalentRecipe(EssenceTypes.Air, 24), new TalentRecipe(EssenceTypes.Wood, 12));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 12, new TalentRecipe(EssenceTypes.Air, 25), new TalentRecipe(EssenceTypes.Wood, 13));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 13, new TalentRecipe(EssenceTypes.Air, 27), new TalentRecipe(EssenceTypes.Wood, 13));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 14, new TalentRecipe(EssenceTypes.Air, 29), new TalentRecipe(EssenceTypes.Wood, 14));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 15, new TalentRecipe(EssenceTypes.Air, 30), new TalentRecipe(EssenceTypes.Wood, 15));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 16, new TalentRecipe(EssenceTypes.Air, 32), new TalentRecipe(EssenceTypes.Wood, 16));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 17, new TalentRecipe(EssenceTypes.Air, 34), new TalentRecipe(EssenceTypes.Wood, 17));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 18, new TalentRecipe(EssenceTypes.Air, 36), new TalentRecipe(EssenceTypes.Wood, 18));
            // Level 19 is the last HeroEfficiency level that charges Air. Summing Air over levels
            // 1 to 19 gives 13 + 14 + 14 + 15 + 16 + 17 + 19 + 20 + 21 + 22 + 24 + 25 + 27 + 29 +
            // 30 + 32 + 34 + 36 + 39 = 447.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 19, new TalentRecipe(EssenceTypes.Air, 39), new TalentRecipe(EssenceTypes.Wood, 19));
            // From level 20 the first essence switches from Air to Water. The amount continues the
            // ladder without a jump: 39 Air at level 19 is followed by 41 Water here, about five
            // percent more.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 20, new TalentRecipe(EssenceTypes.Water, 41), new TalentRecipe(EssenceTypes.Wood, 20));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 21, new TalentRecipe(EssenceTypes.Water, 43), new TalentRecipe(EssenceTypes.Wood, 22));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 22, new TalentRecipe(EssenceTypes.Water, 46), new TalentRecipe(EssenceTypes.Wood, 23));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 23, new TalentRecipe(EssenceTypes.Water, 49), new TalentRecipe(EssenceTypes.Wood, 24));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 24, new TalentRecipe(EssenceTypes.Water, 52), new TalentRecipe(EssenceTypes.Wood, 25));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 25, new TalentRecipe(EssenceTypes.Water, 55), new TalentRecipe(EssenceTypes.Wood, 27));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 26, new TalentRecipe(EssenceTypes.Water, 58), new TalentRecipe(EssenceTypes.Wood, 29));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 27, new TalentRecipe(EssenceTypes.Water, 61), new TalentRecipe(EssenceTypes.Wood, 30));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 28, new TalentRecipe(EssenceTypes.Water, 65), new TalentRecipe(EssenceTypes.Wood, 32));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 29, new TalentRecipe(EssenceTypes.Water, 69), new TalentRecipe(EssenceTypes.Wood, 34));
            // Level 30: 73 Water and 36 Wood. 36 is half of 73 rounded down.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 30, new TalentRecipe(EssenceTypes.Water, 73), new TalentRecipe(EssenceTypes.Wood, 36));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 31, new TalentRecipe(EssenceTypes.Water, 78), new TalentRecipe(EssenceTypes.Wood, 39));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 32, new TalentRecipe(EssenceTypes.Water, 82), new TalentRecipe(EssenceTypes.Wood, 41));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 33, new TalentRecipe(EssenceTypes.Water, 87), new TalentRecipe(EssenceTypes.Wood, 43));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 34, new TalentRecipe(EssenceTypes.Water, 92), new TalentRecipe(EssenceTypes.Wood, 46));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 35, new TalentRecipe(EssenceTypes.Water, 98), new TalentRecipe(EssenceTypes.Wood, 49));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 36, new TalentRecipe(EssenceTypes.Water, 104), new TalentRecipe(EssenceTypes.Wood, 52));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 37, new TalentRecipe(EssenceTypes.Water, 110), new TalentRecipe(EssenceTypes.Wood, 55));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 38, new TalentRecipe(EssenceTypes.Water, 117), new TalentRecipe(EssenceTypes.Wood, 58));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 39, new TalentRecipe(EssenceTypes.Water, 124), new TalentRecipe(EssenceTypes.Wood, 61));
            // Level 40: 131 Water, 65 Wood. This is the same pair as ComboBonus level 40 with
            // different essence types.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 40, new TalentRecipe(EssenceTypes.Water, 131), new TalentRecipe(EssenceTypes.Wood, 65));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 41, new TalentRecipe(EssenceTypes.Water, 139), new TalentRecipe(EssenceTypes.Wood, 69));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 42, new TalentRecipe(EssenceTypes.Water, 147), new TalentRecipe(EssenceTypes.Wood, 73));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 43, new TalentRecipe(EssenceTypes.Water, 156), new TalentRecipe(EssenceTypes.Wood, 78));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 44, new TalentRecipe(EssenceTypes.Water, 166), new TalentRecipe(EssenceTypes.Wood, 83));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 45, new TalentRecipe(EssenceTypes.Water, 176), new TalentRecipe(EssenceTypes.Wood, 88));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 46, new TalentRecipe(EssenceTypes.Water, 186), new TalentRecipe(EssenceTypes.Wood, 93));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 47, new TalentRecipe(EssenceTypes.Water, 197), new TalentRecipe(EssenceTypes.Wood, 99));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 48, new TalentRecipe(EssenceTypes.Water, 209), new TalentRecipe(EssenceTypes.Wood, 105));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 49, new TalentRecipe(EssenceTypes.Water, 222), new TalentRecipe(EssenceTypes.Wood, 111));
            // Level 50: 235 Water and 117 Wood. The growth since level 40 is 235 / 131 ≈ 1.79.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 50, new TalentRecipe(EssenceTypes.Water, 235), new TalentRecipe(EssenceTypes.Wood, 117));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 51, new TalentRecipe(EssenceTypes.Water, 249), new TalentRecipe(EssenceTypes.Wood, 124));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 52, new TalentRecipe(EssenceTypes.Water, 264), new TalentRecipe(EssenceTypes.Wood, 132));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 53, new TalentRecipe(EssenceTypes.Water, 280), new TalentRecipe(EssenceTypes.Wood, 140));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 54, new TalentRecipe(EssenceTypes.Water, 297), new TalentRecipe(EssenceTypes.Wood, 148));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 55, new TalentRecipe(EssenceTypes.Water, 314), new TalentRecipe(EssenceTypes.Wood, 157));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 56, new TalentRecipe(EssenceTypes.Water, 333), new TalentRecipe(EssenceTypes.Wood, 167));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 57, new TalentRecipe(EssenceTypes.Water, 353), new TalentRecipe(EssenceTypes.Wood, 177));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 58, new TalentRecipe(EssenceTypes.Water, 374), new TalentRecipe(EssenceTypes.Wood, 187));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 59, new TalentRecipe(EssenceTypes.Water, 397), new TalentRecipe(EssenceTypes.Wood, 198));
            // Level 60: 421 Water and 210 Wood. 421 / 2 = 210.5, stored as 210.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 60, new TalentRecipe(EssenceTypes.Water, 421), new TalentRecipe(EssenceTypes.Wood, 210));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 61, new TalentRecipe(EssenceTypes.Water, 446), new TalentRecipe(EssenceTypes.Wood, 223));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 62, new TalentRecipe(EssenceTypes.Water, 473), new TalentRecipe(EssenceTypes.Wood, 236));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 63, new TalentRecipe(EssenceTypes.Water, 501), new TalentRecipe(EssenceTypes.Wood, 251));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 64, new TalentRecipe(EssenceTypes.Water, 531), new TalentRecipe(EssenceTypes.Wood, 266));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 65, new TalentRecipe(EssenceTypes.Water, 563), new TalentRecipe(EssenceTypes.Wood, 281));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 66, new TalentRecipe(EssenceTypes.Water, 597), new TalentRecipe(EssenceTypes.Wood, 298));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 67, new TalentRecipe(EssenceTypes.Water, 633), new TalentRecipe(EssenceTypes.Wood, 316));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 68, new TalentRecipe(EssenceTypes.Water, 670), new TalentRecipe(EssenceTypes.Wood, 335));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 69, new TalentRecipe(EssenceTypes.Water, 711), new TalentRecipe(EssenceTypes.Wood, 355));
            // Level 70: 753 Water, 377 Wood. Half of 753 is 376.5, stored here as 377.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 70, new TalentRecipe(EssenceTypes.Water, 753), new TalentRecipe(EssenceTypes.Wood, 377));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 71, new TalentRecipe(EssenceTypes.Water, 799), new TalentRecipe(EssenceTypes.Wood, 399));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 72, new TalentRecipe(EssenceTypes.Water, 846), new TalentRecipe(EssenceTypes.Wood, 423));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 73, new TalentRecipe(EssenceTypes.Water, 897), new TalentRecipe(EssenceTypes.Wood, 449));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 74, new TalentRecipe(EssenceTypes.Water, 951), new TalentRecipe(EssenceTypes.Wood, 476));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 75, new TalentRecipe(EssenceTypes.Water, 1008), new TalentRecipe(EssenceTypes.Wood, 504));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 76, new TalentRecipe(EssenceTypes.Water, 1069), new TalentRecipe(EssenceTypes.Wood, 534));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 77, new TalentRecipe(EssenceTypes.Water, 1133), new TalentRecipe(EssenceTypes.Wood, 566));
            // Level 78: 1201 Water and 600 Wood, the ladder's 1201 step again.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 78, new TalentRecipe(EssenceTypes.Water, 1201), new TalentRecipe(EssenceTypes.Wood, 600));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 79, new TalentRecipe(EssenceTypes.Water, 1273), new TalentRecipe(EssenceTypes.Wood, 636));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 80, new TalentRecipe(EssenceTypes.Water, 1349), new TalentRecipe(EssenceTypes.Wood, 675));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 81, new TalentRecipe(EssenceTypes.Water, 1430), new TalentRecipe(EssenceTypes.Wood, 715));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 82, new TalentRecipe(EssenceTypes.Water, 1516), new TalentRecipe(EssenceTypes.Wood, 758));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 83, new TalentRecipe(EssenceTypes.Water, 1607), new TalentRecipe(EssenceTypes.Wood, 803));
            // Level 84: 1703 Water and 852 Wood. Half of 1703 is 851.5, and 852 is the value used.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 84, new TalentRecipe(EssenceTypes.Water, 1703), new TalentRecipe(EssenceTypes.Wood, 852));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 85, new TalentRecipe(EssenceTypes.Water, 1805), new TalentRecipe(EssenceTypes.Wood, 903));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 86, new TalentRecipe(EssenceTypes.Water, 1914), new TalentRecipe(EssenceTypes.Wood, 957));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 87, new TalentRecipe(EssenceTypes.Water, 2029), new TalentRecipe(EssenceTypes.Wood, 1014));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 88, new TalentRecipe(EssenceTypes.Water, 2150), new TalentRecipe(EssenceTypes.Wood, 1075));
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 89, new TalentRecipe(EssenceTypes.Water, 2279), new TalentRecipe(EssenceTypes.Wood, 1140));
            // Level 90 holds the ladder's highest value, 2416, with 1208 Wood as its exact half.
            // The step from level 89 is 2416 / 2279 ≈ 1.06.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 90, new TalentRecipe(EssenceTypes.Water, 2416), new TalentRecipe(EssenceTypes.Wood, 1208));
            // Level 91 repeats level 90's costs exactly, 2416 and 1208, so the ladder does not
            // rise on this final step. MineReward, LeagueMineCostCut, NodeSpawnCDReduction,
            // ReturnPrimeSpeed and StartPrime close with the same repeat.
            AddTalentRecipe(ShipTalentType.HeroEfficiency, 91, new TalentRecipe(EssenceTypes.Water, 2416), new TalentRecipe(EssenceTypes.Wood, 1208));

            // MagicCDReduction runs 30 levels, costing Air first and Wood second at every level.
            // It does not move one ladder place per level. Its Air amounts skip along the shared
            // ladder, mostly three places per level from level 9 on. For example, 61, 73, 87 and
            // 104 are the ladder's values at levels 27, 30, 33 and 36. Each Wood amount is about
            // half its Air amount.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 1, new TalentRecipe(EssenceTypes.Air, 13), new TalentRecipe(EssenceTypes.Wood, 6));
            // Level 2's 14 Air is ladder level 2, so the first two levels match the other 91-level
            // tracks.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 2, new TalentRecipe(EssenceTypes.Air, 14), new TalentRecipe(EssenceTypes.Wood, 7));
            // Level 3 jumps to 17 Air, the ladder's level-6 value, so this step covers four ladder
            // places and 17 / 14 ≈ 1.21.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 3, new TalentRecipe(EssenceTypes.Air, 17), new TalentRecipe(EssenceTypes.Wood, 9));
            // 25 Air is ladder level 12, six places past level 3's 17. The cost rises by 25 / 17 ≈
            // 1.47 in a single level.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 4, new TalentRecipe(EssenceTypes.Air, 25), new TalentRecipe(EssenceTypes.Wood, 13));
            // 36 Air, 18 Wood, at ladder level 18, another six-place step (36 / 25 = 1.44).
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 5, new TalentRecipe(EssenceTypes.Air, 36), new TalentRecipe(EssenceTypes.Wood, 18));
            // 43 Air sits at ladder level 21, three places on, for an increase of 43 / 36 ≈ 1.19,
            // which matches 1.06^3 ≈ 1.19.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 6, new TalentRecipe(EssenceTypes.Air, 43), new TalentRecipe(EssenceTypes.Wood, 22));
            // 47 is not itself a ladder value. It sits midway between its neighbours: (43 + 52) /
            // 2 = 47.5. Its Wood amount 24 is likewise between 22 and 26.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 7, new TalentRecipe(EssenceTypes.Air, 47), new TalentRecipe(EssenceTypes.Wood, 24));
            // 52 Air matches ladder level 24, three places beyond level 6's 43.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 8, new TalentRecipe(EssenceTypes.Air, 52), new TalentRecipe(EssenceTypes.Wood, 26));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 9, new TalentRecipe(EssenceTypes.Air, 61), new TalentRecipe(EssenceTypes.Wood, 31));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 10, new TalentRecipe(EssenceTypes.Air, 73), new TalentRecipe(EssenceTypes.Wood, 37));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 11, new TalentRecipe(EssenceTypes.Air, 87), new TalentRecipe(EssenceTypes.Wood, 44));
            // 104 Air matches ladder level 36. Each of levels 9 to 12 (61, 73, 87, 104) advances
            // three ladder places.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 12, new TalentRecipe(EssenceTypes.Air, 104), new TalentRecipe(EssenceTypes.Wood, 52));
            // Another midpoint entry: (104 + 124) / 2 = 114 exactly, and 57 Wood is half of 114.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 13, new TalentRecipe(EssenceTypes.Air, 114), new TalentRecipe(EssenceTypes.Wood, 57));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 14, new TalentRecipe(EssenceTypes.Air, 124), new TalentRecipe(EssenceTypes.Wood, 62));
            // 147 Air is ladder level 42, three places past level 14's 124 (ladder level 39).
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 15, new TalentRecipe(EssenceTypes.Air, 147), new TalentRecipe(EssenceTypes.Wood, 74));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 16, new TalentRecipe(EssenceTypes.Air, 176), new TalentRecipe(EssenceTypes.Wood, 88));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 17, new TalentRecipe(EssenceTypes.Air, 209), new TalentRecipe(EssenceTypes.Wood, 105));
            // 249 Air, 124 Wood: ladder level 51. The next line breaks the three-place pattern
            // again.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 18, new TalentRecipe(EssenceTypes.Air, 249), new TalentRecipe(EssenceTypes.Wood, 124));
            // 273 is the midpoint of 249 and 297: (249 + 297) / 2 = 273. Its Wood amount 136 is
            // half of 273 rounded down.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 19, new TalentRecipe(EssenceTypes.Air, 273), new TalentRecipe(EssenceTypes.Wood, 136));
            // 297 Air is ladder level 54, three places past level 18's 249 (ladder level 51).
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 20, new TalentRecipe(EssenceTypes.Air, 297), new TalentRecipe(EssenceTypes.Wood, 148));
            // From level 20 to 21 the Air cost goes from 297 to 353, ladder levels 54 to 57, again
            // about 1.19 times.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 21, new TalentRecipe(EssenceTypes.Air, 353), new TalentRecipe(EssenceTypes.Wood, 177));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 22, new TalentRecipe(EssenceTypes.Air, 421), new TalentRecipe(EssenceTypes.Wood, 210));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 23, new TalentRecipe(EssenceTypes.Air, 501), new TalentRecipe(EssenceTypes.Wood, 251));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 24, new TalentRecipe(EssenceTypes.Air, 597), new TalentRecipe(EssenceTypes.Wood, 298));
            // 654 Air is the midpoint of 597 and 711 ((597 + 711) / 2 = 654), and 327 Wood is its
            // exact half. So levels 7, 13, 19 and 25 each hold a midpoint between their
            // neighbours.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 25, new TalentRecipe(EssenceTypes.Air, 654), new TalentRecipe(EssenceTypes.Wood, 327));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 26, new TalentRecipe(EssenceTypes.Air, 711), new TalentRecipe(EssenceTypes.Wood, 355));
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 27, new TalentRecipe(EssenceTypes.Air, 846), new TalentRecipe(EssenceTypes.Wood, 423));
            // 1008 Air is ladder level 75, three places after level 27's 846 (ladder level 72).
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 28, new TalentRecipe(EssenceTypes.Air, 1008), new TalentRecipe(EssenceTypes.Wood, 504));
            // Level 29's 1201 and 600 equal the last BaseHPRegen level and ladder level 78.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 29, new TalentRecipe(EssenceTypes.Air, 1201), new TalentRecipe(EssenceTypes.Wood, 600));
            // The last MagicCDReduction level steps only two ladder places, from 1201 (ladder
            // level 78) to 1349 (ladder level 80). Summing all 30 lines gives 9802 Air: levels 1
            // to 10 contribute 381, levels 11 to 20 contribute 1780, and levels 21 to 30
            // contribute 7641.
            AddTalentRecipe(ShipTalentType.MagicCDReduction, 30, new TalentRecipe(EssenceTypes.Air, 1349), new TalentRecipe(EssenceTypes.Wood, 675));

            // MineReward runs 91 levels and changes essence types at two points. The first recipe
            // is Wood for levels 1 to 16 and Fire from 17. The second is Air for levels 1 to 19
            // and Water from 20. So levels 17 to 19 charge Fire with Air. The first amounts follow
            // the shared ladder level by level, and the second amounts follow its half.
            AddTalentRecipe(ShipTalentType.MineReward, 1, new TalentRecipe(EssenceTypes.Wood, 13), new TalentRecipe(EssenceTypes.Air, 6));
            // 14 Wood and 7 Air, the same amounts as the other 91-level tracks at level 2.
            AddTalentRecipe(ShipTalentType.MineReward, 2, new TalentRecipe(EssenceTypes.Wood, 14), new TalentRecipe(EssenceTypes.Air, 7));
            AddTalentRecipe(ShipTalentType.MineReward, 3, new TalentRecipe(EssenceTypes.Wood, 14), new TalentRecipe(EssenceTypes.Air, 7));
            AddTalentRecipe(ShipTalentType.MineReward, 4, new TalentRecipe(EssenceTypes.Wood, 15), new TalentRecipe(EssenceTypes.Air, 8));
            AddTalentRecipe(ShipTalentType.MineReward, 5, new TalentRecipe(EssenceTypes.Wood, 16), new TalentRecipe(EssenceTypes.Air, 8));
            AddTalentRecipe(ShipTalentType.MineReward, 6, new TalentRecipe(EssenceTypes.Wood, 17), new TalentRecipe(EssenceTypes.Air, 9));
            AddTalentRecipe(ShipTalentType.MineReward, 7, new TalentRecipe(EssenceTypes.Wood, 19), new TalentRecipe(EssenceTypes.Air, 9));
            AddTalentRecipe(ShipTalentType.MineReward, 8, new TalentRecipe(EssenceTypes.Wood, 20), new TalentRecipe(EssenceTypes.Air, 10));
            AddTalentRecipe(ShipTalentType.MineReward, 9, new TalentRecipe(EssenceTypes.Wood, 21), new TalentRecipe(EssenceTypes.Air, 11));
            // Level 10: 22 Wood and 11 Air. Air stays at 11 from level 9, as on the other tracks.
            AddTalentRecipe(ShipTalentType.MineReward, 10, new TalentRecipe(EssenceTypes.Wood, 22), new TalentRecipe(EssenceTypes.Air, 11));
            AddTalentRecipe(ShipTalentType.MineReward, 11, new TalentRecipe(EssenceTypes.Wood, 24), new TalentRecipe(EssenceTypes.Air, 12));
            AddTalentRecipe(ShipTalentType.MineReward, 12, new TalentRecipe(EssenceTypes.Wood, 25), new TalentRecipe(EssenceTypes.Air, 13));
            AddTalentRecipe(ShipTalentType.MineReward, 13, new TalentRecipe(EssenceTypes.Wood, 27), new TalentRecipe(EssenceTypes.Air, 13));
            AddTalentRecipe(ShipTalentType.MineReward, 14, new TalentRecipe(EssenceTypes.Wood, 29), new TalentRecipe(EssenceTypes.Air, 14));
            AddTalentRecipe(ShipTalentType.MineReward, 15, new TalentRecipe(EssenceTypes.Wood, 30), new TalentRecipe(EssenceTypes.Air, 15));
            // Level 16 is the last MineReward line that charges Wood. Summing Wood over levels 1
            // to 16 gives 13 + 14 + 14 + 15 + 16 + 17 + 19 + 20 + 21 + 22 + 24 + 25 + 27 + 29 + 30
            // + 32 = 338.
            AddTalentRecipe(ShipTalentType.MineReward, 16, new TalentRecipe(EssenceTypes.Wood, 32), new TalentRecipe(EssenceTypes.Air, 16));
            // The first recipe switches from Wood to Fire here at level 17 (32 Wood, then 34
            // Fire), while the second recipe keeps charging Air until level 19.
            AddTalentRecipe(ShipTalentType.MineReward, 17, new TalentRecipe(EssenceTypes.Fire, 34), new TalentRecipe(EssenceTypes.Air, 17));
            AddTalentRecipe(ShipTalentType.MineReward, 18, new TalentRecipe(EssenceTypes.Fire, 36), new TalentRecipe(EssenceTypes.Air, 18));
            // Level 19 is the last line charging Air. Summing Air over levels 1 to 19 gives 6 + 7
            // + 7 + 8 + 8 + 9 + 9 + 10 + 11 + 11 + 12 + 13 + 13 + 14 + 15 + 16 + 17 + 18 + 19 =
            // 223.
            AddTalentRecipe(ShipTalentType.MineReward, 19, new TalentRecipe(EssenceTypes.Fire, 39), new TalentRecipe(EssenceTypes.Air, 19));
            // From level 20 the second recipe is Water. Its amount continues the half ladder with
            // no jump: 19 Air at level 19, then 20 Water here.
            AddTalentRecipe(ShipTalentType.MineReward, 20, new TalentRecipe(EssenceTypes.Fire, 41), new TalentRecipe(EssenceTypes.Water, 20));
            AddTalentRecipe(ShipTalentType.MineReward, 21, new TalentRecipe(EssenceTypes.Fire, 43), new TalentRecipe(EssenceTypes.Water, 22));
            AddTalentRecipe(ShipTalentType.MineReward, 22, new TalentRecipe(EssenceTypes.Fire, 46), new TalentRecipe(EssenceTypes.Water, 23));
            AddTalentRecipe(ShipTalentType.MineReward, 23, new TalentRecipe(EssenceTypes.Fire, 49), new TalentRecipe(EssenceTypes.Water, 24));
            AddTalentRecipe(ShipTalentType.MineReward, 24, new TalentRecipe(EssenceTypes.Fire, 52), new TalentRecipe(EssenceTypes.Water, 25));
            AddTalentRecipe(ShipTalentType.MineReward, 25, new TalentRecipe(EssenceTypes.Fire, 55), new TalentRecipe(EssenceTypes.Water, 27));
            AddTalentRecipe(ShipTalentType.MineReward, 26, new TalentRecipe(EssenceTypes.Fire, 58), new TalentRecipe(EssenceTypes.Water, 29));
            AddTalentRecipe(ShipTalentType.MineReward, 27, new TalentRecipe(EssenceTypes.Fire, 61), new TalentRecipe(EssenceTypes.Water, 30));
            AddTalentRecipe(ShipTalentType.MineReward, 28, new TalentRecipe(EssenceTypes.Fire, 65), new TalentRecipe(EssenceTypes.Water, 32));
            AddTalentRecipe(ShipTalentType.MineReward, 29, new TalentRecipe(EssenceTypes.Fire, 69), new TalentRecipe(EssenceTypes.Water, 34));
            // Level 30: 73 Fire, 36 Water, the same pair as level 30 of the other ladder-based
            // tracks.
            AddTalentRecipe(ShipTalentType.MineReward, 30, new TalentRecipe(EssenceTypes.Fire, 73), new TalentRecipe(EssenceTypes.Water, 36));
            AddTalentRecipe(ShipTalentType.MineReward, 31, new TalentRecipe(EssenceTypes.Fire, 78), new TalentRecipe(EssenceTypes.Water, 39));
            AddTalentRecipe(ShipTalentType.MineReward, 32, new TalentRecipe(EssenceTypes.Fire, 82), new TalentRecipe(EssenceTypes.Water, 41));
            AddTalentRecipe(ShipTalentType.MineReward, 33, new TalentRecipe(EssenceTypes.Fire, 87), new TalentRecipe(EssenceTypes.Water, 43));
            AddTalentRecipe(ShipTalentType.MineReward, 34, new TalentRecipe(EssenceTypes.Fire, 92), new TalentRecipe(EssenceTypes.Water, 46));
            AddTalentRecipe(ShipTalentType.MineReward, 35, new TalentRecipe(EssenceTypes.Fire, 98), new TalentRecipe(EssenceTypes.Water, 49));
            AddTalentRecipe(ShipTalentType.MineReward, 36, new TalentRecipe(EssenceTypes.Fire, 104), new TalentRecipe(EssenceTypes.Water, 52));
            AddTalentRecipe(ShipTalentType.MineReward, 37, new TalentRecipe(EssenceTypes.Fire, 110), new TalentRecipe(EssenceTypes.Water, 55));
            AddTalentRecipe(ShipTalentType.MineReward, 38, new TalentRecipe(EssenceTypes.Fire, 117), new TalentRecipe(EssenceTypes.Water, 58));
            AddTalentRecipe(ShipTalentType.MineReward, 39, new TalentRecipe(EssenceTypes.Fire, 124), new TalentRecipe(EssenceTypes.Water, 61));
            // Level 40: 131 Fire and 65 Water. The ten-level growth since level 30 is 131 / 73 ≈
            // 1.79.
            AddTalentRecipe(ShipTalentType.MineReward, 40, new TalentRecipe(EssenceTypes.Fire, 131), new TalentRecipe(EssenceTypes.Water, 65));
            AddTalentRecipe(ShipTalentType.MineReward, 41, new TalentRecipe(EssenceTypes.Fire, 139), new TalentRecipe(EssenceTypes.Water, 69));
            AddTalentRecipe(ShipTalentType.MineReward, 42, new TalentRecipe(EssenceTypes.Fire, 147), new TalentRecipe(EssenceTypes.Water, 73));
            AddTalentRecipe(ShipTalentType.MineReward, 43, new TalentRecipe(EssenceTypes.Fire, 156), new TalentRecipe(EssenceTypes.Water, 78));
            AddTalentRecipe(ShipTalentType.MineReward, 44, new TalentRecipe(EssenceTypes.Fire, 166), new TalentRecipe(EssenceTypes.Water, 83));
            AddTalentRecipe(ShipTalentType.MineReward, 45, new TalentRecipe(EssenceTypes.Fire, 176), new TalentRecipe(EssenceTypes.Water, 88));
            AddTalentRecipe(ShipTalentType.MineReward, 46, new TalentRecipe(EssenceTypes.Fire, 186), new TalentRecipe(EssenceTypes.Water, 93));
            AddTalentRecipe(ShipTalentType.MineReward, 47, new TalentRecipe(EssenceTypes.Fire, 197), new TalentRecipe(EssenceTypes.Water, 99));
            AddTalentRecipe(ShipTalentType.MineReward, 48, new TalentRecipe(EssenceTypes.Fire, 209), new TalentRecipe(EssenceTypes.Water, 105));
            AddTalentRecipe(ShipTalentType.MineReward, 49, new TalentRecipe(EssenceTypes.Fire, 222), new TalentRecipe(EssenceTypes.Water, 111));
            // Level 50: 235 Fire, 117 Water.
            AddTalentRecipe(ShipTalentType.MineReward, 50, new TalentRecipe(EssenceTypes.Fire, 235), new TalentRecipe(EssenceTypes.Water, 117));
            AddTalentRecipe(ShipTalentType.MineReward, 51, new TalentRecipe(EssenceTypes.Fire, 249), new TalentRecipe(EssenceTypes.Water, 124));
            AddTalentRecipe(ShipTalentType.MineReward, 52, new TalentRecipe(EssenceTypes.Fire, 264), new TalentRecipe(EssenceTypes.Water, 132));
            AddTalentRecipe(ShipTalentType.MineReward, 53, new TalentRecipe(EssenceTypes.Fire, 280), new TalentRecipe(EssenceTypes.Water, 140));
            AddTalentRecipe(ShipTalentType.MineReward, 54, new TalentRecipe(EssenceTypes.Fire, 297), new TalentRecipe(EssenceTypes.Water, 148));
            AddTalentRecipe(ShipTalentType.MineReward, 55, new TalentRecipe(EssenceTypes.Fire, 314), new TalentRecipe(EssenceTypes.Water, 157));
            AddTalentRecipe(ShipTalentType.MineReward, 56, new TalentRecipe(EssenceTypes.Fire, 333), new TalentRecipe(EssenceTypes.Water, 167));
            AddTalentRecipe(ShipTalentType.MineReward, 57, new TalentRecipe(EssenceTypes.Fire, 353), new TalentRecipe(EssenceTypes.Water, 177));
            AddTalentRecipe(ShipTalentType.MineReward, 58, new TalentRecipe(EssenceTypes.Fire, 374), new TalentRecipe(EssenceTypes.Water, 187));
            AddTalentRecipe(ShipTalentType.MineReward, 59, new TalentRecipe(EssenceTypes.Fire, 397), new TalentRecipe(EssenceTypes.Water, 198));
            // Level 60: 421 Fire and 210 Water. From level 50 that is 421 / 235 ≈ 1.79.
            AddTalentRecipe(ShipTalentType.MineReward, 60, new TalentRecipe(EssenceTypes.Fire, 421), new TalentRecipe(EssenceTypes.Water, 210));
            AddTalentRecipe(ShipTalentType.MineReward, 61, new TalentRecipe(EssenceTypes.Fire, 446), new TalentRecipe(EssenceTypes.Water, 223));
            AddTalentRecipe(ShipTalentType.MineReward, 62, new TalentRecipe(EssenceTypes.Fire, 473), new TalentRecipe(EssenceTypes.Water, 236));
            AddTalentRecipe(ShipTalentType.MineReward, 63, new TalentRecipe(EssenceTypes.Fire, 501), new TalentRecipe(EssenceTypes.Water, 251));
            AddTalentRecipe(ShipTalentType.MineReward, 64, new TalentRecipe(EssenceTypes.Fire, 531), new TalentRecipe(EssenceTypes.Water, 266));
            AddTalentRecipe(ShipTalentType.MineReward, 65, new TalentRecipe(EssenceTypes.Fire, 563), new TalentRecipe(EssenceTypes.Water, 281));
            AddTalentRecipe(ShipTalentType.MineReward, 66, new TalentRecipe(EssenceTypes.Fire, 597), new TalentRecipe(EssenceTypes.Water, 298));
            AddTalentRecipe(ShipTalentType.MineReward, 67, new TalentRecipe(EssenceTypes.Fire, 633), new TalentRecipe(EssenceTypes.Water, 316));
            AddTalentRecipe(ShipTalentType.MineReward, 68, new TalentRecipe(EssenceTypes.Fire, 670), new TalentRecipe(EssenceTypes.Water, 335));
            AddTalentRecipe(ShipTalentType.MineReward, 69, new TalentRecipe(EssenceTypes.Fire, 711), new TalentRecipe(EssenceTypes.Water, 355));
            // Level 70: 753 Fire, 377 Water, matching HeroEfficiency's level-70 amounts.
            AddTalentRecipe(ShipTalentType.MineReward, 70, new TalentRecipe(EssenceTypes.Fire, 753), new TalentRecipe(EssenceTypes.Water, 377));
            AddTalentRecipe(ShipTalentType.MineReward, 71, new TalentRecipe(EssenceTypes.Fire, 799), new TalentRecipe(EssenceTypes.Water, 399));
            AddTalentRecipe(ShipTalentType.MineReward, 72, new TalentRecipe(EssenceTypes.Fire, 846), new TalentRecipe(EssenceTypes.Water, 423));
            AddTalentRecipe(ShipTalentType.MineReward, 73, new TalentRecipe(EssenceTypes.Fire, 897), new TalentRecipe(EssenceTypes.Water, 449));
            AddTalentRecipe(ShipTalentType.MineReward, 74, new TalentRecipe(EssenceTypes.Fire, 951), new TalentRecipe(EssenceTypes.Water, 476));
            // Level 75 passes 1000 for the first time, with 1008 Fire against an exact half of 504
            // Water.
            AddTalentRecipe(ShipTalentType.MineReward, 75, new TalentRecipe(EssenceTypes.Fire, 1008), new TalentRecipe(EssenceTypes.Water, 504));
            AddTalentRecipe(ShipTalentType.MineReward, 76, new TalentRecipe(EssenceTypes.Fire, 1069), new TalentRecipe(EssenceTypes.Water, 534));
            AddTalentRecipe(ShipTalentType.MineReward, 77, new TalentRecipe(EssenceTypes.Fire, 1133), new TalentRecipe(EssenceTypes.Water, 566));
            // Level 78: 1201 Fire and 600 Water, the ladder's level-78 pair.
            AddTalentRecipe(ShipTalentType.MineReward, 78, new TalentRecipe(EssenceTypes.Fire, 1201), new TalentRecipe(EssenceTypes.Water, 600));
            AddTalentRecipe(ShipTalentType.MineReward, 79, new TalentRecipe(EssenceTypes.Fire, 1273), new TalentRecipe(EssenceTypes.Water, 636));
            AddTalentRecipe(ShipTalentType.MineReward, 80, new TalentRecipe(EssenceTypes.Fire, 1349), new TalentRecipe(EssenceTypes.Water, 675));
            AddTalentRecipe(ShipTalentType.MineReward, 81, new TalentRecipe(EssenceTypes.Fire, 1430), new TalentRecipe(EssenceTypes.Water, 715));
            AddTalentRecipe(ShipTalentType.MineReward, 82, new TalentRecipe(EssenceTypes.Fire, 1516), new TalentRecipe(EssenceTypes.Water, 758));
            AddTalentRecipe(ShipTalentType.MineReward, 83, new TalentRecipe(EssenceTypes.Fire, 1607), new TalentRecipe(EssenceTypes.Water, 803));
            // Level 84: 1703 Fire with 852 Water.
            AddTalentRecipe(ShipTalentType.MineReward, 84, new TalentRecipe(EssenceTypes.Fire, 1703), new TalentRecipe(EssenceTypes.Water, 852));
            AddTalentRecipe(ShipTalentType.MineReward, 85, new TalentRecipe(EssenceTypes.Fire, 1805), new TalentRecipe(EssenceTypes.Water, 903));
            AddTalentRecipe(ShipTalentType.MineReward, 86, new TalentRecipe(EssenceTypes.Fire, 1914), new TalentRecipe(EssenceTypes.Water, 957));
            AddTalentRecipe(ShipTalentType.MineReward, 87, new TalentRecipe(EssenceTypes.Fire, 2029), new TalentRecipe(EssenceTypes.Water, 1014));
            AddTalentRecipe(ShipTalentType.MineReward, 88, new TalentRecipe(EssenceTypes.Fire, 2150), new TalentRecipe(EssenceTypes.Water, 1075));
            AddTalentRecipe(ShipTalentType.MineReward, 89, new TalentRecipe(EssenceTypes.Fire, 2279), new TalentRecipe(EssenceTypes.Water, 1140));
            // Level 90 reaches the ladder maximum of 2416 Fire, paired with exactly half, 1208
            // Water.
            AddTalentRecipe(ShipTalentType.MineReward, 90, new TalentRecipe(EssenceTypes.Fire, 2416), new TalentRecipe(EssenceTypes.Water, 1208));
            // Level 91 copies level 90, so the last two MineReward levels cost the same.
            AddTalentRecipe(ShipTalentType.MineReward, 91, new TalentRecipe(EssenceTypes.Fire, 2416), new TalentRecipe(EssenceTypes.Water, 1208));

            // LeagueMineCostCut matches MineReward line for line. The same essences switch at the
            // same levels (Wood to Fire at 17, Air to Water at 20), and every level has identical
            // amounts. The two blocks are separate literal calls, so a change to one track's
            // numbers leaves the other unchanged unless it is edited as well.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 1, new TalentRecipe(EssenceTypes.Wood, 13), new TalentRecipe(EssenceTypes.Air, 6));
            // Level 2: 14 Wood and 7 Air, as in MineReward level 2.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 2, new TalentRecipe(EssenceTypes.Wood, 14), new TalentRecipe(EssenceTypes.Air, 7));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 3, new TalentRecipe(EssenceTypes.Wood, 14), new TalentRecipe(EssenceTypes.Air, 7));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 4, new TalentRecipe(EssenceTypes.Wood, 15), new TalentRecipe(EssenceTypes.Air, 8));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 5, new TalentRecipe(EssenceTypes.Wood, 16), new TalentRecipe(EssenceTypes.Air, 8));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 6, new TalentRecipe(EssenceTypes.Wood, 17), new TalentRecipe(EssenceTypes.Air, 9));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 7, new TalentRecipe(EssenceTypes.Wood, 19), new TalentRecipe(EssenceTypes.Air, 9));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 8, new TalentRecipe(EssenceTypes.Wood, 20), new TalentRecipe(EssenceTypes.Air, 10));
            // Level 9: 21 Wood and 11 Air. The Air amount equals level 10's, as in the other
            // tracks.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 9, new TalentRecipe(EssenceTypes.Wood, 21), new TalentRecipe(EssenceTypes.Air, 11));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 10, new TalentRecipe(EssenceTypes.Wood, 22), new TalentRecipe(EssenceTypes.Air, 11));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 11, new TalentRecipe(EssenceTypes.Wood, 24), new TalentRecipe(EssenceTypes.Air, 12));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 12, new TalentRecipe(EssenceTypes.Wood, 25), new TalentRecipe(EssenceTypes.Air, 13));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 13, new TalentRecipe(EssenceTypes.Wood, 27), new TalentRecipe(EssenceTypes.Air, 13));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 14, new TalentRecipe(EssenceTypes.Wood, 29), new TalentRecipe(EssenceTypes.Air, 14));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 15, new TalentRecipe(EssenceTypes.Wood, 30), new TalentRecipe(EssenceTypes.Air, 15));
            // Level 16 is this track's last Wood line, at 32 Wood and 16 Air.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 16, new TalentRecipe(EssenceTypes.Wood, 32), new TalentRecipe(EssenceTypes.Air, 16));
            // At level 17 the first recipe changes from Wood to Fire, as MineReward does, with 34
            // Fire against 17 Air.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 17, new TalentRecipe(EssenceTypes.Fire, 34), new TalentRecipe(EssenceTypes.Air, 17));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 18, new TalentRecipe(EssenceTypes.Fire, 36), new TalentRecipe(EssenceTypes.Air, 18));
            // Level 19, 39 Fire and 19 Air, is the last line here that charges Air.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 19, new TalentRecipe(EssenceTypes.Fire, 39), new TalentRecipe(EssenceTypes.Air, 19));
            // The second recipe changes from Air to Water at level 20, with 41 Fire and 20 Water.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 20, new TalentRecipe(EssenceTypes.Fire, 41), new TalentRecipe(EssenceTypes.Water, 20));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 21, new TalentRecipe(EssenceTypes.Fire, 43), new TalentRecipe(EssenceTypes.Water, 22));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 22, new TalentRecipe(EssenceTypes.Fire, 46), new TalentRecipe(EssenceTypes.Water, 23));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 23, new TalentRecipe(EssenceTypes.Fire, 49), new TalentRecipe(EssenceTypes.Water, 24));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 24, new TalentRecipe(EssenceTypes.Fire, 52), new TalentRecipe(EssenceTypes.Water, 25));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 25, new TalentRecipe(EssenceTypes.Fire, 55), new TalentRecipe(EssenceTypes.Water, 27));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 26, new TalentRecipe(EssenceTypes.Fire, 58), new TalentRecipe(EssenceTypes.Water, 29));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 27, new TalentRecipe(EssenceTypes.Fire, 61), new TalentRecipe(EssenceTypes.Water, 30));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 28, new TalentRecipe(EssenceTypes.Fire, 65), new TalentRecipe(EssenceTypes.Water, 32));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 29, new TalentRecipe(EssenceTypes.Fire, 69), new TalentRecipe(EssenceTypes.Water, 34));
            // Level 30: 73 Fire and 36 Water.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 30, new TalentRecipe(EssenceTypes.Fire, 73), new TalentRecipe(EssenceTypes.Water, 36));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 31, new TalentRecipe(EssenceTypes.Fire, 78), new TalentRecipe(EssenceTypes.Water, 39));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 32, new TalentRecipe(EssenceTypes.Fire, 82), new TalentRecipe(EssenceTypes.Water, 41));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 33, new TalentRecipe(EssenceTypes.Fire, 87), new TalentRecipe(EssenceTypes.Water, 43));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 34, new TalentRecipe(EssenceTypes.Fire, 92), new TalentRecipe(EssenceTypes.Water, 46));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 35, new TalentRecipe(EssenceTypes.Fire, 98), new TalentRecipe(EssenceTypes.Water, 49));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 36, new TalentRecipe(EssenceTypes.Fire, 104), new TalentRecipe(EssenceTypes.Water, 52));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 37, new TalentRecipe(EssenceTypes.Fire, 110), new TalentRecipe(EssenceTypes.Water, 55));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 38, new TalentRecipe(EssenceTypes.Fire, 117), new TalentRecipe(EssenceTypes.Water, 58));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 39, new TalentRecipe(EssenceTypes.Fire, 124), new TalentRecipe(EssenceTypes.Water, 61));
            // Level 40: 131 Fire, 65 Water.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 40, new TalentRecipe(EssenceTypes.Fire, 131), new TalentRecipe(EssenceTypes.Water, 65));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 41, new TalentRecipe(EssenceTypes.Fire, 139), new TalentRecipe(EssenceTypes.Water, 69));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 42, new TalentRecipe(EssenceTypes.Fire, 147), new TalentRecipe(EssenceTypes.Water, 73));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 43, new TalentRecipe(EssenceTypes.Fire, 156), new TalentRecipe(EssenceTypes.Water, 78));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 44, new TalentRecipe(EssenceTypes.Fire, 166), new TalentRecipe(EssenceTypes.Water, 83));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 45, new TalentRecipe(EssenceTypes.Fire, 176), new TalentRecipe(EssenceTypes.Water, 88));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 46, new TalentRecipe(EssenceTypes.Fire, 186), new TalentRecipe(EssenceTypes.Water, 93));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 47, new TalentRecipe(EssenceTypes.Fire, 197), new TalentRecipe(EssenceTypes.Water, 99));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 48, new TalentRecipe(EssenceTypes.Fire, 209), new TalentRecipe(EssenceTypes.Water, 105));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 49, new TalentRecipe(EssenceTypes.Fire, 222), new TalentRecipe(EssenceTypes.Water, 111));
            // Level 50: 235 Fire, 117 Water, equal to MineReward level 50.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 50, new TalentRecipe(EssenceTypes.Fire, 235), new TalentRecipe(EssenceTypes.Water, 117));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 51, new TalentRecipe(EssenceTypes.Fire, 249), new TalentRecipe(EssenceTypes.Water, 124));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 52, new TalentRecipe(EssenceTypes.Fire, 264), new TalentRecipe(EssenceTypes.Water, 132));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 53, new TalentRecipe(EssenceTypes.Fire, 280), new TalentRecipe(EssenceTypes.Water, 140));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 54, new TalentRecipe(EssenceTypes.Fire, 297), new TalentRecipe(EssenceTypes.Water, 148));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 55, new TalentRecipe(EssenceTypes.Fire, 314), new TalentRecipe(EssenceTypes.Water, 157));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 56, new TalentRecipe(EssenceTypes.Fire, 333), new TalentRecipe(EssenceTypes.Water, 167));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 57, new TalentRecipe(EssenceTypes.Fire, 353), new TalentRecipe(EssenceTypes.Water, 177));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 58, new TalentRecipe(EssenceTypes.Fire, 374), new TalentRecipe(EssenceTypes.Water, 187));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 59, new TalentRecipe(EssenceTypes.Fire, 397), new TalentRecipe(EssenceTypes.Water, 198));
            // Level 60: 421 Fire and 210 Water.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 60, new TalentRecipe(EssenceTypes.Fire, 421), new TalentRecipe(EssenceTypes.Water, 210));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 61, new TalentRecipe(EssenceTypes.Fire, 446), new TalentRecipe(EssenceTypes.Water, 223));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 62, new TalentRecipe(EssenceTypes.Fire, 473), new TalentRecipe(EssenceTypes.Water, 236));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 63, new TalentRecipe(EssenceTypes.Fire, 501), new TalentRecipe(EssenceTypes.Water, 251));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 64, new TalentRecipe(EssenceTypes.Fire, 531), new TalentRecipe(EssenceTypes.Water, 266));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 65, new TalentRecipe(EssenceTypes.Fire, 563), new TalentRecipe(EssenceTypes.Water, 281));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 66, new TalentRecipe(EssenceTypes.Fire, 597), new TalentRecipe(EssenceTypes.Water, 298));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 67, new TalentRecipe(EssenceTypes.Fire, 633), new TalentRecipe(EssenceTypes.Water, 316));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 68, new TalentRecipe(EssenceTypes.Fire, 670), new TalentRecipe(EssenceTypes.Water, 335));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 69, new TalentRecipe(EssenceTypes.Fire, 711), new TalentRecipe(EssenceTypes.Water, 355));
            // Level 70: 753 Fire and 377 Water.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 70, new TalentRecipe(EssenceTypes.Fire, 753), new TalentRecipe(EssenceTypes.Water, 377));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 71, new TalentRecipe(EssenceTypes.Fire, 799), new TalentRecipe(EssenceTypes.Water, 399));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 72, new TalentRecipe(EssenceTypes.Fire, 846), new TalentRecipe(EssenceTypes.Water, 423));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 73, new TalentRecipe(EssenceTypes.Fire, 897), new TalentRecipe(EssenceTypes.Water, 449));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 74, new TalentRecipe(EssenceTypes.Fire, 951), new TalentRecipe(EssenceTypes.Water, 476));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 75, new TalentRecipe(EssenceTypes.Fire, 1008), new TalentRecipe(EssenceTypes.Water, 504));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 76, new TalentRecipe(EssenceTypes.Fire, 1069), new TalentRecipe(EssenceTypes.Water, 534));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 77, new TalentRecipe(EssenceTypes.Fire, 1133), new TalentRecipe(EssenceTypes.Water, 566));
            // Level 78: 1201 Fire and 600 Water.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 78, new TalentRecipe(EssenceTypes.Fire, 1201), new TalentRecipe(EssenceTypes.Water, 600));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 79, new TalentRecipe(EssenceTypes.Fire, 1273), new TalentRecipe(EssenceTypes.Water, 636));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 80, new TalentRecipe(EssenceTypes.Fire, 1349), new TalentRecipe(EssenceTypes.Water, 675));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 81, new TalentRecipe(EssenceTypes.Fire, 1430), new TalentRecipe(EssenceTypes.Water, 715));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 82, new TalentRecipe(EssenceTypes.Fire, 1516), new TalentRecipe(EssenceTypes.Water, 758));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 83, new TalentRecipe(EssenceTypes.Fire, 1607), new TalentRecipe(EssenceTypes.Water, 803));
            // Level 84: 1703 Fire, 852 Water.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 84, new TalentRecipe(EssenceTypes.Fire, 1703), new TalentRecipe(EssenceTypes.Water, 852));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 85, new TalentRecipe(EssenceTypes.Fire, 1805), new TalentRecipe(EssenceTypes.Water, 903));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 86, new TalentRecipe(EssenceTypes.Fire, 1914), new TalentRecipe(EssenceTypes.Water, 957));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 87, new TalentRecipe(EssenceTypes.Fire, 2029), new TalentRecipe(EssenceTypes.Water, 1014));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 88, new TalentRecipe(EssenceTypes.Fire, 2150), new TalentRecipe(EssenceTypes.Water, 1075));
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 89, new TalentRecipe(EssenceTypes.Fire, 2279), new TalentRecipe(EssenceTypes.Water, 1140));
            // Level 90 reaches 2416 Fire and 1208 Water, the highest amounts this track charges.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 90, new TalentRecipe(EssenceTypes.Fire, 2416), new TalentRecipe(EssenceTypes.Water, 1208));
            // Level 91 repeats level 90's 2416 Fire and 1208 Water.
            AddTalentRecipe(ShipTalentType.LeagueMineCostCut, 91, new TalentRecipe(EssenceTypes.Fire, 2416), new TalentRecipe(EssenceTypes.Water, 1208));

            // NodeSpawnCDReduction runs 91 levels. It charges Poison first at every level, with
            // amounts equal to ComboBonus's Poison column. Its second recipe is Air for levels 1
            // to 19 and Stone from level 20 on, with amounts on the same half ladder.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 1, new TalentRecipe(EssenceTypes.Poison, 13), new TalentRecipe(EssenceTypes.Air, 6));
            // Level 2: 14 Poison and 7 Air, equal to level 3's costs.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 2, new TalentRecipe(EssenceTypes.Poison, 14), new TalentRecipe(EssenceTypes.Air, 7));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 3, new TalentRecipe(EssenceTypes.Poison, 14), new TalentRecipe(EssenceTypes.Air, 7));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 4, new TalentRecipe(EssenceTypes.Poison, 15), new TalentRecipe(EssenceTypes.Air, 8));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 5, new TalentRecipe(EssenceTypes.Poison, 16), new TalentRecipe(EssenceTypes.Air, 8));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 6, new TalentRecipe(EssenceTypes.Poison, 17), new TalentRecipe(EssenceTypes.Air, 9));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 7, new TalentRecipe(EssenceTypes.Poison, 19), new TalentRecipe(EssenceTypes.Air, 9));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 8, new TalentRecipe(EssenceTypes.Poison, 20), new TalentRecipe(EssenceTypes.Air, 10));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 9, new TalentRecipe(EssenceTypes.Poison, 21), new TalentRecipe(EssenceTypes.Air, 11));
            // Level 10: 22 Poison and 11 Air.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 10, new TalentRecipe(EssenceTypes.Poison, 22), new TalentRecipe(EssenceTypes.Air, 11));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 11, new TalentRecipe(EssenceTypes.Poison, 24), new TalentRecipe(EssenceTypes.Air, 12));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 12, new TalentRecipe(EssenceTypes.Poison, 25), new TalentRecipe(EssenceTypes.Air, 13));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 13, new TalentRecipe(EssenceTypes.Poison, 27), new TalentRecipe(EssenceTypes.Air, 13));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 14, new TalentRecipe(EssenceTypes.Poison, 29), new TalentRecipe(EssenceTypes.Air, 14));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 15, new TalentRecipe(EssenceTypes.Poison, 30), new TalentRecipe(EssenceTypes.Air, 15));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 16, new TalentRecipe(EssenceTypes.Poison, 32), new TalentRecipe(EssenceTypes.Air, 16));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 17, new TalentRecipe(EssenceTypes.Poison, 34), new TalentRecipe(EssenceTypes.Air, 17));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 18, new TalentRecipe(EssenceTypes.Poison, 36), new TalentRecipe(EssenceTypes.Air, 18));
            // Level 19 is the last line charging Air, at 39 Poison and 19 Air. The Air total over
            // levels 1 to 19 is 223, as in MineReward.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 19, new TalentRecipe(EssenceTypes.Poison, 39), new TalentRecipe(EssenceTypes.Air, 19));
            // From level 20 the second recipe is Stone. Its amount continues from Air without a
            // jump: 19 Air at level 19, then 20 Stone here.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 20, new TalentRecipe(EssenceTypes.Poison, 41), new TalentRecipe(EssenceTypes.Stone, 20));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 21, new TalentRecipe(EssenceTypes.Poison, 43), new TalentRecipe(EssenceTypes.Stone, 22));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 22, new TalentRecipe(EssenceTypes.Poison, 46), new TalentRecipe(EssenceTypes.Stone, 23));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 23, new TalentRecipe(EssenceTypes.Poison, 49), new TalentRecipe(EssenceTypes.Stone, 24));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 24, new TalentRecipe(EssenceTypes.Poison, 52), new TalentRecipe(EssenceTypes.Stone, 25));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 25, new TalentRecipe(EssenceTypes.Poison, 55), new TalentRecipe(EssenceTypes.Stone, 27));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 26, new TalentRecipe(EssenceTypes.Poison, 58), new TalentRecipe(EssenceTypes.Stone, 29));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 27, new TalentRecipe(EssenceTypes.Poison, 61), new TalentRecipe(EssenceTypes.Stone, 30));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 28, new TalentRecipe(EssenceTypes.Poison, 65), new TalentRecipe(EssenceTypes.Stone, 32));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 29, new TalentRecipe(EssenceTypes.Poison, 69), new TalentRecipe(EssenceTypes.Stone, 34));
            // Level 30: 73 Poison, 36 Stone.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 30, new TalentRecipe(EssenceTypes.Poison, 73), new TalentRecipe(EssenceTypes.Stone, 36));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 31, new TalentRecipe(EssenceTypes.Poison, 78), new TalentRecipe(EssenceTypes.Stone, 39));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 32, new TalentRecipe(EssenceTypes.Poison, 82), new TalentRecipe(EssenceTypes.Stone, 41));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 33, new TalentRecipe(EssenceTypes.Poison, 87), new TalentRecipe(EssenceTypes.Stone, 43));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 34, new TalentRecipe(EssenceTypes.Poison, 92), new TalentRecipe(EssenceTypes.Stone, 46));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 35, new TalentRecipe(EssenceTypes.Poison, 98), new TalentRecipe(EssenceTypes.Stone, 49));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 36, new TalentRecipe(EssenceTypes.Poison, 104), new TalentRecipe(EssenceTypes.Stone, 52));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 37, new TalentRecipe(EssenceTypes.Poison, 110), new TalentRecipe(EssenceTypes.Stone, 55));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 38, new TalentRecipe(EssenceTypes.Poison, 117), new TalentRecipe(EssenceTypes.Stone, 58));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 39, new TalentRecipe(EssenceTypes.Poison, 124), new TalentRecipe(EssenceTypes.Stone, 61));
            // Level 40: 131 Poison and 65 Stone. 131 / 73 ≈ 1.79 over ten levels.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 40, new TalentRecipe(EssenceTypes.Poison, 131), new TalentRecipe(EssenceTypes.Stone, 65));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 41, new TalentRecipe(EssenceTypes.Poison, 139), new TalentRecipe(EssenceTypes.Stone, 69));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 42, new TalentRecipe(EssenceTypes.Poison, 147), new TalentRecipe(EssenceTypes.Stone, 73));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 43, new TalentRecipe(EssenceTypes.Poison, 156), new TalentRecipe(EssenceTypes.Stone, 78));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 44, new TalentRecipe(EssenceTypes.Poison, 166), new TalentRecipe(EssenceTypes.Stone, 83));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 45, new TalentRecipe(EssenceTypes.Poison, 176), new TalentRecipe(EssenceTypes.Stone, 88));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 46, new TalentRecipe(EssenceTypes.Poison, 186), new TalentRecipe(EssenceTypes.Stone, 93));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 47, new TalentRecipe(EssenceTypes.Poison, 197), new TalentRecipe(EssenceTypes.Stone, 99));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 48, new TalentRecipe(EssenceTypes.Poison, 209), new TalentRecipe(EssenceTypes.Stone, 105));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 49, new TalentRecipe(EssenceTypes.Poison, 222), new TalentRecipe(EssenceTypes.Stone, 111));
            // Level 50: 235 Poison, 117 Stone.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 50, new TalentRecipe(EssenceTypes.Poison, 235), new TalentRecipe(EssenceTypes.Stone, 117));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 51, new TalentRecipe(EssenceTypes.Poison, 249), new TalentRecipe(EssenceTypes.Stone, 124));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 52, new TalentRecipe(EssenceTypes.Poison, 264), new TalentRecipe(EssenceTypes.Stone, 132));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 53, new TalentRecipe(EssenceTypes.Poison, 280), new TalentRecipe(EssenceTypes.Stone, 140));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 54, new TalentRecipe(EssenceTypes.Poison, 297), new TalentRecipe(EssenceTypes.Stone, 148));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 55, new TalentRecipe(EssenceTypes.Poison, 314), new TalentRecipe(EssenceTypes.Stone, 157));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 56, new TalentRecipe(EssenceTypes.Poison, 333), new TalentRecipe(EssenceTypes.Stone, 167));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 57, new TalentRecipe(EssenceTypes.Poison, 353), new TalentRecipe(EssenceTypes.Stone, 177));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 58, new TalentRecipe(EssenceTypes.Poison, 374), new TalentRecipe(EssenceTypes.Stone, 187));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 59, new TalentRecipe(EssenceTypes.Poison, 397), new TalentRecipe(EssenceTypes.Stone, 198));
            // Level 60: 421 Poison and 210 Stone.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 60, new TalentRecipe(EssenceTypes.Poison, 421), new TalentRecipe(EssenceTypes.Stone, 210));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 61, new TalentRecipe(EssenceTypes.Poison, 446), new TalentRecipe(EssenceTypes.Stone, 223));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 62, new TalentRecipe(EssenceTypes.Poison, 473), new TalentRecipe(EssenceTypes.Stone, 236));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 63, new TalentRecipe(EssenceTypes.Poison, 501), new TalentRecipe(EssenceTypes.Stone, 251));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 64, new TalentRecipe(EssenceTypes.Poison, 531), new TalentRecipe(EssenceTypes.Stone, 266));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 65, new TalentRecipe(EssenceTypes.Poison, 563), new TalentRecipe(EssenceTypes.Stone, 281));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 66, new TalentRecipe(EssenceTypes.Poison, 597), new TalentRecipe(EssenceTypes.Stone, 298));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 67, new TalentRecipe(EssenceTypes.Poison, 633), new TalentRecipe(EssenceTypes.Stone, 316));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 68, new TalentRecipe(EssenceTypes.Poison, 670), new TalentRecipe(EssenceTypes.Stone, 335));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 69, new TalentRecipe(EssenceTypes.Poison, 711), new TalentRecipe(EssenceTypes.Stone, 355));
            // Level 70: 753 Poison, 377 Stone.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 70, new TalentRecipe(EssenceTypes.Poison, 753), new TalentRecipe(EssenceTypes.Stone, 377));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 71, new TalentRecipe(EssenceTypes.Poison, 799), new TalentRecipe(EssenceTypes.Stone, 399));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 72, new TalentRecipe(EssenceTypes.Poison, 846), new TalentRecipe(EssenceTypes.Stone, 423));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 73, new TalentRecipe(EssenceTypes.Poison, 897), new TalentRecipe(EssenceTypes.Stone, 449));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 74, new TalentRecipe(EssenceTypes.Poison, 951), new TalentRecipe(EssenceTypes.Stone, 476));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 75, new TalentRecipe(EssenceTypes.Poison, 1008), new TalentRecipe(EssenceTypes.Stone, 504));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 76, new TalentRecipe(EssenceTypes.Poison, 1069), new TalentRecipe(EssenceTypes.Stone, 534));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 77, new TalentRecipe(EssenceTypes.Poison, 1133), new TalentRecipe(EssenceTypes.Stone, 566));
            // Level 78: 1201 Poison and 600 Stone.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 78, new TalentRecipe(EssenceTypes.Poison, 1201), new TalentRecipe(EssenceTypes.Stone, 600));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 79, new TalentRecipe(EssenceTypes.Poison, 1273), new TalentRecipe(EssenceTypes.Stone, 636));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 80, new TalentRecipe(EssenceTypes.Poison, 1349), new TalentRecipe(EssenceTypes.Stone, 675));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 81, new TalentRecipe(EssenceTypes.Poison, 1430), new TalentRecipe(EssenceTypes.Stone, 715));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 82, new TalentRecipe(EssenceTypes.Poison, 1516), new TalentRecipe(EssenceTypes.Stone, 758));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 83, new TalentRecipe(EssenceTypes.Poison, 1607), new TalentRecipe(EssenceTypes.Stone, 803));
            // Level 84: 1703 Poison, 852 Stone.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 84, new TalentRecipe(EssenceTypes.Poison, 1703), new TalentRecipe(EssenceTypes.Stone, 852));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 85, new TalentRecipe(EssenceTypes.Poison, 1805), new TalentRecipe(EssenceTypes.Stone, 903));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 86, new TalentRecipe(EssenceTypes.Poison, 1914), new TalentRecipe(EssenceTypes.Stone, 957));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 87, new TalentRecipe(EssenceTypes.Poison, 2029), new TalentRecipe(EssenceTypes.Stone, 1014));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 88, new TalentRecipe(EssenceTypes.Poison, 2150), new TalentRecipe(EssenceTypes.Stone, 1075));
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 89, new TalentRecipe(EssenceTypes.Poison, 2279), new TalentRecipe(EssenceTypes.Stone, 1140));
            // Level 90: 2416 Poison and 1208 Stone, the top of the ladder.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 90, new TalentRecipe(EssenceTypes.Poison, 2416), new TalentRecipe(EssenceTypes.Stone, 1208));
            // Level 91 repeats level 90's pair, so this track's cost stops rising after level 90.
            AddTalentRecipe(ShipTalentType.NodeSpawnCDReduction, 91, new TalentRecipe(EssenceTypes.Poison, 2416), new TalentRecipe(EssenceTypes.Stone, 1208));

            // NodesQuantity runs six levels, charging Air first and Poison second. Its amounts
            // equal BaseHPRegen's level by level (27/13, 58/29, 124/62, 264/132, 563/281,
            // 1201/600), with Poison in place of Fire. Each level is about 2.13 times the previous
            // one.
            AddTalentRecipe(ShipTalentType.NodesQuantity, 1, new TalentRecipe(EssenceTypes.Air, 27), new TalentRecipe(EssenceTypes.Poison, 13));
            AddTalentRecipe(ShipTalentType.NodesQuantity, 2, new TalentRecipe(EssenceTypes.Air, 58), new TalentRecipe(EssenceTypes.Poison, 29));
            // Level 3: 124 Air and 62 Poison, an exact two-to-one pair.
            AddTalentRecipe(ShipTalentType.NodesQuantity, 3, new TalentRecipe(EssenceTypes.Air, 124), new TalentRecipe(EssenceTypes.Poison, 62));
            AddTalentRecipe(ShipTalentType.NodesQuantity, 4, new TalentRecipe(EssenceTypes.Air, 264), new TalentRecipe(EssenceTypes.Poison, 132));
            // 563 Air with 281 Poison. Half of 563 is 281.5, stored as 281, the same choice as
            // BaseHPRegen level 5.
            AddTalentRecipe(ShipTalentType.NodesQuantity, 5, new TalentRecipe(EssenceTypes.Air, 563), new TalentRecipe(EssenceTypes.Poison, 281));
            // Level 6 closes NodesQuantity. Summed over the track, it costs 2237 Air and 1117
            // Poison, the same totals as BaseHPRegen.
            AddTalentRecipe(ShipTalentType.NodesQuantity, 6, new TalentRecipe(EssenceTypes.Air, 1201), new TalentRecipe(EssenceTypes.Poison, 600));

            // OrdersQuantity runs 15 levels, charging Wood first and Air second. Its Wood amounts
            // skip along the shared ladder five places per level for levels 1 to 6: 16, 22, 30,
            // 41, 55 and 73 are ladder levels 5, 10, 15, 20, 25 and 30. That gives growth of about
            // 1.06^5 ≈ 1.34 per level (22 / 16 ≈ 1.38, 73 / 55 ≈ 1.33). The Air amounts are about
            // half.
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 1, new TalentRecipe(EssenceTypes.Wood, 16), new TalentRecipe(EssenceTypes.Air, 8));
            // 22 Wood and 11 Air, exactly one to two, at ladder level 10.
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 2, new TalentRecipe(EssenceTypes.Wood, 22), new TalentRecipe(EssenceTypes.Air, 11));
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 3, new TalentRecipe(EssenceTypes.Wood, 30), new TalentRecipe(EssenceTypes.Air, 15));
            // Level 4: 41 Wood and 20 Air. 41 / 30 ≈ 1.37 over level 3.
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 4, new TalentRecipe(EssenceTypes.Wood, 41), new TalentRecipe(EssenceTypes.Air, 20));
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 5, new TalentRecipe(EssenceTypes.Wood, 55), new TalentRecipe(EssenceTypes.Air, 27));
            // Level 6: 73 Wood (ladder level 30) and 37 Air. Half of 73 is 36.5, stored as 37
            // here, while HeroEfficiency level 30 pairs 73 with 36.
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 6, new TalentRecipe(EssenceTypes.Wood, 73), new TalentRecipe(EssenceTypes.Air, 37));
            // Levels 7 and 8 step only one ladder place each: 78 and 82 are ladder levels 31 and
            // 32, so these costs rise by about six percent rather than a third.
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 7, new TalentRecipe(EssenceTypes.Wood, 78), new TalentRecipe(EssenceTypes.Air, 39));
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 8, new TalentRecipe(EssenceTypes.Wood, 82), new TalentRecipe(EssenceTypes.Air, 41));
            // Level 9 costs 176 Wood, ladder level 45, which is 176 / 82 ≈ 2.15 times level 8's
            // Wood. Air rises from 41 to 88 on the same step.
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 9, new TalentRecipe(EssenceTypes.Wood, 176), new TalentRecipe(EssenceTypes.Air, 88));
            // From level 9 the five-place stride resumes: 176, 235, 314, 421, 563, 753 and 1008
            // are ladder levels 45, 50, 55, 60, 65, 70 and 75.
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 10, new TalentRecipe(EssenceTypes.Wood, 235), new TalentRecipe(EssenceTypes.Air, 117));
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 11, new TalentRecipe(EssenceTypes.Wood, 314), new TalentRecipe(EssenceTypes.Air, 157));
            // Level 12: 421 Wood and 210 Air. 421 / 314 ≈ 1.34, one five-place stride.
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 12, new TalentRecipe(EssenceTypes.Wood, 421), new TalentRecipe(EssenceTypes.Air, 210));
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 13, new TalentRecipe(EssenceTypes.Wood, 563), new TalentRecipe(EssenceTypes.Air, 281));
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 14, new TalentRecipe(EssenceTypes.Wood, 753), new TalentRecipe(EssenceTypes.Air, 377));
            // Level 15 ends OrdersQuantity at 1008 Wood and 504 Air. Summing all 15 lines gives
            // 3867 Wood and 1932 Air.
            AddTalentRecipe(ShipTalentType.OrdersQuantity, 15, new TalentRecipe(EssenceTypes.Wood, 1008), new TalentRecipe(EssenceTypes.Air, 504));

            // ReturnPrimeSpeed runs 91 levels, charging Poison first at every level with the
            // ComboBonus Poison amounts. The second recipe is Air for levels 1 to 17 and Water
            // from level 18. That switch comes two levels earlier than MineReward's Air-to-Water
            // switch at level 20.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 1, new TalentRecipe(EssenceTypes.Poison, 13), new TalentRecipe(EssenceTypes.Air, 6));
            // Level 2: 14 Poison, 7 Air.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 2, new TalentRecipe(EssenceTypes.Poison, 14), new TalentRecipe(EssenceTypes.Air, 7));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 3, new TalentRecipe(EssenceTypes.Poison, 14), new TalentRecipe(EssenceTypes.Air, 7));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 4, new TalentRecipe(EssenceTypes.Poison, 15), new TalentRecipe(EssenceTypes.Air, 8));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 5, new TalentRecipe(EssenceTypes.Poison, 16), new TalentRecipe(EssenceTypes.Air, 8));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 6, new TalentRecipe(EssenceTypes.Poison, 17), new TalentRecipe(EssenceTypes.Air, 9));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 7, new TalentRecipe(EssenceTypes.Poison, 19), new TalentRecipe(EssenceTypes.Air, 9));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 8, new TalentRecipe(EssenceTypes.Poison, 20), new TalentRecipe(EssenceTypes.Air, 10));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 9, new TalentRecipe(EssenceTypes.Poison, 21), new TalentRecipe(EssenceTypes.Air, 11));
            // Level 10: 22 Poison and 11 Air.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 10, new TalentRecipe(EssenceTypes.Poison, 22), new TalentRecipe(EssenceTypes.Air, 11));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 11, new TalentRecipe(EssenceTypes.Poison, 24), new TalentRecipe(EssenceTypes.Air, 12));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 12, new TalentRecipe(EssenceTypes.Poison, 25), new TalentRecipe(EssenceTypes.Air, 13));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 13, new TalentRecipe(EssenceTypes.Poison, 27), new TalentRecipe(EssenceTypes.Air, 13));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 14, new TalentRecipe(EssenceTypes.Poison, 29), new TalentRecipe(EssenceTypes.Air, 14));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 15, new TalentRecipe(EssenceTypes.Poison, 30), new TalentRecipe(EssenceTypes.Air, 15));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 16, new TalentRecipe(EssenceTypes.Poison, 32), new TalentRecipe(EssenceTypes.Air, 16));
            // Level 17 is the last line charging Air, at 34 Poison and 17 Air. Summing Air over
            // levels 1 to 17 gives 186.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 17, new TalentRecipe(EssenceTypes.Poison, 34), new TalentRecipe(EssenceTypes.Air, 17));
            // The second recipe is Water from level 18. The amount carries on from Air: 17 Air at
            // level 17, then 18 Water here.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 18, new TalentRecipe(EssenceTypes.Poison, 36), new TalentRecipe(EssenceTypes.Water, 18));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 19, new TalentRecipe(EssenceTypes.Poison, 39), new TalentRecipe(EssenceTypes.Water, 19));
            // Level 20: 41 Poison and 20 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 20, new TalentRecipe(EssenceTypes.Poison, 41), new TalentRecipe(EssenceTypes.Water, 20));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 21, new TalentRecipe(EssenceTypes.Poison, 43), new TalentRecipe(EssenceTypes.Water, 22));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 22, new TalentRecipe(EssenceTypes.Poison, 46), new TalentRecipe(EssenceTypes.Water, 23));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 23, new TalentRecipe(EssenceTypes.Poison, 49), new TalentRecipe(EssenceTypes.Water, 24));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 24, new TalentRecipe(EssenceTypes.Poison, 52), new TalentRecipe(EssenceTypes.Water, 25));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 25, new TalentRecipe(EssenceTypes.Poison, 55), new TalentRecipe(EssenceTypes.Water, 27));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 26, new TalentRecipe(EssenceTypes.Poison, 58), new TalentRecipe(EssenceTypes.Water, 29));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 27, new TalentRecipe(EssenceTypes.Poison, 61), new TalentRecipe(EssenceTypes.Water, 30));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 28, new TalentRecipe(EssenceTypes.Poison, 65), new TalentRecipe(EssenceTypes.Water, 32));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 29, new TalentRecipe(EssenceTypes.Poison, 69), new TalentRecipe(EssenceTypes.Water, 34));
            // Level 30: 73 Poison and 36 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 30, new TalentRecipe(EssenceTypes.Poison, 73), new TalentRecipe(EssenceTypes.Water, 36));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 31, new TalentRecipe(EssenceTypes.Poison, 78), new TalentRecipe(EssenceTypes.Water, 39));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 32, new TalentRecipe(EssenceTypes.Poison, 82), new TalentRecipe(EssenceTypes.Water, 41));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 33, new TalentRecipe(EssenceTypes.Poison, 87), new TalentRecipe(EssenceTypes.Water, 43));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 34, new TalentRecipe(EssenceTypes.Poison, 92), new TalentRecipe(EssenceTypes.Water, 46));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 35, new TalentRecipe(EssenceTypes.Poison, 98), new TalentRecipe(EssenceTypes.Water, 49));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 36, new TalentRecipe(EssenceTypes.Poison, 104), new TalentRecipe(EssenceTypes.Water, 52));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 37, new TalentRecipe(EssenceTypes.Poison, 110), new TalentRecipe(EssenceTypes.Water, 55));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 38, new TalentRecipe(EssenceTypes.Poison, 117), new TalentRecipe(EssenceTypes.Water, 58));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 39, new TalentRecipe(EssenceTypes.Poison, 124), new TalentRecipe(EssenceTypes.Water, 61));
            // Level 40: 131 Poison, 65 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 40, new TalentRecipe(EssenceTypes.Poison, 131), new TalentRecipe(EssenceTypes.Water, 65));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 41, new TalentRecipe(EssenceTypes.Poison, 139), new TalentRecipe(EssenceTypes.Water, 69));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 42, new TalentRecipe(EssenceTypes.Poison, 147), new TalentRecipe(EssenceTypes.Water, 73));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 43, new TalentRecipe(EssenceTypes.Poison, 156), new TalentRecipe(EssenceTypes.Water, 78));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 44, new TalentRecipe(EssenceTypes.Poison, 166), new TalentRecipe(EssenceTypes.Water, 83));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 45, new TalentRecipe(EssenceTypes.Poison, 176), new TalentRecipe(EssenceTypes.Water, 88));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 46, new TalentRecipe(EssenceTypes.Poison, 186), new TalentRecipe(EssenceTypes.Water, 93));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 47, new TalentRecipe(EssenceTypes.Poison, 197), new TalentRecipe(EssenceTypes.Water, 99));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 48, new TalentRecipe(EssenceTypes.Poison, 209), new TalentRecipe(EssenceTypes.Water, 105));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 49, new TalentRecipe(EssenceTypes.Poison, 222), new TalentRecipe(EssenceTypes.Water, 111));
            // Level 50: 235 Poison and 117 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 50, new TalentRecipe(EssenceTypes.Poison, 235), new TalentRecipe(EssenceTypes.Water, 117));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 51, new TalentRecipe(EssenceTypes.Poison, 249), new TalentRecipe(EssenceTypes.Water, 124));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 52, new TalentRecipe(EssenceTypes.Poison, 264), new TalentRecipe(EssenceTypes.Water, 132));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 53, new TalentRecipe(EssenceTypes.Poison, 280), new TalentRecipe(EssenceTypes.Water, 140));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 54, new TalentRecipe(EssenceTypes.Poison, 297), new TalentRecipe(EssenceTypes.Water, 148));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 55, new TalentRecipe(EssenceTypes.Poison, 314), new TalentRecipe(EssenceTypes.Water, 157));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 56, new TalentRecipe(EssenceTypes.Poison, 333), new TalentRecipe(EssenceTypes.Water, 167));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 57, new TalentRecipe(EssenceTypes.Poison, 353), new TalentRecipe(EssenceTypes.Water, 177));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 58, new TalentRecipe(EssenceTypes.Poison, 374), new TalentRecipe(EssenceTypes.Water, 187));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 59, new TalentRecipe(EssenceTypes.Poison, 397), new TalentRecipe(EssenceTypes.Water, 198));
            // Level 60: 421 Poison, 210 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 60, new TalentRecipe(EssenceTypes.Poison, 421), new TalentRecipe(EssenceTypes.Water, 210));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 61, new TalentRecipe(EssenceTypes.Poison, 446), new TalentRecipe(EssenceTypes.Water, 223));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 62, new TalentRecipe(EssenceTypes.Poison, 473), new TalentRecipe(EssenceTypes.Water, 236));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 63, new TalentRecipe(EssenceTypes.Poison, 501), new TalentRecipe(EssenceTypes.Water, 251));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 64, new TalentRecipe(EssenceTypes.Poison, 531), new TalentRecipe(EssenceTypes.Water, 266));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 65, new TalentRecipe(EssenceTypes.Poison, 563), new TalentRecipe(EssenceTypes.Water, 281));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 66, new TalentRecipe(EssenceTypes.Poison, 597), new TalentRecipe(EssenceTypes.Water, 298));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 67, new TalentRecipe(EssenceTypes.Poison, 633), new TalentRecipe(EssenceTypes.Water, 316));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 68, new TalentRecipe(EssenceTypes.Poison, 670), new TalentRecipe(EssenceTypes.Water, 335));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 69, new TalentRecipe(EssenceTypes.Poison, 711), new TalentRecipe(EssenceTypes.Water, 355));
            // Level 70: 753 Poison and 377 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 70, new TalentRecipe(EssenceTypes.Poison, 753), new TalentRecipe(EssenceTypes.Water, 377));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 71, new TalentRecipe(EssenceTypes.Poison, 799), new TalentRecipe(EssenceTypes.Water, 399));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 72, new TalentRecipe(EssenceTypes.Poison, 846), new TalentRecipe(EssenceTypes.Water, 423));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 73, new TalentRecipe(EssenceTypes.Poison, 897), new TalentRecipe(EssenceTypes.Water, 449));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 74, new TalentRecipe(EssenceTypes.Poison, 951), new TalentRecipe(EssenceTypes.Water, 476));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 75, new TalentRecipe(EssenceTypes.Poison, 1008), new TalentRecipe(EssenceTypes.Water, 504));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 76, new TalentRecipe(EssenceTypes.Poison, 1069), new TalentRecipe(EssenceTypes.Water, 534));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 77, new TalentRecipe(EssenceTypes.Poison, 1133), new TalentRecipe(EssenceTypes.Water, 566));
            // Level 78: 1201 Poison and 600 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 78, new TalentRecipe(EssenceTypes.Poison, 1201), new TalentRecipe(EssenceTypes.Water, 600));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 79, new TalentRecipe(EssenceTypes.Poison, 1273), new TalentRecipe(EssenceTypes.Water, 636));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 80, new TalentRecipe(EssenceTypes.Poison, 1349), new TalentRecipe(EssenceTypes.Water, 675));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 81, new TalentRecipe(EssenceTypes.Poison, 1430), new TalentRecipe(EssenceTypes.Water, 715));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 82, new TalentRecipe(EssenceTypes.Poison, 1516), new TalentRecipe(EssenceTypes.Water, 758));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 83, new TalentRecipe(EssenceTypes.Poison, 1607), new TalentRecipe(EssenceTypes.Water, 803));
            // Level 84: 1703 Poison and 852 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 84, new TalentRecipe(EssenceTypes.Poison, 1703), new TalentRecipe(EssenceTypes.Water, 852));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 85, new TalentRecipe(EssenceTypes.Poison, 1805), new TalentRecipe(EssenceTypes.Water, 903));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 86, new TalentRecipe(EssenceTypes.Poison, 1914), new TalentRecipe(EssenceTypes.Water, 957));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 87, new TalentRecipe(EssenceTypes.Poison, 2029), new TalentRecipe(EssenceTypes.Water, 1014));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 88, new TalentRecipe(EssenceTypes.Poison, 2150), new TalentRecipe(EssenceTypes.Water, 1075));
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 89, new TalentRecipe(EssenceTypes.Poison, 2279), new TalentRecipe(EssenceTypes.Water, 1140));
            // Level 90 charges the ladder maximum, 2416 Poison, with 1208 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 90, new TalentRecipe(EssenceTypes.Poison, 2416), new TalentRecipe(EssenceTypes.Water, 1208));
            // Level 91 repeats level 90's 2416 Poison and 1208 Water.
            AddTalentRecipe(ShipTalentType.ReturnPrimeSpeed, 91, new TalentRecipe(EssenceTypes.Poison, 2416), new TalentRecipe(EssenceTypes.Water, 1208));

            // StartPrime runs 91 levels and changes both essence types at the same level. Levels 1
            // to 17 charge Air and Poison, and levels 18 to 91 charge Stone and Wood. The amounts
            // follow the shared ladder and its half throughout, so the switch changes only which
            // essences are charged, not how much.
            AddTalentRecipe(ShipTalentType.StartPrime, 1, new TalentRecipe(EssenceTypes.Air, 13), new TalentRecipe(EssenceTypes.Poison, 6));
            // Level 2: 14 Air and 7 Poison.
            AddTalentRecipe(ShipTalentType.StartPrime, 2, new TalentRecipe(EssenceTypes.Air, 14), new TalentRecipe(EssenceTypes.Poison, 7));
            AddTalentRecipe(ShipTalentType.StartPrime, 3, new TalentRecipe(EssenceTypes.Air, 14), new TalentRecipe(EssenceTypes.Poison, 7));
            AddTalentRecipe(ShipTalentType.StartPrime, 4, new TalentRecipe(EssenceTypes.Air, 15), new TalentRecipe(EssenceTypes.Poison, 8));
            AddTalentRecipe(ShipTalentType.StartPrime, 5, new TalentRecipe(EssenceTypes.Air, 16), new TalentRecipe(EssenceTypes.Poison, 8));
            AddTalentRecipe(ShipTalentType.StartPrime, 6, new TalentRecipe(EssenceTypes.Air, 17), new TalentRecipe(EssenceTypes.Poison, 9));
            AddTalentRecipe(ShipTalentType.StartPrime, 7, new TalentRecipe(EssenceTypes.Air, 19), new TalentRecipe(EssenceTypes.Poison, 9));
            AddTalentRecipe(ShipTalentType.StartPrime, 8, new TalentRecipe(EssenceTypes.Air, 20), new TalentRecipe(EssenceTypes.Poison, 10));
            AddTalentRecipe(ShipTalentType.StartPrime, 9, new TalentRecipe(EssenceTypes.Air, 21), new TalentRecipe(EssenceTypes.Poison, 11));
            // Level 10: 22 Air, 11 Poison.
            AddTalentRecipe(ShipTalentType.StartPrime, 10, new TalentRecipe(EssenceTypes.Air, 22), new TalentRecipe(EssenceTypes.Poison, 11));
            AddTalentRecipe(ShipTalentType.StartPrime, 11, new TalentRecipe(EssenceTypes.Air, 24), new TalentRecipe(EssenceTypes.Poison, 12));
            AddTalentRecipe(ShipTalentType.StartPrime, 12, new TalentRecipe(EssenceTypes.Air, 25), new TalentRecipe(EssenceTypes.Poison, 13));
            AddTalentRecipe(ShipTalentType.StartPrime, 13, new TalentRecipe(EssenceTypes.Air, 27), new TalentRecipe(EssenceTypes.Poison, 13));
            AddTalentRecipe(ShipTalentType.StartPrime, 14, new TalentRecipe(EssenceTypes.Air, 29), new TalentRecipe(EssenceTypes.Poison, 14));
            AddTalentRecipe(ShipTalentType.StartPrime, 15, new TalentRecipe(EssenceTypes.Air, 30), new TalentRecipe(EssenceTypes.Poison, 15));
            AddTalentRecipe(ShipTalentType.StartPrime, 16, new TalentRecipe(EssenceTypes.Air, 32), new TalentRecipe(EssenceTypes.Poison, 16));
            // Level 17 is the last line charging Air and Poison, at 34 and 17. Summing levels 1 to
            // 17 gives 408 Air and 186 Poison.
            AddTalentRecipe(ShipTalentType.StartPrime, 17, new TalentRecipe(EssenceTypes.Air, 34), new TalentRecipe(EssenceTypes.Poison, 17));
            // From level 18 both recipes change at once, to Stone first and Wood second. The
            // amounts continue the ladder: 34 Air at level 17, then 36 Stone here, with 17 Poison
            // followed by 18 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 18, new TalentRecipe(EssenceTypes.Stone, 36), new TalentRecipe(EssenceTypes.Wood, 18));
            AddTalentRecipe(ShipTalentType.StartPrime, 19, new TalentRecipe(EssenceTypes.Stone, 39), new TalentRecipe(EssenceTypes.Wood, 19));
            // Level 20: 41 Stone and 20 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 20, new TalentRecipe(EssenceTypes.Stone, 41), new TalentRecipe(EssenceTypes.Wood, 20));
            AddTalentRecipe(ShipTalentType.StartPrime, 21, new TalentRecipe(EssenceTypes.Stone, 43), new TalentRecipe(EssenceTypes.Wood, 22));
            AddTalentRecipe(ShipTalentType.StartPrime, 22, new TalentRecipe(EssenceTypes.Stone, 46), new TalentRecipe(EssenceTypes.Wood, 23));
            AddTalentRecipe(ShipTalentType.StartPrime, 23, new TalentRecipe(EssenceTypes.Stone, 49), new TalentRecipe(EssenceTypes.Wood, 24));
            AddTalentRecipe(ShipTalentType.StartPrime, 24, new TalentRecipe(EssenceTypes.Stone, 52), new TalentRecipe(EssenceTypes.Wood, 25));
            AddTalentRecipe(ShipTalentType.StartPrime, 25, new TalentRecipe(EssenceTypes.Stone, 55), new TalentRecipe(EssenceTypes.Wood, 27));
            AddTalentRecipe(ShipTalentType.StartPrime, 26, new TalentRecipe(EssenceTypes.Stone, 58), new TalentRecipe(EssenceTypes.Wood, 29));
            AddTalentRecipe(ShipTalentType.StartPrime, 27, new TalentRecipe(EssenceTypes.Stone, 61), new TalentRecipe(EssenceTypes.Wood, 30));
            AddTalentRecipe(ShipTalentType.StartPrime, 28, new TalentRecipe(EssenceTypes.Stone, 65), new TalentRecipe(EssenceTypes.Wood, 32));
            AddTalentRecipe(ShipTalentType.StartPrime, 29, new TalentRecipe(EssenceTypes.Stone, 69), new TalentRecipe(EssenceTypes.Wood, 34));
            // Level 30: 73 Stone, 36 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 30, new TalentRecipe(EssenceTypes.Stone, 73), new TalentRecipe(EssenceTypes.Wood, 36));
            AddTalentRecipe(ShipTalentType.StartPrime, 31, new TalentRecipe(EssenceTypes.Stone, 78), new TalentRecipe(EssenceTypes.Wood, 39));
            AddTalentRecipe(ShipTalentType.StartPrime, 32, new TalentRecipe(EssenceTypes.Stone, 82), new TalentRecipe(EssenceTypes.Wood, 41));
            AddTalentRecipe(ShipTalentType.StartPrime, 33, new TalentRecipe(EssenceTypes.Stone, 87), new TalentRecipe(EssenceTypes.Wood, 43));
            AddTalentRecipe(ShipTalentType.StartPrime, 34, new TalentRecipe(EssenceTypes.Stone, 92), new TalentRecipe(EssenceTypes.Wood, 46));
            AddTalentRecipe(ShipTalentType.StartPrime, 35, new TalentRecipe(EssenceTypes.Stone, 98), new TalentRecipe(EssenceTypes.Wood, 49));
            AddTalentRecipe(ShipTalentType.StartPrime, 36, new TalentRecipe(EssenceTypes.Stone, 104), new TalentRecipe(EssenceTypes.Wood, 52));
            AddTalentRecipe(ShipTalentType.StartPrime, 37, new TalentRecipe(EssenceTypes.Stone, 110), new TalentRecipe(EssenceTypes.Wood, 55));
            AddTalentRecipe(ShipTalentType.StartPrime, 38, new TalentRecipe(EssenceTypes.Stone, 117), new TalentRecipe(EssenceTypes.Wood, 58));
            AddTalentRecipe(ShipTalentType.StartPrime, 39, new TalentRecipe(EssenceTypes.Stone, 124), new TalentRecipe(EssenceTypes.Wood, 61));
            // Level 40: 131 Stone and 65 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 40, new TalentRecipe(EssenceTypes.Stone, 131), new TalentRecipe(EssenceTypes.Wood, 65));
            AddTalentRecipe(ShipTalentType.StartPrime, 41, new TalentRecipe(EssenceTypes.Stone, 139), new TalentRecipe(EssenceTypes.Wood, 69));
            AddTalentRecipe(ShipTalentType.StartPrime, 42, new TalentRecipe(EssenceTypes.Stone, 147), new TalentRecipe(EssenceTypes.Wood, 73));
            AddTalentRecipe(ShipTalentType.StartPrime, 43, new TalentRecipe(EssenceTypes.Stone, 156), new TalentRecipe(EssenceTypes.Wood, 78));
            AddTalentRecipe(ShipTalentType.StartPrime, 44, new TalentRecipe(EssenceTypes.Stone, 166), new TalentRecipe(EssenceTypes.Wood, 83));
            AddTalentRecipe(ShipTalentType.StartPrime, 45, new TalentRecipe(EssenceTypes.Stone, 176), new TalentRecipe(EssenceTypes.Wood, 88));
            AddTalentRecipe(ShipTalentType.StartPrime, 46, new TalentRecipe(EssenceTypes.Stone, 186), new TalentRecipe(EssenceTypes.Wood, 93));
            AddTalentRecipe(ShipTalentType.StartPrime, 47, new TalentRecipe(EssenceTypes.Stone, 197), new TalentRecipe(EssenceTypes.Wood, 99));
            AddTalentRecipe(ShipTalentType.StartPrime, 48, new TalentRecipe(EssenceTypes.Stone, 209), new TalentRecipe(EssenceTypes.Wood, 105));
            AddTalentRecipe(ShipTalentType.StartPrime, 49, new TalentRecipe(EssenceTypes.Stone, 222), new TalentRecipe(EssenceTypes.Wood, 111));
            // Level 50: 235 Stone, 117 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 50, new TalentRecipe(EssenceTypes.Stone, 235), new TalentRecipe(EssenceTypes.Wood, 117));
            AddTalentRecipe(ShipTalentType.StartPrime, 51, new TalentRecipe(EssenceTypes.Stone, 249), new TalentRecipe(EssenceTypes.Wood, 124));
            AddTalentRecipe(ShipTalentType.StartPrime, 52, new TalentRecipe(EssenceTypes.Stone, 264), new TalentRecipe(EssenceTypes.Wood, 132));
            AddTalentRecipe(ShipTalentType.StartPrime, 53, new TalentRecipe(EssenceTypes.Stone, 280), new TalentRecipe(EssenceTypes.Wood, 140));
            AddTalentRecipe(ShipTalentType.StartPrime, 54, new TalentRecipe(EssenceTypes.Stone, 297), new TalentRecipe(EssenceTypes.Wood, 148));
            AddTalentRecipe(ShipTalentType.StartPrime, 55, new TalentRecipe(EssenceTypes.Stone, 314), new TalentRecipe(EssenceTypes.Wood, 157));
            AddTalentRecipe(ShipTalentType.StartPrime, 56, new TalentRecipe(EssenceTypes.Stone, 333), new TalentRecipe(EssenceTypes.Wood, 167));
            AddTalentRecipe(ShipTalentType.StartPrime, 57, new TalentRecipe(EssenceTypes.Stone, 353), new TalentRecipe(EssenceTypes.Wood, 177));
            AddTalentRecipe(ShipTalentType.StartPrime, 58, new TalentRecipe(EssenceTypes.Stone, 374), new TalentRecipe(EssenceTypes.Wood, 187));
            AddTalentRecipe(ShipTalentType.StartPrime, 59, new TalentRecipe(EssenceTypes.Stone, 397), new TalentRecipe(EssenceTypes.Wood, 198));
            // Level 60: 421 Stone and 210 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 60, new TalentRecipe(EssenceTypes.Stone, 421), new TalentRecipe(EssenceTypes.Wood, 210));
            AddTalentRecipe(ShipTalentType.StartPrime, 61, new TalentRecipe(EssenceTypes.Stone, 446), new TalentRecipe(EssenceTypes.Wood, 223));
            AddTalentRecipe(ShipTalentType.StartPrime, 62, new TalentRecipe(EssenceTypes.Stone, 473), new TalentRecipe(EssenceTypes.Wood, 236));
            AddTalentRecipe(ShipTalentType.StartPrime, 63, new TalentRecipe(EssenceTypes.Stone, 501), new TalentRecipe(EssenceTypes.Wood, 251));
            AddTalentRecipe(ShipTalentType.StartPrime, 64, new TalentRecipe(EssenceTypes.Stone, 531), new TalentRecipe(EssenceTypes.Wood, 266));
            AddTalentRecipe(ShipTalentType.StartPrime, 65, new TalentRecipe(EssenceTypes.Stone, 563), new TalentRecipe(EssenceTypes.Wood, 281));
            AddTalentRecipe(ShipTalentType.StartPrime, 66, new TalentRecipe(EssenceTypes.Stone, 597), new TalentRecipe(EssenceTypes.Wood, 298));
            AddTalentRecipe(ShipTalentType.StartPrime, 67, new TalentRecipe(EssenceTypes.Stone, 633), new TalentRecipe(EssenceTypes.Wood, 316));
            AddTalentRecipe(ShipTalentType.StartPrime, 68, new TalentRecipe(EssenceTypes.Stone, 670), new TalentRecipe(EssenceTypes.Wood, 335));
            AddTalentRecipe(ShipTalentType.StartPrime, 69, new TalentRecipe(EssenceTypes.Stone, 711), new TalentRecipe(EssenceTypes.Wood, 355));
            // Level 70: 753 Stone, 377 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 70, new TalentRecipe(EssenceTypes.Stone, 753), new TalentRecipe(EssenceTypes.Wood, 377));
            AddTalentRecipe(ShipTalentType.StartPrime, 71, new TalentRecipe(EssenceTypes.Stone, 799), new TalentRecipe(EssenceTypes.Wood, 399));
            AddTalentRecipe(ShipTalentType.StartPrime, 72, new TalentRecipe(EssenceTypes.Stone, 846), new TalentRecipe(EssenceTypes.Wood, 423));
            AddTalentRecipe(ShipTalentType.StartPrime, 73, new TalentRecipe(EssenceTypes.Stone, 897), new TalentRecipe(EssenceTypes.Wood, 449));
            AddTalentRecipe(ShipTalentType.StartPrime, 74, new TalentRecipe(EssenceTypes.Stone, 951), new TalentRecipe(EssenceTypes.Wood, 476));
            AddTalentRecipe(ShipTalentType.StartPrime, 75, new TalentRecipe(EssenceTypes.Stone, 1008), new TalentRecipe(EssenceTypes.Wood, 504));
            AddTalentRecipe(ShipTalentType.StartPrime, 76, new TalentRecipe(EssenceTypes.Stone, 1069), new TalentRecipe(EssenceTypes.Wood, 534));
            AddTalentRecipe(ShipTalentType.StartPrime, 77, new TalentRecipe(EssenceTypes.Stone, 1133), new TalentRecipe(EssenceTypes.Wood, 566));
            // Level 78: 1201 Stone and 600 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 78, new TalentRecipe(EssenceTypes.Stone, 1201), new TalentRecipe(EssenceTypes.Wood, 600));
            AddTalentRecipe(ShipTalentType.StartPrime, 79, new TalentRecipe(EssenceTypes.Stone, 1273), new TalentRecipe(EssenceTypes.Wood, 636));
            AddTalentRecipe(ShipTalentType.StartPrime, 80, new TalentRecipe(EssenceTypes.Stone, 1349), new TalentRecipe(EssenceTypes.Wood, 675));
            AddTalentRecipe(ShipTalentType.StartPrime, 81, new TalentRecipe(EssenceTypes.Stone, 1430), new TalentRecipe(EssenceTypes.Wood, 715));
            AddTalentRecipe(ShipTalentType.StartPrime, 82, new TalentRecipe(EssenceTypes.Stone, 1516), new TalentRecipe(EssenceTypes.Wood, 758));
            AddTalentRecipe(ShipTalentType.StartPrime, 83, new TalentRecipe(EssenceTypes.Stone, 1607), new TalentRecipe(EssenceTypes.Wood, 803));
            // Level 84: 1703 Stone, 852 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 84, new TalentRecipe(EssenceTypes.Stone, 1703), new TalentRecipe(EssenceTypes.Wood, 852));
            AddTalentRecipe(ShipTalentType.StartPrime, 85, new TalentRecipe(EssenceTypes.Stone, 1805), new TalentRecipe(EssenceTypes.Wood, 903));
            AddTalentRecipe(ShipTalentType.StartPrime, 86, new TalentRecipe(EssenceTypes.Stone, 1914), new TalentRecipe(EssenceTypes.Wood, 957));
            AddTalentRecipe(ShipTalentType.StartPrime, 87, new TalentRecipe(EssenceTypes.Stone, 2029), new TalentRecipe(EssenceTypes.Wood, 1014));
            AddTalentRecipe(ShipTalentType.StartPrime, 88, new TalentRecipe(EssenceTypes.Stone, 2150), new TalentRecipe(EssenceTypes.Wood, 1075));
            AddTalentRecipe(ShipTalentType.StartPrime, 89, new TalentRecipe(EssenceTypes.Stone, 2279), new TalentRecipe(EssenceTypes.Wood, 1140));
            // Level 90 reaches 2416 Stone with 1208 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 90, new TalentRecipe(EssenceTypes.Stone, 2416), new TalentRecipe(EssenceTypes.Wood, 1208));
            // Level 91 repeats level 90, ending StartPrime at the same 2416 Stone and 1208 Wood.
            AddTalentRecipe(ShipTalentType.StartPrime, 91, new TalentRecipe(EssenceTypes.Stone, 2416), new TalentRecipe(EssenceTypes.Wood, 1208));

            // UnlockCabin runs seven levels, charging Poison first and Wood second. For levels 1
            // to 6 its amounts equal BaseHPRegen's (27/13 up to 1201/600), each about 2.13 times
            // the level before.
            AddTalentRecipe(ShipTalentType.UnlockCabin, 1, new TalentRecipe(EssenceTypes.Poison, 27), new TalentRecipe(EssenceTypes.Wood, 13));
            // Level 2: 58 Poison, 29 Wood.
            AddTalentRecipe(ShipTalentType.UnlockCabin, 2, new TalentRecipe(EssenceTypes.Poison, 58), new TalentRecipe(EssenceTypes.Wood, 29));
            AddTalentRecipe(ShipTalentType.UnlockCabin, 3, new TalentRecipe(EssenceTypes.Poison, 124), new TalentRecipe(EssenceTypes.Wood, 62));
            // Level 4: 264 Poison and 132 Wood, exactly one to two.
            AddTalentRecipe(ShipTalentType.UnlockCabin, 4, new TalentRecipe(EssenceTypes.Poison, 264), new TalentRecipe(EssenceTypes.Wood, 132));
            AddTalentRecipe(ShipTalentType.UnlockCabin, 5, new TalentRecipe(EssenceTypes.Poison, 563), new TalentRecipe(EssenceTypes.Wood, 281));
            // Level 6: 1201 Poison and 600 Wood, the same as NodesQuantity and BaseHPRegen at
            // their sixth and final level.
            AddTalentRecipe(ShipTalentType.UnlockCabin, 6, new TalentRecipe(EssenceTypes.Poison, 1201), new TalentRecipe(EssenceTypes.Wood, 600));
            // Level 7 is the largest UnlockCabin cost: 2500 Poison, about 2.08 times level 6's
            // 1201, and 1300 Wood, about 2.17 times level 6's 600. Summed over the whole track, it
            // costs 4737 Poison (the same total as CabinLevel's Air) and 2417 Wood.
            AddTalentRecipe(ShipTalentType.UnlockCabin, 7, new TalentRecipe(EssenceTypes.Poison, 2500), new TalentRecipe(EssenceTypes.Wood, 1300));
        }
    }
}
