/*
 * Registers the creep roster, plus the boulder, boulder_foil and snowball entities, in the shared
 * _entitySettings table. Each entry is one Add per string key, and its value is an EntitySettings
 * tree built entirely from literals. Each tree pairs a stat list (Modifiers, some with FuseAdd
 * increments and the crew-talent reductions) with an ordered Components array whose // N tags
 * record slot order, plus optional Tornado, Generation and Carrier blocks. Some entries refer to
 * others: spawners name fast_creep_b, fast_creep_mod1 and small_creep by key, so those keys must
 * stay in step. Other spawned or grouped children are nested inline as whole EntitySettings
 * instead of by key.
 */
using UnityEngine;

namespace PWD {
    public static partial class SettingsStorage {
        /// <summary>
        /// The method takes no input and only writes into _entitySettings, so every run adds the
        /// same entries with the same values. Entries go in one fixed sequence. Each key that a
        /// SpawnParams.EntityKey names (fast_creep_b, fast_creep_mod1, small_creep) is added
        /// earlier in this method than the entry that names it.
        /// </summary>
        private static void InitializeCreepEntitySettings() {
            // Teleporter creep, a Major-group ground unit whose MinWaveIndex is 3. Its
            // OnHitTeleport component at slot 4 builds its Cooldown from a ModifierGetter keyed to
            // ModifierTypes.Cooldown. That makes the Cooldown 5 in the Modifiers list below one of
            // the inputs pacing the 300-unit Distance jumps, alongside the getter's own Value of
            // 1.
            _entitySettings.Add("teleporter_creep", new EntitySettings {
                PrefabName = "teleporter_creep",
                Icon = "Teleporter",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.Teleport,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // Teleporter base stats are 650 MaxHP, MoveSpeed 60, Cooldown 5,
                        // MaxPlayerDamage 1 and PrimeReward 2. The trailing
                        // CrewMemberModifierSettings ties MaxHPPercentReduction 1 to the
                        // DecreaseCreapHP talent. The same entry closes the Modifiers list of
                        // every top-level entry flagged Creep in this method, so changing that
                        // talent hook means editing each copy.
                        ModType = ModifierTypes.MaxHP,
                        Value = 650f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 60f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Cooldown,
                        Value = 5f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // These lifecycle timings are shared by most creeps here: SpawnDuration 0,
                        // AliveDuration -1, DeadDuration 60 with a 3-second DeadAnimationDuration,
                        // and DespawnDuration 0. The pollywog fog cloud differs: it sets no
                        // AliveDuration and uses a LiveTime getter read from Duration instead.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                    new OnHitTeleportSettings { // 4
                        Distance = 300f,
                        Cooldown = new ModifierGetter {
                            ModType = ModifierTypes.Cooldown,
                            Value = 1f,
                        }
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 80f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500,
                    InPathHitChance = 100
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 2f,
                    MinCountInWave = 2,
                    MaxCountInWave = 6,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.6f,
                    MaxTimeDistance = 4.5f,
                    MinWaveIndex = 3,
                }
            });
            
            // Small creep is the plain Minor-group walker, marked AlreadyKnown, spawning 2 to 7
            // per wave. It sets no MinWaveIndex, so that property keeps whatever value the type
            // gives it. carrier_creep spawns three of these through the key small_creep, so
            // renaming this key means changing that EntityKey string too.
            _entitySettings.Add("small_creep", new EntitySettings {
                PrefabName = "small_creep",
                Icon = "Small",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // Small creep stats are 400 MaxHP at MoveSpeed 150, the same HP and speed
                        // as base_creep. base_creep differs by its self-heal ability, its Major
                        // group and its MinWaveIndex of 3.
                        ModType = ModifierTypes.MaxHP,
                        Value = 400f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 150f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // This is the same four-slot lifecycle as the teleporter, minus the
                        // teleport component. Slots run 0 to 3 and end with OnDead granting
                        // Reward.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 100f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500,
                    InPathHitChance = 100
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 1f,
                    MinCountInWave = 2,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.5f,
                    MaxTimeDistance = 3f
                }
            });
            
