/*
 * Serves static game settings: the methods read dictionaries, lists and sets held in static fields
 * of the class, and one initializer fills the map-level dictionary. Random-shop loot is resolved
 * in two steps, first by spender group and then by walking a level-ordered table to the last row
 * the player's level reaches, with a fixed fallback slot on either miss. The id lookups log an
 * error and return null when a key is absent, while the header lookup returns null silently.
 * InitializeTutorialPVESettings copies the current values of the shared Default generator fields
 * and raidDefaultDiff, so those must be assigned before it runs.
 */
using System;
using System.Collections.Generic;

namespace PWD
{
    public static partial class SettingsStorage
    {
        #region Random Shop loot

        /// <summary>
        /// Picks the loot entry for one random-shop slot. The spender group selects a table of
        /// (minimum level, slot array) rows. The table is read as sorted by ascending minimum
        /// level, and the row kept is the last one whose minimum does not exceed playerLevel; its
        /// element at index is returned. Example: rows with minima 1, 5 and 10 and playerLevel 7
        /// make rows 1 and 5 qualify in turn, the loop stops at 10, and the slot comes from row 5's
        /// array.
        /// </summary>
        public static RandomShopSlotSettings GetLootForRandomShopSlot(int index, int playerLevel,
            SharedTypes.SpenderGroup spenderGroup)
        {
            // Starts as null; TryGetValue overwrites it on both a hit and a miss, so this initial
            // value is never read.
            Tuple<int, RandomShopSlotSettings[]>[] levelToLootTable = null;
            
            // A group absent from the loot dictionary does not throw. It is logged and answered
            // with a fallback slot, so callers get a non-null object on this path.
            if(!_randomShopLoots.TryGetValue(spenderGroup, out levelToLootTable))
            {
                // The group value is formatted into the message, so the log shows which spender
                // group had no table.
                Log.Error(LogChannels.RandomShop, "Random Shop. Cennot find loot for spender group {0}", spenderGroup);

                // Each fallback is a new instance built from a fixed name and 1f. It is never the
                // same object as a table entry, so changes a caller makes to it affect nothing
                // stored.
                return new RandomShopSlotSettings("RandomShopLootSlot1", 1f);
            }

            // Stays null when no row qualifies. If playerLevel is below the first row's minimum,
            // or the table is empty, the method returns null without logging, unlike the two
            // fallback paths.
            RandomShopSlotSettings result = null;
            bool slotMissing = false;

            // Rows are visited in array order, and result is overwritten on every qualifying row,
            // so the highest reached threshold wins. If the table were not ascending, the early
            // break could skip later rows whose minimum the player does reach.
            foreach (var data in levelToLootTable)
            {
                // The comparison is inclusive: a player exactly at a row's minimum level already
                // uses that row. Example: minima 1 and 5 with playerLevel 5 select row 5.
                if (data.Item1 <= playerLevel)
                {
                    // Item2 is the slot array for this level band, and index is a position in it.
                    RandomShopSlotSettings[] loot = data.Item2;
                    // Only the upper bound is checked. A row with too few slots only yields the
                    // fallback if it stays the last qualifying row, which is known after the walk.
                    // A negative index passes this test, and the array access below then throws
                    // IndexOutOfRangeException.
                    slotMissing = index >= loot.Length;
                    if (slotMissing)
                    {
                        result = null;
                        continue;
                    }

                    // Holds this row's slot as the current best; any later qualifying row replaces
                    // it.
                    result = loot[index];
                }
                else
                {
                    // The first row above the player's level ends the walk. This relies on the
                    // ascending order of minimum levels; without it, later rows would still need
                    // checking.
                    break;
                }
            }

            if (slotMissing)
            {
                Log.Error(LogChannels.RandomShop, "Random Shop. Slot index larger than loot array size.");

                // Same fallback as the missing-group case, so callers cannot tell the two
                // errors apart from the returned value; only the log line differs.
                return new RandomShopSlotSettings("RandomShopLootSlot1", 1f);
            }

            return result;
        }

