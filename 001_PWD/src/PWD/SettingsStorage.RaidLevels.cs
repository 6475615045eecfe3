/*
 * Fills the class-level table _mapLevelSettings with raid PVE entries, one per key of the form
 * "MapNN_Raid". Each entry ties a map name and a prefab name to a GeneratorSettings value. That
 * value holds a pool of TopologySetting entries and a SpawnGeneratorSettings with caps on anomaly
 * and totem counts. Four keys take their GeneratorSettings from fields named mapNN_raid_default,
 * and the rest build their pool inline. Every inline TopologySetting passes raidDefaultDiff as its
 * last argument, and its third argument is always 1, 2 or 3, in step with the group comments above
 * each block.
 */
namespace PWD
{
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Returns nothing and only writes into _mapLevelSettings, one assignment per raid key. The
        /// fields raidDefaultDiff, map01_raid_default, map04_raid_default, map09_raid_default and
        /// map14_raid_default are read when each assignment runs, so the entries hold whatever
        /// those fields contain at that moment. Each inline pool is a new array built on each call,
        /// so running the method again replaces those arrays rather than adding to them.
        /// </summary>
        private static void InitializeRaidPVESettings()
        {
            // Map01 builds no pool here. Its Default is whatever map01_raid_default holds, so its
            // topologies and spawn caps must be changed where that field gets its value, not in
            // this method.
            _mapLevelSettings["Map01_Raid"] = new MapLevelSettings()
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = map01_raid_default,
            };
            // Map02 has 42 topologies: the same 14 layout codes (131, 141, 151, 626, 636, 646,
            // 727, 737, 747, 757, 828, 838, 848, 858), each in a nocontrol, freebuild and
            // fullcontrol variant. All 42 pass 100 as the second argument, so only the third
            // argument tells the groups apart: 1 for "No control", 3 for "Equal build", 2 for
            // "Full control". A new layout code needs three lines, one per group, to keep the
            // pattern.
            _mapLevelSettings["Map02_Raid"] = new MapLevelSettings()
            {
                MapName = "Map02",
                PrefabName = "Level02_pwd2",
                Default = new GeneratorSettings()
                {
                    SettingsPool = new[]
                    {
                        //No control
                        new TopologySetting("raid_131_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_141_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_151_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_626_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_636_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_646_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_727_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_737_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_747_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_757_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_828_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_838_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_848_nocontrol", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_858_nocontrol", 100, 1, raidDefaultDiff),
                        //Equal build
                        new TopologySetting("raid_131_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_141_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_151_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_626_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_636_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_646_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_727_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_737_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_747_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_757_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_828_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_838_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_848_freebuild", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_858_freebuild", 100, 3, raidDefaultDiff),
                        //Full control
                        //Means that all towers are constructed and you have no options to build by your own
                        new TopologySetting("raid_131_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_141_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_151_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_626_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_636_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_646_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_727_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_737_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_747_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_757_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_828_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_838_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_848_fullcontrol", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_858_fullcontrol", 100, 2, raidDefaultDiff)
                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxAnomaliesCount = 4,
                        MaxTotemsCount = 6
                    }
                }
            };
            // Map03 covers three layout codes, 414, 424 and 454, each with four entries: build_b
            // and build_t pass 2 as the third argument, and nobuild_b and nobuild_t pass 1. All 12
            // pass 100 as the second argument. The spawn caps of 4 anomalies and 6 totems match
            // Map02, Map05 and Map11.
            _mapLevelSettings["Map03_Raid"] =
                new MapLevelSettings()
                {
                    MapName = "Map03",
                    PrefabName = "Level03_pwd2",
                    Default = new GeneratorSettings()
                    {
                        SettingsPool = new[]
                        {
                            //build
                            new TopologySetting("raid_414_build_b", 100, 2, raidDefaultDiff),
                            new TopologySetting("raid_414_build_t", 100, 2, raidDefaultDiff),
                            new TopologySetting("raid_414_nobuild_b", 100, 1, raidDefaultDiff),
                            new TopologySetting("raid_414_nobuild_t", 100, 1, raidDefaultDiff),
                            new TopologySetting("raid_424_build_b", 100, 2, raidDefaultDiff),
                            new TopologySetting("raid_424_build_t", 100, 2, raidDefaultDiff),
                            new TopologySetting("raid_424_nobuild_b", 100, 1, raidDefaultDiff),
                            new TopologySetting("raid_424_nobuild_t", 100, 1, raidDefaultDiff),
                            new TopologySetting("raid_454_build_b", 100, 2, raidDefaultDiff),
                            new TopologySetting("raid_454_build_t", 100, 2, raidDefaultDiff),
                            new TopologySetting("raid_454_nobuild_b", 100, 1, raidDefaultDiff),
                            new TopologySetting("raid_454_nobuild_t", 100, 1, raidDefaultDiff),
                        },
                        SpawnGeneratorSettings = new SpawnGeneratorSettings
                        {
                            MaxAnomaliesCount = 4,
                            MaxTotemsCount = 6
                        }
                    }
                };
            // Map04, like Map01, takes its Default from a field, map04_raid_default, instead of an
            // inline pool. The entry holds the value that field has when this assignment runs.
            _mapLevelSettings["Map04_Raid"] = new MapLevelSettings()
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = map04_raid_default
            };
            // Map05's second arguments are not uniform. The eight nobuild entries come in L_R and
            // R_L pairs that each sum to 200: 150 + 50 for codes 14 and 32, and 65 + 135 for codes
            // 31 and 42. The two build entries pass 300 each. Across the pool the second arguments
            // total 800 + 600 = 1400. Changing one half of a pair without the other breaks the sum
            // of 200.
            _mapLevelSettings["Map05_Raid"] = new MapLevelSettings()
            {
                MapName = "Map05",
                PrefabName = "Level05_pwd2",
                Default = new GeneratorSettings()

                {
                    SettingsPool = new[]
                    {
                        //Killings (no global build)
                        new TopologySetting("raid_14_nobuild_L_R", 150, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_R_L", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_31_nobuild_L_R", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_31_nobuild_R_L", 135, 1, raidDefaultDiff),
                        new TopologySetting("raid_32_nobuild_L_R", 150, 1, raidDefaultDiff),
                        new TopologySetting("raid_32_nobuild_R_L", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_L_R", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_R_L", 135, 1, raidDefaultDiff),
                        //builds
                        new TopologySetting("raid_12_build", 300, 2, raidDefaultDiff),
                        new TopologySetting("raid_34_build", 300, 2, raidDefaultDiff)
                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxAnomaliesCount = 4,
                        MaxTotemsCount = 6
                    }
                }
            };
            // Map06 uses the prefab "Level06_pwd2_mdl" and lower spawn caps than most entries, 3
            // anomalies and 4 totems. Its 11 nobuild entries pass 1 as the third argument, with
            // second arguments 65 for code 14, 100 for codes 15 and 52, and 50 for code 42. Its 9
            // build entries pass 2, with 150 for codes 14, 15 and 52 and 100 for code 42.
            _mapLevelSettings["Map06_Raid"] = new MapLevelSettings()
            {
                MapName = "Map06",
                PrefabName = "Level06_pwd2_mdl",
                Default = new GeneratorSettings()
                {
                    SettingsPool = new[]
                    {
                        //nobuilds
                        new TopologySetting("raid_14_nobuild_1", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_2", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_3", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_15_nobuild_1", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_15_nobuild_2", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_1", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_2", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_3", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_4", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_52_nobuild_1", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_52_nobuild_2", 100, 1, raidDefaultDiff),
                        
                        //builds
                        new TopologySetting("raid_14_build_1", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_14_build_2", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_15_build_1", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_15_build_2", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_1", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_2", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_3", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_52_build_1", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_52_build_2", 150, 2, raidDefaultDiff),
                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxAnomaliesCount = 3,
                        MaxTotemsCount = 4
                    }
                }
            };
            // Map07 sets MapName "Map06" and prefab "Level06_pwd2_mdl". Its pool and spawn caps
            // match the Map06 entry line for line. They are a separate array, though, so an edit
            // to one of these entries does not carry over to the others.
            _mapLevelSettings["Map07_Raid"] = new MapLevelSettings()
            {
                MapName = "Map06",
                PrefabName = "Level06_pwd2_mdl",
                Default = new GeneratorSettings()

                {
                    SettingsPool = new[]
                    {
                        //nobuilds
                        new TopologySetting("raid_14_nobuild_1", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_2", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_3", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_15_nobuild_1", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_15_nobuild_2", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_1", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_2", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_3", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_4", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_52_nobuild_1", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_52_nobuild_2", 100, 1, raidDefaultDiff),
                        
                        //builds
                        new TopologySetting("raid_14_build_1", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_14_build_2", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_15_build_1", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_15_build_2", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_1", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_2", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_3", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_52_build_1", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_52_build_2", 150, 2, raidDefaultDiff),
                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxAnomaliesCount = 3,
                        MaxTotemsCount = 4
                    }
                }
            };
            // Map08 has no group comments. Its third argument follows the digit after "raid_":
            // raid_1_ entries pass 1, raid_2_ entries pass 2 and raid_3_ entries pass 3. Second
            // arguments are 235 for both raid_1 entries (470 in all), 100 for the seven raid_2
            // entries (700) and 155 for the three raid_3 entries (465). Its caps of 6 anomalies
            // and 12 totems are the largest among the inline entries in this method.
            _mapLevelSettings["Map08_Raid"] = new MapLevelSettings()
            {
                MapName = "Map08",
                PrefabName = "Level08_pwd2",
                Default = new GeneratorSettings()
                {
                    SettingsPool = new[]
                    {
                        new TopologySetting("raid_1_0_Fr_Sl", 235, 1, raidDefaultDiff),
                        new TopologySetting("raid_1_Fr_Sl_0", 235, 1, raidDefaultDiff),
                        new TopologySetting("raid_2_0_0_SF", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_2_0_SF_0", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_2_SF_0_0", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_2_0_Fr_Sm", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_2_0_Slm_F", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_2_Fr_Sm_0", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_2_Slm_F_0", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_3_0_0_SF", 155, 3, raidDefaultDiff),
                        new TopologySetting("raid_3_0_SF_0", 155, 3, raidDefaultDiff),
                        new TopologySetting("raid_3_SF_0_0", 155, 3, raidDefaultDiff)
                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxAnomaliesCount = 6,
                        MaxTotemsCount = 12
                    }
                }
            };
            // Map09 takes its Default from map09_raid_default, so none of its pool or spawn caps
            // are set in this method.
            _mapLevelSettings["Map09_Raid"] = new MapLevelSettings()
            {
                MapName = "Map09",
                PrefabName = "Level09_pwd2",
                Default = map09_raid_default
            };
            // Map10, like Map07, sets MapName "Map06" and prefab "Level06_pwd2_mdl". It builds its
            // own copy of the same 20-entry pool and the same caps of 3 anomalies and 4 totems, so
            // all three entries must be edited to keep them alike.
            _mapLevelSettings["Map10_Raid"] = new MapLevelSettings()
            {
                MapName = "Map06",
                PrefabName = "Level06_pwd2_mdl",
                Default = new GeneratorSettings()
                {
                    SettingsPool = new[]
                    {
                        //nobuilds
                        new TopologySetting("raid_14_nobuild_1", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_2", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_3", 65, 1, raidDefaultDiff),
                        new TopologySetting("raid_15_nobuild_1", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_15_nobuild_2", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_1", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_2", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_3", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_42_nobuild_4", 50, 1, raidDefaultDiff),
                        new TopologySetting("raid_52_nobuild_1", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_52_nobuild_2", 100, 1, raidDefaultDiff),
                        
                        //builds
                        new TopologySetting("raid_14_build_1", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_14_build_2", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_15_build_1", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_15_build_2", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_1", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_2", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_3", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_52_build_1", 150, 2, raidDefaultDiff),
                        new TopologySetting("raid_52_build_2", 150, 2, raidDefaultDiff),
                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxAnomaliesCount = 3,
                        MaxTotemsCount = 4
                    }
                }
            };
            // Map11 sets MapName "Map11New" and has the largest inline pool, 51 entries. There are
            // 12 nobuild entries passing 1, 27 build entries passing 2 and 12 freebuild entries
            // passing 3. Within each nobuild code the second arguments run 100 for "ll", 60 for
            // each two-digit "l" suffix and 40 for "c". Build entries for codes 12, 14 and 43 use
            // 100 and 60, while every code 13 and 42 build entry passes 40. Each freebuild code
            // has one 100, two 60s and one 40.
            _mapLevelSettings["Map11_Raid"] = new MapLevelSettings()
            {
                MapName = "Map11New",
                PrefabName = "Level11_pwd2",
                Default = new GeneratorSettings()
                {
                    SettingsPool = new[]
                    {
                        //nobuilds
                        new TopologySetting("raid_12_nobuild_ll", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_12_nobuild_l14", 60, 1, raidDefaultDiff),
                        new TopologySetting("raid_12_nobuild_l23", 60, 1, raidDefaultDiff),
                        new TopologySetting("raid_12_nobuild_c", 40, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_ll", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_l12", 60, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_l34", 60, 1, raidDefaultDiff),
                        new TopologySetting("raid_14_nobuild_c", 40, 1, raidDefaultDiff),
                        new TopologySetting("raid_43_nobuild_ll", 100, 1, raidDefaultDiff),
                        new TopologySetting("raid_43_nobuild_l14", 60, 1, raidDefaultDiff),
                        new TopologySetting("raid_43_nobuild_l23", 60, 1, raidDefaultDiff),
                        new TopologySetting("raid_43_nobuild_c", 40, 1, raidDefaultDiff),
                        
                        //builds
                        new TopologySetting("raid_12_build_ll", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_12_build_l14", 60, 2, raidDefaultDiff),
                        new TopologySetting("raid_12_build_l23", 60, 2, raidDefaultDiff),
                        new TopologySetting("raid_14_build_ll", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_14_build_l12", 60, 2, raidDefaultDiff),
                        new TopologySetting("raid_14_build_l34", 60, 2, raidDefaultDiff),
                        new TopologySetting("raid_43_build_ll", 100, 2, raidDefaultDiff),
                        new TopologySetting("raid_43_build_l14", 60, 2, raidDefaultDiff),
                        new TopologySetting("raid_43_build_l23", 60, 2, raidDefaultDiff),
                        new TopologySetting("raid_13_build_n12", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_13_build_n14", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_13_build_n23", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_13_build_n34", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_13_build_o", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_13_build_r123", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_13_build_r143", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_13_build_r214", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_13_build_r234", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_n12", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_n14", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_n23", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_n34", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_o", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_r123", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_r143", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_r214", 40, 2, raidDefaultDiff),
                        new TopologySetting("raid_42_build_r234", 40, 2, raidDefaultDiff),
                        
                        //Equal builds
                        new TopologySetting("raid_12_freebuild_n34", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_12_freebuild_r123", 60, 3, raidDefaultDiff),
                        new TopologySetting("raid_12_freebuild_r214", 60, 3, raidDefaultDiff),
                        new TopologySetting("raid_12_freebuild_l12", 40, 3, raidDefaultDiff),
                        new TopologySetting("raid_14_freebuild_n23", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_14_freebuild_r143", 60, 3, raidDefaultDiff),
                        new TopologySetting("raid_14_freebuild_r214", 60, 3, raidDefaultDiff),
                        new TopologySetting("raid_14_freebuild_l14", 40, 3, raidDefaultDiff),
                        new TopologySetting("raid_43_freebuild_n12", 100, 3, raidDefaultDiff),
                        new TopologySetting("raid_43_freebuild_r143", 60, 3, raidDefaultDiff),
                        new TopologySetting("raid_43_freebuild_r234", 60, 3, raidDefaultDiff),
                        new TopologySetting("raid_43_freebuild_l34", 40, 3, raidDefaultDiff)
                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxAnomaliesCount = 4,
                        MaxTotemsCount = 6
                    }
                }
            };
            //map S2 raid
            _mapLevelSettings["Map14_Raid"] = new MapLevelSettings()
            {
                MapName = "Map14",
                PrefabName = "Level14_pwd2",
                Default = map14_raid_default
            };
        }
        /// <summary>
        /// Its body is empty, so a call returns at once and leaves _mapLevelSettings and every
        /// other field as they were.
        /// </summary>
        static void TestLeagueLootSettings()
        {
        }

    }
}