            // Fast creep trades HP for speed against small_creep: 235 MaxHP against 400, and
            // MoveSpeed 255 against 150. Its generation block matches small_creep except
            // MinTimeDistance 0.4 instead of 0.5. That value ties with the other fast variants for
            // the smallest MinTimeDistance among the Minor entries.
            _entitySettings.Add("fast_creep", new EntitySettings {
                PrefabName = "fast_creep",
                Icon = "Fast",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 235 MaxHP at MoveSpeed 255 works out to about 59 percent of
                        // small_creep's HP (235 / 400) at 1.7 times its speed (255 / 150).
                        ModType = ModifierTypes.MaxHP,
                        Value = 235f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 255f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // This is the standard four-slot lifecycle. The TornadoSettings below
                        // writes ThrowMaxRange as 500f where some entries write the integer 500.
                        // Since the property accepts 500f, its type is floating point, and the
                        // integer converts to the same value.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 100f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 100
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 1f,
                    MinCountInWave = 2,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.4f,
                    MaxTimeDistance = 3f
                }
            });

            // fast_creep_b is the leaf of the fast split chain and the unit that fast_creep_mod1's
            // spawner names. It reuses the fast_creep prefab and icon but leaves out HasCard. Its
            // ModifiersFromSource lists MaxHpCoef in the AbilityMax group with Value 1, so that
            // modifier type is taken from the entity that spawns it.
            _entitySettings.Add("fast_creep_b", new EntitySettings {
                PrefabName = "fast_creep",
                Icon = "Fast",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                ModifiersFromSource = new ModifierSettings[] {
                    new ModifierSettings {
                        // MaxHpCoef is read from the source with AbilityMax grouping.
                        // fast_creep_mod1 and fast_creep_mod2 declare the same block, so each link
                        // in the chain takes this coefficient from whatever spawns it.
                        Group = ModifierGroups.AbilityMax,
                        ModType = ModifierTypes.MaxHpCoef,
                        Value = 1f
                    }
                },
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // The leaf has only 100 MaxHP at the fast speed of 255, plus
                        // NotResurrected 1. Each dying fast_creep_mod1 releases two of these,
                        // which is 2 × 100 = 200 base HP before any coefficient from the source.
                        ModType = ModifierTypes.MaxHP,
                        Value = 100f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 255f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.NotResurrected,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // The lifecycle matches fast_creep. The trailing commas left out of these
                        // initializers make no difference in C#.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 100f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 100
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 1f,
                    MinCountInWave = 4,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.4f,
                    MaxTimeDistance = 3f
                }
            });
            
            // Middle link of the fast split chain. Its Spawner flag goes with the
            // SpawnerComponentSettings at slot 4. On death that spawner emits 2 fast_creep_b by
            // key, with DelayWave 0.25 and DelayBetween 1. CheckIfCurrentNodeValidPath and
            // CheckDead are both set.
            _entitySettings.Add("fast_creep_mod1", new EntitySettings {
                PrefabName = "fast_creep_mod1",
                Icon = "Fast",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                ModifiersFromSource = new ModifierSettings[] {
                    new ModifierSettings {
                        // This entry reads the same MaxHpCoef from its source as fast_creep_b.
                        // fast_creep_mod2's spawner produces this entry, which makes mod2 the
                        // source in that case.
                        Group = ModifierGroups.AbilityMax,
                        ModType = ModifierTypes.MaxHpCoef,
                        Value = 1f
                    }
                },
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 150 MaxHP, MoveSpeed 150 and MaxPlayerDamage 2, twice a leaf's player
                        // damage. Summed over one mod1 and its two children, base HP is 150 + 2 ×
                        // 100 = 350 and MaxPlayerDamage is 2 + 2 × 1 = 4.
                        ModType = ModifierTypes.MaxHP,
                        Value = 150f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 150f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.NotResurrected,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Slots 0 to 3 match the plain creeps. Slot 4 is the spawner: it runs
                        // under UpdateCondition.OnDead and names fast_creep_b by string, so that
                        // key must stay registered in this method under the same spelling.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true
                    },
                    new SpawnerComponentSettings { // 4
                        UpdateCondition = UpdateCondition.OnDead,
                        CheckIfCurrentNodeValidPath = true,
                        SpawnParams = new SpawnParams {
                            EntityKey = "fast_creep_b",
                            DelayWave = 0.25f,
                            DelayBetween = 1f,
                            Count = 2,
                            CheckDead = true
                        }
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 100f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 100
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 1f,
                    MinCountInWave = 4,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.4f,
                    MaxTimeDistance = 3f
                },
                CarrierSettings = new CarrierSettings {
                    StopTimeAfterDropPrime = 2.25f
                }
            });
            
            // Top of the fast split chain. On death it spawns 2 fast_creep_mod1, and each of those
            // spawns 2 fast_creep_b, so one mod2 yields 1 + 2 + 4 = 7 units in all. Its
            // CarrierSettings gives StopTimeAfterDropPrime 2.25, the same as mod1.
            _entitySettings.Add("fast_creep_mod2", new EntitySettings {
                PrefabName = "fast_creep_mod2",
                Icon = "Fast",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                ModifiersFromSource = new ModifierSettings[] {
                    new ModifierSettings {
                        // mod2 declares the same MaxHpCoef-from-source entry as its descendants.
                        // When it is produced by wave generation rather than a spawner, this entry
                        // is read from whatever entity acts as its source.
                        Group = ModifierGroups.AbilityMax,
                        ModType = ModifierTypes.MaxHpCoef,
                        Value = 1f
                    }
                },
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 300 MaxHP, MoveSpeed 120 and MaxPlayerDamage 5. Over the whole chain
                        // from one mod2, base HP totals 300 + 2 × 150 + 4 × 100 = 1000, and
                        // MaxPlayerDamage totals 5 + 2 × 2 + 4 × 1 = 13.
                        ModType = ModifierTypes.MaxHP,
                        Value = 300f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 120f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 5f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.NotResurrected,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // The spawner at slot 4 names fast_creep_mod1 with the same timing, count
                        // and checks as mod1's own spawner. If that key is renamed, this string
                        // has to follow.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true
                    },
                    new SpawnerComponentSettings { // 4
                        UpdateCondition = UpdateCondition.OnDead,
                        CheckIfCurrentNodeValidPath = true,
                        SpawnParams = new SpawnParams {
                            EntityKey = "fast_creep_mod1",
                            DelayWave = 0.25f,
                            DelayBetween = 1f,
                            Count = 2,
                            CheckDead = true
                        }
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 100f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 100
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 1f,
                    MinCountInWave = 4,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.4f,
                    MaxTimeDistance = 3f
                },
                CarrierSettings = new CarrierSettings {
                    StopTimeAfterDropPrime = 2.25f
                }
            });

            // Base creep adds the SelfBuff group and a permanent healing ability in its Abilities
            // array. Its Icon is Medium rather than the key's name. It spawns in the Major group
            // from wave index 3 with HpsCoef 1.2.
            _entitySettings.Add("base_creep", new EntitySettings {
                PrefabName = "base_creep",
                Icon = "Medium",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.SelfBuff,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 400 MaxHP at speed 150, like small_creep. The FuseAdd entry raises
                        // Effectiveness, and the heal ability below sets DependsEffectiveness, so
                        // this increment is what scales the heal.
                        ModType = ModifierTypes.MaxHP,
                        Value = 400f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 150f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Effectiveness,
                        Group = ModifierGroups.FuseAdd,
                        Value = 3.1645569620253164f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Four-slot lifecycle. The regeneration is not a component slot; it sits
                        // in the Abilities array that follows.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    }
                },
                Abilities = new AbilitySettings[] {
                    new AbilitySettings { // 0
                        // A Dot | Buff ability healing 0.1 of MaxHP, scaled by Effectiveness, at
                        // TicksPerSecond 1 with a Duration getter of -1. If the 0.1 is a fraction
                        // of MaxHP per tick, then at Effectiveness 1 one tick on this 400-MaxHP
                        // creep is 0.1 × 400 = 40 HP.
                        AbilityType = AbilityTypes.Dot | AbilityTypes.Buff,
                        Heal = new Heal {
                            DependsEffectiveness = true,
                            Value = 0.1f,
                            ModType = ModifierTypes.MaxHP
                        },
                        Duration = new ModifierGetter {
                            Value = -1f
                        },
                        TicksPerSecond = 1
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 70f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 80f
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.2f,
                    MinCountInWave = 3,
                    MaxCountInWave = 6,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.8f,
                    MaxTimeDistance = 4.5f,
                    MinWaveIndex = 3,
                }
            });
            
            // Large creep is the slow, resistant Minor walker. It arrives from wave index 5 at 2
            // to 4 per wave. Its spacing of 1.5 to 6.5 is the widest among Minor entries apart
            // from carrier_creep's 2 to 6.5.
            _entitySettings.Add("large_creep", new EntitySettings {
                PrefabName = "large_creep",
                Icon = "Large",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 910 MaxHP, UniversalDamageResistance 10 and MoveSpeed 90. Its tornado
                        // AffectChance is 20, against 100 for the small and fast creeps.
                        ModType = ModifierTypes.MaxHP,
                        Value = 910f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.UniversalDamageResistance,
                        Value = 10f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 90f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Standard four-slot lifecycle. glowworms_creep spawns an inline entity
                        // that uses the large_creep prefab with its own stats (1000 MaxHP), so
                        // edits to this keyed entry do not carry over to that spawn.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 20f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 50
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 1.1f,
                    MinCountInWave = 2,
                    MaxCountInWave = 4,
                    IncCountInWave = 1,
                    MinTimeDistance = 1.5f,
                    MaxTimeDistance = 6.5f,
                    MinWaveIndex = 5,
                }
            });
            
            // Yeti creep adds the Frost group and is flagged both WitcherTowerTarget and
            // IceTowerTarget. An aura at slot 4 selects live towers that have health. The
            // OnTargetHitCaster at slot 5 then puts a short Misfired debuff on what it hits. Range
            // 450 is the only Range value in this entry.
            _entitySettings.Add("yeti_creep", new EntitySettings {
                PrefabName = "yeti_creep",
                Icon = "Yeti",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget | EntityFlags.IceTowerTarget,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.Frost,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // Range 450, then 700 MaxHP, MoveSpeed 90 and PrimeReward 4. That reward
                        // is twice the 2 that most creeps here carry.
                        ModType = ModifierTypes.Range,
                        Value = 450f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxHP,
                        Value = 700f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 90f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 4f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Slots 0 to 3 are the usual lifecycle. Slot 4 is an aura under
                        // UpdateCondition.OnAliveAura, filtered to Tower entities that have health
                        // and are in EntityStates.Alive. Slot 5 applies the ability below to
                        // targets it hits.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                    new AuraComponentSettings { // 4
                        UpdateCondition = UpdateCondition.OnAliveAura,
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new EntityStates[] {EntityStates.Alive}
                        }
                    },
                    new OnTargetHitCasterSettings { // 5
                        AbilitySettings = new AbilitySettings {
                            AbilityType = AbilityTypes.Removable | AbilityTypes.Debuff,
                            AbilityGroup = "Misfired",
                            Duration = new ModifierGetter {
                                Value = 0.5f
                            },
                            Modifiers = new ModifierSettings[] {
                                new ModifierSettings {
                                    // Misfired 1 is the debuff's base modifier, and its Duration
                                    // getter is 0.5. The ability is typed Removable | Debuff and
                                    // grouped under the string Misfired.
                                    ModType = ModifierTypes.Misfired,
                                    Value = 1f
                                }
                            },
                            DependentModifiers = new ModifierSettings[] {
                                new ModifierSettings {
                                    // DependentModifiers adds FireRatePercentReduction 25 in the
                                    // AbilityMax group. For example, a tower firing 2 shots per
                                    // second would drop to 2 × (1 − 0.25) = 1.5 while the debuff
                                    // lasts, if the percent applies directly to its fire rate.
                                    Group = ModifierGroups.AbilityMax,
                                    ModType = ModifierTypes.FireRatePercentReduction,
                                    Value = 25
                                }
                            }
                        }
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 30f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 60
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.2f,
                    MinCountInWave = 2,
                    MaxCountInWave = 6,
                    IncCountInWave = 1,
                    MinTimeDistance = 1f,
                    MaxTimeDistance = 5.5f,
                    MinWaveIndex = 5,
                }
            });

            // Robot creep belongs to the Armor group. It has UniversalDamageResistance 50, the
            // highest base resistance in this method, plus a FuseAdd increment on that stat and
            // NotResurrected 1. It spawns in the Major group from wave index 3.
            _entitySettings.Add("robot_creep", new EntitySettings {
                PrefabName = "robot_creep",
                Icon = "Robot",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.Armor,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 600 MaxHP at MoveSpeed 100.5. The two UniversalDamageResistance lines
                        // differ only in group: one is the base 50, the other a FuseAdd of
                        // 0.37974682.
                        ModType = ModifierTypes.MaxHP,
                        Value = 600f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 100.5f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.UniversalDamageResistance,
                        Value = 50
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.UniversalDamageResistance,
                        Group = ModifierGroups.FuseAdd,
                        Value = 0.37974682f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.NotResurrected,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Standard four-slot lifecycle. Its generation HpsCoef is 1.4, above the
                        // 1.2 used by base_creep and yeti_creep.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 20f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 50
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.4f,
                    MinCountInWave = 2,
                    MaxCountInWave = 6,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.9f,
                    MaxTimeDistance = 5f,
                    MinWaveIndex = 3,
                }
            });
            
            // Stealth creep gains a Stealth buff from its OnHitCaster at slot 4 when hit, and its
            // OnDeadComponentSettings sets AntiStealth. The buff's Duration and the caster's
            // Cooldown are both ModifierGetters keyed to modifier types. That makes the Duration 2
            // and Cooldown 2 in Modifiers the values that feed them.
            _entitySettings.Add("stealth_creep", new EntitySettings {
                PrefabName = "stealth_creep",
                Icon = "Stealth",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.Stealth,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 400 MaxHP at MoveSpeed 180. Duration has a base of 2 plus a FuseAdd
                        // increment of 0.050632913, and Cooldown is 2.
                        ModType = ModifierTypes.MaxHP,
                        Value = 400f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 180f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Duration,
                        Value = 2
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Duration,
                        Group = ModifierGroups.FuseAdd,
                        Value = 0.050632913f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Cooldown,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // OnDead adds AntiStealth on top of Reward. Slot 4 reacts to the creep
                        // being hit, with its Cooldown read from the Cooldown modifier.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                        AntiStealth = true,
                    },
                    new OnHitCasterSettings { // 4
                        Cooldown = new ModifierGetter {
                            ModType = ModifierTypes.Cooldown,
                            Value = 1f
                        },
                        AbilitySettings = new AbilitySettings {
                            AbilityType = AbilityTypes.Buff,
                            Duration = new ModifierGetter {
                                ModType = ModifierTypes.Duration,
                                Value = 1f
                            },
                            Modifiers = new ModifierSettings[] {
                                new ModifierSettings {
                                    // Stealth 1 is the only modifier this buff grants. The ability
                                    // is typed Buff alone, without the Removable flag used on
                                    // yeti's Misfired debuff.
                                    ModType = ModifierTypes.Stealth,
                                    Value = 1f,
                                }
                            }
                        },
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 80f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 80
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.2f,
                    MinCountInWave = 4,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.7f,
                    MaxTimeDistance = 4.5f,
                    MinWaveIndex = 5,
                }
            });
            
            // Variant of stealth_creep with its own prefab. Every value matches except MaxHP 480
            // against 400, a factor of 480 / 400 = 1.2.
            _entitySettings.Add("stealth_zone51_creep", new EntitySettings {
                PrefabName = "stealth_zone51_creep",
                Icon = "Stealth",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.Stealth,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // MaxHP 480 is the only stat that differs from stealth_creep. Duration,
                        // its FuseAdd and Cooldown repeat the same literals, so tuning the stealth
                        // timing means editing both entries.
                        ModType = ModifierTypes.MaxHP,
                        Value = 480f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 180f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Duration,
                        Value = 2
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Duration,
                        Group = ModifierGroups.FuseAdd,
                        Value = 0.050632913f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Cooldown,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Same five components as stealth_creep, including AntiStealth on death
                        // and the hit-triggered Stealth caster.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                        AntiStealth = true,
                    },
                    new OnHitCasterSettings { // 4
                        Cooldown = new ModifierGetter {
                            ModType = ModifierTypes.Cooldown,
                            Value = 1f
                        },
                        AbilitySettings = new AbilitySettings {
                            AbilityType = AbilityTypes.Buff,
                            Duration = new ModifierGetter {
                                ModType = ModifierTypes.Duration,
                                Value = 1f
                            },
                            Modifiers = new ModifierSettings[] {
                                new ModifierSettings {
                                    // This Stealth buff is identical to the one in stealth_creep.
                                    ModType = ModifierTypes.Stealth,
                                    Value = 1f,
                                }
                            }
                        },
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 80f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 80
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.2f,
                    MinCountInWave = 4,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.7f,
                    MaxTimeDistance = 4.5f,
                    MinWaveIndex = 5,
                }
            });

            // Adventurer creep is the only entry in this method flagged Adventurer and the only
            // one in the LongRange group. Its components are the plain four-slot set, so what sets
            // it apart here is that flag and group alone.
            _entitySettings.Add("adventurer_creep", new EntitySettings {
                PrefabName = "adventurer_creep",
                Icon = "Forwarder",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Adventurer | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.LongRange,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 550 MaxHP written as an integer literal, which converts implicitly to
                        // the floating-point Value that other entries set with an f suffix.
                        // MoveSpeed is 150.
                        ModType = ModifierTypes.MaxHP,
                        Value = 550
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 150f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Standard four-slot lifecycle. Generation is Minor from wave index 3,
                        // with 2 to 6 per wave.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 40f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 60
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 1f,
                    MinCountInWave = 2,
                    MaxCountInWave = 6,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.7f,
                    MaxTimeDistance = 3.5f,
                    MinWaveIndex = 3,
                }
            });
            
            // Swarm creep uses EntityGroups.Swarm without Single and sets Swarm = 2 in its
            // generation block. Its count per wave runs from 8 to 25 with IncCountInWave 3, far
            // above the single units' 2 to 7.
            _entitySettings.Add("swarm_creep", new EntitySettings {
                PrefabName = "swarm_creep",
                Icon = "Swarm",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Swarm,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 675 MaxHP at MoveSpeed 75, among the slowest here after carrier_creep's
                        // 45 and the teleporter's 60. PrimeReward is 1, half the usual 2.
                        ModType = ModifierTypes.MaxHP,
                        Value = 675f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 75f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Standard four-slot lifecycle. Its tornado InPathHitChance is 40, lower
                        // than most entries.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 100f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 40
                },
                GenerationSettings = new EntityGenerationSettings {
                    Swarm = 2,
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.05f,
                    MinCountInWave = 8,
                    MaxCountInWave = 25,
                    IncCountInWave = 3,
                    MinTimeDistance = 1.4f,
                    MaxTimeDistance = 2.5f,
                    MinWaveIndex = 3,
                }
            });
            
            // Flying swarm creep: Fly flag and Air group instead of Ground, and no
            // TornadoSettings. Its FuseSettings adds FullHpFuseLevel 20, LowHpFuseLevel 11 and
            // HpPercentAtLowFuseLevel .94, the same numbers as fly_creep and fly_zone51_creep.
            _entitySettings.Add("swarm_fly_creep", new EntitySettings {
                PrefabName = "swarm_fly_creep",
                Icon = "Swarm_Fly",
                Flags = EntityFlags.Creep | EntityFlags.Fly | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Air | EntityGroups.Swarm,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium,
                    FullHpFuseLevel = 20,
                    LowHpFuseLevel = 11,
                    HpPercentAtLowFuseLevel = .94f
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 250 MaxHP at MoveSpeed 225 with PrimeReward 1. Count per wave spans 8 to
                        // 20 with IncCountInWave 4, the largest increment here. It starts at wave
                        // index 5.
                        ModType = ModifierTypes.MaxHP,
                        Value = 250f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 225f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Standard four-slot lifecycle. TornadoSettings is left unset here, as in
                        // the other Fly-flagged entries.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                },
                GenerationSettings = new EntityGenerationSettings {
                    Swarm = 2,
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.05f,
                    MinCountInWave = 8,
                    MaxCountInWave = 20,
                    IncCountInWave = 4,
                    MinTimeDistance = .7f,
                    MaxTimeDistance = 2.5f,
                    MinWaveIndex = 5,
                }
            });
            
            // Bomber creep attacks towers. The ShooterSettings at slot 4 fires a ballistic
            // fire_bullet at one live tower, and the OnTargetHitDamager at slot 5 deals damage
            // read from the Damage modifier. Range, FireRate and Damage in Modifiers are the stats
            // behind that attack.
            _entitySettings.Add("bomber_creep", new EntitySettings {
                PrefabName = "bomber_creep",
                Icon = "Bomber",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.TargetDamage,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 480 MaxHP, Damage 10 with a FuseAdd of .25316456, Range 450 and FireRate
                        // 0.66. The damager's Damage.Value of 1 names ModifierTypes.Damage, so the
                        // hit size comes from these Damage entries.
                        ModType = ModifierTypes.MaxHP,
                        Value = 480
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 150f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Damage,
                        Value = 10f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Damage,
                        Group = ModifierGroups.FuseAdd,
                        Value = .25316456f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Range,
                        Value = 450f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.FireRate,
                        Value = 0.66f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // The slot 4 shooter sets Chance 25 with FailChanceCooldownCoef .38 and
                        // ConeAngle 150. Targets are sorted by AttackPriority, then Distance, and
                        // Recover-marked towers are ignored. If Chance is a percentage, one roll
                        // in four passes on average. The bullet moves at Speed 1000 with
                        // FlightDuration -1, HitDuration 2 and Stuck set.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                    new ShooterSettings { // 4
                        ShooterName = "Bomber",
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        PlayType = PlayTypes.PlayCast,
                        TargetsCount = 1,
                        SortSettings = new EntityComparers[] {EntityComparers.AttackPriority, EntityComparers.Distance},
                        Chance = 25,
                        FailChanceCooldownCoef = .38f,
                        ConeAngle = new ModifierGetter {
                            Value = 150f
                        },
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new EntityStates[]{EntityStates.Alive},
                            Ignore = new ModifierTypes[]{ModifierTypes.Recover}
                        },
                        BulletEntitySettings = new BulletEntitySettings {
                            PrefabName = "fire_bullet",
                            ActiveModes = EntityActiveModes.Normal,
                            BulletType = BulletTypes.Target,
                            FlyType = MoveTypes.Ballistic,
                            Speed = 1000f,
                            StartDuration = 0.25f,
                            FlightDuration = -1f,
                            HitDuration = 2f,
                            Stuck = true
                        },
                    },
                    new OnTargetHitDamagerSettings { // 5
                        Damage = new Damage {
                            Value = 1f,
                            ModType = ModifierTypes.Damage
                        }
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 70f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 50
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.1f,
                    MinCountInWave = 4,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.8f,
                    MaxTimeDistance = 3f,
                    MinWaveIndex = 5,
                }
            });
            
            // Zone51 variant of the bomber, with the same shooter and bullet. It differs only in
            // its prefab, in Damage 12 instead of 10, and in sorting first by AttackPriorityEvent
            // instead of AttackPriority.
            _entitySettings.Add("bomber_zone51_creep", new EntitySettings {
                PrefabName = "bomber_zone51_creep",
                Icon = "Bomber",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.TargetDamage,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // Damage 12 and its FuseAdd of .30379745 are both 1.2 times the bomber's
                        // values (12 / 10 = 1.2, .30379745 / .25316456 ≈ 1.2). That is the same
                        // factor the other zone51 entries apply to MaxHP.
                        ModType = ModifierTypes.MaxHP,
                        Value = 480
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 150f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Damage,
                        Value = 12f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Damage,
                        Group = ModifierGroups.FuseAdd,
                        Value = .30379745f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Range,
                        Value = 450f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.FireRate,
                        Value = 0.66f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // This component list is identical to the bomber's except for the first
                        // sort key, EntityComparers.AttackPriorityEvent.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                    new ShooterSettings { // 4
                        ShooterName = "Bomber",
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        PlayType = PlayTypes.PlayCast,
                        TargetsCount = 1,
                        SortSettings = new EntityComparers[] {EntityComparers.AttackPriorityEvent, EntityComparers.Distance},
                        Chance = 25,
                        FailChanceCooldownCoef = .38f,
                        ConeAngle = new ModifierGetter {
                            Value = 150f
                        },
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new EntityStates[]{EntityStates.Alive},
                            Ignore = new ModifierTypes[]{ModifierTypes.Recover}
                        },
                        BulletEntitySettings = new BulletEntitySettings {
                            PrefabName = "fire_bullet",
                            ActiveModes = EntityActiveModes.Normal,
                            BulletType = BulletTypes.Target,
                            FlyType = MoveTypes.Ballistic,
                            Speed = 1000f,
                            StartDuration = 0.25f,
                            FlightDuration = -1f,
                            HitDuration = 2f,
                            Stuck = true
                        },
                    },
                    new OnTargetHitDamagerSettings { // 5
                        Damage = new Damage {
                            Value = 1f,
                            ModType = ModifierTypes.Damage
                        }
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 70f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 50
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.1f,
                    MinCountInWave = 4,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.8f,
                    MaxTimeDistance = 3f,
                    MinWaveIndex = 5,
                }
            });
            
            // Mage creep heals other creeps. Its shooter at slot 4 picks every creep that is
            // alive, below full health and not BuffImmune, itself included (WithSelf). The
            // OnTargetHitHealer at slot 5 restores a share of MaxHP. Its MinWaveIndex of 7 is the
            // latest among Major entries.
            _entitySettings.Add("mage_creep", new EntitySettings {
                PrefabName = "mage_creep",
                Icon = "Mage",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.Buffing,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 270 MaxHP, MoveSpeed 180, Range 230 and FireRate 0.4, with a FuseAdd of
                        // 0.0075949365 on FireRate. These Range and FireRate entries are the only
                        // such stats the healing shooter has in this entry.
                        ModType = ModifierTypes.MaxHP,
                        Value = 270
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 180f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Range,
                        Value = 230f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.FireRate,
                        Value = 0.4f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.FireRate,
                        Group = ModifierGroups.FuseAdd,
                        Value = 0.0075949365f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // TargetsCount -1 with no SortSettings sets this shooter apart from the
                        // bomber's single sorted target. ActiveInFog is set here and on
                        // ghoul_creep's shooter, but not on the bombers'. With Heal 0.1 of MaxHP
                        // and FromTarget, a 400-MaxHP target would get 40 HP per hit, if the
                        // fraction is taken from the target's MaxHP.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                    new ShooterSettings { // 4
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        ActiveInFog = true,
                        PlayType = PlayTypes.PlayCast,
                        TargetsCount = -1,
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Creep,
                            WithSelf = true,
                            NotFullHealth = true,
                            States = new EntityStates[]{EntityStates.Alive},
                            Ignore = new ModifierTypes[]{ModifierTypes.BuffImmune}
                        },
                    },
                    new OnTargetHitHealerSettings { // 5
                        Heal = new Heal {
                            Value = 0.1f,
                            ModType = ModifierTypes.MaxHP,
                            FromTarget = true
                        }
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 80f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 50
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.5f,
                    MinCountInWave = 3,
                    MaxCountInWave = 6,
                    IncCountInWave = 1,
                    MinTimeDistance = 1f,
                    MaxTimeDistance = 4.5f,
                    MinWaveIndex = 7,
                }
            });
            
            // Pollywog creep leaves fog behind. On death its slot 4 spawner creates an inline
            // entity with the empty prefab, flagged Magic | Fog. That entity's FogComponent gives
            // nearby creeps, totems and towers the InFog buff. The pollywog's Duration stat is
            // what the cloud takes from it through ModifiersFromSource.
            _entitySettings.Add("pollywog_creep", new EntitySettings {
                PrefabName = "pollywog_creep",
                Icon = "Pollywog",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.Fog,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 400 MaxHP at speed 150. Duration is 4.5 base plus 0.1 per FuseAdd step.
                        // If the increments stack linearly, three steps give 4.5 + 3 × 0.1 = 4.8.
                        ModType = ModifierTypes.MaxHP,
                        Value = 400
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 150f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Duration,
                        Value = 4.5f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Duration,
                        Group = ModifierGroups.FuseAdd,
                        Value = 0.1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Same lifecycle values as the other creeps, with DespawnDuration written
                        // before DeadAnimationDuration. The order of plain property assignments in
                        // an initializer does not change the resulting values.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DespawnDuration = 0,
                        DeadAnimationDuration = 3f,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                    new SpawnerComponentSettings { // 4
                        UpdateCondition = UpdateCondition.OnDead,
                        SpawnParams = new SpawnParams {
                            EntitySettings = new EntitySettings {
                                PrefabName = "empty",
                                Flags = EntityFlags.Magic | EntityFlags.Fog,
                                ModifiersFromSource = new ModifierSettings[] {
                                    new ModifierSettings {
                                        // Duration is taken from the spawning pollywog. The
                                        // StateSwitcher's LiveTime getter below names the same
                                        // ModifierTypes.Duration, so the cloud's lifetime follows
                                        // the pollywog's Duration, which is 4.5 plus its FuseAdd.
                                        ModType = ModifierTypes.Duration,
                                        Value = 1f
                                    }
                                },
                                Modifiers = new ModifierSettings[] {
                                    new ModifierSettings {
                                        // Range 100 is the cloud's own stat and is not read from
                                        // the source. The fog filter below selects which entities
                                        // receive InFog.
                                        ModType = ModifierTypes.Range,
                                        Value = 100f
                                    }
                                },
                                Components = new EntityComponentSettings[] {
                                    new StateSwitcherSettings { // 0
                                        // LiveTime takes the place of the creeps' AliveDuration
                                        // -1. DeadDuration and DespawnDuration are both 0, so this
                                        // block adds no time after the lifetime ends.
                                        SpawnDuration = 0f,
                                        LiveTime = new ModifierGetter {
                                            ModType = ModifierTypes.Duration,
                                            Value = 1f
                                        },
                                        DeadDuration = 0,
                                        DespawnDuration = 0,
                                    },
                                    new FogComponentSettings {// 1
                                        FilterSettings = new EntityFilterSettings {
                                            AnyFlags = EntityFlags.Creep | EntityFlags.Totem | EntityFlags.Tower,
                                            Ignore = new ModifierTypes[]{ModifierTypes.Underground, ModifierTypes.AntiFog},
                                        },
                                        Cooldown = new ModifierGetter {
                                            Value = 0.5f
                                        },
                                        PartsCount = 8,
                                        AbilitySettings = new AbilitySettings {
                                            AbilityGroup = "Fog",
                                            AbilityType = AbilityTypes.Buff,
                                            Duration = new ModifierGetter {
                                                Value = 0.5f
                                            },
                                            Modifiers = new []{
                                                new ModifierSettings {
                                                    // InFog 1 is the ability's only modifier, and it is
                                                    // grouped under Fog. The FogComponent's Cooldown of
                                                    // 0.5 equals this buff's Duration of 0.5, so each
                                                    // application runs exactly one cooldown long.
                                                    // PartsCount 8 and DefaultManagerEntityName complete
                                                    // the fog setup.
                                                    ModType = ModifierTypes.InFog,
                                                    Value = 1f,
                                                }
                                            }
                                        },
                                        DefaultManagerEntityName = "global_fog_some_clouds_magic",
                                    }
                                }
                            }
                        }
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 70f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 80
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.2f,
                    MinCountInWave = 3,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = .7f,
                    MaxTimeDistance = 4f,
                    MinWaveIndex = 5,
                }
            });
            
            // Flying single creep with the Fly flag, Air group and no TornadoSettings. Its HpsCoef
            // of 0.7 is the lowest generation HP coefficient in this method, shared with
            // fly_zone51_creep.
            _entitySettings.Add("fly_creep", new EntitySettings {
                PrefabName = "fly_creep",
                Icon = "Medium_Fly",
                Flags = EntityFlags.Creep | EntityFlags.Fly | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Air | EntityGroups.Single,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium,
                    FullHpFuseLevel = 20,
                    LowHpFuseLevel = 11,
                    HpPercentAtLowFuseLevel = .94f
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 790 MaxHP at MoveSpeed 165, under the same fly fuse thresholds of 20 and
                        // 11 as the flying swarm.
                        ModType = ModifierTypes.MaxHP,
                        Value = 790f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 165f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Standard four-slot lifecycle. Generation is Major from wave index 3,
                        // with 3 to 7 per wave.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    }
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 0.7f,
                    MinCountInWave = 3,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = .5f,
                    MaxTimeDistance = 4f,
                    MinWaveIndex = 3,
                }
            });
            
            // Zone51 flying variant, identical to fly_creep except for its prefab and MaxHP.
            _entitySettings.Add("fly_zone51_creep", new EntitySettings {
                PrefabName = "fly_zone51_creep",
                Icon = "Medium_Fly",
                Flags = EntityFlags.Creep | EntityFlags.Fly | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Air | EntityGroups.Single,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium,
                    FullHpFuseLevel = 20,
                    LowHpFuseLevel = 11,
                    HpPercentAtLowFuseLevel = .94f
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 948 MaxHP written as an integer: 790 × 1.2 = 948, the same 1.2 factor
                        // stealth_zone51_creep applies to its MaxHP.
                        ModType = ModifierTypes.MaxHP,
                        Value = 948
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 165f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Same lifecycle and generation block as fly_creep.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    }
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 0.7f,
                    MinCountInWave = 3,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = .5f,
                    MaxTimeDistance = 4f,
                    MinWaveIndex = 3,
                }
            });
            
            // Carrier creep is the slowest walker here at MoveSpeed 45 and is flagged Spawner. On
            // death it releases three small_creep by key. Its FullHpFuseLevel comes from the
            // shared constant DEFAULT_TOWER_BASE_MAX_USE_COUNT instead of a literal, so changing
            // that constant moves this threshold as well.
            _entitySettings.Add("carrier_creep", new EntitySettings {
                PrefabName = "carrier_creep",
                Icon = "Carrier",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium,
                    FullHpFuseLevel = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                    LowHpFuseLevel = 4,
                    HpPercentAtLowFuseLevel = .9f
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 870 MaxHP, MaxPlayerDamage 3, PrimeReward 1, NotResurrected and
                        // UniversalDamageResistance 15. Counting its three small_creep children,
                        // base HP totals 870 + 3 × 400 = 2070.
                        ModType = ModifierTypes.MaxHP,
                        Value = 870f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 45f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 3f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.NotResurrected,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.UniversalDamageResistance,
                        Value = 15f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // DeadDuration is 3.3 instead of the usual 60, and DeadAnimationDuration
                        // is not set, so it keeps whatever value the type gives it. The slot 4
                        // spawner sets DelayWave 0, DelayBetween .5 and Count 3, which leaves two
                        // .5 gaps between the three spawns.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 3.3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                    new SpawnerComponentSettings { // 4
                        UpdateCondition = UpdateCondition.OnDead,
                        CheckIfCurrentNodeValidPath = true,
                        SpawnParams = new SpawnParams {
                            DelayWave = 0f,
                            DelayBetween = .5f,
                            Count = 3,
                            CheckDead = true,
                            EntityKey = "small_creep"
                        }
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 10f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 30
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 2.53f,
                    MinCountInWave = 2,
                    MaxCountInWave = 4,
                    IncCountInWave = 1,
                    MinTimeDistance = 2f,
                    MaxTimeDistance = 6.5f,
                    MinWaveIndex = 5,
                },
                CarrierSettings = new CarrierSettings {
                    StopTimeAfterDropPrime = 1.5f
                }
            });
            
            // Immune creep puts AntiSlow and AntiStun on a fast 225-speed body. It is in the
            // ControlOrImmune group and joins Minor waves from index 7. Its Components place
            // OnDead at slot 2 and Move at slot 3, the reverse of the other entries, as the // N
            // tags record.
            _entitySettings.Add("immune_creep", new EntitySettings {
                PrefabName = "immune_creep",
                Icon = "Immune",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.ControlOrImmune,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium,
                    FullHpFuseLevel = 25,
                    LowHpFuseLevel = 15,
                    HpPercentAtLowFuseLevel = .9f
                },
                Modifiers = new[] {
                    new ModifierSettings {
                        // 650 MaxHP at MoveSpeed 225. The implicitly typed new[] infers
                        // ModifierSettings[]: every element is a ModifierSettings or its
                        // CrewMemberModifierSettings subtype, as the explicit arrays elsewhere in
                        // this method show.
                        ModType = ModifierTypes.MaxHP,
                        Value = 650f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 225f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.AntiSlow,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.NotResurrected,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.AntiStun,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.NotResurrected,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // DeadDuration is 30, half the usual 60. DeadAnimationDuration is not set,
                        // and the entry has no TornadoSettings block.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 30f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new OnDeadComponentSettings { // 2
                        Reward = true,
                    },
                    new MoveComponentSettings { // 3
                        MoveType = MoveTypes.Go
                    }
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 1.2f,
                    MinCountInWave = 3,
                    MaxCountInWave = 5,
                    IncCountInWave = 1,
                    MinTimeDistance = .5f,
                    MaxTimeDistance = 3.5f,
                    MinWaveIndex = 7,
                }
            });     
            // Ghoul creep's shooter at slot 4 targets creeps that have health and CanResurrect,
            // under UpdateCondition.OnAliveShootWithHealth. The OnTargetHitLiquidator at slot 5
            // heals the ghoul itself by a share of the target's MaxHP, scaled by Effectiveness.
            _entitySettings.Add("ghoul_creep", new EntitySettings {
                PrefabName = "ghoul_creep",
                Icon = "Ghoul",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.Necromancy,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new[] {
                    new ModifierSettings {
                        // 700 MaxHP, speed 105, Range 100 and FireRate 0.8 for the shooter. The
                        // Effectiveness FuseAdd of 1.2658228 is what the DependsEffectiveness
                        // self-heal scales with.
                        ModType = ModifierTypes.MaxHP,
                        Value = 700f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 105f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Range,
                        Value = 100f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.FireRate,
                        Value = 0.8f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Effectiveness,
                        Group = ModifierGroups.FuseAdd,
                        Value = 1.2658228f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // SortSettings reuses EntitySorter.DefaultSortSettings, and ConeAngle is
                        // 70 against the bomber's 150. HealSelf is 0.3 with FromTarget, so a
                        // 400-MaxHP target would yield 0.3 × 400 = 120 HP at Effectiveness 1, if
                        // the fraction applies to the target's MaxHP.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                    new ShooterSettings { // 4
                        UpdateCondition = UpdateCondition.OnAliveShootWithHealth,
                        ActiveInFog = true,
                        PlayType = PlayTypes.PlayCast,
                        TargetsCount = 1,
                        SortSettings = EntitySorter.DefaultSortSettings,
                        ConeAngle = new ModifierGetter {
                            Value = 70f
                        },
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Creep,
                            WithHealth = true,
                            CanResurrect = true
                        }
                    },
                    new OnTargetHitLiquidatorSettings { // 5
                        HealSelf = new Heal {
                            Value = 0.3f,
                            DependsEffectiveness = true,
                            ModType = ModifierTypes.MaxHP,
                            FromTarget = true
                        }
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 60f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 80
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.2f,
                    MinCountInWave = 4,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = .8f,
                    MaxTimeDistance = 4f,
                    MinWaveIndex = 5,
                }
            }); 
            
             // Mole creep carries the UndergroundPath flag, the Underground group and an
             // Underground 1 modifier. It adds a second crew talent, EntDecreaseUndeground, which
             // applies MoveSpeedPercentReduction. It is generated as a Major swarm from wave index
             // 4, the only entry that starts there, with 6 to 20 per wave.
             _entitySettings.Add("mole_creep", new EntitySettings {
                 PrefabName = "mole_creep",
                 Icon = "Moles",
                 Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.UndergroundPath | EntityFlags.HasCard,
                 Groups = EntityGroups.Underground | EntityGroups.Swarm,
                 FuseSettings = new FuseSettings {
                     FuseMaxHpKind = MaxHpKind.Medium,
                     FullHpFuseLevel = 55,
                     LowHpFuseLevel = 47,
                     HpPercentAtLowFuseLevel = .92f
                 },
                 Modifiers = new[] {
                     new ModifierSettings {
                         // 150 MaxHP at speed 150, with NotResurrected. ModifierTypes.Underground
                         // appears in the Ignore arrays of the pollywog fog and of the boulder and
                         // snowball auras, so those filters exclude entities carrying it.
                         ModType = ModifierTypes.MaxHP,
                         Value = 150f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.MoveSpeed,
                         Value = 150f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.MaxPlayerDamage,
                         Value = 1f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.PrimeReward,
                         Value = 2f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.Underground,
                         Value = 1f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.NotResurrected,
                         Value = 1f
                     },
                     new CrewMemberModifierSettings {
                         CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground,
                         ModType = ModifierTypes.MoveSpeedPercentReduction,
                         Value = 1f
                     },
                     new CrewMemberModifierSettings {
                         CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                         ModType = ModifierTypes.MaxHPPercentReduction,
                         Value = 1f
                     }
                 },
                 Components = new EntityComponentSettings[] {
                     new StateSwitcherSettings { // 0
                         // Plain four-slot lifecycle. Unlike worm_creep, nothing in this entry
                         // applies a negative Underground. Its fuse thresholds of 55 and 47 are
                         // shared with the worm.
                         SpawnDuration = 0f,
                         AliveDuration = -1f,
                         DeadDuration = 60f,
                         DeadAnimationDuration = 3f,
                         DespawnDuration = 0,
                     },
                     new HealthComponentSettings { // 1
                         StartHPCoef = 1f,
                     },
                     new MoveComponentSettings { // 2
                         MoveType = MoveTypes.Go
                     },
                     new OnDeadComponentSettings { // 3
                         Reward = true,
                     }
                 },
                 GenerationSettings = new EntityGenerationSettings {
                     Swarm = 2,
                     Group = EntityGenerationGroups.Major,
                     HpsCoef = 1f,
                     MinCountInWave = 6,
                     MaxCountInWave = 20,
                     IncCountInWave = 1,
                     MinTimeDistance = 1.5f,
                     MaxTimeDistance = 4f,
                     MinWaveIndex = 4,
                 }
             });
             
             // Worm creep pairs Underground 1 with a timed debuff that subtracts it. A
             // TriggerComponent named Trigger runs on the Cooldown stat (10). The
             // OnTargetHitCaster gated by RequiredSource Trigger applies Underground -1 for the
             // Duration stat (1.5). If Underground values add, the result is 1 + (−1) = 0 while
             // the debuff runs.
             _entitySettings.Add("worm_creep", new EntitySettings {
                 PrefabName = "worm_creep",
                 Icon = "Worm",
                 Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.UndergroundPath | EntityFlags.HasCard,
                 Groups = EntityGroups.Underground | EntityGroups.GroundLight | EntityGroups.Single,
                 FuseSettings = new FuseSettings {
                     FuseMaxHpKind = MaxHpKind.Medium,
                     FullHpFuseLevel = 55,
                     LowHpFuseLevel = 47,
                     HpPercentAtLowFuseLevel = .92f
                 },
                 Modifiers = new[] {
                     new ModifierSettings {
                         // 700 MaxHP, speed 120, Cooldown 10 and Duration 1.5. The trigger and
                         // debuff read the last two through their ModifierGetters. If the trigger
                         // fires on each cooldown, the debuff covers 1.5 of every 10 seconds.
                         ModType = ModifierTypes.MaxHP,
                         Value = 700f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.MoveSpeed,
                         Value = 120f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.Cooldown,
                         Value = 10f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.Duration,
                         Value = 1.5f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.Underground,
                         Value = 1f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.MaxPlayerDamage,
                         Value = 1f
                     },
                     new ModifierSettings {
                         ModType = ModifierTypes.PrimeReward,
                         Value = 2f
                     },
                     new CrewMemberModifierSettings {
                         CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground,
                         ModType = ModifierTypes.MoveSpeedPercentReduction,
                         Value = 1f
                     },
                     new CrewMemberModifierSettings {
                         CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                         ModType = ModifierTypes.MaxHPPercentReduction,
                         Value = 1f
                     }
                 },
                 Components = new EntityComponentSettings[] {
                     new StateSwitcherSettings { // 0
                         // The slot 3 trigger and slot 4 caster are joined only by the string
                         // Trigger, so ShooterName and RequiredSource must change together. OnDead
                         // sits at slot 5 here and adds AntiUnderground alongside Reward.
                         SpawnDuration = 0f,
                         AliveDuration = -1f,
                         DeadDuration = 60f,
                         DeadAnimationDuration = 3f,
                         DespawnDuration = 0,
                     },
                     new HealthComponentSettings { // 1
                         StartHPCoef = 1f,
                     },
                     new MoveComponentSettings { // 2
                         MoveType = MoveTypes.Go
                     },
                     new TriggerComponentSettings { // 3
                         ShooterName = "Trigger",
                         Cooldown = new ModifierGetter {
                             ModType = ModifierTypes.Cooldown,
                             Value = 1f
                         }
                     },
                     new OnTargetHitCasterSettings { // 4
                         RequiredSource = "Trigger",
                         AbilitySettings = new AbilitySettings {
                             AbilityType = AbilityTypes.Debuff,
                             OnDeadBehavior = OnDeadBehaviors.Stay,
                             Duration = new ModifierGetter {
                                 ModType = ModifierTypes.Duration,
                                 Value = 1f
                             },
                             Modifiers = new ModifierSettings[] {
                                 new ModifierSettings {
                                     // Underground -1 comes with OnDeadBehavior Stay and
                                     // DontRemoveUnderSilenceOrStun, so the debuff is marked to
                                     // persist through death, silence and stun.
                                     ModType = ModifierTypes.Underground,
                                     Value = -1f
                                 }
                             },
                             DontRemoveUnderSilenceOrStun = true
                         }
                     },
                     new OnDeadComponentSettings { // 5
                         Reward = true,
                         AntiUnderground = true
                     }
                 },
                 GenerationSettings = new EntityGenerationSettings {
                     Group = EntityGenerationGroups.Major,
                     HpsCoef = 1f,
                     MinCountInWave = 3,
                     MaxCountInWave = 7,
                     IncCountInWave = 1,
                     MinTimeDistance = .4f,
                     MaxTimeDistance = 4f,
                     MinWaveIndex = 5,
                 }
             });
             
            // Rats creep is a swarm using the swarm_fast icon and marked AlreadyKnown. Like
            // swarm_creep it has Swarm = 2 and 8 to 25 per wave in steps of 3, but its
            // MinTimeDistance is .65 against swarm's 1.4.
            _entitySettings.Add("rats_creep", new EntitySettings {
                PrefabName = "rats_creep",
                Icon = "swarm_fast",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Swarm,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 305 MaxHP at speed 165 with PrimeReward 1. Against swarm_creep that is
                        // about 0.45 of the HP (305 / 675) at 2.2 times the speed (165 / 75).
                        ModType = ModifierTypes.MaxHP,
                        Value = 305f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 165f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Standard four-slot lifecycle, with tornado AffectChance 80 and
                        // InPathHitChance 80.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 80f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 80
                },
                GenerationSettings = new EntityGenerationSettings {
                    Swarm = 2,
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1f,
                    MinCountInWave = 8,
                    MaxCountInWave = 25,
                    IncCountInWave = 3,
                    MinTimeDistance = .65f,
                    MaxTimeDistance = 2.5f,
                    MinWaveIndex = 3,
                }
            });
            
            // Zeppelin has the highest MaxHP in this method (1620) and is in the Air and AOEDamage
            // groups. Its aura at slot 3 is gated on UpdateCondition.OnDead with a Cooldown of 100
            // and filtered to live towers with health. The OnTargetHitDamager at slot 5 deals the
            // Damage stat.
            _entitySettings.Add("zeppelin_creep", new EntitySettings {
                PrefabName = "zeppelin_creep",
                Icon = "Zeppelin",
                Flags = EntityFlags.Creep | EntityFlags.Fly | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Air | EntityGroups.Single | EntityGroups.AOEDamage,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 1620 MaxHP, speed 90, Range 200, and Damage 1 plus a FuseAdd of
                        // .49367088. Range and Damage are the stats this entry offers its aura and
                        // damager.
                        ModType = ModifierTypes.MaxHP,
                        Value = 1620
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 90f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Range,
                        Value = 200f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Damage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Damage,
                        Group = ModifierGroups.FuseAdd,
                        Value = .49367088f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // The aura comes before OnDead in slot order, at 3 then 4. Its Cooldown
                        // getter of 100 is longer than the 60-second DeadDuration, so if that
                        // cooldown starts at the first pulse, a second cannot fall due within one
                        // dead state.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new AuraComponentSettings { // 3
                        UpdateCondition = UpdateCondition.OnDead,
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new EntityStates[] {EntityStates.Alive}
                        },
                        Cooldown = new ModifierGetter {
                            Value = 100f
                        }
                    },
                    new OnDeadComponentSettings { // 4
                        Reward = true,
                    },
                    new OnTargetHitDamagerSettings { // 5
                        Damage = new Damage {
                            ModType = ModifierTypes.Damage,
                            Value = 1f
                        }
                    }
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.2f,
                    MinCountInWave = 3,
                    MaxCountInWave = 6,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.5f,
                    MaxTimeDistance = 4f,
                    MinWaveIndex = 5,
                }
            });
            
            // Zombie creep is the only creep entry with no OnDeadComponentSettings. Its
            // ResurrectComponent at slot 3 sets RewardOnDead and a DelayBeforeResurrect getter of
            // 3.
            _entitySettings.Add("zombie_creep", new EntitySettings {
                PrefabName = "zombie_creep",
                Icon = "Zombie",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.Necromancy,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 800 MaxHP at speed 90. It has no NotResurrected entry, unlike robot,
                        // carrier, immune, witcher and others that set it.
                        ModType = ModifierTypes.MaxHP,
                        Value = 800
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 90f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // DeadDuration 4 is one second longer than DelayBeforeResurrect 3.
                        // DeadAnimationDuration is not set here.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 4f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new ResurrectComponentSettings { // 3
                        RewardOnDead = true,
                        DelayBeforeResurrect = new ModifierGetter {
                            Value = 3f
                        }
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 40f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 80
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.2f,
                    MinCountInWave = 3,
                    MaxCountInWave = 7,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.7f,
                    MaxTimeDistance = 4f,
                    MinWaveIndex = 5,
                }
            });
            
            // Witcher creep has MagicImmune and UniversalDamageResistance 20, is in the
            // MagicOrImmune group and is flagged WitcherTowerTarget. Its fuse thresholds are
            // raised to 35 and 25 with HpPercentAtLowFuseLevel .9.
            _entitySettings.Add("witcher_creep", new EntitySettings {
                PrefabName = "witcher_creep",
                Icon = "Witcher",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget,
                Groups = EntityGroups.Ground | EntityGroups.Single | EntityGroups.MagicOrImmune,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium,
                    FullHpFuseLevel = 35,
                    LowHpFuseLevel = 25,
                    HpPercentAtLowFuseLevel = .9f
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 600 MaxHP, resistance 20, speed 120, MagicImmune 1 and NotResurrected 1.
                        // Generation uses HpsCoef 1.3.
                        ModType = ModifierTypes.MaxHP,
                        Value = 600f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.UniversalDamageResistance,
                        Value = 20f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 120f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MagicImmune,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.NotResurrected,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Four-slot lifecycle. Generation is Minor with no MinWaveIndex, so, as
                        // with the small and fast creeps, that property keeps whatever value the
                        // type gives it.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 40f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 60
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Minor,
                    HpsCoef = 1.3f,
                    MinCountInWave = 2,
                    MaxCountInWave = 6,
                    IncCountInWave = 1,
                    MinTimeDistance = .5f,
                    MaxTimeDistance = 4f
                }
            });  
            
            // Dodger creep has DodgeChance 50 on a Swarm-group body but is generated without a
            // Swarm count. The boulder and snowball damage entries set DamageTypes.NoDodge, the
            // only damage type set in this method.
            _entitySettings.Add("dodger_creep", new EntitySettings {
                PrefabName = "dodger_creep",
                Icon = "Dodger",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Swarm,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                Modifiers = new[] {
                    new ModifierSettings {
                        // 650 MaxHP, speed 120 and DodgeChance 50. If that is a percentage, half
                        // of dodgeable hits miss on average, so its effective HP against them is
                        // about 650 / 0.5 = 1300.
                        ModType = ModifierTypes.MaxHP,
                        Value = 650f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 120f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.DodgeChance,
                        Value = 50f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 2f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Standard four-slot lifecycle. Tornado InPathHitChance is 90, the highest
                        // value below 100 in this method.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = true,
                    },
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 30f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 90
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 1.25f,
                    MinCountInWave = 3,
                    MaxCountInWave = 5,
                    IncCountInWave = 1,
                    MinTimeDistance = 0.5f,
                    MaxTimeDistance = 3.5f,
                    MinWaveIndex = 3,
                }
            });
            
            // Glowworms creep leads a group: GroupComponentSettings builds Count 5 inline
            // glowworms_base_creep members, which take MoveSpeed from it and list
            // MoveSpeedPercentReductionPerDeath 5. The leader has no HealthComponent and
            // MaxPlayerDamage 0. On its death a spawner releases one inline unit using the
            // large_creep prefab with 1000 MaxHP.
            _entitySettings.Add("glowworms_creep", new EntitySettings {
                PrefabName = "glowworms_creep",
                Icon = "Glowworm",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner | EntityFlags.WitcherTowerTarget,
                Groups = EntityGroups.Ground | EntityGroups.Swarm,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium,
                    FullHpFuseLevel = 25,
                    LowHpFuseLevel = 15,
                    HpPercentAtLowFuseLevel = .9f
                },
                Modifiers = new[] {
                    new ModifierSettings {
                        // 200 MaxHP, MoveSpeed 225 and MaxPlayerDamage 0, with NotResurrected,
                        // AntiStun and AntiSlow. The leader has no PrimeReward entry, while each
                        // member carries PrimeReward 1.
                        ModType = ModifierTypes.MaxHP,
                        Value = 200f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 225f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MaxPlayerDamage,
                        Value = 0f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.NotResurrected,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.AntiStun,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.AntiSlow,
                        Value = 1f
                    },
                    new CrewMemberModifierSettings {
                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                        ModType = ModifierTypes.MaxHPPercentReduction,
                        Value = 1f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Slots are 0 lifecycle, 1 Move, 2 Group and 3 Spawner. This is the only
                        // top-level creep with no HealthComponentSettings and no OnDead component
                        // of its own.
                        SpawnDuration = 0f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new MoveComponentSettings { // 1
                        MoveType = MoveTypes.Go
                    },
                    new GroupComponentSettings { // 2
                        MoveSpeedPercentReductionPerDeath = 5f,
                        EntitySettings = new EntitySettings {
                            Key = "glowworms_base_creep",
                            PrefabName = "glowworms_base_creep",
                            Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget,
                            FuseSettings = new FuseSettings {
                                FuseMaxHpKind = MaxHpKind.Medium,
                                FullHpFuseLevel = 25,
                                HpPercentAtLowFuseLevel = .6f
                            },
                            Modifiers = new[] {
                                new ModifierSettings {
                                    // Each member has 200 MaxHP, MaxPlayerDamage 1, PrimeReward 1,
                                    // the leader's immunities and CanMove 1, with no MoveSpeed of
                                    // its own. Five members give 5 × 200 = 1000 base HP and
                                    // PrimeReward 5 in total.
                                    ModType = ModifierTypes.MaxHP,
                                    Value = 200f
                                },
                                new ModifierSettings {
                                    ModType = ModifierTypes.MaxPlayerDamage,
                                    Value = 1f
                                },
                                new ModifierSettings {
                                    ModType = ModifierTypes.PrimeReward,
                                    Value = 1f
                                },
                                new ModifierSettings {
                                    ModType = ModifierTypes.NotResurrected,
                                    Value = 1f
                                },
                                new ModifierSettings {
                                    ModType = ModifierTypes.AntiStun,
                                    Value = 1f
                                },
                                new ModifierSettings {
                                    ModType = ModifierTypes.AntiSlow,
                                    Value = 1f
                                },
                                new ModifierSettings {
                                    ModType = ModifierTypes.CanMove,
                                    Value = 1f
                                }
                            },
                            ModifiersFromSource = new[] {
                                new ModifierSettings {
                                    // MoveSpeed is the only value members take from the source,
                                    // and the leader's is 225. If
                                    // MoveSpeedPercentReductionPerDeath adds up, two deaths give 2
                                    // × 5 = 10 percent, and 225 × 0.9 = 202.5.
                                    ModType = ModifierTypes.MoveSpeed,
                                    Value = 1f,
                                }
                            },
                            Components = new EntityComponentSettings[] {
                                new StateSwitcherSettings { // 0
                                    // Member lifecycle with Health and OnDead granting Reward, but
                                    // no Move component. The member FuseSettings sets
                                    // FullHpFuseLevel 25 and HpPercentAtLowFuseLevel .6 and leaves
                                    // LowHpFuseLevel unset.
                                    SpawnDuration = 0f,
                                    AliveDuration = -1f,
                                    DeadDuration = 60f,
                                    DeadAnimationDuration = 3f,
                                    DespawnDuration = 0,
                                },
                                new HealthComponentSettings { // 1
                                    StartHPCoef = 1f,
                                },
                                new OnDeadComponentSettings { // 2
                                    Reward = true
                                }
                            },
                            TornadoSettings = new TornadoSettings {
                                AffectChance = 20f,
                                AffectMinTime = 2f,
                                AffectMaxTime = 10f,
                                ThrowMaxRange = 500f,
                                InPathHitChance = 50
                            }
                        },
                        Count = 5
                    },
                    new SpawnerComponentSettings { // 3
                        UpdateCondition = UpdateCondition.OnDead,
                        CheckIfCurrentNodeValidPath = true,
                        SpawnParams = new SpawnParams {
                            DelayWave = 0.5f,
                            DelayBetween = 0.5f,
                            Count = 1,
                            CheckDead = true,
                            EntitySettings = new EntitySettings {

                                PrefabName = "large_creep",
                                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget,
                                FuseSettings = new FuseSettings {
                                    FuseMaxHpKind = MaxHpKind.Medium
                                },
                                Modifiers = new ModifierSettings[] {
                                    new ModifierSettings {
                                        // The death spawn has 1000 MaxHP against the large_creep
                                        // key's 910, at the same speed 90. It has no
                                        // UniversalDamageResistance and no GenerationSettings. A
                                        // whole glowworm group's base HP is 200 leader + 1000
                                        // members + 1000 spawn = 2200.
                                        ModType = ModifierTypes.MaxHP,
                                        Value = 1000f
                                    },
                                    new ModifierSettings {
                                        ModType = ModifierTypes.MoveSpeed,
                                        Value = 90f
                                    },
                                    new ModifierSettings {
                                        ModType = ModifierTypes.MaxPlayerDamage,
                                        Value = 1f
                                    },
                                    new ModifierSettings {
                                        ModType = ModifierTypes.PrimeReward,
                                        Value = 2f
                                    },
                                    new CrewMemberModifierSettings {
                                        CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP,
                                        ModType = ModifierTypes.MaxHPPercentReduction,
                                        Value = 1f
                                    }
                                },
                                Components = new EntityComponentSettings[] {
                                    new StateSwitcherSettings { // 0
                                        // Standard lifecycle and reward for the spawned unit. Its
                                        // TornadoSettings repeats large_creep's 20 and 50.
                                        SpawnDuration = 0f,
                                        AliveDuration = -1f,
                                        DeadDuration = 60f,
                                        DeadAnimationDuration = 3f,
                                        DespawnDuration = 0,
                                    },
                                    new HealthComponentSettings { // 1
                                        StartHPCoef = 1f,
                                    },
                                    new MoveComponentSettings { // 2
                                        MoveType = MoveTypes.Go
                                    },
                                    new OnDeadComponentSettings { // 3
                                        Reward = true,
                                    },
                                },
                                TornadoSettings = new TornadoSettings {
                                    AffectChance = 20f,
                                    AffectMinTime = 2f,
                                    AffectMaxTime = 10f,
                                    ThrowMaxRange = 500f,
                                    InPathHitChance = 50
                                }
                            },
                        }
                    }
                },
                TornadoSettings = new TornadoSettings {
                    AffectChance = 10f,
                    AffectMinTime = 2f,
                    AffectMaxTime = 10f,
                    ThrowMaxRange = 500f,
                    InPathHitChance = 70
                },
                GenerationSettings = new EntityGenerationSettings {
                    Group = EntityGenerationGroups.Major,
                    HpsCoef = 6f,
                    MinCountInWave = 2,
                    MaxCountInWave = 4,
                    IncCountInWave = 1,
                    MinTimeDistance = .5f,
                    MaxTimeDistance = 3.5f,
                    MinWaveIndex = 5,
                },
                CarrierSettings = new CarrierSettings {
                    StopTimeAfterDropPrime = .5f
                }
            });     
            
            // Boulder is flagged only Ground, not Creep, with Immortal 1, no reward on death and
            // no GenerationSettings. Its aura at slot 4 selects live non-flying creeps with
            // health. The damager at slot 5, gated by RequiredSource Aura, deals source-given
            // Damage. The caster at slot 6 stuns for source-given Duration.
            _entitySettings.Add("boulder", new EntitySettings {
                PrefabName = "boulder",
                Icon = "Small",
                AlreadyKnown = true,
                Flags = EntityFlags.Ground,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                ModifiersFromSource = new ModifierSettings[] {
                    new ModifierSettings {
                        // Damage and Duration come only from the source, each with Value 1. The
                        // boulder sets neither stat itself, so its spawner's values decide both
                        // the hit size and the stun length.
                        ModType = ModifierTypes.Damage,
                        Value = 1f,
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Duration,
                        Value = 1f,
                    }
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 400 MaxHP with Immortal 1, FireRate 3, MoveSpeed 300 and Range 50.
                        // FireRate feeds the aura's Cooldown getter, which sets InverseModValue,
                        // so FireRate is the stat to change to alter the pulse interval.
                        ModType = ModifierTypes.MaxHP,
                        Value = 400f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Immortal,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.FireRate,
                        Value = 3f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 300f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Range,
                        Value = 50f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // SpawnDuration 0.3 is the only non-zero spawn time in this method, shared
                        // with boulder_foil and snowball. The aura filter needs the Creep flag,
                        // which this entry lacks, so the boulder is never its own target. Flying
                        // and Underground entities are excluded as well.
                        SpawnDuration = 0.3f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = false,
                    },
                    new AuraComponentSettings { // 4
                        ShooterName = "Aura",
                        UpdateCondition = UpdateCondition.OnAliveShootWithActive,
                        FilterSettings = new EntityFilterSettings {
                            AnyFlags = EntityFlags.Creep,
                            NotContainsFlags = EntityFlags.Fly,
                            WithHealth = true,
                            Ignore = new ModifierTypes[]{ModifierTypes.Underground},
                            States = new EntityStates[] {EntityStates.Alive}
                        },
                        Cooldown = new ModifierGetter {
                            ModType = ModifierTypes.FireRate,
                            InverseModValue = true,
                            Value = 0.5f
                        },
                    },
                    new OnTargetHitDamagerSettings { // 5
                        RequiredSource = "Aura",
                        Damage = new Damage {
                            Value = 1f,
                            ModType = ModifierTypes.Damage,
                            DamageType = DamageTypes.NoDodge
                        }
                    },
                    new OnTargetHitCasterSettings { // 6
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Creep,
                            States = new EntityStates[]{EntityStates.Alive}
                        },
                        AbilitySettings = new AbilitySettings {
                            AbilityType = AbilityTypes.Debuff,
                            Duration = new ModifierGetter {
                                ModType = ModifierTypes.Duration,
                                Value = 1f,
                            },
                            Modifiers = new ModifierSettings[] {
                                new ModifierSettings {
                                    // Stun 1 lasts for the source-given Duration. This caster has
                                    // no RequiredSource, so its own filter, live entities flagged
                                    // Creep, is the only condition set on it.
                                    ModType = ModifierTypes.Stun,
                                    Value = 1f
                                }
                            }
                        }
                    }
                }
            });
            
            // boulder_foil repeats boulder value for value under its own prefab name. Any tuning
            // applied to one needs the same edit in the other.
            _entitySettings.Add("boulder_foil", new EntitySettings {
                PrefabName = "boulder_foil",
                Icon = "Small",
                AlreadyKnown = true,
                Flags = EntityFlags.Ground,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                ModifiersFromSource = new ModifierSettings[] {
                    new ModifierSettings {
                        // Same source-given Damage and Duration as boulder.
                        ModType = ModifierTypes.Damage,
                        Value = 1f,
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Duration,
                        Value = 1f,
                    }
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // Same stats as boulder: 400 MaxHP, Immortal, FireRate 3, MoveSpeed 300
                        // and Range 50.
                        ModType = ModifierTypes.MaxHP,
                        Value = 400f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Immortal,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.FireRate,
                        Value = 3f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 300f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Range,
                        Value = 50f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Same seven components as boulder: lifecycle, Health, Move, unrewarded
                        // OnDead, the Aura shooter, its gated damager and the stun caster.
                        SpawnDuration = 0.3f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = false,
                    },
                    new AuraComponentSettings { // 4
                        ShooterName = "Aura",
                        UpdateCondition = UpdateCondition.OnAliveShootWithActive,
                        FilterSettings = new EntityFilterSettings {
                            AnyFlags = EntityFlags.Creep,
                            NotContainsFlags = EntityFlags.Fly,
                            WithHealth = true,
                            Ignore = new ModifierTypes[]{ModifierTypes.Underground},
                            States = new EntityStates[] {EntityStates.Alive}
                        },
                        Cooldown = new ModifierGetter {
                            ModType = ModifierTypes.FireRate,
                            InverseModValue = true,
                            Value = 0.5f
                        },
                    },
                    new OnTargetHitDamagerSettings { // 5
                        RequiredSource = "Aura",
                        Damage = new Damage {
                            Value = 1f,
                            ModType = ModifierTypes.Damage,
                            DamageType = DamageTypes.NoDodge
                        }
                    },
                    new OnTargetHitCasterSettings { // 6
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Creep,
                            States = new EntityStates[]{EntityStates.Alive}
                        },
                        AbilitySettings = new AbilitySettings {
                            AbilityType = AbilityTypes.Debuff,
                            Duration = new ModifierGetter {
                                ModType = ModifierTypes.Duration,
                                Value = 1f,
                            },
                            Modifiers = new ModifierSettings[] {
                                new ModifierSettings {
                                    // Stun 1 for the source-given Duration, exactly as in boulder.
                                    ModType = ModifierTypes.Stun,
                                    Value = 1f
                                }
                            }
                        }
                    }
                }
            });
            
            // Snowball follows the boulder pattern with two changes: MoveSpeed 340 instead of 300,
            // and a Frozen debuff with a 90 percent MoveSpeedPercentReduction in place of Stun.
            _entitySettings.Add("snowball", new EntitySettings {
                PrefabName = "snowball",
                Icon = "Small",
                AlreadyKnown = true,
                Flags = EntityFlags.Ground,
                Groups = EntityGroups.Ground | EntityGroups.Single,
                FuseSettings = new FuseSettings {
                    FuseMaxHpKind = MaxHpKind.Medium
                },
                ModifiersFromSource = new ModifierSettings[] {
                    new ModifierSettings {
                        // Damage and Duration again come from the source, so how long the freeze
                        // lasts follows the spawner's Duration.
                        ModType = ModifierTypes.Damage,
                        Value = 1f,
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Duration,
                        Value = 1f,
                    }
                },
                Modifiers = new ModifierSettings[] {
                    new ModifierSettings {
                        // 400 MaxHP, Immortal, FireRate 3, Range 50 and MoveSpeed 340, which is
                        // 340 / 300 ≈ 1.13 times the boulder's speed.
                        ModType = ModifierTypes.MaxHP,
                        Value = 400f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Immortal,
                        Value = 1f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.FireRate,
                        Value = 3f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.MoveSpeed,
                        Value = 340f
                    },
                    new ModifierSettings {
                        ModType = ModifierTypes.Range,
                        Value = 50f
                    }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { // 0
                        // Components match boulder's through slot 5. Only the ability applied at
                        // slot 6 differs.
                        SpawnDuration = 0.3f,
                        AliveDuration = -1f,
                        DeadDuration = 60f,
                        DeadAnimationDuration = 3f,
                        DespawnDuration = 0,
                    },
                    new HealthComponentSettings { // 1
                        StartHPCoef = 1f,
                    },
                    new MoveComponentSettings { // 2
                        MoveType = MoveTypes.Go
                    },
                    new OnDeadComponentSettings { // 3
                        Reward = false,
                    },
                    new AuraComponentSettings { // 4
                        ShooterName = "Aura",
                        UpdateCondition = UpdateCondition.OnAliveShootWithActive,
                        FilterSettings = new EntityFilterSettings {
                            AnyFlags = EntityFlags.Creep,
                            NotContainsFlags = EntityFlags.Fly,
                            WithHealth = true,
                            Ignore = new ModifierTypes[]{ModifierTypes.Underground},
                            States = new EntityStates[] {EntityStates.Alive}
                        },
                        Cooldown = new ModifierGetter {
                            ModType = ModifierTypes.FireRate,
                            InverseModValue = true,
                            Value = 0.5f
                        },
                    },
                    new OnTargetHitDamagerSettings { // 5
                        RequiredSource = "Aura",
                        Damage = new Damage {
                            Value = 1f,
                            ModType = ModifierTypes.Damage,
                            DamageType = DamageTypes.NoDodge
                        }
                    },
                    new OnTargetHitCasterSettings { // 6
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Creep,
                            States = new EntityStates[]{EntityStates.Alive}
                        },
                        AbilitySettings = new AbilitySettings {
                            AbilityType = AbilityTypes.Debuff,
                            Duration = new ModifierGetter {
                                ModType = ModifierTypes.Duration,
                                Value = 1f,
                            },
                            Modifiers = new ModifierSettings[] {
                                new ModifierSettings {
                                    // Frozen 1 replaces Stun and lasts for the Duration read from
                                    // the source.
                                    ModType = ModifierTypes.Frozen,
                                    Value = 1f
                                }
                            },
                            DependentModifiers = new[] {
                                new ModifierSettings {
                                    // MoveSpeedPercentReduction 90 in the AbilityMax group. If the
                                    // percent applies directly to MoveSpeed, a 150-speed small
                                    // creep would move at 150 × (1 − 0.90) = 15 while frozen.
                                    Group = ModifierGroups.AbilityMax,
                                    ModType = ModifierTypes.MoveSpeedPercentReduction,
                                    Value = 90f
                                }
                            }
                        }
                    }
                }
            });
        }
    }
}