        #endregion

        #region Shop Settings

        /// <summary>
        /// These four properties hand out the stored collections themselves, not copies. Anything a
        /// caller adds, removes or replaces through them is seen by every later lookup in this
        /// class, including the Get methods below.
        /// </summary>
        public static List<ShopItemSetting> ShopSettings { get { return _shopSettings; } }
        public static Dictionary<string, OfferItemSetting> OfferShopSettings { get { return _offerShopSettings; } }
        public static Dictionary<string, ShopItemSetting> SaleShopSettings { get { return _saleShopSettings; } }
        /// <summary>
        /// Written with expression-bodied syntax, but it behaves like the three getters above and
        /// returns the same dictionary instance on every call.
        /// </summary>
        public static Dictionary<string, SupersonicItemSettings> SupersonicItemSettings => _supersonicShopSettings;
        
        /// <summary>
        /// Looks up one item by id and returns null on a miss after logging it, so callers must
        /// check for null. A null id makes Dictionary.TryGetValue throw ArgumentNullException
        /// before anything is logged.
        /// </summary>
        public static SupersonicItemSettings GetSupersonicShopSetting(string id)
        {
            SupersonicItemSettings setting = null;

            if (!_supersonicShopSettings.TryGetValue(id, out setting))
            {
                // The id is joined into the message, so the log names the key that was not found.
                Log.Error(LogChannels.Shop, "Failed to get supersonic settings for id: " + id);
            }

            return setting;
        }
        
        /// <summary>
        /// Same pattern for offers: error logged, null returned on a miss, and an exception for a
        /// null id. The dictionary is the one exposed through OfferShopSettings, so entries added
        /// there become visible here.
        /// </summary>
        public static OfferItemSetting GetOfferShopSetting(string id)
        {
            OfferItemSetting setting = null;

            if (!_offerShopSettings.TryGetValue(id, out setting))
            {
                Log.Error(LogChannels.Shop, "Failed to get offer settings for id: " + id);
            }

            return setting;
        }

        /// <summary>
        /// Sale items reuse the ShopItemSetting type of the main shop list but come from a separate
        /// dictionary keyed by id. An item found here need not appear in ShopSettings, and
        /// GetShopItemSettingByHeader never searches this dictionary.
        /// </summary>
        public static ShopItemSetting GetSaleShopSetting(string id)
        {
            ShopItemSetting setting = null;

            if (!_saleShopSettings.TryGetValue(id, out setting))
            {
                Log.Error(LogChannels.Shop, "Failed to get sale settings for id: " + id);
            }

            return setting;
        }

        /// <summary>
        /// The local is not initialized because the out argument always assigns it. On a miss it
        /// becomes null, and that null is returned after the error log.
        /// </summary>
        public static EventShopItemSetting GetEventShopSettings(string id)
        {
            EventShopItemSetting setting;
            if (!_eventShopSettings.TryGetValue(id, out setting))
            {
                Log.Error(LogChannels.Shop, "Failed to get event shop settings for id: " + id);
            }

            return setting;
        }

        #endregion

        #region MapLevelSettings

        #region Epic Raid Settings

