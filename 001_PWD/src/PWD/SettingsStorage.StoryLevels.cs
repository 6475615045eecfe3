/*
 * Fills the story-mode level table: one private static method builds a MapLevelSettings object for
 * each key from sPVE_1 to sPVE_40 and stores it in the class's _mapLevelSettings through its
 * string indexer. Five small modifier arrays are created first, and many wave entries share them
 * by reference. Each level entry nests a map name and a prefab name, then a GeneratorSettings,
 * then a SpawnGeneratorSettings that holds a StartEntities array tied to named tiles and a Waves
 * array whose positions give the sequence. The method reads no outside state. A key has no entry
 * in _mapLevelSettings until this method has run.
 */
namespace PWD
{
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Builds every story level from literal values, so the result is the same on every call.
        /// Each call creates new objects and assigns them again under the same forty keys. The keys
        /// are plain strings with no zero padding, so "sPVE_4" and "sPVE_40" are separate entries.
        /// Nothing here checks that an EntityName, MapName, PrefabName or SpawnTileName exists. A
        /// spelling slip in any of these strings still compiles and only shows up wherever those
        /// names are resolved.
        /// </summary>
        private static void InitializeStoryPVESettings()
        {
            // Holds one entry with value 30.0f. All eight regular waves of sPVE_1 and the nine
            // regular waves of sPVE_2 point at this same array instance, and no boss wave does.
            // Because arrays are reference types, changing an element of this array at run time
            // would change it for every wave that holds it. To tune one level alone, give that
            // level its own array.
            var modifiersPVE_1 = new[]
            {
                new ModifierSettings {ModType = ModifierTypes.MaxHPPercentReduction, Value = 30.0f}
            };

            // Holds the largest value, 70.0f. It is shared by the bronnerog_boss_creep wave in
            // sPVE_1, the scavenger_boss_creep wave in sPVE_3, and all four worm_creep waves in
            // sPVE_16. The numeric suffixes do not follow the values: _4 holds 10, _5 holds 20, _1
            // holds 30, _3 holds 50 and _2 holds 70. Pick an array by the value it holds, not by
            // its suffix.
            var modifiersPVE_2 = new[]
            {
                new ModifierSettings {ModType = ModifierTypes.MaxHPPercentReduction, Value = 70.0f}
            };

            // Holds 50.0f and is used only by boss waves: main_boss_creep in sPVE_2 and
            // harpy_boss_creep in sPVE_4. The same harpy_boss_creep name appears again in sPVE_17
            // with no AdditionalModifiers at all. Modifiers therefore belong to a single wave
            // entry, not to the entity name.
            var modifiersPVE_3 = new[]
            {
                new ModifierSettings {ModType = ModifierTypes.MaxHPPercentReduction, Value = 50.0f}
            };

            // Holds 10.0f, the smallest value. It is shared by all eleven non-boss waves of
            // sPVE_3, including the carrier_creep wave that comes after that level's boss. It is
            // not used by any other level.
            var modifiersPVE_4 = new[]
            {
                new ModifierSettings {ModType = ModifierTypes.MaxHPPercentReduction, Value = 10.0f}
            };

            // Holds 20.0f and is used by two boss waves: obscure_boss_creep in sPVE_5 and
            // scavenger_boss_creep in sPVE_6. After sPVE_6, the only entries that use any of these
            // five arrays are the worm_creep waves of sPVE_16. Every other later wave leaves
            // AdditionalModifiers unset.
            var modifiersPVE_5 = new[]
            {
                new ModifierSettings {ModType = ModifierTypes.MaxHPPercentReduction, Value = 20.0f}
            };

            // Uses Map01 with prefab Level01_pwd2, the pair reused by sPVE_6, 10, 16, 21, 29 and
            // 35. StartEntities is an empty array, not null, so code that loops over it sees zero
            // items. It has to be written as new WaveSettings[] { } because an empty new[] { }
            // gives C# no element to infer a type from. There are nine waves with
            // 3+4+4+2+4+4+4+5+1 = 31 creeps. The boss is the last entry and is the only one that
            // uses the 70.0f array instead of the 30.0f array.
            _mapLevelSettings["sPVE_1"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map01StoryLevel01",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 3, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "fast_creep", Count = 4, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "small_creep", Count = 4, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "large_creep", Count = 2, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "fast_creep", Count = 4, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "small_creep", Count = 4, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "fast_creep", Count = 4, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "small_creep", Count = 5, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "bronnerog_boss_creep", Count = 1, AdditionalModifiers = modifiersPVE_2}
                        }
                    }
                }
            };

            // The SettingsName here ends in "02a", unlike the plain two-digit level numbers used
            // elsewhere, so keep it exactly as written. The two damage_totem start entries set
            // only EntityName and SpawnTileName. Their Count is left at its default, which marks
            // start entries as placements, not waves. Tiles are given as strings such as "233",
            // not as integers. There are ten waves with 2+3+4+5+9+5+5+4+12+1 = 50 creeps. The
            // rats_creep waves are the largest, and the boss uses the 50.0f array.
            _mapLevelSettings["sPVE_2"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map04StoryLevel02a",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "damage_totem", SpawnTileName = "233"},
                            new WaveSettings {EntityName = "damage_totem", SpawnTileName = "361"}
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 2, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "fast_creep", Count = 3, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "small_creep", Count = 4, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "fast_creep", Count = 5, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "rats_creep", Count = 9, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "fast_creep", Count = 5, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "small_creep", Count = 5, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "fast_creep", Count = 4, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "rats_creep", Count = 12, AdditionalModifiers = modifiersPVE_1},
                            new WaveSettings {EntityName = "main_boss_creep", Count = 1, AdditionalModifiers = modifiersPVE_3}
                        }
                    }
                }
            };

            // Shares Map04 and Level04_pwd2 with sPVE_2, but places the entity named "totem" on
            // tiles "239" and "120". There are twelve waves with 32 creeps. The boss is the
            // eleventh entry, not the last, and a single carrier_creep wave follows it. The boss
            // entry is the only one in the method that sets DelayWave, here to 10.0f. Because that
            // field lives on the entry itself, moving the boss within the array also moves the
            // delay.
            _mapLevelSettings["sPVE_3"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map04StoryLevel03",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "totem", SpawnTileName = "239"},
                            new WaveSettings {EntityName = "totem", SpawnTileName = "120"}
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 2, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "fast_creep", Count = 3, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "small_creep", Count = 3, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "fast_creep", Count = 4, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "carrier_creep", Count = 1, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "fast_creep", Count = 4, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "small_creep", Count = 4, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "fast_creep", Count = 4, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "carrier_creep", Count = 1, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "small_creep", Count = 4, AdditionalModifiers = modifiersPVE_4},
                            new WaveSettings {EntityName = "scavenger_boss_creep", Count = 1, AdditionalModifiers = modifiersPVE_2, DelayWave = 10.0f},
                            new WaveSettings {EntityName = "carrier_creep", Count = 1, AdditionalModifiers = modifiersPVE_4}
                        }
                    }
                }
            };

            // Two WaveSettings are written on each source line. The sequence reads left to right
            // and then down, so swapping the two items on one line changes their order. The
            // SettingsName says Level05 while the key is sPVE_4, and sPVE_5 says Level04. The
            // number inside SettingsName does not follow the key. There are fifteen waves:
            // 2+3+3+4+2+4+4+4+3+4+5+4+4+5+1 = 52 creeps. Only the harpy boss carries a modifier
            // array.
            _mapLevelSettings["sPVE_4"] = new MapLevelSettings
            {
                MapName = "Map11",
                PrefabName = "Level11_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map11StoryLevel05",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 2}, new WaveSettings {EntityName = "fast_creep", Count = 3},
                            new WaveSettings {EntityName = "small_creep", Count = 3}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "fly_creep", Count = 2}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "fly_creep", Count = 3}, new WaveSettings {EntityName = "small_creep", Count = 4},
                            new WaveSettings {EntityName = "fast_creep", Count = 5}, new WaveSettings {EntityName = "fly_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fly_creep", Count = 5},
                            new WaveSettings {EntityName = "harpy_boss_creep", Count = 1, AdditionalModifiers = modifiersPVE_3}
                        }
                    }
                }
            };

            // The wave counts match sPVE_4 exactly, position by position, for the same total of
            // 52. stealth_creep takes every slot where sPVE_4 has fly_creep, and
            // obscure_boss_creep with the 20.0f array replaces the harpy boss with the 50.0f
            // array. Because the two lists are kept as separate copies, a count change in one
            // level does not carry over to the other. Map04 is used again, with an empty
            // StartEntities.
            _mapLevelSettings["sPVE_5"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map04StoryLevel04",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 2}, new WaveSettings {EntityName = "fast_creep", Count = 3},
                            new WaveSettings {EntityName = "small_creep", Count = 3}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "stealth_creep", Count = 2}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "stealth_creep", Count = 3}, new WaveSettings {EntityName = "small_creep", Count = 4},
                            new WaveSettings {EntityName = "fast_creep", Count = 5}, new WaveSettings {EntityName = "stealth_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "stealth_creep", Count = 5},
                            new WaveSettings {EntityName = "obscure_boss_creep", Count = 1, AdditionalModifiers = modifiersPVE_5}
                        }
                    }
                }
            };

            // Places two range_anomaly entities on tiles "40" and "38". The start array ends with
            // a trailing comma, which C# accepts in initializers, as many later levels do too.
            // There are fifteen waves with 82 creeps. The scavenger boss sits in fourteenth place
            // with the 20.0f array. The final and largest wave, 12 swarm_fly_creep, comes after
            // the boss. swarm_fly_creep counts grow 6, 9, 9, 12 across the level.
            _mapLevelSettings["sPVE_6"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map01StoryLevel06",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "range_anomaly", SpawnTileName = "40"},
                            new WaveSettings {EntityName = "range_anomaly", SpawnTileName = "38"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 2}, new WaveSettings {EntityName = "fast_creep", Count = 3},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 6}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 9}, new WaveSettings {EntityName = "small_creep", Count = 5},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "swarm_fly_creep", Count = 9},
                            new WaveSettings {EntityName = "small_creep", Count = 6}, new WaveSettings {EntityName = "scavenger_boss_creep", Count = 1, AdditionalModifiers = modifiersPVE_5},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 12}
                        }
                    }
                }
            };

            // Places three different anomalies, speed, damage and range, on tiles "242", "272" and
            // "186". The swarm_creep waves climb 6, 9, 12, 15, and the total is
            // 4+4+4+5+6+5+5+4+9+5+6+12+6+15+1 = 91 creeps. immune_boss_creep is the first boss
            // with no AdditionalModifiers. From this level on, bosses carry none, so health
            // scaling in later levels comes only from whatever the entity names themselves define.
            _mapLevelSettings["sPVE_7"] = new MapLevelSettings
            {
                MapName = "Map05",
                PrefabName = "Level05_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map05StoryLevel07",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "speed_anomaly", SpawnTileName = "242"},
                            new WaveSettings {EntityName = "damage_anomaly", SpawnTileName = "272"},
                            new WaveSettings {EntityName = "range_anomaly", SpawnTileName = "186"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "swarm_creep", Count = 6}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "swarm_creep", Count = 9}, new WaveSettings {EntityName = "small_creep", Count = 5},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "swarm_creep", Count = 12},
                            new WaveSettings {EntityName = "small_creep", Count = 6}, new WaveSettings {EntityName = "swarm_creep", Count = 15},
                            new WaveSettings {EntityName = "immune_boss_creep", Count = 1}
                        }
                    }
                }
            };

            // Holds five start entries. Tiles "110" and "168" each appear twice, once for
            // damage_anomaly and once for accelerate_totem, while "97" carries only a totem. So
            // more than one start entity can name the same tile, and the listed order places the
            // anomalies before the totems. There are fifteen waves with 66 creeps.
            // bronnerog_boss_creep appears here without the 70.0f array it had in sPVE_1, and five
            // stealth_creep follow it.
            _mapLevelSettings["sPVE_8"] = new MapLevelSettings
            {
                MapName = "Map05",
                PrefabName = "Level05_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map05StoryLevel08",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "damage_anomaly", SpawnTileName = "110"},
                            new WaveSettings {EntityName = "damage_anomaly", SpawnTileName = "168"},
                            new WaveSettings {EntityName = "accelerate_totem", SpawnTileName = "110"},
                            new WaveSettings {EntityName = "accelerate_totem", SpawnTileName = "168"},
                            new WaveSettings {EntityName = "accelerate_totem", SpawnTileName = "97"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "stealth_creep", Count = 2}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "stealth_creep", Count = 3}, new WaveSettings {EntityName = "small_creep", Count = 6},
                            new WaveSettings {EntityName = "stealth_creep", Count = 4}, new WaveSettings {EntityName = "small_creep", Count = 6},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "stealth_creep", Count = 5},
                            new WaveSettings {EntityName = "small_creep", Count = 6}, new WaveSettings {EntityName = "bronnerog_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "stealth_creep", Count = 5}
                        }
                    }
                }
            };

            // Mixes three kinds of start entries on Map04: one global_fog_some_clouds_magic on
            // "199", fog_magic on "110" and "370", and debuff_totem on "193" and "304". Some
            // source lines hold two entries. The array order is still read left to right. There
            // are fifteen waves with 5+6+2+6+12+5+6+5+15+2+7+15+3+18+1 = 108 creeps. The boss is
            // last and has no modifiers, unlike the same boss name in sPVE_5.
            _mapLevelSettings["sPVE_9"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map04StoryLevel09",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "global_fog_some_clouds_magic", SpawnTileName = "199"}, new WaveSettings {EntityName = "fog_magic", SpawnTileName = "110"},
                            new WaveSettings {EntityName = "fog_magic", SpawnTileName = "370"},
                            new WaveSettings {EntityName = "debuff_totem", SpawnTileName = "193"}, new WaveSettings {EntityName = "debuff_totem", SpawnTileName = "304"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "large_creep", Count = 2}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "rats_creep", Count = 12}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "small_creep", Count = 6}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "rats_creep", Count = 15}, new WaveSettings {EntityName = "carrier_creep", Count = 2},
                            new WaveSettings {EntityName = "fast_creep", Count = 7}, new WaveSettings {EntityName = "rats_creep", Count = 15},
                            new WaveSettings {EntityName = "carrier_creep", Count = 3}, new WaveSettings {EntityName = "rats_creep", Count = 18},
                            new WaveSettings {EntityName = "obscure_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three heal_totem entries on tiles "73", "37" and "54" of Map01.
            // swarm_fly_creep appears five times with counts 6, 9, 12, 15 and 15, and large_creep
            // appears twice with 3 and then 4. The fifteen waves total
            // 5+6+5+6+6+5+9+6+12+3+15+9+4+15+1 = 107 creeps. The list ends with swamp_boss_creep,
            // and nothing follows the boss.
            _mapLevelSettings["sPVE_10"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map01StoryLevel10",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "heal_totem", SpawnTileName = "73"}, new WaveSettings {EntityName = "heal_totem", SpawnTileName = "37"},
                            new WaveSettings {EntityName = "heal_totem", SpawnTileName = "54"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 6}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 9}, new WaveSettings {EntityName = "small_creep", Count = 6},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 12}, new WaveSettings {EntityName = "large_creep", Count = 3},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 15}, new WaveSettings {EntityName = "fast_creep", Count = 9},
                            new WaveSettings {EntityName = "large_creep", Count = 4}, new WaveSettings {EntityName = "swarm_fly_creep", Count = 15},
                            new WaveSettings {EntityName = "swamp_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // This is the first level on Map08 with Level08_pwd2, and it places no start entities.
            // immune_creep appears five times, growing 3, 4, 5, 6, 6. The fifteen waves total
            // 5+6+5+6+3+5+4+6+5+2+6+9+4+6+1 = 73 creeps. The final entry is miniboss_creep, the
            // same name that closes sPVE_16 and sPVE_28. It is not one of the names ending in
            // boss_creep, so a name-suffix search will not find these three entries.
            _mapLevelSettings["sPVE_11"] = new MapLevelSettings
            {
                MapName = "Map08",
                PrefabName = "Level08_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map08StoryLevel11",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "immune_creep", Count = 3}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "immune_creep", Count = 4}, new WaveSettings {EntityName = "small_creep", Count = 6},
                            new WaveSettings {EntityName = "immune_creep", Count = 5}, new WaveSettings {EntityName = "large_creep", Count = 2},
                            new WaveSettings {EntityName = "immune_creep", Count = 6}, new WaveSettings {EntityName = "fast_creep", Count = 9},
                            new WaveSettings {EntityName = "large_creep", Count = 4}, new WaveSettings {EntityName = "immune_creep", Count = 6},
                            new WaveSettings {EntityName = "miniboss_creep", Count = 1},
                        }
                    }
                }
            };

            // Adds two small_portal entries on "173" and "285" and two speed_anomaly entries on
            // "124" and "228". The third wave holds only 2 small_creep, fewer than the 4 or 5 used
            // in that slot by the surrounding levels. rats_creep grows 6, 9, 12, 18. The fifteen
            // waves total 93 creeps, ending with immune_boss_creep, the same boss as sPVE_7.
            _mapLevelSettings["sPVE_12"] = new MapLevelSettings
            {
                MapName = "Map04",
                PrefabName = "Level04_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map04StoryLevel12",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new []
                        {
                            new WaveSettings {EntityName = "small_portal", SpawnTileName = "173"},
                            new WaveSettings {EntityName = "small_portal", SpawnTileName = "285"},
                            new WaveSettings {EntityName = "speed_anomaly", SpawnTileName = "124"},
                            new WaveSettings {EntityName = "speed_anomaly", SpawnTileName = "228"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 2}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "rats_creep", Count = 6}, new WaveSettings {EntityName = "fast_creep", Count = 5},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "rats_creep", Count = 9}, new WaveSettings {EntityName = "small_creep", Count = 3},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "rats_creep", Count = 12},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "rats_creep", Count = 18},
                            new WaveSettings {EntityName = "immune_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three stone_anomaly entries on "239", "168" and "145". Every level from here
            // through sPVE_33 opens with small 5, fast 6, small 4, fast 6. Each of those levels
            // also has small 4 and fast 6 in slots seven and eight and fast 6 in slot eleven,
            // leaving the other slots to that level's own creeps. Here bomber_creep grows 4, 5, 7,
            // 8 for 75 creeps in total. The final 8 bombers come after bronnerog_boss_creep.
            _mapLevelSettings["sPVE_13"] = new MapLevelSettings
            {
                MapName = "Map05",
                PrefabName = "Level05_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map05StoryLevel13",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "stone_anomaly", SpawnTileName = "239"},
                            new WaveSettings {EntityName = "stone_anomaly", SpawnTileName = "168"},
                            new WaveSettings {EntityName = "stone_anomaly", SpawnTileName = "145"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "bomber_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "bomber_creep", Count = 5}, new WaveSettings {EntityName = "large_creep", Count = 3},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "bomber_creep", Count = 7},
                            new WaveSettings {EntityName = "large_creep", Count = 4}, new WaveSettings {EntityName = "bronnerog_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "bomber_creep", Count = 8},
                        }
                    }
                }
            };

            // Places three tower_damage_totem entries on "32", "46" and "12" of Map11. Two creep
            // types alternate in the free slots: glowworms_creep with 4, 5, 7, 8 and witcher_creep
            // with 2, 3, 4. The fifteen waves total 5+6+4+6+4+2+4+6+5+3+6+7+4+8+1 = 71 creeps.
            // voodoo_boss_creep is the last entry with no modifiers.
            _mapLevelSettings["sPVE_14"] = new MapLevelSettings
            {
                MapName = "Map11",
                PrefabName = "Level11_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map11StoryLevel14",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "tower_damage_totem", SpawnTileName = "32"},
                            new WaveSettings {EntityName = "tower_damage_totem", SpawnTileName = "46"},
                            new WaveSettings {EntityName = "tower_damage_totem", SpawnTileName = "12"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "glowworms_creep", Count = 4}, new WaveSettings {EntityName = "witcher_creep", Count = 2},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "glowworms_creep", Count = 5}, new WaveSettings {EntityName = "witcher_creep", Count = 3},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "glowworms_creep", Count = 7},
                            new WaveSettings {EntityName = "witcher_creep", Count = 4}, new WaveSettings {EntityName = "glowworms_creep", Count = 8},
                            new WaveSettings {EntityName = "voodoo_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // This is the first level on Map02 with Level02_pwd2, and it places no start entities.
            // teleporter_creep takes slots five, nine, twelve and fourteen with 4, 5, 7, 8, and
            // immune_creep takes slots six, ten and thirteen with 2, 3, 4. That gives the same
            // per-slot counts and the same 71-creep total as sPVE_14. The list ends with
            // druid_boss_creep, which comes back in sPVE_18.
            _mapLevelSettings["sPVE_15"] = new MapLevelSettings
            {
                MapName = "Map02",
                PrefabName = "Level02_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map02StoryLevel15",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "teleporter_creep", Count = 4}, new WaveSettings {EntityName = "immune_creep", Count = 2},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "teleporter_creep", Count = 5}, new WaveSettings {EntityName = "immune_creep", Count = 3},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "teleporter_creep", Count = 7},
                            new WaveSettings {EntityName = "immune_creep", Count = 4}, new WaveSettings {EntityName = "teleporter_creep", Count = 8},
                            new WaveSettings {EntityName = "druid_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three effectiveness_anomaly entries on "36", "16" and "42". The worm_creep
            // waves of 1, 1, 2 and 3 are the only non-boss entries after sPVE_3 that carry a
            // modifier. All four share the 70.0f array with the boss waves of sPVE_1 and sPVE_3,
            // so changing that array's contents affects all of them. swarm_creep grows 9, 12, 15,
            // and the total is 81 creeps before miniboss_creep.
            _mapLevelSettings["sPVE_16"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map01StoryLevel16",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "effectiveness_anomaly", SpawnTileName = "36"},
                            new WaveSettings {EntityName = "effectiveness_anomaly", SpawnTileName = "16"},
                            new WaveSettings {EntityName = "effectiveness_anomaly", SpawnTileName = "42"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "worm_creep", Count = 1, AdditionalModifiers = modifiersPVE_2}, new WaveSettings {EntityName = "swarm_creep", Count = 9},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "worm_creep", Count = 1, AdditionalModifiers = modifiersPVE_2}, new WaveSettings {EntityName = "swarm_creep", Count = 12},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "worm_creep", Count = 2, AdditionalModifiers = modifiersPVE_2},
                            new WaveSettings {EntityName = "swarm_creep", Count = 15}, new WaveSettings {EntityName = "worm_creep", Count = 3, AdditionalModifiers = modifiersPVE_2},
                            new WaveSettings {EntityName = "miniboss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three refund_anomaly entries on "11", "54" and "68". The same entity returns
            // in sPVE_29 on different tiles of Map01. base_creep grows 4, 5, 7, 8 and fly_creep
            // grows 4, 6, 8. The fifteen waves total 5+6+4+6+4+4+4+6+5+6+6+7+8+8+1 = 80 creeps.
            // harpy_boss_creep ends the list here with no modifier, while in sPVE_4 it had the
            // 50.0f array.
            _mapLevelSettings["sPVE_17"] = new MapLevelSettings
            {
                MapName = "Map11",
                PrefabName = "Level11_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map11StoryLevel17",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "refund_anomaly", SpawnTileName = "11"},
                            new WaveSettings {EntityName = "refund_anomaly", SpawnTileName = "54"},
                            new WaveSettings {EntityName = "refund_anomaly", SpawnTileName = "68"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "base_creep", Count = 4}, new WaveSettings {EntityName = "fly_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "base_creep", Count = 5}, new WaveSettings {EntityName = "fly_creep", Count = 6},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "base_creep", Count = 7},
                            new WaveSettings {EntityName = "fly_creep", Count = 8}, new WaveSettings {EntityName = "base_creep", Count = 8},
                            new WaveSettings {EntityName = "harpy_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three time_anomaly entries on "103", "204" and "212" of Map05. zombie_creep
            // grows 5, 6, 7, 8 and rats_creep grows 12, 15, 18. The total is
            // 5+6+4+6+5+12+4+6+6+15+6+7+18+8+1 = 109 creeps. sPVE_22 and sPVE_28 use the same
            // fifteen counts in the same positions with other creep names. druid_boss_creep is the
            // last entry.
            _mapLevelSettings["sPVE_18"] = new MapLevelSettings
            {
                MapName = "Map05",
                PrefabName = "Level05_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map05StoryLevel18",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "time_anomaly", SpawnTileName = "103"},
                            new WaveSettings {EntityName = "time_anomaly", SpawnTileName = "204"},
                            new WaveSettings {EntityName = "time_anomaly", SpawnTileName = "212"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "zombie_creep", Count = 5}, new WaveSettings {EntityName = "rats_creep", Count = 12},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "zombie_creep", Count = 6}, new WaveSettings {EntityName = "rats_creep", Count = 15},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "zombie_creep", Count = 7},
                            new WaveSettings {EntityName = "rats_creep", Count = 18}, new WaveSettings {EntityName = "zombie_creep", Count = 8},
                            new WaveSettings {EntityName = "druid_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three target_totem entries on "18", "61" and "102" of Map08. pollywog_creep
            // grows 3, 4, 5 before the boss and then 7 after it, and swarm_fly_creep grows 12, 15,
            // 18. teamster_boss_creep is in fourteenth place rather than last. The fifteen waves
            // total 5+6+4+6+3+12+4+6+4+15+6+5+18+1+7 = 102 creeps.
            _mapLevelSettings["sPVE_19"] = new MapLevelSettings
            {
                MapName = "Map08",
                PrefabName = "Level08_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map08StoryLevel19",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "target_totem", SpawnTileName = "18"},
                            new WaveSettings {EntityName = "target_totem", SpawnTileName = "61"},
                            new WaveSettings {EntityName = "target_totem", SpawnTileName = "102"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "pollywog_creep", Count = 3}, new WaveSettings {EntityName = "swarm_fly_creep", Count = 12},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "pollywog_creep", Count = 4}, new WaveSettings {EntityName = "swarm_fly_creep", Count = 15},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "pollywog_creep", Count = 5},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 18}, new WaveSettings {EntityName = "teamster_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "pollywog_creep", Count = 7},
                        }
                    }
                }
            };

            // This is the first level on Map03 with Level03_pwd2. Its SettingsName "minery_152" is
            // the only one that does not follow the MapNN + StoryLevelNN form, so it cannot be
            // built from the map and key and must stay literal. It places one night_magic on "369"
            // and two effectiveness_anomaly entries. immune_creep grows 2, 3, 4, 5 and
            // bomber_creep grows 3, 5, 6, for 66 creeps ending with ghoul_boss_creep.
            _mapLevelSettings["sPVE_20"] = new MapLevelSettings
            {
                MapName = "Map03",
                PrefabName = "Level03_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "minery_152",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "night_magic", SpawnTileName = "369"},
                            new WaveSettings {EntityName = "effectiveness_anomaly", SpawnTileName = "153"},
                            new WaveSettings {EntityName = "effectiveness_anomaly", SpawnTileName = "188"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "immune_creep", Count = 2}, new WaveSettings {EntityName = "bomber_creep", Count = 3},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "immune_creep", Count = 3}, new WaveSettings {EntityName = "bomber_creep", Count = 5},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "immune_creep", Count = 4},
                            new WaveSettings {EntityName = "bomber_creep", Count = 6}, new WaveSettings {EntityName = "immune_creep", Count = 5},
                            new WaveSettings {EntityName = "ghoul_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places two different spawner entities, spawner_totem_heal on "4" and spawner_totem
            // on "20". zombie_creep grows 5, 6, 7, 8 and carrier_creep grows 2, 3, 4. The fifteen
            // waves total 5+6+4+6+5+2+4+6+6+3+6+7+4+8+1 = 73 creeps. carrier_boss_creep is last,
            // after a carrier_creep wave of 4 and a zombie_creep wave of 8.
            _mapLevelSettings["sPVE_21"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map01StoryLevel21",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "spawner_totem_heal", SpawnTileName = "4"},
                            new WaveSettings {EntityName = "spawner_totem", SpawnTileName = "20"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "zombie_creep", Count = 5}, new WaveSettings {EntityName = "carrier_creep", Count = 2},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "zombie_creep", Count = 6}, new WaveSettings {EntityName = "carrier_creep", Count = 3},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "zombie_creep", Count = 7},
                            new WaveSettings {EntityName = "carrier_creep", Count = 4}, new WaveSettings {EntityName = "zombie_creep", Count = 8},
                            new WaveSettings {EntityName = "carrier_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three spawner variants on Map08: spawner_totem on "3", spawner_totem_immune
            // on "20" and spawner_totem_mole on "146". adventurer_creep grows 5, 6, 7, 8 and
            // rats_creep grows 12, 15, 18. The counts match sPVE_18 slot for slot, for 109 creeps.
            // glowworms_boss_creep closes the list and is the only use of that name.
            _mapLevelSettings["sPVE_22"] = new MapLevelSettings
            {
                MapName = "Map08",
                PrefabName = "Level08_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map08StoryLevel22",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "spawner_totem", SpawnTileName = "3"},
                            new WaveSettings {EntityName = "spawner_totem_immune", SpawnTileName = "20"},
                            new WaveSettings {EntityName = "spawner_totem_mole", SpawnTileName = "146"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "adventurer_creep", Count = 5}, new WaveSettings {EntityName = "rats_creep", Count = 12},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "adventurer_creep", Count = 6}, new WaveSettings {EntityName = "rats_creep", Count = 15},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "adventurer_creep", Count = 7},
                            new WaveSettings {EntityName = "rats_creep", Count = 18}, new WaveSettings {EntityName = "adventurer_creep", Count = 8},
                            new WaveSettings {EntityName = "glowworms_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Holds five start entries: target_totem on "1", "37" and "50", and range_anomaly on
            // "75" and "28". yeti_creep grows 5, 6, 7, 8 and stealth_creep grows 4, 5, 6, for 79
            // creeps. bronnerog_boss_creep is fourteenth. The yeti wave after it sets DelayBetween
            // = -5.0f, the only negative timing value here. sPVE_25, 30, 31, 32 and 33 repeat this
            // exact value on their post-boss wave, so keep them in step when tuning.
            _mapLevelSettings["sPVE_23"] = new MapLevelSettings
            {
                MapName = "Map11",
                PrefabName = "Level11_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map11StoryLevel23",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "target_totem", SpawnTileName = "1"},
                            new WaveSettings {EntityName = "target_totem", SpawnTileName = "37"},
                            new WaveSettings {EntityName = "target_totem", SpawnTileName = "50"},
                            new WaveSettings {EntityName = "range_anomaly", SpawnTileName = "75"},
                            new WaveSettings {EntityName = "range_anomaly", SpawnTileName = "28"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "yeti_creep", Count = 5}, new WaveSettings {EntityName = "stealth_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "yeti_creep", Count = 6}, new WaveSettings {EntityName = "stealth_creep", Count = 5},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "yeti_creep", Count = 7},
                            new WaveSettings {EntityName = "stealth_creep", Count = 6}, new WaveSettings {EntityName = "bronnerog_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "yeti_creep", Count = 8, DelayBetween = -5.0f},
                        }
                    }
                }
            };

            // Holds six start entries: tornado_event on "176", "264" and "249", and heal_anomaly
            // on "118", "199" and "332". mage_creep grows 4, 5, 7, 9 and zeppelin_creep grows 4,
            // 6, 8. The fifteen waves total 5+6+4+6+4+4+4+6+5+6+6+7+8+9+1 = 81 creeps.
            // scarecrow_boss_creep is last and returns as the final entry of sPVE_39.
            _mapLevelSettings["sPVE_24"] = new MapLevelSettings
            {
                MapName = "Map03",
                PrefabName = "Level03_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map03StoryLevel24",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "tornado_event", SpawnTileName = "176"},
                            new WaveSettings {EntityName = "tornado_event", SpawnTileName = "264"},
                            new WaveSettings {EntityName = "tornado_event", SpawnTileName = "249"},
                            new WaveSettings {EntityName = "heal_anomaly", SpawnTileName = "118"},
                            new WaveSettings {EntityName = "heal_anomaly", SpawnTileName = "199"},
                            new WaveSettings {EntityName = "heal_anomaly", SpawnTileName = "332"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "mage_creep", Count = 4}, new WaveSettings {EntityName = "zeppelin_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "mage_creep", Count = 5}, new WaveSettings {EntityName = "zeppelin_creep", Count = 6},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "mage_creep", Count = 7},
                            new WaveSettings {EntityName = "zeppelin_creep", Count = 8}, new WaveSettings {EntityName = "mage_creep", Count = 9},
                            new WaveSettings {EntityName = "scarecrow_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three clone_totem entries on "7", "75" and "55" of Map11. fly_creep grows 4,
            // 5, 7 before the boss, and mage_creep grows 3, 4, 5. necromancer_boss_creep is
            // fourteenth. The closing 8 fly_creep carry DelayBetween = -5.0f, in the same
            // post-boss slot as sPVE_23. The total is 5+6+4+6+4+3+4+6+5+4+6+7+5+1+8 = 74 creeps.
            _mapLevelSettings["sPVE_25"] = new MapLevelSettings
            {
                MapName = "Map11",
                PrefabName = "Level11_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map11StoryLevel25",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "clone_totem", SpawnTileName = "7"},
                            new WaveSettings {EntityName = "clone_totem", SpawnTileName = "75"},
                            new WaveSettings {EntityName = "clone_totem", SpawnTileName = "55"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "fly_creep", Count = 4}, new WaveSettings {EntityName = "mage_creep", Count = 3},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "fly_creep", Count = 5}, new WaveSettings {EntityName = "mage_creep", Count = 4},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "fly_creep", Count = 7},
                            new WaveSettings {EntityName = "mage_creep", Count = 5}, new WaveSettings {EntityName = "necromancer_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "fly_creep", Count = 8, DelayBetween = -5.0f},
                        }
                    }
                }
            };

            // StartEntities holds a single spawner_totem_fly on "97". One element is enough for
            // new[] to infer WaveSettings[]. Tile "97" on Map05 also holds accelerate_totem in
            // sPVE_8 and a pollywog spawner in sPVE_34. yeti_creep grows 3, 4, 5, 6 and
            // swarm_fly_creep grows 12, 15, 18, for 101 creeps ending with zeppelin_boss_creep.
            _mapLevelSettings["sPVE_26"] = new MapLevelSettings
            {
                MapName = "Map05",
                PrefabName = "Level05_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map05StoryLevel26",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "spawner_totem_fly", SpawnTileName = "97"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "yeti_creep", Count = 3}, new WaveSettings {EntityName = "swarm_fly_creep", Count = 12},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "yeti_creep", Count = 4}, new WaveSettings {EntityName = "swarm_fly_creep", Count = 15},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "yeti_creep", Count = 5},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 18}, new WaveSettings {EntityName = "yeti_creep", Count = 6},
                            new WaveSettings {EntityName = "zeppelin_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places five invisible_totem entries on "21", "33", "41", "47" and "53" of Map02, the
            // largest number of one entity in any start list here. immune_creep grows 2, 3, 4, 5
            // and mage_creep grows 3, 5, 6. The fifteen counts match sPVE_20 slot for slot, for 66
            // creeps. scavenger_boss_creep ends the list without the modifier arrays it had in
            // sPVE_3 and sPVE_6.
            _mapLevelSettings["sPVE_27"] = new MapLevelSettings
            {
                MapName = "Map02",
                PrefabName = "Level02_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map02StoryLevel27",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "invisible_totem", SpawnTileName = "21"},
                            new WaveSettings {EntityName = "invisible_totem", SpawnTileName = "33"},
                            new WaveSettings {EntityName = "invisible_totem", SpawnTileName = "41"},
                            new WaveSettings {EntityName = "invisible_totem", SpawnTileName = "47"},
                            new WaveSettings {EntityName = "invisible_totem", SpawnTileName = "53"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "immune_creep", Count = 2}, new WaveSettings {EntityName = "mage_creep", Count = 3},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "immune_creep", Count = 3}, new WaveSettings {EntityName = "mage_creep", Count = 5},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "immune_creep", Count = 4},
                            new WaveSettings {EntityName = "mage_creep", Count = 6}, new WaveSettings {EntityName = "immune_creep", Count = 5},
                            new WaveSettings {EntityName = "scavenger_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places one wind_event on tile "12" of Map11. mole_creep grows 5, 6, 7, 8 and
            // rats_creep grows 12, 15, 18. The counts are the same 109-creep layout as sPVE_18 and
            // sPVE_22. The list ends with miniboss_creep instead of a name ending in boss_creep,
            // as sPVE_11 and sPVE_16 also do.
            _mapLevelSettings["sPVE_28"] = new MapLevelSettings
            {
                MapName = "Map11",
                PrefabName = "Level11_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map11StoryLevel28",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "wind_event", SpawnTileName = "12"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "mole_creep", Count = 5}, new WaveSettings {EntityName = "rats_creep", Count = 12},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "mole_creep", Count = 6}, new WaveSettings {EntityName = "rats_creep", Count = 15},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "mole_creep", Count = 7},
                            new WaveSettings {EntityName = "rats_creep", Count = 18}, new WaveSettings {EntityName = "mole_creep", Count = 8},
                            new WaveSettings {EntityName = "miniboss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three refund_anomaly entries on "40", "52" and "58" of Map01. Tile "40" also
            // held a range_anomaly in sPVE_6 on the same prefab. ghoul_creep grows 5, 6, 7, 8 and
            // carrier_creep grows 3, 4, 6. The fifteen waves total 5+6+4+6+5+3+4+6+6+4+6+7+6+8+1 =
            // 77 creeps, ending with worm_boss_creep.
            _mapLevelSettings["sPVE_29"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map01StoryLevel29",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "refund_anomaly", SpawnTileName = "40"},
                            new WaveSettings {EntityName = "refund_anomaly", SpawnTileName = "52"},
                            new WaveSettings {EntityName = "refund_anomaly", SpawnTileName = "58"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "ghoul_creep", Count = 5}, new WaveSettings {EntityName = "carrier_creep", Count = 3},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "ghoul_creep", Count = 6}, new WaveSettings {EntityName = "carrier_creep", Count = 4},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "ghoul_creep", Count = 7},
                            new WaveSettings {EntityName = "carrier_creep", Count = 6}, new WaveSettings {EntityName = "ghoul_creep", Count = 8},
                            new WaveSettings {EntityName = "worm_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places two spawner_totem_heal entries on "531" and "525", tile names far higher than
            // those used on the other maps, which matches Map03's larger tile numbering.
            // pollywog_creep grows 4, 5, 7 before the boss and immune_creep grows 2, 3, 4.
            // mountain_king_boss_creep is fourteenth. The 8 pollywog_creep after it repeat
            // DelayBetween = -5.0f. The total is 71 creeps.
            _mapLevelSettings["sPVE_30"] = new MapLevelSettings
            {
                MapName = "Map03",
                PrefabName = "Level03_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map03StoryLevel30",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "spawner_totem_heal", SpawnTileName = "531"},
                            new WaveSettings {EntityName = "spawner_totem_heal", SpawnTileName = "525"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "pollywog_creep", Count = 4}, new WaveSettings {EntityName = "immune_creep", Count = 2},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "pollywog_creep", Count = 5}, new WaveSettings {EntityName = "immune_creep", Count = 3},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "pollywog_creep", Count = 7},
                            new WaveSettings {EntityName = "immune_creep", Count = 4}, new WaveSettings {EntityName = "mountain_king_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "pollywog_creep", Count = 8, DelayBetween = -5.0f},
                        }
                    }
                }
            };

            // Places no start entities on Map11. robot_creep appears with 4, 4 and 5 before the
            // boss and 6 after it, and yeti_creep grows 4, 5, 6. firemage_boss_creep is
            // fourteenth. The closing robot wave carries the shared DelayBetween = -5.0f. The
            // fifteen waves total 5+6+4+6+4+4+4+6+4+5+6+5+6+1+6 = 72 creeps.
            _mapLevelSettings["sPVE_31"] = new MapLevelSettings
            {
                MapName = "Map11",
                PrefabName = "Level11_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map11StoryLevel31",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "robot_creep", Count = 4}, new WaveSettings {EntityName = "yeti_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "robot_creep", Count = 4}, new WaveSettings {EntityName = "yeti_creep", Count = 5},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "robot_creep", Count = 5},
                            new WaveSettings {EntityName = "yeti_creep", Count = 6}, new WaveSettings {EntityName = "firemage_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "robot_creep", Count = 6, DelayBetween = -5.0f},
                        }
                    }
                }
            };

            // Places no start entities on Map02. swarm_fly_creep grows 12, 15, 18, and then 24
            // after frostmage_boss_creep, tying sPVE_36's rats wave as the largest single count in
            // the method. zeppelin_creep grows 4, 5, 6. The final wave carries DelayBetween =
            // -5.0f. The total is 5+6+4+6+12+4+4+6+15+5+6+18+6+1+24 = 122 creeps.
            _mapLevelSettings["sPVE_32"] = new MapLevelSettings
            {
                MapName = "Map02",
                PrefabName = "Level02_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map02StoryLevel32",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 12}, new WaveSettings {EntityName = "zeppelin_creep", Count = 4},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 15}, new WaveSettings {EntityName = "zeppelin_creep", Count = 5},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "swarm_fly_creep", Count = 18},
                            new WaveSettings {EntityName = "zeppelin_creep", Count = 6}, new WaveSettings {EntityName = "frostmage_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "swarm_fly_creep", Count = 24, DelayBetween = -5.0f},
                        }
                    }
                }
            };

            // Places no start entities on Map02. dodger_creep grows 4, 5, 7 and bomber_creep grows
            // 6, 7, 8, with a further 10 after champion_boss_creep. That post-boss wave is the
            // last to set DelayBetween = -5.0f, and this is the last level that follows the shared
            // small/fast layout of the first four slots. The fifteen waves total 85 creeps.
            _mapLevelSettings["sPVE_33"] = new MapLevelSettings
            {
                MapName = "Map02",
                PrefabName = "Level02_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map02StoryLevel33",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "dodger_creep", Count = 4}, new WaveSettings {EntityName = "bomber_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "dodger_creep", Count = 5}, new WaveSettings {EntityName = "bomber_creep", Count = 7},
                            new WaveSettings {EntityName = "fast_creep", Count = 6}, new WaveSettings {EntityName = "dodger_creep", Count = 7},
                            new WaveSettings {EntityName = "bomber_creep", Count = 8}, new WaveSettings {EntityName = "champion_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "bomber_creep", Count = 10, DelayBetween = -5.0f},
                        }
                    }
                }
            };

            // Places storm_event on "236" and two spawner_totem_pollywog entries on "218" and
            // "97". This level drops the usual layout: fast_creep appears only once, in eighth
            // place, and small_creep only in the first and third slots. swarm_creep grows 9, 12,
            // 15, 18, glowworms_creep grows 4, 5, 7, 8, and mole_creep grows 6, 9, 15. The total
            // is 5+9+4+12+4+6+15+6+5+9+18+7+15+8+1 = 124 creeps, ending with forester_boss_creep.
            _mapLevelSettings["sPVE_34"] = new MapLevelSettings
            {
                MapName = "Map05",
                PrefabName = "Level05_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map05StoryLevel34",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "storm_event", SpawnTileName = "236"},
                            new WaveSettings {EntityName = "spawner_totem_pollywog", SpawnTileName = "218"},
                            new WaveSettings {EntityName = "spawner_totem_pollywog", SpawnTileName = "97"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings {EntityName = "swarm_creep", Count = 9},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings {EntityName = "swarm_creep", Count = 12},
                            new WaveSettings {EntityName = "glowworms_creep", Count = 4}, new WaveSettings {EntityName = "mole_creep", Count = 6},
                            new WaveSettings {EntityName = "swarm_creep", Count = 15}, new WaveSettings {EntityName = "fast_creep", Count = 6},
                            new WaveSettings {EntityName = "glowworms_creep", Count = 5}, new WaveSettings {EntityName = "mole_creep", Count = 9},
                            new WaveSettings {EntityName = "swarm_creep", Count = 18}, new WaveSettings {EntityName = "glowworms_creep", Count = 7},
                            new WaveSettings {EntityName = "mole_creep", Count = 15}, new WaveSettings {EntityName = "glowworms_creep", Count = 8},
                            new WaveSettings {EntityName = "forester_boss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places no start entities on Map01, and no wave uses fast_creep. base_creep fills
            // four slots with 6 each. small_creep appears three times with 5, 8, 4, immune_creep
            // grows 4, 6, 8, 10, and zombie_creep grows 5, 6, 7. The uneven spacing inside some
            // braces has no effect. The fifteen waves total 5+6+8+6+4+5+4+6+6+6+6+8+7+10+1 = 88
            // creeps before catboss_creep.
            _mapLevelSettings["sPVE_35"] = new MapLevelSettings
            {
                MapName = "Map01",
                PrefabName = "Level01_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map01StoryLevel35",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings{ EntityName = "base_creep", Count = 6},
                            new WaveSettings {EntityName = "small_creep", Count = 8}, new WaveSettings{ EntityName = "base_creep", Count = 6},
                            new WaveSettings{EntityName = "immune_creep", Count = 4}, new WaveSettings {EntityName = "zombie_creep", Count = 5},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings{ EntityName = "base_creep", Count = 6},
                            new WaveSettings{EntityName = "immune_creep", Count = 6}, new WaveSettings {EntityName = "zombie_creep", Count = 6},
                            new WaveSettings{EntityName = "base_creep", Count = 6}, new WaveSettings {EntityName = "immune_creep", Count = 8},
                            new WaveSettings {EntityName = "zombie_creep", Count = 7}, new WaveSettings {EntityName = "immune_creep", Count = 10},
                            new WaveSettings {EntityName = "catboss_creep", Count = 1},
                        }
                    }
                }
            };

            // Places three buff_totem entries on "34", "70" and "113" of Map08. rats_creep appears
            // six times, climbing 9, 12, 15, 18, 21, 24, which alone accounts for 99 creeps.
            // zeppelin_creep grows 3, 5, 6, 8. small_creep appears four times with 5, 4, 4, 3. The
            // total is 138 creeps, the highest in the method, and forwarder_boss_creep ends the
            // list.
            _mapLevelSettings["sPVE_36"] = new MapLevelSettings
            {
                MapName = "Map08",
                PrefabName = "Level08_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map08StoryLevel36",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "buff_totem", SpawnTileName = "34"},
                            new WaveSettings {EntityName = "buff_totem", SpawnTileName = "70"},
                            new WaveSettings {EntityName = "buff_totem", SpawnTileName = "113"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings{ EntityName = "rats_creep", Count = 9},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings{ EntityName = "rats_creep", Count = 12},
                            new WaveSettings {EntityName = "zeppelin_creep", Count = 3}, new WaveSettings {EntityName = "rats_creep", Count = 15},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings{ EntityName = "rats_creep", Count = 18},
                            new WaveSettings {EntityName = "zeppelin_creep", Count = 5}, new WaveSettings {EntityName = "small_creep", Count = 3},
                            new WaveSettings {EntityName = "rats_creep", Count = 21}, new WaveSettings {EntityName = "zeppelin_creep", Count = 6},
                            new WaveSettings {EntityName = "rats_creep", Count = 24}, new WaveSettings {EntityName = "zeppelin_creep", Count = 8},
                            new WaveSettings {EntityName = "forwarder_boss_creep", Count = 1},
                        }
                    }
                }
            };
            
            // Places no start entities on Map02. mole_creep appears six times with 5, 6, 7, 8, 8,
            // 10 and yeti_creep four times with 3, 5, 6, 8. The small_creep waves shrink 5, 4, 4,
            // 3 through the level. The fifteen waves total 5+5+4+6+3+7+4+8+5+3+8+6+10+8+1 = 83
            // creeps, ending with goblin_boss_creep.
            _mapLevelSettings["sPVE_37"] = new MapLevelSettings
            {
                MapName = "Map02",
                PrefabName = "Level02_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map02StoryLevel37",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new WaveSettings[] { },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "small_creep", Count = 5}, new WaveSettings{ EntityName = "mole_creep", Count = 5},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings{ EntityName = "mole_creep", Count = 6},
                            new WaveSettings{EntityName = "yeti_creep", Count = 3}, new WaveSettings {EntityName = "mole_creep", Count = 7},
                            new WaveSettings {EntityName = "small_creep", Count = 4}, new WaveSettings{ EntityName = "mole_creep", Count = 8},
                            new WaveSettings{EntityName = "yeti_creep", Count = 5}, new WaveSettings {EntityName = "small_creep", Count = 3},
                            new WaveSettings{EntityName = "mole_creep", Count = 8}, new WaveSettings {EntityName = "yeti_creep", Count = 6},
                            new WaveSettings {EntityName = "mole_creep", Count = 10}, new WaveSettings {EntityName = "yeti_creep", Count = 8},
                            new WaveSettings {EntityName = "goblin_boss_creep", Count = 1},
                        }
                    }
                }
            };
            
            // Places four tornado_event entries on "2", "54", "95" and "148" of Map08. There are
            // only eleven waves, and none use small_creep or fast_creep. adventurer_creep appears
            // six times with 5, 6, 7, 8, 8, 10, including two adventurer waves in a row, and
            // immune_creep has 2, 4, 4, 3. The total is 2+5+4+6+7+4+8+3+8+10+1 = 58 creeps before
            // witchdoctor_boss_creep.
            _mapLevelSettings["sPVE_38"] = new MapLevelSettings
            {
                MapName = "Map08",
                PrefabName = "Level08_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map08StoryLevel38",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "tornado_event", SpawnTileName = "2"},
                            new WaveSettings {EntityName = "tornado_event", SpawnTileName = "54"},
                            new WaveSettings {EntityName = "tornado_event", SpawnTileName = "95"},
                            new WaveSettings {EntityName = "tornado_event", SpawnTileName = "148"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings {EntityName = "immune_creep", Count = 2}, new WaveSettings { EntityName = "adventurer_creep", Count = 5},
                            new WaveSettings {EntityName = "immune_creep", Count = 4}, new WaveSettings { EntityName = "adventurer_creep", Count = 6},
                            new WaveSettings { EntityName = "adventurer_creep", Count = 7}, new WaveSettings {EntityName = "immune_creep", Count = 4},
                            new WaveSettings { EntityName = "adventurer_creep", Count = 8}, new WaveSettings {EntityName = "immune_creep", Count = 3},
                            new WaveSettings { EntityName = "adventurer_creep", Count = 8}, new WaveSettings {EntityName = "adventurer_creep", Count = 10},
                            new WaveSettings {EntityName = "witchdoctor_boss_creep", Count = 1},
                        }
                    }
                }
            };
            
            // The start list is a burrow_portal_enter on "515" and a burrow_portal_exit on "596".
            // The same enter and exit names appear as a pair again in sPVE_40. The level opens
            // with 8 fast_creep and never uses small_creep. carrier_creep grows 3, 4, 5, 6, 7,
            // fly_creep grows 6, 8, 10, 12, and immune_creep has 4, 4, 3. The fifteen waves total
            // 89 creeps before scarecrow_boss_creep.
            _mapLevelSettings["sPVE_39"] = new MapLevelSettings
            {
                MapName = "Map03",
                PrefabName = "Level03_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map03StoryLevel39",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "burrow_portal_enter", SpawnTileName = "515"},
                            new WaveSettings {EntityName = "burrow_portal_exit", SpawnTileName = "596"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings { EntityName = "fast_creep", Count = 8}, new WaveSettings { EntityName = "carrier_creep", Count = 3},
                            new WaveSettings { EntityName = "immune_creep", Count = 4}, new WaveSettings { EntityName = "fast_creep", Count = 8},
                            new WaveSettings { EntityName = "fly_creep", Count = 6}, new WaveSettings { EntityName = "carrier_creep", Count = 4},
                            new WaveSettings { EntityName = "immune_creep", Count = 4}, new WaveSettings { EntityName = "carrier_creep", Count = 5},
                            new WaveSettings { EntityName = "fly_creep", Count = 8}, new WaveSettings { EntityName = "immune_creep", Count = 3},
                            new WaveSettings { EntityName = "carrier_creep", Count = 6}, new WaveSettings { EntityName = "fly_creep", Count = 10},
                            new WaveSettings { EntityName = "carrier_creep", Count = 7}, new WaveSettings { EntityName = "fly_creep", Count = 12},
                            new WaveSettings { EntityName = "scarecrow_boss_creep", Count = 1},
                        }
                    }
                }
            };
            
            // This is the final entry, after which all forty keys are set. It has six start
            // entries: two spawner_totem_bomber, a burrow enter and exit pair on "14" and "85",
            // and two small_portal entries on "19" and "148". Tile "148" also held a tornado_event
            // in sPVE_38. This is the only level with sixteen waves. dragon_boss_creep is
            // fifteenth, followed by 10 pollywog_creep with no DelayBetween. The total is 98
            // creeps.
            _mapLevelSettings["sPVE_40"] = new MapLevelSettings
            {
                MapName = "Map08",
                PrefabName = "Level08_pwd2",
                Default = new GeneratorSettings
                {
                    SettingsName = "Map08StoryLevel40",
                    SpawnGeneratorSettings = new SpawnGeneratorSettings
                    {
                        StartEntities = new[]
                        {
                            new WaveSettings {EntityName = "spawner_totem_bomber", SpawnTileName = "25"},
                            new WaveSettings {EntityName = "spawner_totem_bomber", SpawnTileName = "27"},
                            new WaveSettings {EntityName = "burrow_portal_enter", SpawnTileName = "14"},
                            new WaveSettings {EntityName = "burrow_portal_exit", SpawnTileName = "85"},
                            new WaveSettings {EntityName = "small_portal", SpawnTileName = "19"},
                            new WaveSettings {EntityName = "small_portal", SpawnTileName = "148"},
                        },
                        Waves = new[]
                        {
                            new WaveSettings { EntityName = "small_creep", Count = 5}, new WaveSettings { EntityName = "immune_creep", Count = 4},
                            new WaveSettings { EntityName = "small_creep", Count = 4}, new WaveSettings { EntityName = "immune_creep", Count = 5},
                            new WaveSettings { EntityName = "pollywog_creep", Count = 6}, new WaveSettings { EntityName = "mole_creep", Count = 5},
                            new WaveSettings { EntityName = "immune_creep", Count = 6}, new WaveSettings { EntityName = "fast_creep", Count = 6},
                            new WaveSettings { EntityName = "pollywog_creep", Count = 7}, new WaveSettings { EntityName = "mole_creep", Count = 6},
                            new WaveSettings { EntityName = "immune_creep", Count = 7}, new WaveSettings { EntityName = "pollywog_creep", Count = 8},
                            new WaveSettings { EntityName = "mole_creep", Count = 8}, new WaveSettings { EntityName = "immune_creep", Count = 10},
                            new WaveSettings {EntityName = "dragon_boss_creep", Count = 1},
                            new WaveSettings {EntityName = "pollywog_creep", Count = 10},
                        }
                    }
                }
            };
        }
    }
}
