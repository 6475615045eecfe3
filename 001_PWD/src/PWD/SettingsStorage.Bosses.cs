/*
 * Fills the shared `_entitySettings` table with the boss creep definitions, each keyed by the same
 * string it uses as its `PrefabName`. Every entry combines flags and groups, a modifier list of
 * base values plus `FuseAdd` increments, a component list, and wave generation settings. Health,
 * movement, reward and state components sit beside optional shooters, spawners and auras. The
 * on-hit handlers that follow an emitter are chained to it by matching `RequiredSource` to a
 * `ShooterName`, or act on an unnamed emitter. Spawners either name another table entry through
 * `EntityKey` or embed a full `EntitySettings` inline.
 */
using System;
using UnityEngine;
using BELVANEX;

namespace PWD
{
    /// <summary>Storage of all in-game settings.</summary>
    public static partial class SettingsStorage
    {
        #region PrivateMethods

        /// <summary>Initialize boss entity settings.</summary>
        private static void InitializeBossEntitySettings()
        {
            // WITCHDOCTOR BOSS CREEP
            _entitySettings.Add("witchdoctor_boss_creep", new EntitySettings
            {
                PrefabName = "witchdoctor_boss_creep",
                Icon = "Boss_witchdoctor",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Buffing,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2000 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 263 },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 0.4f },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 0.005063291f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true },
                    new ShooterSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        ActiveInFog = true,
                        PlayType = PlayTypes.PlayCast,
                        TargetsCount = -1,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            WithSelf = true,
                            NotFullHealth = true,
                            States = new[] { EntityStates.Alive }
                        }
                    },
                    new OnTargetHitHealerSettings { Heal = new Heal { Value = 0.08f, ModType = ModifierTypes.MaxHP, FromTarget = true } }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 2,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // GHOUL BOSS CREEP
            _entitySettings.Add("ghoul_boss_creep", new EntitySettings
            {
                PrefabName = "ghoul_boss_creep",
                Icon = "Boss_ghoul",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Necromancy,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2000 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 100 },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 0.4f },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.Effectiveness, Value = 5.063291f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true },
                    new ShooterSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveShootWithHealth,
                        ActiveInFog = true,
                        PlayType = PlayTypes.PlayCast,
                        TargetsCount = 1,
                        SortSettings = EntitySorter.DefaultSortSettings,
                        ConeAngle = new ModifierGetter() { Value = 70 },
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            WithHealth = true,
                            CanResurrect = true
                        }
                    },
                    new OnTargetHitLiquidatorSettings { HealSelf = new Heal { DependsEffectiveness = true, Value = 0.5f, ModType = ModifierTypes.MaxHP, FromTarget = true } }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // CARRIER BOSS CREEP
            _entitySettings.Add("carrier_boss_creep", new EntitySettings
            {
                PrefabName = "carrier_boss_creep",
                Icon = "Boss_carrier",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.TargetDamage,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2200 + 100 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings { ModType = ModifierTypes.Damage, Value = 30 },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 250 },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 0.8f },
                    new ModifierSettings { ModType = ModifierTypes.UniversalDamageResistance, Value = 15 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true },
                    new SpawnerComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnDead,
                        CheckIfCurrentNodeValidPath = true,
                        SpawnParams = new SpawnParams { DelayWave = 0f, DelayBetween = 0.75f, Count = 8, CheckDead = true, EntityKey = "bomber_creep"  }
                    },
                    new ShooterSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        TargetsCount = 1,
                        PlayType = PlayTypes.PlayDo,
                        AimingType = AimingTypes.Direct,
                        SortSettings = new EntityComparers[] {EntityComparers.AttackPriority, EntityComparers.Distance},
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new[] { EntityStates.Alive },
                            Ignore = new ModifierTypes[] { ModifierTypes.Recover }
                        },
                        BulletEntitySettings = new BulletEntitySettings
                        {
                            PrefabName = "fire_bullet",
                            ActiveModes = EntityActiveModes.Normal,
                            BulletType = BulletTypes.Target,
                            FlyType = MoveTypes.Move,
                            Speed = 1000,
                            StartDuration = 0.15f,
                            FlightDuration = -1,
                            HitDuration = 2f,
                            Stuck = true
                        }
                    },
                    new OnTargetHitDamagerSettings { Damage = new Damage() { Value = 1,  ModType = ModifierTypes.Damage } }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                },
                CarrierSettings = new CarrierSettings
                {
                    StopTimeAfterDropPrime = 6f
                }
            });
            // ZONE51 CARRIER BOSS CREEP
            _entitySettings.Add("carrier_zone51_boss_creep", new EntitySettings
            {
                PrefabName = "carrier_zone51_boss_creep",
                Icon = "Boss_carrier",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.TargetDamage,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2200 + 100 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings { ModType = ModifierTypes.Damage, Value = 30 },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 250 },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 0.8f },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 4 },
                    new ModifierSettings { ModType = ModifierTypes.UniversalDamageResistance, Value = 15 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true },
                    new SpawnerComponentSettings
                    {
                        CheckIfCurrentNodeValidPath = true,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams { DelayWave = 0f, Count = 1, CheckDead = true, EntityKey = "bomber_zone51_creep" },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                    new SpawnerComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnDead,
                        CheckIfCurrentNodeValidPath = true,
                        SpawnParams = new SpawnParams { DelayWave = 0f, DelayBetween = 0.75f, Count = 8, CheckDead = true, EntityKey = "bomber_zone51_creep" }
                    },
                    new ShooterSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        TargetsCount = 1,
                        PlayType = PlayTypes.PlayDo,
                        AimingType = AimingTypes.Direct,
                        SortSettings = new EntityComparers[] {EntityComparers.AttackPriorityEvent, EntityComparers.Distance},
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new[] { EntityStates.Alive },
                            Ignore = new ModifierTypes[] { ModifierTypes.Recover }
                        },
                        BulletEntitySettings = new BulletEntitySettings
                        {
                            PrefabName = "fire_bullet",
                            ActiveModes = EntityActiveModes.Normal,
                            BulletType = BulletTypes.Target,
                            FlyType = MoveTypes.Move,
                            Speed = 1000,
                            StartDuration = 0.15f,
                            FlightDuration = -1,
                            HitDuration = 2f,
                            Stuck = true
                        }
                    },
                    new OnTargetHitDamagerSettings { Damage = new Damage() { Value = 1,  ModType = ModifierTypes.Damage } }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                },
                CarrierSettings = new CarrierSettings
                {
                    StopTimeAfterDropPrime = 6f
                }
            });
            // FORESTER BOSS CREEP
            _entitySettings.Add("forester_boss_creep", new EntitySettings
            {
                PrefabName = "forester_boss_creep",
                Icon = "Boss_Forester",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget | EntityFlags.IceTowerTarget,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Armor,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2300 + 200 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 135 },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 750 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.Effectiveness, Value = 5.063291f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new AuraComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveAura,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            WithHealth = true,
                            WithSelf = true,
                            States = new[] { EntityStates.Alive },
                            Ignore = new [] { ModifierTypes.BuffImmune }
                        },
                        Cooldown = new ModifierGetter { Value = 0.1f }
                    },
                    new OnTargetHitCasterSettings
                    {
                        AbilitySettings = new AbilitySettings
                        {
                            AbilityType = AbilityTypes.Buff | AbilityTypes.Removable,
                            Duration = new ModifierGetter { Value = 0.2f },
                            Modifiers = new []
                            {
                                new ModifierSettings
                                {
                                    // The forester's aura re-applies this buff every 0.1 to alive
                                    // creeps with health, itself included, except those carrying
                                    // `BuffImmune`. The buff's 0.2 `Duration` is twice that
                                    // cooldown, so two applications overlap instead of leaving a
                                    // gap. Because the buff is `Removable` and time-limited, it
                                    // falls off within 0.2 once a creep drops out of the filter or
                                    // the aura stops. `Defended` here is granted only while the
                                    // buff lasts, whereas the scarecrow carries the same flag
                                    // permanently in its own `Modifiers`.
                                    ModType = ModifierTypes.Defended,
                                    Value = 1
                                }
                            },
                            DependentModifiers = new []
                            {
                                new ModifierSettings
                                {
                                    // This resistance sits in `DependentModifiers`, apart from the
                                    // `Defended` flag in `Modifiers`, so the ability holds it as a
                                    // separate list. The forester's own `Modifiers` set no
                                    // `UniversalDamageResistance`, so covered creeps, itself
                                    // included, get only these 5 from this ability. The frostmage
                                    // uses the same split: `Misfired` goes in `Modifiers` and the
                                    // `FireRatePercentReduction` goes in `DependentModifiers`.
                                    ModType = ModifierTypes.UniversalDamageResistance,
                                    Value = 5
                                }
                            }
                        }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 1,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // URDNAG BOSS CREEP
            _entitySettings.Add("main_boss_creep", new EntitySettings
            {
                PrefabName = "main_boss_creep",
                Icon = "Boss_Urdnag",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Underground | EntityGroups.Ground | EntityGroups.Boss,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2250},
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 5 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = -0.03797468f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new SpawnerComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveSpawn,
                        CheckIfCurrentNodeValidPath = true,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams { DelayWave = 0.1f, Count = 1, CheckDead = true, Swarm = 1, EntityKey = "mole_creep" }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // DRAGON BOSS CREEP
            _entitySettings.Add("dragon_boss_creep", new EntitySettings
            {
                PrefabName = "dragon_boss_creep",
                Icon = "Boss_dragon",
                Flags = EntityFlags.Creep | EntityFlags.Fly | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Air | EntityGroups.Boss | EntityGroups.TargetDamage,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard, FullHpFuseLevel = 25, HpPercentAtLowFuseLevel = 0.65f },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 0.4f },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 250f },
                    new ModifierSettings { ModType = ModifierTypes.Damage, Value = 20f },
                    new ModifierSettings { ModType = ModifierTypes.Damage, Value = 0.37974682f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.Duration, Value = 2f },
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 4500 + 2400f },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 60 + 7.5f },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 6, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new ShooterSettings
                    {
                        ShooterName = "Shooter",
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        Priority = 1,
                        AimingType = AimingTypes.Direct,
                        PlayType = PlayTypes.PlayDo,
                        TargetsCount = 1,
                        StopAimingDelay = 1,
                        SortSettings = new EntityComparers[] {EntityComparers.AttackPriority, EntityComparers.Distance},
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new[] { EntityStates.Alive },
                            Ignore = new ModifierTypes[] { ModifierTypes.Recover }
                        },
                        BulletEntitySettings = new BulletEntitySettings
                        {
                            PrefabName = "empty_bullet",
                            ActiveModes = EntityActiveModes.Normal,
                            BulletType = BulletTypes.Target,
                            FlyType = MoveTypes.Move,
                            Speed = 1000,
                            StartDuration = 0.1f,
                            FlightDuration = -1f,
                            HitDuration = 0,
                        }
                    },
                    new OnTargetHitSplashSettings
                    {
                        RequiredSource = "Shooter",
                        ShooterName = "Splash",
                        SplashFilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new[] { EntityStates.Alive },
                        },
                        WithCenterTarget = true,
                        Radius = new ModifierGetter() { ModType = ModifierTypes.Range, Value = 1f },
                        ConeAngle = new ModifierGetter() { Value = 120f }
                    },
                    new OnTargetHitDamagerSettings
                    {
                        RequiredSource = "Splash",
                        Damage = new Damage() { ModType = ModifierTypes.Damage, Value = 1 }
                    },
                    new OnTargetHitCasterSettings
                    {
                        RequiredSource = "Splash",
                        AbilitySettings = new AbilitySettings
                        {
                            AbilityType = AbilityTypes.Dot | AbilityTypes.Removable | AbilityTypes.Debuff,
                            AbilityGroup = "Burn",
                            Duration = new ModifierGetter { ModType = ModifierTypes.Duration, Value = 0.5f },
                            OnDeadBehavior = OnDeadBehaviors.Stay,
                            Damage = new Damage { ModType = ModifierTypes.Damage, DamageType = DamageTypes.NoDodge, Value = 0.1f },
                            TicksPerSecond = 1,
                            Modifiers = new []
                            {
                                new ModifierSettings
                                {
                                    // The dragon's attack is a three-step chain. First, "Shooter"
                                    // fires an `empty_bullet` at one alive tower, ranked by
                                    // `AttackPriority` and then distance. Second, "Splash" reacts
                                    // only to that source and gathers towers in a 120 cone, centre
                                    // target included, with a radius read through the `Range`
                                    // modifier (base 250). Third, both the damager and this `Burn`
                                    // caster require "Splash". The DoT reads `Duration` (base 2)
                                    // with `Value` 0.5, and reads `Damage` (base 20 plus its
                                    // `FuseAdd` step) with `Value` 0.1 as `NoDodge`. It ticks once
                                    // per second, stays on after death, and marks targets with
                                    // `Burn`.
                                    ModType = ModifierTypes.Burn,
                                    Value = 1
                                }
                            },
                        }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 2,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // IMMUNE BOSS CREEP
            _entitySettings.Add("immune_boss_creep", new EntitySettings
            {
                PrefabName = "immune_boss_creep",
                Icon = "Boss_immune",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.ControlOrImmune,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard, FullHpFuseLevel = 25, LowHpFuseLevel = 15, HpPercentAtLowFuseLevel = 0.9f },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 1500 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 180 + 45 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.AntiSlow, Value = 1 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new ModifierSettings { ModType = ModifierTypes.AntiStun, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMinor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // DRUID BOSS CREEP
            _entitySettings.Add("druid_boss_creep", new EntitySettings
            {
                PrefabName = "druid_boss_creep",
                Icon = "Boss_druid",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Buffing | EntityGroups.Totems,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },
                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2800 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 150 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 4 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = -0.01898734f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new SpawnerComponentSettings
                    {
                        SpawnParams = new SpawnParams { EntitySettings = new EntitySettings { Key = "heal_totem", PrefabName = "heal_totem", Flags = EntityFlags.Totem | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.WitcherTowerTarget,
                        FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },
                        Modifiers = new ModifierSettings[] {
                                new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 1000 },
                                new ModifierSettings { ModType = ModifierTypes.Range, Value = 150 },
                                new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 1 }},
                        Components = new EntityComponentSettings[]
                        {
                            new StateSwitcherSettings { SpawnDuration = 0, AliveDuration = -1, DeadDuration = 5.2f, DespawnDuration = 0 },
                            new HealthComponentSettings { StartHPCoef = 1 },
                            new OccupierComponentSettings { OccupierOnStart = true, BlockTotemSpawn = true },
                            new OnDeadComponentSettings { Reward = true },
                            new AuraComponentSettings
                            {
                                UpdateCondition = UpdateCondition.OnAliveAura,
                                FilterSettings = new EntityFilterSettings
                                {
                                    ContainsFlags = EntityFlags.Creep,
                                    WithHealth = true,
                                    States = new[] { EntityStates.Alive },
                                    Ignore = new[] { ModifierTypes.BuffImmune }
                                },
                                Cooldown = new ModifierGetter { Value = 0.1f }
                            },
                            new OnTargetHitCasterSettings
                            {
                                AbilitySettings = new AbilitySettings
                                {
                                    AbilityGroup = "HealTotem",
                                    AbilityType = AbilityTypes.Dot | AbilityTypes.Buff | AbilityTypes.Removable,
                                    Heal = new Heal{ Value = 0.04f, ModType = ModifierTypes.MaxHP, FromTarget = true },
                                    Duration = new ModifierGetter { Value = 0.55f },
                                    TicksPerSecond = 2
                                }
                            }
                        },
                        Abilities = new[]
                        {
                            new AbilitySettings
                            {
                                // This `Abilities` entry belongs to the spawned `heal_totem`,
                                // separate from the heal it spreads through its aura and
                                // `OnTargetHitCaster`. That heal is a `HealTotem` DoT restoring
                                // 0.04 of each target's `MaxHP` at two ticks per second for 0.55.
                                // The druid's spawner places one totem per cooldown, read through
                                // the druid's `Cooldown` (base 4, lowered by its `FuseAdd` step).
                                // Placement is within the druid's `Range` of 150, on unoccupied
                                // build or path nodes. This `Debuff` gives `Stun` for a fixed 2.5,
                                // set as a plain `Value` with no `ModType`, unlike the spawner's
                                // getters.
                                AbilityType = AbilityTypes.Debuff,
                                Duration = new ModifierGetter { Value = 2.5f },
                                Modifiers = new[]
                                {
                                    new ModifierSettings { ModType = ModifierTypes.Stun, Value = 1f }
                                },
                            }
                        }
                    }},
                        UpdateCondition = UpdateCondition.OnAliveSpawn,
                        Radius = new ModifierGetter { ModType = ModifierTypes.Range, Value = 1 },
                        SpawnNodeFilterSettings = new NodeFilterSettings{ AnyTypes = TileTypes.Build | TileTypes.Path, NotOccupied = true, IsLockPath = false, IgnoreCantSpawnTotem = true },
                        IgnoreSpawnerPathNodes = true,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        PlayTypeOnSpawn = PlayTypes.PlayCast
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 2,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // BRONNEROG BOSS CREEP
            _entitySettings.Add("bronnerog_boss_creep", new EntitySettings
            {
                PrefabName = "bronnerog_boss_creep",
                Icon = "Boss_Bronnerog",
                AlreadyKnown = true,
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2290 },
                    new ModifierSettings { ModType = ModifierTypes.UniversalDamageResistance, Value = 20 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 105 },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 150 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PriorityTarget, Value = 1 },
                    new ModifierSettings { ModType = ModifierTypes.AttackPriority, Value = 200 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 3.5f, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMinor,
                    DpsPrime = 180,
                    BeforLastWave = 1,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // SCARECROW BOSS CREEP
            _entitySettings.Add("scarecrow_boss_creep", new EntitySettings
            {
                PrefabName = "scarecrow_boss_creep",
                Icon = "Boss_scarecrow",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Armor,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 3250 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 150 },
                    new ModifierSettings { ModType = ModifierTypes.UniversalDamageResistance, Value = 30 },
                    new ModifierSettings { ModType = ModifierTypes.UniversalDamageResistance, Value = 0.37974682f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.Defended, Value = 1 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // URDSHAS BOSS CREEP
            _entitySettings.Add("urdshas_boss_creep", new EntitySettings
            {
                PrefabName = "urdshas_boss_creep",
                Icon = "Boss_Urdshas",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Necromancy | EntityGroups.Summon,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 3500 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 60 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 4.5f },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = -0.01898734f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new SpawnerComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveSpawn,
                        CheckIfCurrentNodeValidPath = true,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        PlayTypeOnSpawn = PlayTypes.PlayCast,
                        SpawnParams = new SpawnParams { DelayWave = 0.1f, Count = 1, DelayBetween = 1, CheckDead = true, EntityKey = "ghoul_creep" }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // MINIBOSS CREEP
            _entitySettings.Add("miniboss_creep", new EntitySettings
            {
                PrefabName = "miniboss_creep",
                Icon = "Boss_miniboss",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Swarm | EntityGroups.Boss,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard, FullHpFuseLevel = 10, LowHpFuseLevel = 4, HpPercentAtLowFuseLevel = 0.9f },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 1500 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 + 30 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true },
                    new SpawnerComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnDead,
                        CheckIfCurrentNodeValidPath = true,
                        SpawnParams = new SpawnParams { DelayWave = 0.25f, DelayBetween = 1f, Count = 2, CheckDead = true, EntityKey = "fast_creep_mod2" },
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMinor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                },
                CarrierSettings = new CarrierSettings
                {
                    StopTimeAfterDropPrime = 2.25f
                }
            });
            // HARPY BOSS CREEP
            _entitySettings.Add("harpy_boss_creep", new EntitySettings
            {
                PrefabName = "harpy_boss_creep",
                Icon = "Boss_harpy",
                Flags = EntityFlags.Creep | EntityFlags.Fly | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Air | EntityGroups.Boss,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard, FullHpFuseLevel = 20, LowHpFuseLevel = 11, HpPercentAtLowFuseLevel = 0.94f },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 3800},
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 135 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // MOUNTAIN KING BOSS CREEP
            _entitySettings.Add("mountain_king_boss_creep", new EntitySettings
            {
                PrefabName = "mountain_king_boss_creep",
                Icon = "Boss_mountainking",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Frost | EntityGroups.Summon,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 3300},
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 60},
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 450},
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 7.5f },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = -0.03797468f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new SpawnerComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveSpawn,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        CheckIfCurrentNodeValidPath = true,
                        PlayTypeOnSpawn = PlayTypes.PlayCast,
                        SpawnParams = new SpawnParams { DelayWave = 0.1f, DelayBetween = 1f, Count = 1, CheckDead = true, EntityKey = "yeti_creep" }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // TEAMSTER BOSS CREEP
            _entitySettings.Add("teamster_boss_creep", new EntitySettings
            {
                PrefabName = "teamster_boss_creep",
                Icon = "Boss_teamster",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Buffing,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 4000 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 75},
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 300},
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 0.2f },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 0.0025316456f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5.1f, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true },
                    new ShooterSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        PlayType = PlayTypes.PlayCast,
                        TargetsCount = -1,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            WithMover = true,
                            States = new[] { EntityStates.Alive },
                            Ignore = new [] { ModifierTypes.BuffImmune }
                        },
                        ConeAngle = new ModifierGetter() { Value = 180 },
                        BulletEntitySettings = new BulletEntitySettings
                        {
                            PrefabName = "empty_bullet",
                            ActiveModes = EntityActiveModes.Normal,
                            BulletType = BulletTypes.Target,
                            FlyType = MoveTypes.Move,
                            Speed = 2000f,
                            StartDuration = 0.75f,
                            FlightDuration = -1,
                            HitDuration = 0
                        }
                    },
                    new OnTargetHitCasterSettings
                    {
                        AbilitySettings = new AbilitySettings
                        {
                            AbilityType = AbilityTypes.Buff | AbilityTypes.Removable,
                            Duration = new ModifierGetter { Value = 2f },
                            Modifiers = new []
                            {
                                new ModifierSettings
                                {
                                    // The teamster targets every matching creep at once
                                    // (`TargetsCount` -1) within a 180 cone and its 300 range.
                                    // Matching creeps are alive, have a mover and are not
                                    // `BuffImmune`. The shot rate comes from `FireRate` 0.2 plus
                                    // its `FuseAdd` step. The `empty_bullet` travels at 2000 after
                                    // a 0.75 start delay, and each hit lays this 2-second
                                    // `Removable` buff. The buff pairs the `Accelerated` flag with
                                    // a 135 `MoveSpeedPercentBonus` in the `AbilitySum` group, so
                                    // repeated hits re-apply the same buff rather than adding a
                                    // second list.
                                    ModType = ModifierTypes.Accelerated,
                                    Value = 1
                                },
                                new ModifierSettings
                                {
                                    Group = ModifierGroups.AbilitySum,
                                    ModType = ModifierTypes.MoveSpeedPercentBonus,
                                    Value = 135
                                }
                            }
                        }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 2,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // ZEPPELIN BOSS CREEP
            _entitySettings.Add("zeppelin_boss_creep", new EntitySettings
            {
                PrefabName = "zeppelin_boss_creep",
                Icon = "Boss_zeppelin",
                Flags = EntityFlags.Creep | EntityFlags.Fly | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Air | EntityGroups.Boss | EntityGroups.Summon,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2400 + 3500},
                    new ModifierSettings { ModType = ModifierTypes.Damage, Value = 120},
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 200},
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 60},
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 0.5f },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = -0.0018987342f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new SpawnerComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveSpawn,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 3 },
                        CheckIfCurrentNodeValidPath = true,
                        PlayTypeOnSpawn = PlayTypes.PlayCast,
                        SpawnParams = new SpawnParams { DelayWave = 0.2f, Count = 2, CheckDead = true, Swarm = 1, EntityKey = "swarm_fly_creep" }
                    },
                    new AuraComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnDead,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new [] { EntityStates.Alive }
                        },
                        Cooldown = new ModifierGetter { Value = 100 }
                    },
                    new OnTargetHitDamagerSettings { Damage = new Damage() { Value = 1,  ModType = ModifierTypes.Damage } }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 1,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // SCAVENGER BOSS CREEP
            _entitySettings.Add("scavenger_boss_creep", new EntitySettings
            {
                PrefabName = "scavenger_boss_creep",
                Icon = "Boss_scavenger",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Boss,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 4500},
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 60},
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 2 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = -0.012658228f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 150},
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new SpawnerComponentSettings
                    {
                        SpawnParams = new SpawnParams { EntitySettings = new EntitySettings { Key = "totem", PrefabName = "totem",
                        Flags = EntityFlags.Totem | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget,
                        Groups = EntityGroups.Totems,
                        FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },
                        Modifiers = new ModifierSettings[] {
                                new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2500 },
                                new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 1 }},
                        Components = new EntityComponentSettings[]
                        {
                            new StateSwitcherSettings
                            {
                                // The scavenger's totem has no `CinematicDuration` and appears at
                                // once, while the bosses play a cinematic first. It keeps the
                                // bosses' `AliveDuration` of -1 and lingers 5.2 after death before
                                // despawning. It has no aura, shooter or spawner of its own: only
                                // 2500 `MaxHP`, a 1 `PrimeReward`, and an occupier that claims its
                                // node on start and sets `BlockTotemSpawn`. The spawner places it
                                // through the boss's `Cooldown` (base 2 with a negative `FuseAdd`
                                // step) within its 150 `Range`, on unoccupied build or path nodes.
                                SpawnDuration = 0,
                                AliveDuration = -1,
                                DeadDuration = 5.2f,
                                DespawnDuration = 0
                            },
                            new HealthComponentSettings { StartHPCoef = 1 },
                            new OccupierComponentSettings { OccupierOnStart = true, BlockTotemSpawn = true },
                            new OnDeadComponentSettings { Reward = true },
                        }}},
                        UpdateCondition = UpdateCondition.OnAliveSpawn,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        Radius = new ModifierGetter { ModType = ModifierTypes.Range, Value = 1 },
                        SpawnNodeFilterSettings = new NodeFilterSettings
                        {
                            AnyTypes = TileTypes.Build | TileTypes.Path,
                            NotOccupied = true,
                            IsLockPath = false,
                            IgnoreCantSpawnTotem = true
                        },
                        IgnoreSpawnerPathNodes = true
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMinor,
                    DpsPrime = 180,
                    BeforLastWave = 3,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                },
            });
            // CATBOSS BOSS CREEP
            _entitySettings.Add("catboss_creep", new EntitySettings
            {
                PrefabName = "catboss_creep",
                Icon = "Boss_Catboss",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Fog,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2500 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 + 22.5f },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 5 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = -0.050632913f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new ModifierSettings { ModType = ModifierTypes.Duration, Value = 4.5f },
                    new ModifierSettings { ModType = ModifierTypes.Duration, Value = 0.1f, Group = ModifierGroups.FuseAdd },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new SpawnerComponentSettings
                    {
                        SpawnParams = new SpawnParams
                        {
                            EntitySettings = new EntitySettings
                            {
                                PrefabName = "empty",
                                Flags = EntityFlags.Magic | EntityFlags.Fog,
                                ModifiersFromSource = new ModifierSettings[]
                                {
                                    new ModifierSettings
                                    {
                                        // The fog entity's own `Modifiers` hold only `Range`, yet
                                        // its state switcher reads `LiveTime` through `ModType`
                                        // `Duration`. `Duration` appears only in this
                                        // `ModifiersFromSource` list, so this entry is what
                                        // connects the fog's lifetime to the catboss. The catboss
                                        // sets `Duration` to 4.5, and its `FuseAdd` line adds 0.1
                                        // to that. Removing this entry would leave `LiveTime`
                                        // without any shown `Duration` value on the fog.
                                        ModType = ModifierTypes.Duration,
                                        Value = 1
                                    }
                                },
                                Modifiers = new ModifierSettings[]
                                {
                                    new ModifierSettings
                                    {
                                        // `Range` 100 is set in the fog's own `Modifiers`, not
                                        // taken from the catboss, so fuse changes to the boss do
                                        // not reach it. The catboss spawner uses a plain 100
                                        // `Radius` with no `ModType`, and a default
                                        // `NodeFilterSettings` with none of the build, path or
                                        // occupancy limits the totem spawners set. The catboss
                                        // itself defines no `Range`, so a `Range`-based getter on
                                        // the spawner would have nothing of the boss's to read.
                                        ModType = ModifierTypes.Range,
                                        Value = 100
                                    }
                                },
                                Components = new EntityComponentSettings[]
                                {
                                    new StateSwitcherSettings{ SpawnDuration = 0, LiveTime = new ModifierGetter { ModType = ModifierTypes.Duration, Value = 1 }, DeadDuration = 0, DespawnDuration = 0 },
                                    new FogComponentSettings
                                    {
                                        FilterSettings = new EntityFilterSettings
                                        {
                                            AnyFlags = EntityFlags.Creep | EntityFlags.Totem | EntityFlags.Tower,
                                            Ignore = new []{ ModifierTypes.Underground, ModifierTypes.AntiFog }
                                        },
                                        Cooldown = new ModifierGetter() { Value = 0.5f },
                                        PartsCount = 8,
                                        AbilitySettings = new AbilitySettings
                                        {
                                            AbilityGroup = "Fog",
                                            AbilityType = AbilityTypes.Buff,
                                            Duration = new ModifierGetter() { Value = 0.5f },
                                            Modifiers = new []
                                            {
                                                new ModifierSettings
                                                {
                                                    // Every 0.5 the fog component applies this `Fog`
                                                    // buff to creeps, totems and towers that lack
                                                    // `Underground` and `AntiFog`, spread over 8 parts.
                                                    // The buff's 0.5 duration equals that cooldown, so
                                                    // renewals land as the previous one ends rather than
                                                    // overlapping. Unlike the forester and teamster
                                                    // buffs, this `AbilityType` is `Buff` alone, without
                                                    // `Removable`. `InFog` is what the `ActiveInFog`
                                                    // flag on the witchdoctor, ghoul and necromancer
                                                    // shooters relates to.
                                                    ModType = ModifierTypes.InFog,
                                                    Value = 1
                                                }
                                            }
                                        },
                                        DefaultManagerEntityName = "global_fog_some_clouds_magic"
                                    }
                                }
                            }
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        Radius = new ModifierGetter { Value = 100 },
                        SpawnNodeFilterSettings = new NodeFilterSettings()
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 2,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // FROSTMAGE BOSS CREEP
            _entitySettings.Add("frostmage_boss_creep", new EntitySettings
            {
                PrefabName = "frostmage_boss_creep",
                Icon = "Boss_frostmage",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Frost,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 350 },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 1 },
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2200 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 135 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.Effectiveness, Value = 5.063291f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true },
                    new ShooterSettings
                    {
                        ShooterName = "BulletShooter",
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        PlayType = PlayTypes.PlayCast,
                        TargetsCount = 1,
                        SortSettings = new EntityComparers[] {EntityComparers.AttackPriority, EntityComparers.Distance},
                        ConeAngle = new ModifierGetter { Value = 120 },
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new[] { EntityStates.Alive },
                            Ignore = new ModifierTypes[] { ModifierTypes.Recover }
                        },
                        BulletEntitySettings = new BulletEntitySettings
                        {
                            PrefabName = "ice_bullet",
                            ActiveModes = EntityActiveModes.Normal,
                            BulletType = BulletTypes.Target,
                            FlyType = MoveTypes.Move,
                            Speed = 1000,
                            StartDuration = 0.25f,
                            FlightDuration = -1,
                            HitDuration = 0.3f,
                            Stuck = true
                        }
                    },
                    new OnTargetHitSplashSettings
                    {
                        RequiredSource = "BulletShooter",
                        SplashFilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new[] { EntityStates.Alive },
                        },
                        WithCenterTarget = true,
                        InTargetPosition = true,
                        Radius = new ModifierGetter() { Value = 350 },
                        ShooterName = "AOE",
                    },
                    new OnTargetHitCasterSettings
                    {
                        RequiredSource = "AOE",
                        AbilitySettings = new AbilitySettings
                        {
                            AbilityType = AbilityTypes.Removable | AbilityTypes.Debuff,
                            Duration = new ModifierGetter { Value = 1 },
                            Modifiers = new ModifierSettings[]
                            {
                                new ModifierSettings { ModType = ModifierTypes.Misfired, Value = 1 }
                            },
                            DependentModifiers = new ModifierSettings[]
                            {
                                new ModifierSettings { Group = ModifierGroups.AbilityMax, ModType = ModifierTypes.FireRatePercentReduction, Value = 12 }
                            }
                        }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 1,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // OBSCURE BOSS CREEP
            _entitySettings.Add("obscure_boss_creep", new EntitySettings
            {
                PrefabName = "obscure_boss_creep",
                Icon = "Boss_obscure",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.StealthAlways,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2000 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.Stealth, Value = 1 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true, AntiStealth = true }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            //VOODOO BOSS CREEP
            _entitySettings.Add("voodoo_boss_creep", new EntitySettings
            {
                PrefabName = "voodoo_boss_creep",
                Icon = "Boss_voodoo",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget | EntityFlags.IceTowerTarget,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.MagicOrImmune,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard, FullHpFuseLevel = 35, LowHpFuseLevel = 25, HpPercentAtLowFuseLevel = 0.9f },
                
                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2000 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value =  90 + 30},
                    new ModifierSettings { ModType = ModifierTypes.BlockRange, Value = 5000 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new ModifierSettings { ModType = ModifierTypes.MagicImmune, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMinor,
                    DpsPrime = 180,
                    BeforLastWave = 1,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            //glowwormsboss
            _entitySettings.Add("glowworms_boss_creep", new EntitySettings()
            {
                PrefabName = "glowworms_boss_creep",
                Icon = "Boss_glowworms",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner | EntityFlags.WitcherTowerTarget,
                Groups = EntityGroups.Ground | EntityGroups.Swarm | EntityGroups.Boss,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard, FullHpFuseLevel = 25, LowHpFuseLevel = 15, HpPercentAtLowFuseLevel = 0.9f },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = (int)(250 + 600f) },
                    new ModifierSettings() { ModType = ModifierTypes.MoveSpeed, Value = (int)(100 + 50f) },
                    new ModifierSettings() { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings() { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new ModifierSettings() { ModType = ModifierTypes.AntiStun, Value = 1 },
                    new ModifierSettings() { ModType = ModifierTypes.AntiSlow, Value = 1 },
                    new CrewMemberModifierSettings() { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings() { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 12, DeadAnimationDuration = 3, DespawnDuration = 0 },
                    new MoveComponentSettings() { MoveType = MoveTypes.Go },
                    new GroupComponentSettings()
                    {
                        EntitySettings = new EntitySettings()
                        {
                            Key = "glowworms_base_creep",
                            PrefabName = "glowworms_base_creep",
                            Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget,
                            FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard, FullHpFuseLevel = 25, HpPercentAtLowFuseLevel = 0.6f },
                            Modifiers = new ModifierSettings[]
                            {
                                new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = (int)(250 + 600f) },
                                new ModifierSettings() { ModType = ModifierTypes.MaxPlayerDamage, Value = 0 },
                                new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 1 },
                                new ModifierSettings() { ModType = ModifierTypes.NotResurrected, Value = 1 },
                                new ModifierSettings() { ModType = ModifierTypes.AntiStun, Value = 1 },
                                new ModifierSettings() { ModType = ModifierTypes.AntiSlow, Value = 1 },
                                new ModifierSettings() { ModType = ModifierTypes.CanMove, Value = 1 }
                            },
                            ModifiersFromSource = new ModifierSettings[]
                            {
                                new ModifierSettings() { ModType = ModifierTypes.MoveSpeed, Value = 1 },
                                new ModifierSettings() { Group = ModifierGroups.AbilityMax, ModType = ModifierTypes.MaxHpCoef, Value = 1 }
                            },
                            Components = new EntityComponentSettings[]
                            {
                                new StateSwitcherSettings { SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DeadAnimationDuration = 3, DespawnDuration = 0 },
                                new HealthComponentSettings { StartHPCoef = 1 },
                                new MoveComponentSettings { MoveType = MoveTypes.Go },
                                new OnDeadComponentSettings { Reward = true },
                            },
                            TornadoSettings = new TornadoSettings
                            {
                                AffectChance = 20,
                                AffectMinTime = 2,
                                AffectMaxTime = 10,
                                ThrowMaxRange = 500,
                                InPathHitChance = 50
                            }
                        },
                        MoveSpeedPercentReductionPerDeath = 1,
                        Count = (int)(3 + 7f)
                    },
                    new SpawnerComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnDead,
                        CheckIfCurrentNodeValidPath = true,
                        SpawnParams = new SpawnParams { DelayBetween = 1f, Count = 3, CheckDead = true, EntitySettings = new EntitySettings
                        {
                            PrefabName = "large_creep_mod1",
                            Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.LevelAuraTarget,
                            FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },
                            Modifiers = new ModifierSettings[]
                            {
                                new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 1150 },
                                new ModifierSettings() { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                                new ModifierSettings() { ModType = ModifierTypes.MaxPlayerDamage, Value = 3 },
                                new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 1 }
                            },
                            ModifiersFromSource = new ModifierSettings[]
                            {
                                new ModifierSettings() { Group = ModifierGroups.AbilityMax, ModType = ModifierTypes.MaxHpCoef, Value = 1 }
                            },
                            Components = new EntityComponentSettings[]
                            {
                                new StateSwitcherSettings { SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DeadAnimationDuration = 3, DespawnDuration = 0 },
                                new HealthComponentSettings { StartHPCoef = 1 },
                                new MoveComponentSettings { MoveType = MoveTypes.Go },
                                new OnDeadComponentSettings { Reward = true },
                            },
                            TornadoSettings = new TornadoSettings
                            {
                                AffectChance = 20,
                                AffectMinTime = 2,
                                AffectMaxTime = 10,
                                ThrowMaxRange = 500,
                                InPathHitChance = 50
                            }
                        } },
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMinor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                },
                CarrierSettings = new CarrierSettings { StopTimeAfterDropPrime = 3f }
            });
            // GOBLIN BOSS CREEP
            _entitySettings.Add("goblin_boss_creep", new EntitySettings
            {
                PrefabName = "goblin_boss_creep",
                Icon = "Boss_goblin",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.TargetDamage | EntityGroups.Summon,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2200},
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 450},
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 8},
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new SpawnerComponentSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveSpawn,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        CheckIfCurrentNodeValidPath = true,
                        PlayTypeOnSpawn = PlayTypes.PlayCast,
                        SpawnParams = new SpawnParams { DelayWave = 0.2f, DelayBetween = 1f, Count = 1, CheckDead = true, EntityKey = "bomber_creep" }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 0,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // PRIMEMAGE BOSS CREEP
            _entitySettings.Add("primemage_boss_creep", new EntitySettings
            {
                PrefabName = "primemage_boss_creep",
                Icon = "Boss_primemage",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget,
                Groups = EntityGroups.Ground | EntityGroups.Boss,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard, FullHpFuseLevel = 50, HpPercentAtLowFuseLevel = 0.4f },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2500 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 112.5f },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 2000 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 5 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = -0.028481012f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new PrimeAttractComponentSettings
                    {
                        UpdateCondition = UpdateCondition.PrimeAttractAura,
                        PlayCast = true,
                        TargetsCount = 1,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SortSettings = new EntityComparers[] { EntityComparers.Distance },
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Resource,
                            Ignore = new ModifierTypes[] { ModifierTypes.PrimeAttracted },
                            States = new[] { EntityStates.Alive, EntityStates.Spawn }
                        }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMinor,
                    DpsPrime = 180,
                    BeforLastWave = 1,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // FIREMAGE BOSS CREEP
            _entitySettings.Add("firemage_boss_creep", new EntitySettings
            {
                PrefabName = "firemage_boss_creep",
                Icon = "Boss_firemage",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.TargetDamage,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 4000 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 67 },
                    new ModifierSettings { ModType = ModifierTypes.Damage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.Damage, Value = 0.5063291f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 250 },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 4 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5.5f, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings { Reward = true },
                    new ShooterSettings
                    {
                        PlayType = PlayTypes.PlayCast,
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        TargetsCount = 1,
                        SortSettings = new EntityComparers[] {EntityComparers.AttackPriority, EntityComparers.Distance},
                        BlindRange = 80,
                        ConeAngle = new ModifierGetter { Value = 120 },
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new[] { EntityStates.Alive }
                        },
                        Ammunition = new Ammunition
                        {
                            ShotsCount = 4,
                            Recharge = new ModifierGetter { Value = 6 },
                            FullRecharge = true,
                            ChargedOnStart = true
                        },
                        BulletEntitySettings = new BulletEntitySettings
                        {
                            PrefabName = "fire_bullet",
                            ActiveModes = EntityActiveModes.Normal,
                            BulletType = BulletTypes.Target,
                            FlyType = MoveTypes.Move,
                            Speed = 1000,
                            StartDuration = 0.5f,
                            FlightDuration = -1,
                            HitDuration = 2f,
                            Stuck = true
                        }
                    },
                    new OnTargetHitDamagerSettings { Damage = new Damage() { Value = 1,  ModType = ModifierTypes.Damage } }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 1,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // CHAMPION BOSS CREEP
            _entitySettings.Add("champion_boss_creep", new EntitySettings
            {
                PrefabName = "champion_boss_creep",
                Icon = "Boss_Champion",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Spawner,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.AggroTotemsSpawn | EntityGroups.Totems,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2200 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 120 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 3 },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = -0.012658228f, Group = ModifierGroups.FuseAdd },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 150f },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new SpawnerComponentSettings
                    {
                        SpawnParams = new SpawnParams { EntitySettings = new EntitySettings { Key = "target_totem", PrefabName = "target_totem",
                        Flags = EntityFlags.Totem | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                        Groups = EntityGroups.Totems,
                        FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },
                        Modifiers = new ModifierSettings[] {
                                new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 1500 },
                                new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 1 },
                                new ModifierSettings { ModType = ModifierTypes.PriorityTarget, Value = 1 },
                                new ModifierSettings { ModType = ModifierTypes.AttackPriority, Value = 100 }
                        },
                        Components = new EntityComponentSettings[]
                        {
                            new StateSwitcherSettings { SpawnDuration = 1.1f, AliveDuration = -1, DeadDuration = 1, DespawnDuration = 0 },
                            new HealthComponentSettings { StartHPCoef = 1 },
                            new OccupierComponentSettings { OccupierOnStart = true, BlockTotemSpawn = true },
                            new OnDeadComponentSettings { Reward = true },
                            new NotificationComponentSettings { OperationState = EntityStates.Alive, Once = true }
                        }}},
                        UpdateCondition = UpdateCondition.OnAliveSpawn,
                        Cooldown = new ModifierGetter { ModType = ModifierTypes.Cooldown, Value = 1 },
                        Radius = new ModifierGetter { ModType = ModifierTypes.Range, Value = 1 },
                        SpawnNodeFilterSettings = new NodeFilterSettings
                        {
                            AnyTypes = TileTypes.Build | TileTypes.Path,
                            NotOccupied = true,
                            IsLockPath = false,
                            IgnoreCantSpawnTotem = true
                        },
                        IgnoreSpawnerPathNodes = true
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMinor,
                    DpsPrime = 180,
                    BeforLastWave = 2,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            //forwarderboss
            _entitySettings.Add("forwarder_boss_creep", new EntitySettings
            {
                PrefabName = "forwarder_boss_creep",
                Icon = "Boss_Forwarder",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.Adventurer | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.LongRange,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 1800 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 150 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMinor,
                    DpsPrime = 180,
                    BeforLastWave = 2,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                },
            });
            //wormboss
            _entitySettings.Add("worm_boss_creep", new EntitySettings()
            {
                PrefabName = "worm_boss_creep",
                Icon = "Boss_worm",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.UndergroundPath | EntityFlags.HasCard,
                Groups = EntityGroups.Underground | EntityGroups.GroundLight | EntityGroups.Boss,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard, FullHpFuseLevel = 25 + 30, LowHpFuseLevel = 22 + 25, HpPercentAtLowFuseLevel = 0.92f },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2800 },
                    new ModifierSettings() { ModType = ModifierTypes.MoveSpeed, Value = 90 },
                    new ModifierSettings() { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 5 },
                    new ModifierSettings() { ModType = ModifierTypes.Duration, Value = 1 },
                    new ModifierSettings() { ModType = ModifierTypes.Damage, Value = 100 },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = (int)(100 + 60f + 40f) },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings() { ModType = ModifierTypes.Underground, Value = 1 },
                    new ModifierSettings() { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.EntDecreaseUndeground, ModType = ModifierTypes.MoveSpeedPercentReduction, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new OnDeadComponentSettings
                    {
                        Reward = true,
                        AntiUnderground = true
                    },
                    new TriggerComponentSettings()
                    {
                        ShooterName = "Trigger",
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        PlayType = PlayTypes.PlayCast
                    },
                    new OnTargetHitCasterSettings
                    {
                        RequiredSource = "Trigger",
                        AbilitySettings = new AbilitySettings
                        {
                            Duration = new ModifierGetter { ModType = ModifierTypes.Duration, Value = 1 },
                            DontRemoveUnderSilenceOrStun = true,
                            OnDeadBehavior = OnDeadBehaviors.Stay,
                            AbilityType = AbilityTypes.Debuff,
                            Modifiers = new ModifierSettings[]
                            {
                                new ModifierSettings { ModType = ModifierTypes.Underground, Value = -1 }
                            }
                        }
                    },
                    new OnTargetHitSplashSettings
                    {
                        RequiredSource = "Trigger",
                        ShooterName = "Splash",
                        SplashFilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            States = new[] { EntityStates.Alive },
                        },
                        Radius = new ModifierGetter() { ModType = ModifierTypes.Range, Value = 1 },
                        RaseUnderSilenceCast = true,
                        PlaySplash = PlayCondition.Always
                    },
                    new OnTargetHitDamagerSettings
                    {
                        RequiredSource = "Splash",
                        Damage = new Damage() { ModType = ModifierTypes.Damage, Value = 1 }
                    }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 1,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
            // NECROMANCER BOSS CREEP
            _entitySettings.Add("necromancer_boss_creep", new EntitySettings
            {
                PrefabName = "necromancer_boss_creep",
                Icon = "Boss_necromancer",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Ground | EntityGroups.Boss | EntityGroups.Necromancy,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },

                Modifiers = new[]
                {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2000},
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 90 + 22.5f },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 0.6f },
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 150 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 },
                    new CrewMemberModifierSettings { CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapHP, ModType = ModifierTypes.MaxHPPercentReduction, Value = 1 }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 2.3f, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new ShooterSettings
                    {
                        UpdateCondition = UpdateCondition.OnAliveShoot,
                        ActiveInFog = true,
                        PlayType = PlayTypes.PlayCast,
                        TargetsCount = -1,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            WithHealth = true,
                            CanResurrect = true,
                        }
                    },
                    new OnTargetHitHealerSettings { Resurrect = true }
                },
                GenerationSettings = new EntityGenerationSettings
                {
                    Group = EntityGenerationGroups.BossMajor,
                    DpsPrime = 180,
                    BeforLastWave = 1,
                    MinCountInWave = 1,
                    MaxCountInWave = 1
                }
            });
        }

        #endregion
    }
}