        /// <summary>
        /// Registers tutorial and hard map levels by key. Indexer assignment replaces any existing
        /// entry with the same key, so a second call rebuilds the entries instead of throwing.
        /// Tutorial entries pair a shared Default generator field with a First generator built
        /// here, while the hard entries build only Default inline. Fields such as
        /// map01_raid_default are read at call time; one that is still null then is stored as null.
        /// </summary>
        static void InitializeTutorialPVESettings()
        {
            // Lowest-difficulty entry. It has a one-entry topology pool and five waves, and only
            // the last wave sets Count, to 4. Waves without Count keep whatever count WaveSettings
            // gives by default.
            _mapLevelSettings["Map14_rPvE_tutor"] = new MapLevelSettings
            {
                MapName = "Map14",
                PrefabName = "Level14_pwd2",
                Default = map14_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 1,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_12_tutor", 100, 0, -1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep", Count = 4 }
                                    }
                    }
                }
            };

            // Shares map01_raid_default with Map01_Raid_tutor and Map01_Raid_tutor2. All three
            // entries hold the same Default object, so changing its fields through one entry
            // changes all three. Its seven waves end with bronnerog_boss_creep.
            _mapLevelSettings["Map01_Raid_tutor0"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = map01_raid_default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 1,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("raid_52_tutor", 100, 0, -2.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep", Count = 4 },
                                            new WaveSettings { EntityName = "bronnerog_boss_creep" }
                                    }
                    }
                }
            };

            // BattleDifficulty rises to 2. The large_creep waves set Count to 2, 3 and 4 in turn,
            // and the nine-wave list closes on immune_boss_creep.
            _mapLevelSettings["Map05_rPvE_tutor"] = new MapLevelSettings
            {
                MapName = "Map05",
                PrefabName = "Level05_pwd2",
                Default = map05_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 2,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_34_tutor", 100, 0, -2.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep", Count = 2 },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep", Count = 3 },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "large_creep", Count = 4 },
                                            new WaveSettings { EntityName = "immune_boss_creep" }
                                    }
                    }
                }
            };

            // Same map and Default as Map01_Raid_tutor0, but with a different topology, difficulty
            // 2 and nine waves in which rats_creep appears twice. The third TopologySetting
            // argument is 1 here, where the earlier entries pass 0.
            _mapLevelSettings["Map01_Raid_tutor"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = map01_raid_default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 2,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("raid_13_tutor", 100, 1, -3.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "bronnerog_boss_creep" }
                                    }
                    }
                }
            };

            // Difficulty 3 on Map14 with eleven waves. swarm_creep appears three times before the
            // closing immune_boss_creep, and no wave sets Count.
            _mapLevelSettings["Map14_Raid_tutor"] = new MapLevelSettings
            {
                MapName = "Map14",
                PrefabName = "Level14_pwd2",
                Default = map14_raid_default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 3,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("raid_32_tutor", 100, 0, -2.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "immune_boss_creep" }
                                    }
                    }
                }
            };

            // Reuses map05_rPvE_Default from Map05_rPvE_tutor, so both keys share one Default
            // object while each owns its First generator and wave array. Its eleven waves end with
            // forwarder_boss_creep.
            _mapLevelSettings["Map05_rPvE_tutor2"] = new MapLevelSettings
            {
                MapName = "Map05",
                PrefabName = "Level05_pwd2",
                Default = map05_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 3,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_14_tutor", 100, 0, -1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "forwarder_boss_creep" }
                                    }
                    }
                }
            };

            // From here on most tutorial entries also set MaxTotemsCount, 3 in this case. Entries
            // that omit it keep SpawnGeneratorSettings' own default value.
            _mapLevelSettings["Map14_rPvE_tutor2"] = new MapLevelSettings
            {
                MapName = "Map14",
                PrefabName = "Level14_pwd2",
                Default = map14_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 4,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_12_tutor2", 100, 0, -1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "scavenger_boss_creep" }
                                    }
                    }
                }
            };

            // Difficulty 5 with MaxTotemsCount 3 and eleven waves mixing rats and large creeps,
            // closing on forester_boss_creep. It shares map14_raid_default with Map14_Raid_tutor.
            _mapLevelSettings["Map14_Raid_tutor2"] = new MapLevelSettings
            {
                MapName = "Map14",
                PrefabName = "Level14_pwd2",
                Default = map14_raid_default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 5,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("raid_31_tutor", 100, 1, -3.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "forester_boss_creep" }
                                    }
                    }
                }
            };

            // Third Map14 hunt tutorial. It shares map14_rPvE_Default with Map14_rPvE_tutor and
            // Map14_rPvE_tutor2, and its waves use swarm_creep three times before
            // bronnerog_boss_creep.
            _mapLevelSettings["Map14_rPvE_tutor3"] = new MapLevelSettings
            {
                MapName = "Map14",
                PrefabName = "Level14_pwd2",
                Default = map14_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 5,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_32_tutor", 100, 0, -1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "bronnerog_boss_creep" }
                                    }
                    }
                }
            };

            // Difficulty 6 on Map04. The TopologySetting's last argument is 0f rather than a
            // negative value, and carrier_creep appears twice before scavenger_boss_creep.
            _mapLevelSettings["Map04_rPvE_tutor3"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = map04_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 6,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_43_tutor", 100, 0, 0f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "carrier_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "carrier_creep" },
                                            new WaveSettings { EntityName = "scavenger_boss_creep" }
                                    }
                    }
                }
            };

            // Its topology name carries nobuild where the other tutorial entries use tutor. The
            // eleven waves close on forester_boss_creep.
            _mapLevelSettings["Map04_Raid_tutor3"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = map04_raid_default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 7,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("raid_42_nobuild_1", 100, 0, -2.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "forester_boss_creep" }
                                    }
                    }
                }
            };

            // The only tutorial entry with MaxTotemsCount 4. It shares map09_raid_default with
            // Map09_Raid_tutor2.
            _mapLevelSettings["Map09_Raid_tutor"] = new MapLevelSettings
            {
                MapName = "Map09",
                PrefabName = "Level09_pwd2",
                Default = map09_raid_default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 7,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("raid_323_tutor", 100, 1, -1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 4,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "carrier_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "carrier_creep" },
                                            new WaveSettings { EntityName = "immune_boss_creep" }
                                    }
                    }
                }
            };

            // Reuses the hunt_34_tutor topology name from Map05_rPvE_tutor but with a different
            // last argument and map, so a topology name alone does not identify an entry's setup.
            _mapLevelSettings["Map09_rPvE_tutor"] = new MapLevelSettings
            {
                MapName = "Map09",
                PrefabName = "Level09_pwd2",
                Default = map09_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 8,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_34_tutor", 100, 0, 0f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "forester_boss_creep" }
                                    }
                    }
                }
            };

            // Endless tutorial. Its Default is map14_ePvE_Default, and its TopologySetting ends in
            // a positive 1.01f, where the raid and hunt tutorials pass zero or negative values.
            _mapLevelSettings["Map14_ePvE_tutor"] = new MapLevelSettings
            {
                MapName = "Map14",
                PrefabName = "Level14_pwd2",
                Default = map14_ePvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 8,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("endless_132_tutor", 100, 0, 1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "carrier_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "carrier_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "bronnerog_boss_creep" }
                                    }
                    }
                }
            };

            // No Waves array is set here, so the wave list is whatever SpawnGeneratorSettings
            // holds by default; only MaxTotemsCount is overridden.
            _mapLevelSettings["Map09_rPvE_tutor2"] = new MapLevelSettings
            {
                MapName = "Map09",
                PrefabName = "Level09_pwd2",
                Default = map09_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 9,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_42_tutorial", 100, 0, 2.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3
                    }
                }
            };

            // Like the entry above, it sets no waves. It reuses the hunt_12_tutor topology name
            // that the Map14 and Map04 hunt tutorials also use.
            _mapLevelSettings["Map01_rPvE_tutor2"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = map01_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 9,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_12_tutor", 100, 0, 0f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3
                    }
                }
            };
            // Hard entries start here: DifficultyMode.Hard, a Default built inline instead of
            // taken from a shared field, no First generator, and MaxAnomaliesCount set alongside
            // MaxTotemsCount. This entry reads raidDefaultDiff at call time and passes 65 where
            // the other entries pass 100.
            _mapLevelSettings["Map05_raid_epic"] = new MapLevelSettings
			{
				MapName = "Map05",
				PrefabName = "Level05_pwd2",
				Default = new GeneratorSettings
				{
					BattleDifficulty = 2,
					DifficultyMode = DifficultyMode.Hard,
					SettingsPool = new[] {
										new TopologySetting("raid_31_nobuild_L_R", 65, 1, raidDefaultDiff)
									},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 4,
						MaxTotemsCount = 6
					}
				}
			};

			// Also reads raidDefaultDiff, so the value that field holds at initialization reaches
			// both raid hard entries at once.
			_mapLevelSettings["Map01_raid_epic"] = new MapLevelSettings
			{
				MapName = "Map01",
				PrefabName = "Level01_pwd2",
				Default = new GeneratorSettings
				{
					BattleDifficulty = 4,
					DifficultyMode = DifficultyMode.Hard,
					SettingsPool = new[] {
										new TopologySetting("raid_52_nobuild", 100, 1, raidDefaultDiff)
									},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 3,
						MaxTotemsCount = 4
					}
				}
			};

			// Hard hunt entry at BattleDifficulty 6 with caps of three anomalies and four totems.
			// Its topology's last argument is 0f.
			_mapLevelSettings["Map04_rPvE_epic"] = new MapLevelSettings
			{
				MapName = "Map04",
				PrefabName = "Level04_pwd2",
				Default = new GeneratorSettings
				{
					BattleDifficulty = 6,
					DifficultyMode = DifficultyMode.Hard,
					SettingsPool = new[] {
										new TopologySetting("hunt_14_nobuild", 100, 1, 0f)
									},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 3,
						MaxTotemsCount = 4
					}
				}
			};

			// Highest difficulty among the hard entries, 8, on an endless topology. Like the other
			// hard entries, it defines no waves.
			_mapLevelSettings["Map09_ePvE_epic"] = new MapLevelSettings
			{
				MapName = "Map09",
				PrefabName = "Level09_pwd2",
				Default = new GeneratorSettings
				{
					BattleDifficulty = 8,
					DifficultyMode = DifficultyMode.Hard,
					SettingsPool = new[] {
										new TopologySetting("endless_132_nobuild_a", 100, 1, 1.01f)
									},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxAnomaliesCount = 3,
						MaxTotemsCount = 4
					}
				}
			};
			
			// A tutorial entry placed among the hard ones. Order inside this method has no effect
			// because every key is distinct and assigned independently. It has no waves and shares
			// map09_raid_default with Map09_Raid_tutor.
			_mapLevelSettings["Map09_Raid_tutor2"] = new MapLevelSettings
			{
				MapName = "Map09",
				PrefabName = "Level09_pwd2",
				Default = map09_raid_default,
				First = new GeneratorSettings
				{
					BattleDifficulty = 7,
					DifficultyMode = DifficultyMode.Easy,
					SettingsPool = new[] {
										new TopologySetting("raid_141_tutor", 100, 1, -1.01f)
									},
					SpawnGeneratorSettings = new SpawnGeneratorSettings
					{
						MaxTotemsCount = 3
					}
				}
			};

            // Same five-wave list as Map14_rPvE_tutor, but on Map01 with the hunt_42_tutor
            // topology. The arrays are separate objects, so editing one list leaves the other
            // unchanged.
            _mapLevelSettings["Map01_rPvE_tutor"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = map01_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 1,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_42_tutor", 100, 0, -1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep", Count = 4 }
                                    }
                    }
                }
            };

            // Mirrors Map01_Raid_tutor0's seven waves on Map04. It uses map04_raid_default, which
            // Map04_Raid_tutor2 and Map04_Raid_tutor3 share.
            _mapLevelSettings["Map04_Raid_tutor"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = map04_raid_default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 1,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("raid_42_tutor", 100, 0, -2.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep", Count = 4 },
                                            new WaveSettings { EntityName = "bronnerog_boss_creep" }
                                    }
                    }
                }
            };

            // Same eleven-wave swarm list as Map14_Raid_tutor, on Map04 at difficulty 3, with
            // raid_53_tutor as its only topology.
            _mapLevelSettings["Map04_Raid_tutor2"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = map04_raid_default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 3,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("raid_53_tutor", 100, 0, -2.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "immune_boss_creep" }
                                    }
                    }
                }
            };

            // Same waves and MaxTotemsCount as Map14_rPvE_tutor2, carried to Map04 with the
            // hunt_15_tutor topology. It shares map04_rPvE_Default with the other Map04 hunt
            // tutorials.
            _mapLevelSettings["Map04_rPvE_tutor"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = map04_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 4,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_15_tutor", 100, 0, -1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "scavenger_boss_creep" }
                                    }
                    }
                }
            };

            // Matches Map14_Raid_tutor2's waves, difficulty and totem cap on Map01, with the
            // raid_62_tutor topology and a third argument of 1.
            _mapLevelSettings["Map01_Raid_tutor2"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = map01_raid_default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 5,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("raid_62_tutor", 100, 1, -3.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "forester_boss_creep" }
                                    }
                    }
                }
            };

            // Matches Map14_rPvE_tutor3's waves on Map04 and reuses the hunt_12_tutor topology
            // name.
            _mapLevelSettings["Map04_rPvE_tutor2"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = map04_rPvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 5,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("hunt_12_tutor", 100, 0, -1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "swarm_creep" },
                                            new WaveSettings { EntityName = "large_creep" },
                                            new WaveSettings { EntityName = "bronnerog_boss_creep" }
                                    }
                    }
                }
            };

            // Endless tutorial for Map04, with the same waves as Map14_ePvE_tutor and the
            // map04_ePvE_Default generator.
            _mapLevelSettings["Map04_ePvE_tutor"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = map04_ePvE_Default,
                First = new GeneratorSettings
                {
                    BattleDifficulty = 8,
                    DifficultyMode = DifficultyMode.Easy,
                    SettingsPool = new[] {
                                        new TopologySetting("endless_451_tutor", 100, 0, 1.01f)
                                    },
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        MaxTotemsCount = 3,
                        Waves = new WaveSettings[] {
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "carrier_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "small_creep" },
                                            new WaveSettings { EntityName = "carrier_creep" },
                                            new WaveSettings { EntityName = "rats_creep" },
                                            new WaveSettings { EntityName = "fast_creep" },
                                            new WaveSettings { EntityName = "bronnerog_boss_creep" }
                                    }
                    }
                }
            };
        }

        #endregion

        #region Shop settings

        /// <summary>
        /// The three HashSet properties return the stored sets directly. Membership tests on them
        /// take constant time on average, and adding or removing through them changes the data
        /// every caller sees.
        /// </summary>
        public static HashSet<string> PremiumShopLoot { get { return _premiumShopLoot; } }

        public static HashSet<string> RandomLoot { get { return _randomLoot; } }

        public static HashSet<string> OfferLootSettings { get { return _offerLootSettings; } }
        #endregion

        #endregion
        /// <summary>
        /// Scans the main shop list in order and returns the first item whose Header matches by
        /// string ==, which compares ordinally and case-sensitively. Duplicate headers resolve to
        /// the earliest item. A miss returns null with no log, unlike the id lookups above. Cost
        /// grows with the list's length, since nothing indexes items by header.
        /// </summary>
        public static ShopItemSetting GetShopItemSettingByHeader(string header)
		{
			// Enumerates _shopSettings directly; modifying the list during the scan makes the
			// enumerator throw InvalidOperationException.
			foreach(var s in _shopSettings)
			{
				// A null header matches an item whose Header is also null, since == on two null
				// strings is true.
				if(s.Header == header)
				{
					return s;	
				}
			}
			// Reached when nothing matches, including when the list is empty.
			return null;
		}
	}
}
