/*
 * Builds one EntitySettings record for each enemy totem and adds it to the shared _entitySettings
 * collection. Each record is keyed by an EntityKeys constant, except one that uses a literal
 * string key. Every record has the same shape: flags and group, base modifier values, an ordered
 * array of component settings, and generation limits. Components rarely carry their own figures.
 * Their ModifierGetter, Heal and Damage entries name a ModifierTypes value, so the number used
 * comes from the record's Modifiers array, such as a spawner's Cooldown or a damage totem's
 * Damage. State timings, health, tile occupation, death reward and a one-time alive notification
 * repeat in nearly every record, and only the trailing components and the numbers vary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using BELVANEX;

namespace PWD
{
    /// <summary>
    /// Хранилище настроек приложения.
    /// </summary>
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Adds twenty-two totem records, one Add call each. Apart from the shared
        /// EntitySorter.DefaultSortSettings reference used by the tower-damage totem, every
        /// settings object and array is built fresh inside its own call. Matching values between
        /// records are therefore copies in source, not shared instances. No block reads another
        /// block's values, so adding, removing or retuning a totem touches only its own Add call.
        /// Several records share a prefab under different keys, which is why PrefabName is set
        /// separately from the key.
        /// </summary>
        private static void InitializeTotemEntitySettings()
        {
            // Healing totem, with its key reused as PrefabName. It is one of four totems here
            // flagged both WitcherTowerTarget and IceTowerTarget. The aura keeps alive creeps that
            // have health and lack the BuffImmune modifier. Each aura hit goes through
            // OnTargetHitCasterSettings to cast a removable dot buff in the "HealTotem" group. The
            // heal reads MaxHP with FromTarget set and the shared DEFAULT_REPIAR_MAXHP_COEF.
            // Worked numbers: 2 ticks per second gives one tick every 0.5 s, so the 0.55 s
            // duration just spans one tick interval. The 0.1 aura cooldown is about a fifth of
            // that duration.
            _entitySettings.Add(EntityKeys.HEAL_TOTEM, new EntitySettings()
            {
                PrefabName = EntityKeys.HEAL_TOTEM,
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget | EntityFlags.IceTowerTarget,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2500f },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = 150f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // AliveDuration is -1 in all twenty-two records, while the spawn, dead and
                        // despawn phases get non-negative seconds. This totem has no spawn phase
                        // and a 5.2 s dead phase. That matches the plain TOTEM and the accelerate,
                        // buff, invisible and underground totems. The spawners and the damage,
                        // tower-damage, magic and debuff totems use 3 s instead. StartHPCoef is 1
                        // in every record here, and DespawnDuration is 0 in every record.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 5.2f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true,
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new AuraComponentSettings()
                    {
                        UpdateCondition = UpdateCondition.OnAliveAura,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            WithHealth = true,
                            States = new []
                            {
                                EntityStates.Alive
                            },
                            Ignore = new[]
                            {
                                ModifierTypes.BuffImmune
                            }
                        },
                        Cooldown = new ModifierGetter()
                        {
                            Value = 0.1f
                        },
                    },
                    new OnTargetHitCasterSettings()
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityGroup = "HealTotem",
                            AbilityType = AbilityTypes.Dot | AbilityTypes.Buff | AbilityTypes.Removable,
                            Heal = new Heal()
                            {
                                Value = DEFAULT_REPIAR_MAXHP_COEF,
                                ModType = ModifierTypes.MaxHP,
                                FromTarget = true
                            },
                            Duration = new ModifierGetter() { Value = 0.55f },
                            TicksPerSecond = 2
                        }
                    }
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1000,
                    DifficaltyInc = 0.35f,
                    SpawnNearPath = true
                }
            });
            // Plain totem with no aura, spawner or attack component, only the common skeleton of
            // timings, health, occupation, reward and notification. Its PrimeReward of 9 ties with
            // TOWER_DAMAGE_TOTEM for the highest in the method, against 5 for most totems. Its
            // DifficaltyInc of -0.15 is one of three negative values here, next to -0.21 for
            // DAMAGE_TOTEM and MAGIC_COOLDOWN_TOTEM. Unlike the heal totem it does not set
            // SpawnNearPath, and it carries neither WitcherTowerTarget nor IceTowerTarget.
            _entitySettings.Add(EntityKeys.TOTEM, new EntitySettings()
            {
                PrefabName = EntityKeys.TOTEM,
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2500f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 9f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Same timing row as the heal totem: no spawn phase and a 5.2 s dead
                        // phase. OccupierOnStart and BlockTotemSpawn are both true in every record
                        // in this method. Turning either off here would make this totem the only
                        // exception among the twenty-two.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 5.2f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true,
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1000,
                    DifficaltyInc = -0.15f
                }
            });
            // Target totem. It differs from the plain TOTEM by two extra modifiers, PriorityTarget
            // 1 and AttackPriority 100, plus a higher MaxHP of 3500 against 2500 and a PrimeReward
            // of 5 instead of 9. No component in this record reads PriorityTarget or
            // AttackPriority; they sit only in the Modifiers array. Generation uses MaxCount 1000
            // and DifficaltyInc 0.35 without SpawnNearPath.
            _entitySettings.Add(EntityKeys.TARGET_TOTEM,  new EntitySettings()
            {
                PrefabName = EntityKeys.TARGET_TOTEM,
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 3500f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                    new ModifierSettings() { ModType = ModifierTypes.PriorityTarget, Value = 1 },
                    new ModifierSettings() { ModType = ModifierTypes.AttackPriority, Value = 100 },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Only this totem and CLONE_TOTEM set a non-zero SpawnDuration: 1.1 s here
                        // and 2 s there. Its 1 s dead phase is the shortest in the method, where
                        // every other record uses 3 s or more.
                        SpawnDuration = 1.1f,
                        AliveDuration = -1,
                        DeadDuration = 1,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true,
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1000,
                    DifficaltyInc = 0.35f,
                }
            });
            // First of ten creep spawner totems built from one template. They differ only in key,
            // prefab, spawned creep, base Cooldown modifier and DifficaltyInc. The
            // SpawnerComponentSettings getter names ModifierTypes.Cooldown with Value 1, so the
            // per-spawner figure lives in the Modifiers entry (5 here) and not in the component.
            // Each spawn asks for Count 1 of CREEP_SMALL with DelayWave 0, CheckDead and
            // NotSpawnOnLastWave set. Unlike the non-spawner totems, ActiveModes is not set.
            // MaxCount is 1 with NeedPathName and SpawnNearPath. DifficaltyInc 1.01 is the lowest
            // among the spawners.
            _entitySettings.Add(EntityKeys.SPAWNER_TOTEM, new EntitySettings()
            {
                PrefabName = "spawner_small_creep_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 5f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Spawner timing row: no spawn phase and a 3 s dead phase, identical in
                        // all ten spawners. The health, occupier, reward and notification blocks
                        // below match the other totems. The spawner block at the end of the array
                        // is the only component these records add.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_SMALL
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 1.01f,
                    SpawnNearPath = true
                }
            });
            // This spawner's key is the string literal "spawner_totem_heal" rather than an
            // EntityKeys constant, so code that looks this record up needs that exact text. Its
            // prefab is spawner_mage_creep_totem and it spawns CREEP_MAGE. Its Cooldown modifier
            // of 4 is the second lowest among the spawners, after the bomber's 3. DifficaltyInc is
            // 1.51, as for seven of the ten spawners.
            _entitySettings.Add("spawner_totem_heal", new EntitySettings()
            {
                PrefabName = "spawner_mage_creep_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 4f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Same 0, -1, 3, 0 timing row as every other spawner. The 3 s dead phase
                        // is also the one used by DAMAGE_TOTEM, TOWER_DAMAGE_TOTEM,
                        // MAGIC_COOLDOWN_TOTEM and DEBUFF_TOTEM.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_MAGE
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 1.51f,
                    SpawnNearPath = true
                }
            });
            // Spawner for CREEP_IMMUNE using the prefab spawner_immune_creep_totem. Its Cooldown
            // modifier of 7 ties with the yeti and robot spawners for the highest among the ten.
            // The spawner component's getter Value is 1 here as everywhere, so this modifier entry
            // alone sets its timing apart from SPAWNER_TOTEM's 5.
            _entitySettings.Add(EntityKeys.SPAWNER_TOTEM_IMMUNE, new EntitySettings()
            {
                PrefabName = "spawner_immune_creep_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 7f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // These four timing values are literals in each record, not a shared
                        // constant. Changing the dead phase of one spawner therefore leaves the
                        // other nine untouched.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_IMMUNE
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 1.51f,
                    SpawnNearPath = true
                }
            });
            // Spawns CREEP_MOLE. It is the only spawner whose prefab name, spawner_totem, does not
            // follow the spawner_*_creep_totem pattern of the other nine. Its DifficaltyInc of
            // 2.01 is the highest value in the method, shared with the fly spawner. Its Cooldown
            // modifier is 5, the same as SPAWNER_TOTEM.
            _entitySettings.Add(EntityKeys.SPAWNER_TOTEM_MOLE, new EntitySettings()
            {
                PrefabName = "spawner_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 5f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // The -1 alive duration appears in all twenty-two records. The missing
                        // spawn phase and the 3 s dead phase match the other spawners.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_MOLE
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 2.01f,
                    SpawnNearPath = true
                }
            });
            // Spawns CREEP_FLY, yet the totem itself still carries the Ground and GroundOccupier
            // flags like every record here. The creep key is the only value in its spawner block
            // that differs from its siblings. Cooldown modifier 5 and DifficaltyInc 2.01 match the
            // mole spawner.
            _entitySettings.Add(EntityKeys.SPAWNER_TOTEM_FLY, new EntitySettings()
            {
                PrefabName = "spawner_fly_creep_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 5f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // No spawn-phase time, unlike TARGET_TOTEM's 1.1 s and CLONE_TOTEM's 2 s.
                        // The 3 s dead phase is the spawner norm.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_FLY
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 2.01f,
                    SpawnNearPath = true
                }
            });
            // Spawns CREEP_ZOMBIE with a Cooldown modifier of 6, shared with the pollywog spawner,
            // and the common spawner DifficaltyInc of 1.51. NotSpawnOnLastWave and CheckDead are
            // true in all ten spawners. Flipping either here would make this spawner behave unlike
            // its siblings.
            _entitySettings.Add(EntityKeys.SPAWNER_TOTEM_ZOMBIE, new EntitySettings()
            {
                PrefabName = "spawner_zombie_creep_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 6f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Standard spawner timing row: zero spawn and despawn phases, alive
                        // duration -1, and a 3 s dead phase.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_ZOMBIE
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 1.51f,
                    SpawnNearPath = true
                }
            });
            // Spawns CREEP_YETI from spawner_yeti_creep_totem. Its Cooldown modifier of 7 equals
            // the immune and robot spawners, the highest spawner value in the method. MaxHP 2000
            // and PrimeReward 5 are the same for every spawner.
            _entitySettings.Add(EntityKeys.SPAWNER_TOTEM_YETI, new EntitySettings()
            {
                PrefabName = "spawner_yeti_creep_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 7f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Same timing row as the other spawners. A change here affects only the
                        // yeti spawner's dead phase.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_YETI
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 1.51f,
                    SpawnNearPath = true
                }
            });
            // Spawns CREEP_BOMBER. Its Cooldown modifier of 3 is the lowest of the ten spawners,
            // against 4 to 7 for the others, with the component getter Value still 1.
            // DifficaltyInc is 1.51.
            _entitySettings.Add(EntityKeys.SPAWNER_TOTEM_BOMBER, new EntitySettings()
            {
                PrefabName = "spawner_bomber_creep_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 3f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Spawner timing row: zero spawn and despawn phases and a 3 s dead phase.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_BOMBER
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 1.51f,
                    SpawnNearPath = true
                }
            });
            // Spawns CREEP_POLLYWOG from spawner_pollywog_creep_totem. It uses a Cooldown modifier
            // of 6, as the zombie spawner does, and DifficaltyInc 1.51 with MaxCount 1.
            _entitySettings.Add(EntityKeys.SPAWNER_TOTEM_POLLYWOG, new EntitySettings()
            {
                PrefabName = "spawner_pollywog_creep_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 6f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Same 0, -1, 3, 0 timings as the other spawners.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_POLLYWOG
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 1.51f,
                    SpawnNearPath = true
                }
            });
            // Last spawner, for CREEP_ROBOT, with a Cooldown modifier of 7. Across the ten
            // spawners DifficaltyInc takes three values: 1.01 for SPAWNER_TOTEM, 2.01 for the mole
            // and fly spawners, and 1.51 for the remaining seven, including this one.
            _entitySettings.Add(EntityKeys.SPAWNER_TOTEM_ROBOT, new EntitySettings()
            {
                PrefabName = "spawner_robot_creep_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2000f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 7f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Spawner timing row, unchanged from the others.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1,
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true,
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new SpawnerComponentSettings()
                    {
                        NotSpawnOnLastWave = true,
                        Cooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1 },
                        SpawnParams = new SpawnParams()
                        {
                            DelayWave = 0,
                            Count = 1,
                            CheckDead = true,
                            EntityKey = EntityKeys.CREEP_ROBOT
                        },
                        UpdateCondition = UpdateCondition.OnAliveSpawn
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    NeedPathName = true,
                    DifficaltyInc = 1.51f,
                    SpawnNearPath = true
                }
            });
            // The only record here that sets FuseDamageKind (1) beside the common FuseMaxHpKind 2.
            // It carries a Damage modifier of 1500 and a Range of 600, the largest range, shared
            // with TOWER_DAMAGE_TOTEM. Its aura uses UpdateCondition.OnDead rather than
            // OnAliveAura, and it filters alive creeps with health without a BuffImmune ignore
            // list. Each hit feeds a damager whose Damage entry names the Damage modifier with
            // Value 1 and the NoDodge type. Each hit also feeds a caster whose 0.5 s removable
            // debuff adds Burn and NotResurrected and stays on death. Its MaxHP of 4000 is second
            // only to the magic totem's 5000.
            _entitySettings.Add(EntityKeys.DAMAGE_TOTEM, new EntitySettings()
            {
                PrefabName = "damage_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2,
                    FuseDamageKind = 1
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 4000f },
                    new ModifierSettings() { ModType = ModifierTypes.Damage, Value = 1500f },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = 600f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Dead phase of 3 s. The aura below sets a Cooldown of 100, more than
                        // thirty times this dead phase.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new AuraComponentSettings()
                    {
                        UpdateCondition = UpdateCondition.OnDead,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            WithHealth = true,
                            States = new []
                            {
                                EntityStates.Alive
                            }
                        },
                        Cooldown = new ModifierGetter()
                        {
                            Value = 100
                        },
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new OnTargetHitDamagerSettings()
                    {
                        Damage = new Damage()
                        {
                            Value = 1,
                            DamageType = DamageTypes.NoDodge,
                            ModType = ModifierTypes.Damage
                        }
                    },
                    new OnTargetHitCasterSettings()
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityType = AbilityTypes.Removable | AbilityTypes.Debuff,
                            Duration = new ModifierGetter() { Value = 0.5f },
                            OnDeadBehavior = OnDeadBehaviors.Stay,
                            Modifiers = new[]
                            {
                                new ModifierSettings() { ModType = ModifierTypes.Burn, Value = 1f },
                                new ModifierSettings() { ModType = ModifierTypes.NotResurrected, Value = 1f },
                            },
                        },
                    }
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1000,
                    DifficaltyInc = -0.21f,
                    SpawnNearPath = true
                }
            });
            // Clone totem. It has MaxHP 1000, a PrimeReward of 1, the lowest in the method, and no
            // OnDeadComponentSettings, unlike every other record. CloneTotemComponentSettings
            // reads the Cooldown modifier (5) twice, for MaxCooldown with Value 1 and MinCooldown
            // with Value 0.1, a ten-to-one ratio between the two getters. It reads Range (450) for
            // Radius with Value 1. The node filter accepts unoccupied Build or Path tiles, with
            // IsLockPath false and IgnoreCantSpawnTotem true. TotemHalfCount is 5. ActiveModes is
            // not set, and MaxCount is 1.
            _entitySettings.Add(EntityKeys.CLONE_TOTEM, new EntitySettings()
            {
                PrefabName = "clone_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 1000f },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = 450f },
                    new ModifierSettings() { ModType = ModifierTypes.Cooldown, Value = 5f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 1f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // SpawnDuration 2 is the longest spawn phase in the method. The 4.5 s dead
                        // phase falls between the 3 s and 5.2 s groups used elsewhere.
                        SpawnDuration = 2f,
                        AliveDuration = -1,
                        DeadDuration = 4.5f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new CloneTotemComponentSettings()
                    {
                        TotemHalfCount = 5,
                        MaxCooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 1f },
                        MinCooldown = new ModifierGetter() { ModType = ModifierTypes.Cooldown, Value = 0.1f },
                        Radius = new ModifierGetter() { ModType = ModifierTypes.Range, Value = 1f},
                        NodeFilterSettings = new NodeFilterSettings()
                        {
                            AnyTypes = TileTypes.Build | TileTypes.Path,
                            NotOccupied = true,
                            IsLockPath = false,
                            IgnoreCantSpawnTotem = true
                        },
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1,
                    DifficaltyInc = 0.35f,
                }
            });
            // Accelerate totem with Range modifier 150. Its OnAliveAura filter keeps alive creeps
            // that have a mover and lack BuffImmune, and it sets no aura Cooldown, unlike the heal
            // totem's 0.1. The cast buff lasts 1 s, five times the 0.2 s of the buff, invisible
            // and underground totems. The buff carries Accelerated 1 plus a dependent
            // MoveSpeedPercentBonus of 50 in ModifierGroups.AbilityMax. It has no AbilityGroup
            // string, unlike the "HealTotem", "Bufftotem" and "DebuffTotem" casts.
            _entitySettings.Add(EntityKeys.ACCELERATE_TOTEM, new EntitySettings()
            {
                PrefabName = "accelerate_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget | EntityFlags.IceTowerTarget,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2500f },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = 150f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Same timings as the other aura totems that affect creeps: no spawn phase
                        // and a 5.2 s dead phase.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 5.2f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true,
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new AuraComponentSettings()
                    {
                        UpdateCondition = UpdateCondition.OnAliveAura,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            WithMover = true,
                            States = new []
                            {
                                EntityStates.Alive
                            },
                            Ignore = new[]
                            {
                                ModifierTypes.BuffImmune
                            }
                        }
                    },
                    new OnTargetHitCasterSettings()
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityType = AbilityTypes.Buff | AbilityTypes.Removable,
                            Duration = new ModifierGetter() { Value = 1 },
                            Modifiers = new[]
                            {
                                new ModifierSettings() { ModType = ModifierTypes.Accelerated, Value = 1f },
                            },
                            DependentModifiers = new[]
                            {
                                new ModifierSettings() { Group = ModifierGroups.AbilityMax, ModType = ModifierTypes.MoveSpeedPercentBonus, Value = 50 },
                            }
                        },
                    }
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1000,
                    DifficaltyInc = 0.35f,
                    SpawnNearPath = true
                }
            });
            // Buff totem with Range modifier 225 and both WitcherTowerTarget and IceTowerTarget
            // flags. Its aura filter names alive creeps without BuffImmune and sets neither
            // WithHealth nor WithMover, so it has fewer conditions than the other creep auras
            // here. The cast buff, in group "Bufftotem", lasts 0.2 s and adds Defended 1 and
            // UniversalDamageResistance 50. Generation matches the heal and accelerate totems:
            // MaxCount 1000, DifficaltyInc 0.35 and SpawnNearPath.
            _entitySettings.Add(EntityKeys.BUFF_TOTEM, new EntitySettings()
            {
                PrefabName = "buff_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget | EntityFlags.IceTowerTarget,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2500f },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = 225f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Dead phase 5.2 s with no spawn phase, the same row as the heal and
                        // accelerate totems.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 5.2f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true,
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new AuraComponentSettings()
                    {
                        UpdateCondition = UpdateCondition.OnAliveAura,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            States = new []
                            {
                                EntityStates.Alive
                            },
                            Ignore = new[]
                            {
                                ModifierTypes.BuffImmune
                            }
                        }
                    },
                    new OnTargetHitCasterSettings()
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityType = AbilityTypes.Buff | AbilityTypes.Removable,
                            AbilityGroup = "Bufftotem",
                            Duration = new ModifierGetter() { Value = 0.2f},
                            Modifiers = new[]
                            {
                                new ModifierSettings() { ModType = ModifierTypes.Defended, Value = 1f },
                                new ModifierSettings() { ModType = ModifierTypes.UniversalDamageResistance, Value = 50f },
                            }
                        },
                    }
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1000,
                    DifficaltyInc = 0.35f,
                    SpawnNearPath = true
                }
            });
            // Invisible totem, sharing the prefab buff_totem with BUFF_TOTEM and
            // UNDERGROUND_TOTEM, so these three differ only in their settings. Its flags keep
            // WitcherTowerTarget but drop IceTowerTarget. The aura keeps alive creeps with a mover
            // that lack BuffImmune. The 0.2 s buff adds Stealth 1 with OnDeadBehavior Remove,
            // where the underground totem uses Continue and the damage totem's debuff uses Stay.
            // MaxCount is 2 and DifficaltyInc is 0.51.
            _entitySettings.Add(EntityKeys.INVISIBLE_TOTEM,  new EntitySettings()
            {
                PrefabName = "buff_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 2500f },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = 150f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Same 5.2 s dead phase and zero spawn phase as the other buff_totem
                        // records.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 5.2f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true,
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new AuraComponentSettings()
                    {
                        UpdateCondition = UpdateCondition.OnAliveAura,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep,
                            WithMover = true,
                            States = new []
                            {
                                EntityStates.Alive
                            },
                            Ignore = new[]
                            {
                                ModifierTypes.BuffImmune
                            }
                        }
                    },
                    new OnTargetHitCasterSettings()
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityType = AbilityTypes.Buff | AbilityTypes.Removable,
                            OnDeadBehavior = OnDeadBehaviors.Remove,
                            Duration = new ModifierGetter() { Value = 0.2f },
                            Modifiers = new[]
                            {
                                new ModifierSettings() { ModType = ModifierTypes.Stealth, Value = 1f },
                            }
                        },
                    }
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 2,
                    DifficaltyInc = 0.51f,
                    SpawnNearPath = true
                }
            });
            // The only record in the method without HasCard. It also sets no DifficaltyInc, so
            // that field keeps whatever EntitySettings' generation default is. Its aura combines
            // Ground with Creep in ContainsFlags, where the other creep auras name Creep alone,
            // and it still requires a mover and skips BuffImmune. MaxHP 600 and PrimeReward 3 are
            // low for this group. The 0.2 s buff gives Underground 1 with OnDeadBehavior Continue.
            _entitySettings.Add(EntityKeys.UNDERGROUND_TOTEM, new EntitySettings()
            {
                PrefabName = "buff_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.WitcherTowerTarget,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 600f },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = 200f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 3f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Timing row matches the invisible and buff totems: 0 s spawn and a 5.2 s
                        // dead phase.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 5.2f,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true,
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new AuraComponentSettings()
                    {
                        UpdateCondition = UpdateCondition.OnAliveAura,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Creep | EntityFlags.Ground,
                            WithMover = true,
                            States = new []
                            {
                                EntityStates.Alive
                            },
                            Ignore = new[]
                            {
                                ModifierTypes.BuffImmune
                            }
                        }
                    },
                    new OnTargetHitCasterSettings()
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityType = AbilityTypes.Buff | AbilityTypes.Removable,
                            OnDeadBehavior = OnDeadBehaviors.Continue,
                            Duration = new ModifierGetter() { Value = 0.2f },
                            Modifiers = new[]
                            {
                                new ModifierSettings() { ModType = ModifierTypes.Underground, Value = 1f },
                            }
                        },
                    }
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 2,
                    SpawnNearPath = true
                }
            });
            // Attacks towers instead of creeps. Its ShooterSettings, under UpdateCondition.OnDead,
            // filters alive Tower entities with health, sets TargetsCount -1 and sorts with the
            // shared EntitySorter.DefaultSortSettings. Shots use the empty_bullet prefab with
            // direct aiming, the Target bullet type and Speed 2000. Taking Speed as units per
            // second, 600 / 2000 gives 0.3 s of flight across the full Range. The damager reads
            // the Damage modifier (300) without the NoDodge type that DAMAGE_TOTEM uses. MaxHP is
            // 100, the lowest here, while PrimeReward is 9, and FireRate 0.001 appears in no other
            // record.
            _entitySettings.Add(EntityKeys.TOWER_DAMAGE_TOTEM, new EntitySettings()
            {
                PrefabName = "damage_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 100f },
                    new ModifierSettings() { ModType = ModifierTypes.Damage, Value = 300f },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = 600f },
                    new ModifierSettings() { ModType = ModifierTypes.FireRate, Value = 0.001f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 9f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // The shooter below uses UpdateCondition.OnDead, the same condition as
                        // DAMAGE_TOTEM's aura, and both records use this 3 s dead phase.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new OnTargetHitDamagerSettings()
                    {
                        Damage = new Damage()
                        {
                            Value = 1,
                            ModType = ModifierTypes.Damage
                        }
                    },
                    new ShooterSettings()
                    {
                        UpdateCondition = UpdateCondition.OnDead,
                        AimingType = AimingTypes.Direct,
                        TargetsCount = -1,
                        SortSettings = EntitySorter.DefaultSortSettings,
                        FilterSettings = new EntityFilterSettings()
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new EntityStates[]
                            {
                                EntityStates.Alive,
                            }
                        },
                        BulletEntitySettings = new BulletEntitySettings()
                        {
                            PrefabName = "empty_bullet",
                            ActiveModes = EntityActiveModes.Normal,
                            BulletType = BulletTypes.Target,
                            FlyType = MoveTypes.Move,
                            Speed = 2000f,
                            StartDuration = 0,
                            FlightDuration = -1,
                            HitDuration = 0
                        }
                    }
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 1000,
                    DifficaltyInc = 1.01f,
                }
            });
            // Has the highest MaxHP in the method, 5000, and no aura, spawner or attack component.
            // It is also the only record whose OnDeadComponentSettings sets ResetMagicCooldown. It
            // shares the damage_totem prefab with DAMAGE_TOTEM and TOWER_DAMAGE_TOTEM. MaxCount is
            // 2, and DifficaltyInc is -0.21, as for DAMAGE_TOTEM.
            _entitySettings.Add(EntityKeys.MAGIC_COOLDOWN_TOTEM, new EntitySettings()
            {
                PrefabName = "damage_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 5000f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 5f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Dead phase of 3 s, like the other records on the damage_totem prefab.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true,
                        ResetMagicCooldown = true
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 2,
                    DifficaltyInc = -0.21f,
                }
            });
            // Debuff totem. Its aura filters alive Tower entities with health instead of creeps,
            // with no BuffImmune ignore list, and the totem's Range modifier is 250. Each hit
            // casts a removable 0.2 s debuff in group "DebuffTotem" that adds Cursed 1 and
            // DamagePercentReduction 50. Its own flags include WitcherTowerTarget and
            // IceTowerTarget. MaxHP is 1500 and PrimeReward is 3. Generation uses MaxCount 2 and
            // DifficaltyInc 0.35 without SpawnNearPath.
            _entitySettings.Add(EntityKeys.DEBUFF_TOTEM, new EntitySettings()
            {
                PrefabName = "debuff_totem",
                Flags = EntityFlags.Totem
                      | EntityFlags.Ground | EntityFlags.GroundOccupier | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.WitcherTowerTarget | EntityFlags.IceTowerTarget,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.Start,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new ModifierSettings[]
                {
                    new ModifierSettings() { ModType = ModifierTypes.MaxHP, Value = 1500f },
                    new ModifierSettings() { ModType = ModifierTypes.Range, Value = 250f },
                    new ModifierSettings() { ModType = ModifierTypes.PrimeReward, Value = 3f },
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Last record. Zero spawn and despawn phases with a 3 s dead phase repeat
                        // the row used by the damage, tower-damage and magic totems.
                        SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = 3,
                        DespawnDuration = 0
                    },
                    new HealthComponentSettings()
                    {
                        StartHPCoef = 1
                    },
                    new OccupierComponentSettings()
                    {
                        OccupierOnStart = true,
                        BlockTotemSpawn = true
                    },
                    new OnDeadComponentSettings()
                    {
                        Reward = true,
                    },
                    new NotificationComponentSettings()
                    {
                        OperationState = EntityStates.Alive,
                        Once = true
                    },
                    new AuraComponentSettings()
                    {
                        UpdateCondition = UpdateCondition.OnAliveAura,
                        FilterSettings = new EntityFilterSettings
                        {
                            ContainsFlags = EntityFlags.Tower,
                            WithHealth = true,
                            States = new []
                            {
                                EntityStates.Alive
                            }
                        }
                    },
                    new OnTargetHitCasterSettings()
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityType = AbilityTypes.Removable | AbilityTypes.Debuff,
                            AbilityGroup = "DebuffTotem",
                            Duration = new ModifierGetter() { Value = 0.2f},
                            Modifiers = new[]
                            {
                                new ModifierSettings() { ModType = ModifierTypes.Cursed, Value = 1f },
                                new ModifierSettings() { ModType = ModifierTypes.DamagePercentReduction, Value = 50f },
                            }
                        },
                    }
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    MaxCount = 2,
                    DifficaltyInc = 0.35f,
                }
            });
        }
    }
}
