/*
 * Builds the random shop's offer table in one pass and stores it in a static field of
 * SettingsStorage. The table is a dictionary keyed by SpenderGroup. Each group maps to an array of
 * (integer, six-slot array) pairs, and every slot names a loot table, a price coefficient and,
 * optionally, a ResourceTypes currency. Two local coefficients feed every currency-paid slot, so
 * they are set first. The whole nested structure is built next, and only at the end is it assigned
 * to the field. No other shared state is touched, so replacing that field's value is the method's
 * only lasting effect.
 */
using System;
using System.Collections.Generic;
using SharedTypes;

namespace PWD
{
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Takes no input and returns nothing, because all of its configuration is literal. All six
        /// groups (Undefined, Low, BlueWhale, Manta, Shark, Kraken) get the same ten integers in
        /// rising order: 0, 8, 15, 24, 33, 42, 51, 61, 71 and 80. Each of these rows has exactly
        /// six slots. Slot 0 is always paid in Prime, and slot 1 always uses the two-argument
        /// constructor with 1f. Groups differ in the order and currency of slots 2 to 5 and, for
        /// Shark and Kraken, in the tables their Premium slots name. When editing, keep six slots
        /// per row and the same integers so the groups stay parallel.
        /// </summary>
        private static void InitializeRandomShopItems()
        {
            // Coefficient for every slot paid in ResourceTypes.Prime, across all groups and rows.
            // Those constructor calls receive this local rather than a literal. Changing this
            // initializer therefore retunes all Prime-paid slots at once and leaves the
            // two-argument 1f slots untouched. It is explicitly converted from 1f, so a Prime slot
            // currently carries the same number as a slot with no currency. Example: Low row 0 has
            // Prime slots at positions 0 and 4, and both are built from this value. Every group
            // except Kraken has two Prime slots per row, while Kraken has only one, at position 0.
            SecureFloat wccPrimeMax = (SecureFloat)1f;
            // Coefficient for every slot paid in ResourceTypes.Premium, playing the same role as
            // the Prime value above. How many slots it reaches depends on the group. Undefined,
            // Low, BlueWhale, Manta and Shark rows each have two Premium slots, at positions 2 and
            // 5, 2 and 5, 2 and 4, 2 and 3, and 2 and 3 respectively. Kraken rows have three, at
            // positions 2, 3 and 5. A change here therefore shifts Kraken's offers more than any
            // other group's. For example, Kraken row 0 uses this value for RSL_l_15_23,
            // RSL_l_08_14 and RSL_l_15_23.
            SecureFloat wccPremiumMax = (SecureFloat)1f;
            // Tables follow a fixed step between rows. Rows 0 and 8 put RSL_l_01_07 in the Prime
            // slot. From row 15 up, the Prime slot names the "_low" form of the previous row's
            // plain table; for example, row 24 uses RSL_l_15_23_low, while row 15's plain slot is
            // RSL_l_15_23. In most groups a Premium slot names the next row's plain table, so row
            // 0 uses RSL_l_08_14, which is row 8's plain table. Shark and Kraken reach two rows
            // ahead instead (row 0 uses RSL_l_15_23), and rows 71 and 80 stop at RSL_l_81_85,
            // which no plain slot names.
            var settings =
                new Dictionary<SharedTypes.SpenderGroup, Tuple<int, RandomShopSlotSettings[]>[]>
                {
                    {
                        SharedTypes.SpenderGroup.NP, new []
                        {
                            new Tuple<int, RandomShopSlotSettings[]>(0, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(8, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(15, new []
                            {
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(24, new []
                            {
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(33, new []
                            {
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(42, new []
                            {
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(51, new []
                            {
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(61, new []
                            {
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(71, new []
                            {
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(80, new []
                            {
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium)
                            })
                        }
                    },
                    {
                        SharedTypes.SpenderGroup.I, new []
                        {
                            new Tuple<int, RandomShopSlotSettings[]>(0, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(8, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(15, new []
                            {
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(24, new []
                            {
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(33, new []
                            {
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(42, new []
                            {
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(51, new []
                            {
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(61, new []
                            {
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(71, new []
                            {
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(80, new []
                            {
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium)
                            })
                        }
                    },
                    {
                        SharedTypes.SpenderGroup.II, new []
                        {
                            new Tuple<int, RandomShopSlotSettings[]>(0, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(8, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(15, new []
                            {
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(24, new []
                            {
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(33, new []
                            {
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(42, new []
                            {
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(51, new []
                            {
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(61, new []
                            {
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(71, new []
                            {
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(80, new []
                            {
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime)
                            })
                        }
                    },
                    {
                        SharedTypes.SpenderGroup.III, new []
                        {
                            new Tuple<int, RandomShopSlotSettings[]>(0, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(8, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(15, new []
                            {
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(24, new []
                            {
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(33, new []
                            {
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(42, new []
                            {
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(51, new []
                            {
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(61, new []
                            {
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(71, new []
                            {
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(80, new []
                            {
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f)
                            })
                        }
                    },
                    {
                        SharedTypes.SpenderGroup.IV, new []
                        {
                            new Tuple<int, RandomShopSlotSettings[]>(0, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(8, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(15, new []
                            {
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(24, new []
                            {
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(33, new []
                            {
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(42, new []
                            {
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(51, new []
                            {
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(61, new []
                            {
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(71, new []
                            {
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(80, new []
                            {
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f)
                            })
                        }
                    },
                    {
                        SharedTypes.SpenderGroup.V, new []
                        {
                            new Tuple<int, RandomShopSlotSettings[]>(0, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_01_07", 1f),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(8, new []
                            {
                                new RandomShopSlotSettings("RSL_l_01_07", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_08_14", 1f),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(15, new []
                            {
                                new RandomShopSlotSettings("RSL_l_08_14_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_15_23", 1f),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(24, new []
                            {
                                new RandomShopSlotSettings("RSL_l_15_23_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_33_41", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_24_32", 1f),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(33, new []
                            {
                                new RandomShopSlotSettings("RSL_l_24_32_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_42_50", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_33_41", 1f),
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(42, new []
                            {
                                new RandomShopSlotSettings("RSL_l_33_41_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_51_60", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_42_50", 1f),
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(51, new []
                            {
                                new RandomShopSlotSettings("RSL_l_42_50_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),                                
                                new RandomShopSlotSettings("RSL_l_61_70", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_51_60", 1f),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(61, new []
                            {
                                new RandomShopSlotSettings("RSL_l_51_60_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_61_70", 1f),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium)
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(71, new []
                            {
                                new RandomShopSlotSettings("RSL_l_61_70_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_80_80", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_71_79", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                            }),
                            new Tuple<int, RandomShopSlotSettings[]>(80, new []
                            {
                                new RandomShopSlotSettings("RSL_l_71_79_low", wccPrimeMax, ResourceTypes.Prime),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium),
                                new RandomShopSlotSettings("RSL_l_80_80", 1f),
                                new RandomShopSlotSettings("RSL_l_81_85", wccPremiumMax, ResourceTypes.Premium)
                            })
                        }
                    }
                };
            // Runs only after the whole initializer has finished, so the field is never left
            // holding a half-built dictionary. If any constructor or Add call above throws, the
            // field keeps its previous value. Listing the same SpenderGroup twice would make the
            // initializer's Add throw ArgumentException before this line is reached. The tuple
            // arrays are not keyed, so a repeated integer inside a group would not throw. Each
            // call builds a new dictionary and new arrays, and this assignment replaces the
            // reference rather than merging with earlier contents.
            _randomShopLoots = settings;
        }
    }
}
