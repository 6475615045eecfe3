/*
 * Builds the event-entity part of the static SettingsStorage catalogue by adding string-keyed
 * EntitySettings trees to the shared _entitySettings collection. The entries cover portal totems,
 * four fog spells, a night effect, storm and tornado damage entities, wind, blind, and seven
 * global buff or debuff entries. Nothing is computed: every value is a literal in a nested object
 * initializer. Several components embed a second EntitySettings that describes a child entity,
 * such as fog parts or night lights. Some entries refer to themselves or to each other only
 * through strings (DefaultManagerEntityName, ShooterName, RequiredSource), so those strings must
 * stay equal to what they match. Code that looks these keys up needs this method to have run
 * first.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using Object = System.Object;
using PWD;
using BELVANEX;

namespace PWD {
    public static partial class SettingsStorage {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the run of Add calls on
        /// _entitySettings, one per key, each with a freshly built settings tree. No key is checked
        /// before its Add, so calling this method again on the same collection repeats every Add
        /// with the same keys.
        /// </summary>
        private static void InitializeEventEntitySettings()
        {
            // This is the only portal entry with a PortalComponentSettings. Its filter accepts
            // alive entities that have a mover and either the Creep or the Resource flag, on
            // ground or air paths, with DestroyIfAlone set. Flags, groups, fuse kind, state
            // timings, and the health, occupier and on-dead components are the same as on the two
            // burrow portals below.
            _entitySettings.Add("small_portal", new EntitySettings
            {
                PrefabName = "small_portal",
                Flags = EntityFlags.Ground | EntityFlags.Totem | EntityFlags.Portal |
                        EntityFlags.Event | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Occupier,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.StartAndPause,
                FuseSettings = new FuseSettings
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new[]
                {
                    new ModifierSettings()
                    {
                        // Base MaxHP is 2500 here and 3000 on both burrow portals. PrimeReward is
                        // 3 on all three portals, and each of them also sets Reward = true in its
                        // OnDeadComponentSettings. This portal's DifficaltyInc is 2.01, against
                        // 0.65 for the burrow pair.
                        ModType = ModifierTypes.MaxHP,
                        Value = 2500
                    },
                    new ModifierSettings()
                    {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 3
                    }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Spawn 1, dead 2, despawn 0. AliveDuration is -1 here and in every other
                        // StateSwitcherSettings in this method, child entities included.
                        SpawnDuration = 1,
                        AliveDuration = -1,
                        DeadDuration = 2,
                        DespawnDuration = 0,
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
                        Reward = true
                    },
                    new PortalComponentSettings()
                    {
                        PathType = PathTypes.Ground | PathTypes.Air,
                        FilterSettings = new EntityFilterSettings()
                        {
                            States = new EntityStates[] { EntityStates.Alive },
                            AnyFlags = EntityFlags.Creep | EntityFlags.Resource,
                            WithMover = true,
                        },
                        DestroyIfAlone = true,
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    DifficaltyInc = 2.01f,
                }
            });

            // Matches burrow_portal_exit in every field except PrefabName and the key. A balance
            // change to one of them needs the same edit in the other to keep the pair alike.
            _entitySettings.Add("burrow_portal_enter", new EntitySettings
            {
                PrefabName = "burrow_portal_enter",
                Flags = EntityFlags.Ground | EntityFlags.Totem | EntityFlags.Portal |
                        EntityFlags.Event | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Occupier,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.StartAndPause,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new[]
                {
                    new ModifierSettings()
                    {
                        // MaxHP 3000, the same as the exit portal and 500 more than small_portal's
                        // 2500.
                        ModType = ModifierTypes.MaxHP,
                        Value = 3000
                    },
                    new ModifierSettings()
                    {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 3
                    }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // The same timings as small_portal. OccupierOnStart and BlockTotemSpawn
                        // below are also set identically on all three portals.
                        SpawnDuration = 1,
                        AliveDuration = -1,
                        DeadDuration = 2,
                        DespawnDuration = 0,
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
                        Reward = true
                    },
                    new HoleComponentSettings()
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityGroup = "Hole",
                            Duration = -1,
                            AbilityType = AbilityTypes.Buff | AbilityTypes.Inheritable,
                            OnDeadBehavior = OnDeadBehaviors.Stay,
                            Modifiers = new ModifierSettings[]
                            {
                                new ModifierSettings()
                                {
                                    // The Hole ability grants the Underground modifier at Value 1.
                                    // It is typed Buff | Inheritable, with Duration -1 and
                                    // OnDeadBehavior Stay. Its filter accepts Spawn or Alive
                                    // targets, while the hole component's own filter further down
                                    // accepts only Alive. Both filters require the Ground and
                                    // Creep flags and a mover, and both skip entities holding
                                    // OnGround. The fog, storm, tornado and wind filters later in
                                    // this method list Underground among their ignored modifiers.
                                    ModType = ModifierTypes.Underground, 
                                    Value = 1
                                }
                            },
                            FilterSettings = new EntityFilterSettings()
                            {
                                States = new EntityStates[] {EntityStates.Spawn, EntityStates.Alive},
                                ContainsFlags = EntityFlags.Ground | EntityFlags.Creep,
                                Ignore = new ModifierTypes[] {ModifierTypes.OnGround},
                                WithMover = true,
                            },
                        },
                        FilterSettings = new EntityFilterSettings()
                        {
                            States = new EntityStates[] {EntityStates.Alive},
                            ContainsFlags = EntityFlags.Ground | EntityFlags.Creep,
                            Ignore = new ModifierTypes[] {ModifierTypes.OnGround},
                            WithMover = true,
                        },
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    DifficaltyInc = 0.65f,
                }
            });

            // The exit half of the burrow pair. Apart from the prefab name it copies
            // burrow_portal_enter field for field, including the Hole ability and DifficaltyInc
            // 0.65.
            _entitySettings.Add("burrow_portal_exit", new EntitySettings
            {
                PrefabName = "burrow_portal_exit",
                Flags = EntityFlags.Ground | EntityFlags.Totem | EntityFlags.Portal |
                        EntityFlags.Event | EntityFlags.LevelAuraTarget | EntityFlags.HasCard | EntityFlags.Occupier,
                Groups = EntityGroups.Totems,
                ActiveModes = EntityActiveModes.StartAndPause,
                FuseSettings = new FuseSettings()
                {
                    FuseMaxHpKind = 2
                },
                Modifiers = new[]
                {
                    new ModifierSettings()
                    {
                        // MaxHP 3000 and PrimeReward 3, as on the enter portal.
                        ModType = ModifierTypes.MaxHP,
                        Value = 3000
                    },
                    new ModifierSettings()
                    {
                        ModType = ModifierTypes.PrimeReward,
                        Value = 3
                    }
                },
                Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
                        // Timings are spawn 1, dead 2, despawn 0, as on the other two portals.
                        SpawnDuration = 1,
                        AliveDuration = -1,
                        DeadDuration = 2,
                        DespawnDuration = 0,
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
                        Reward = true
                    },
                    new HoleComponentSettings()
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityGroup = "Hole",
                            Duration = -1,
                            AbilityType = AbilityTypes.Buff | AbilityTypes.Inheritable,
                            OnDeadBehavior = OnDeadBehaviors.Stay,
                            Modifiers = new ModifierSettings[]
                            {
                                new ModifierSettings()
                                {
                                    // The same Underground grant as the enter portal: ability
                                    // group "Hole", with a Spawn/Alive ability filter and an
                                    // Alive-only component filter.
                                    ModType = ModifierTypes.Underground, 
                                    Value = 1
                               }
                            },
                            FilterSettings = new EntityFilterSettings()
                            {
                                States = new EntityStates[] {EntityStates.Spawn, EntityStates.Alive},
                                ContainsFlags = EntityFlags.Ground | EntityFlags.Creep,
                                Ignore = new ModifierTypes[] {ModifierTypes.OnGround},
                                WithMover = true,
                            },
                        },
                        FilterSettings = new EntityFilterSettings()
                        {
                            States = new EntityStates[] {EntityStates.Alive},
                            ContainsFlags = EntityFlags.Ground | EntityFlags.Creep,
                            Ignore = new ModifierTypes[] {ModifierTypes.OnGround},
                            WithMover = true,
                        },
                    },
                },
                GenerationSettings = new EntityGenerationSettings()
                {
                    DifficaltyInc = 0.65f,
                }
            });

            // This is the first of four GlobalFogComponent entries. All four share PrefabName
            // fog_magic, the Fog group and an outer Range of 2000, and they differ in FogType and
            // the fields that type uses. This one's flags leave out LevelAuraTarget, which the
            // other three set. Its child fog entity sets neither ActiveModes nor FuseSettings.
            _entitySettings.Add("global_fog_with_target_magic", new EntitySettings
            {                
                PrefabName = "fog_magic",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.HasCard,
				Groups = EntityGroups.Fog,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// The outer Range of 2000 is the value used by all four fog entries and by
						// night_magic.
						ModType = ModifierTypes.Range,
						Value = 2000
					},
				},
				Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
						// SpawnDuration is 0 here, while the other three fog entries use 0.1. The
						// outer fog entities have DeadDuration -1, and their fog-part children use
						// DeadDuration 0.
						SpawnDuration = 0,
                        AliveDuration = -1,
                        DeadDuration = -1,
						DespawnDuration = 0,
                    },
                    new GlobalFogComponentSettings
                    {
						FogEntitySettings = new EntitySettings() 
                        {	
                            PrefabName = "empty",
							Flags = EntityFlags.Magic | EntityFlags.Fog,
							Modifiers = new[]
							{
								new ModifierSettings()
								{
									// The child part has Range 250 and MoveSpeed 100. Its
									// MoveComponent uses MoveWithoutRotation, whereas the
									// direction variant uses plain Move. The whole-map and
									// some-clouds children instead have Range 500 and no
									// MoveSpeed.
									ModType = ModifierTypes.Range,
									Value = 250
								},
								new ModifierSettings()
								{
									ModType = ModifierTypes.MoveSpeed,
									Value = 100
								},
							},
							Components = new EntityComponentSettings[]
                            {
                                new StateSwitcherSettings()
                                {
									// These child timings (0, -1, 0, 0) are repeated in every fog
									// child in this method.
									SpawnDuration = 0,
									AliveDuration = -1,
									DeadDuration = 0,
									DespawnDuration = 0,
                                },
                                new MoveComponentSettings
								{
									MoveType = MoveTypes.MoveWithoutRotation,
								},
                                new FogComponentSettings
                                {
                                    AbilitySettings = new AbilitySettings()
                                    {
                                        AbilityGroup = "Fog",
                                        Duration = 0.5f,
                                        AbilityType = AbilityTypes.Buff,
                                        Modifiers = new [] 
                                        {
											new ModifierSettings()
											{
												// InFog is a Buff with Duration 0.5, and Cooldown is
												// also 0.5, so each buff lasts exactly one cooldown
												// interval. The filter accepts Creep, Tower or Totem
												// and skips Underground and AntiFog.
												// DefaultManagerEntityName equals this entry's own
												// key, so renaming the key means updating this
												// string too.
												ModType = ModifierTypes.InFog,
												Value = 1,
											}
										}
                                    },
									Cooldown = 0.5f,
									FilterSettings = new EntityFilterSettings()
									{
										AnyFlags = EntityFlags.Creep | EntityFlags.Tower | EntityFlags.Totem,
										Ignore = new ModifierTypes[] {ModifierTypes.Underground, ModifierTypes.AntiFog},
									},
									PartsCount = 4,
									DefaultManagerEntityName = "global_fog_with_target_magic",
                                },
							}
						},
						Type = GlobalFogComponent.FogType.CloudsWithTarget,
						Interval = 10,
						FogStartPosition = 700,
						FogEndPosition = -300,
					},
				},
				GenerationSettings = new EntityGenerationSettings()
				{
					DifficaltyInc = 2.01f,
				}
			});

			// Uses FogType CloudsWithDirection and shares Interval 10 and FogStartPosition 700
			// with the target variant. FogEndPosition is -900 rather than -300, so the
			// start-to-end span is 1600 here against 1000 there. Its child is set to
			// ActiveModes.Start, not StartAndPause.
			_entitySettings.Add("global_fog_with_direction_magic", new EntitySettings
			{
				PrefabName = "fog_magic",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
				Groups = EntityGroups.Fog,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Outer Range 2000, as on the other fog entries.
						ModType = ModifierTypes.Range,
						Value = 2000
					},
				},
				Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
						// SpawnDuration 0.1, shared with the whole-map and some-clouds entries.
						SpawnDuration = 0.1f,
                        AliveDuration = -1,
                        DeadDuration = -1,
						DespawnDuration = 0,
                    },
                    new GlobalFogComponentSettings
                    {
						FogEntitySettings = new EntitySettings()
						{
							PrefabName = "empty",
							Flags = EntityFlags.Magic | EntityFlags.Fog,
							ActiveModes = EntityActiveModes.Start,
							FuseSettings = new FuseSettings(),	
							Modifiers = new[]
							{
								new ModifierSettings()
								{
									// Child Range 250 and MoveSpeed 100, the same values as the
									// target variant's child.
									ModType = ModifierTypes.Range,
									Value = 250
								},
								new ModifierSettings()
								{
									ModType = ModifierTypes.MoveSpeed,
									Value = 100
								},
							},
							Components = new EntityComponentSettings[]
                            {
                                new StateSwitcherSettings()
                                {
									// The child's MoveComponent just below uses MoveTypes.Move;
									// this is the only fog child that uses it.
									SpawnDuration = 0,
									AliveDuration = -1,
									DeadDuration = 0,
									DespawnDuration = 0,
                                },
								new MoveComponentSettings 
								{
									MoveType = MoveTypes.Move,
								},
                                new FogComponentSettings
                                {
                                    AbilitySettings = new AbilitySettings()
                                    {
                                        AbilityGroup = "Fog",
                                        Duration = 0.5f,
                                        AbilityType = AbilityTypes.Buff,
                                        Modifiers = new [] 
                                        {
											new ModifierSettings()
											{
												// The same InFog ability, cooldown and filter as the
												// other fog children. DefaultManagerEntityName again
												// echoes this entry's key.
												ModType = ModifierTypes.InFog,
												Value = 1,
											}
                                        }
                                    },
									Cooldown = 0.5f,
									FilterSettings = new EntityFilterSettings()
									{
                                        AnyFlags = EntityFlags.Creep | EntityFlags.Tower | EntityFlags.Totem,
                                        Ignore = new ModifierTypes[] {ModifierTypes.Underground, ModifierTypes.AntiFog}
                                    },
									PartsCount = 4,
									DefaultManagerEntityName = "global_fog_with_direction_magic",
                                },
                            },
                        },
						Type = GlobalFogComponent.FogType.CloudsWithDirection,
						Interval = 10,
						FogStartPosition = 700,
						FogEndPosition = -900,
                    },
                },
				GenerationSettings = new EntityGenerationSettings()
				{
					DifficaltyInc = 2.01f,
				}
            });

				// The WholeMap type reads FogStep 4 and sets no Interval, FogStartPosition or
				// FogEndPosition. Its child has no MoveComponent and no MoveSpeed modifier, and it
				// is the only fog child with ActiveModes StartAndPause.
				_entitySettings.Add("global_fog_whole_map_magic", new EntitySettings
                {
                    PrefabName = "fog_magic",
                    Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                    Groups = EntityGroups.Fog,
                    ActiveModes = EntityActiveModes.StartAndPause,
					FuseSettings = new FuseSettings(),
                    Modifiers = new[]
                    {
                        new ModifierSettings()
                        {
                            // Outer Range 2000.
                            ModType = ModifierTypes.Range,
                            Value = 2000
                        },
                    },
                    Components = new EntityComponentSettings[]
                    {
						new StateSwitcherSettings()
						{
							// SpawnDuration 0.1, with DeadDuration -1 as on the other outer fog
							// entities.
							SpawnDuration = 0.1f,
							AliveDuration = -1,
							DeadDuration = -1,
							DespawnDuration = 0,
						},
						new GlobalFogComponentSettings
						{
							FogEntitySettings = new EntitySettings()
							{
								PrefabName = "empty",
								Flags = EntityFlags.Magic | EntityFlags.Fog,
								ActiveModes = EntityActiveModes.StartAndPause,
								FuseSettings = new FuseSettings(),	
								Modifiers = new[]
								{
									new ModifierSettings()
									{
										// The child's only modifier is Range 500, twice the 250
										// used by the two cloud types that move their children.
										ModType = ModifierTypes.Range,
										Value = 500
									},
								},
								Components = new EntityComponentSettings[]
								{
									new StateSwitcherSettings()
									{
										// Child timings match the other fog parts.
										SpawnDuration = 0,
										AliveDuration = -1,
										DeadDuration = 0,
										DespawnDuration = 0,
									},
									new FogComponentSettings
                                    {
                                        AbilitySettings = new AbilitySettings()
                                        {
                                            AbilityGroup = "Fog",
                                            Duration = 0.5f,
                                            AbilityType = AbilityTypes.Buff,
                                            Modifiers = new []
                                            {
                                                new ModifierSettings()
                                                {
                                                    // The InFog buff is unchanged from the other fog
                                                    // entries. PartsCount is 4 and the manager name is
                                                    // global_fog_whole_map_magic.
                                                    ModType = ModifierTypes.InFog,
                                                    Value = 1,
                                                }
                                            }
                                        },
                                        Cooldown = 0.5f,
                                        FilterSettings = new EntityFilterSettings()
                                        {
                                            AnyFlags = EntityFlags.Creep | EntityFlags.Tower | EntityFlags.Totem,
                                            Ignore = new ModifierTypes[] {ModifierTypes.Underground, ModifierTypes.AntiFog}
                                        },
                                        PartsCount = 4,
                                        DefaultManagerEntityName = "global_fog_whole_map_magic",
                                    },
                                },
							},
							Type = GlobalFogComponent.FogType.WholeMap,
							FogStep = 4,
						}
					},
					GenerationSettings = new EntityGenerationSettings()
                    {
                        DifficaltyInc = 2.01f,
                    }
                });

			// Uses FogType SomeClouds with MiniCloudCount 8. Its flags leave out HasCard, which
			// the other three fog entries carry, and it is the only entry in this method with no
			// GenerationSettings block.
			_entitySettings.Add("global_fog_some_clouds_magic", new EntitySettings
			{
				PrefabName = "fog_magic",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget,
				Groups = EntityGroups.Fog,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Outer Range 2000.
						ModType = ModifierTypes.Range,
						Value = 2000
					},
				},
				Components = new EntityComponentSettings[]
                {
                    new StateSwitcherSettings()
                    {
						// SpawnDuration 0.1.
						SpawnDuration = 0.1f,
                        AliveDuration = -1,
                        DeadDuration = -1,
						DespawnDuration = 0,
                    },
                    new GlobalFogComponentSettings
                    {
						FogEntitySettings = new EntitySettings()
						{
							PrefabName = "empty",
							Flags = EntityFlags.Magic | EntityFlags.Fog,
							FuseSettings = new FuseSettings(),	
							Modifiers = new[]
							{
								new ModifierSettings()
								{
									// Child Range 500, as in the whole-map variant. The child sets
									// FuseSettings but not ActiveModes.
									ModType = ModifierTypes.Range,
									Value = 500
								},
							},
							Components = new EntityComponentSettings[]
                            {
                                new StateSwitcherSettings()
                                {
									// Child timings match the other fog parts. There is no
									// MoveComponent in this child.
									SpawnDuration = 0,
									AliveDuration = -1,
									DeadDuration = 0,
									DespawnDuration = 0,
                                },
                                new FogComponentSettings
                                {
                                    AbilitySettings = new AbilitySettings()
                                    {
                                        AbilityGroup = "Fog",
                                        Duration = 0.5f,
                                        AbilityType = AbilityTypes.Buff,
                                        Modifiers = new [] 
                                        {
                                            new ModifierSettings()
                                            {
                                                // The same InFog buff with duration and cooldown of
                                                // 0.5. The manager name points back to
                                                // global_fog_some_clouds_magic.
                                                ModType = ModifierTypes.InFog,
                                                Value = 1,
                                            }
                                        }
                                    },
                                    Cooldown = 0.5f,
                                    FilterSettings = new EntityFilterSettings()
                                    {
                                        AnyFlags = EntityFlags.Creep | EntityFlags.Tower | EntityFlags.Totem,
                                        Ignore = new ModifierTypes[] {ModifierTypes.Underground, ModifierTypes.AntiFog}
                                    },
                                    PartsCount = 4,
                                    DefaultManagerEntityName = "global_fog_some_clouds_magic",
                                },
                            },
                        },
						Type = GlobalFogComponent.FogType.SomeClouds,
						MiniCloudCount = 8,
					},
				},
			});

			// The NightComponentSettings carries four pieces: a child light entity, an InNight
			// buff for totems and creeps, a separate debuff for towers, and a light filter that
			// picks entities flagged Light in Alive or Spawn state with NotNew set. Its cooldown
			// is 0.5. The entry sits in the LongRange group, not Fog.
			_entitySettings.Add("night_magic", new EntitySettings
			{
                PrefabName = "night_magic",
                Flags = EntityFlags.Magic | EntityFlags.Event | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
                Groups = EntityGroups.LongRange,
                ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
                Modifiers = new[]
                {
                    new ModifierSettings()
                    {
                        // Outer Range 2000.
                        ModType = ModifierTypes.Range,
                        Value = 2000
                    },
                },
                Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// DeadDuration -1, like the fog managers; the light child below uses the
						// same -1.
						SpawnDuration = 0,
						AliveDuration = -1,
						DeadDuration = -1,
						DespawnDuration = 0,
					},
                    new NightComponentSettings()
					{
						LightEntitySettings = new EntitySettings()
						{
							PrefabName = "empty",
							Flags = EntityFlags.Magic | EntityFlags.Light | EntityFlags.LevelAuraTarget,
							ActiveModes = EntityActiveModes.StartAndPause,
							FuseSettings = new FuseSettings(),	
							Modifiers = new[]
							{
								new ModifierSettings()
								{
									// The light child carries two Range modifiers: a plain 350 and
									// a second one placed in ModifierGroups.FuseAdd. The group
									// field is the only thing that separates them, so removing it
									// would leave two plain Range entries.
									ModType = ModifierTypes.Range,
									Value = 350
								},
								new ModifierSettings()
								{
									ModType = ModifierTypes.Range,
									Value = -1.2658228f,
									Group = ModifierGroups.FuseAdd
								},
							},
							Components = new EntityComponentSettings[]
							{
								new StateSwitcherSettings()
								{
									// The light child's filter picks Build tiles that are not
									// occupied, with IsLockPath false, and MinCount is 3.
									SpawnDuration = 0,
									AliveDuration = -1,
									DeadDuration = -1,
									DespawnDuration = 0,
								},
								new RangeComponentSettings()
								{
									FilterSettings = new NodeFilterSettings()
									{
										ContainsTypes = TileTypes.Build,
										NotOccupied = true,
										IsLockPath = false,
									},
									MinCount = 3,
								},
							},
						},
						AbilitySettings = new AbilitySettings()
						{
							AbilityType = AbilityTypes.Buff,
							Duration = 1,
							Modifiers = new[]
							{
								new ModifierSettings()
								{
									// InNight is a one-second Buff, twice the 0.5 cooldown, so
									// each application lasts two cooldown periods. Its filter
									// covers totems and creeps in Spawn, Alive or Dead state; this
									// is the only filter in the method that admits Dead.
									ModType = ModifierTypes.InNight,
									Value = 1
								}
							}
						},
						AbilityForTowersSettings = new AbilitySettings()
						{
							AbilityType = AbilityTypes.Debuff,
							Duration = 1,
							Modifiers = new[]
							{
								new ModifierSettings()
								{
									// The tower debuff uses RangeReduction with Value 0, while
									// blind_event applies the same modifier type with Value 95.
									ModType = ModifierTypes.RangeReduction,
									Value = 0
								}
							}
						},
						FilterSettings = new EntityFilterSettings()
                        {
							States = new EntityStates[] {EntityStates.Spawn, EntityStates.Alive, EntityStates.Dead},
                            AnyFlags = EntityFlags.Totem | EntityFlags.Creep
                        },
						LightFilterSettings = new EntityFilterSettings()
						{
							States = new EntityStates[] {EntityStates.Alive, EntityStates.Spawn},
							ContainsFlags = EntityFlags.Light,
							NotNew = true,
						},
						Cooldown = 0.5f,
					},
				},
				GenerationSettings = new EntityGenerationSettings()
				{
					DifficaltyInc = 1.01f,
				}
			});

			// It sets no ActiveModes, unlike the portal, fog and night entries. Damage reaches
			// targets through an AuraComponent that updates OnAlive and plays PlayShoot. The aura
			// filter accepts alive totems, towers and creeps that have health and skips
			// Underground, so creeps given Underground by the Hole ability are left out.
			// FuseDamageKind 4 matches tornado_event.
			_entitySettings.Add("storm_event", new EntitySettings
			{
				PrefabName = "storm_event",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
				Groups = EntityGroups.AOEDamage,
				FuseSettings = new FuseSettings()
				{
					FuseDamageKind = 4
				},
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Base stats are Range 200, Damage 145, Cooldown 1 and MoveSpeed 60. The
						// occupier's AgroRadius and the aura's Cooldown read Range and Cooldown
						// through ModifierGetter entries with Value 1.
						ModType = ModifierTypes.Range,
						Value = 200
					},
					new ModifierSettings()
					{
						ModType = ModifierTypes.Damage,
						Value = 145
					},
					new ModifierSettings()
					{
						ModType = ModifierTypes.Cooldown,
						Value = 1
					},
					new ModifierSettings()
					{
						ModType = ModifierTypes.MoveSpeed,
						Value = 60
					}
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// The three OnTargetHitDamagers split hits by flag. Totems and creeps get
						// Damage with ModType Damage and Value 1. Towers get a Damage that sets
						// only Value 4 and leaves ModType unset, so editing the Damage modifier
						// above does not touch that line.
						SpawnDuration = 0,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new OccupierComponentSettings()
					{
						AgroRadius = new ModifierGetter()
						{
							ModType = ModifierTypes.Range,
							Value = 1
						},
					},
					new AuraComponentSettings()
					{
						UpdateCondition = UpdateCondition.OnAlive,
						FilterSettings = new EntityFilterSettings()
						{
							States = new EntityStates[] {EntityStates.Alive},
							AnyFlags = EntityFlags.Totem | EntityFlags.Tower | EntityFlags.Creep,
							WithHealth = true,
							Ignore = new ModifierTypes[] {ModifierTypes.Underground},
						},
						Cooldown =  new ModifierGetter()
						{
							ModType = ModifierTypes.Cooldown,
							Value = 1
						},
						PlayType = PlayTypes.PlayShoot,
					},
					new OnTargetHitDamagerSettings()
					{
						FilterSettings = new EntityFilterSettings()
						{
							ContainsFlags = EntityFlags.Totem,
						},
						Damage = new Damage()
						{
							ModType = ModifierTypes.Damage,
							Value = 1
						}
					},
					new OnTargetHitDamagerSettings()
					{
						FilterSettings = new EntityFilterSettings()
						{
							ContainsFlags = EntityFlags.Tower,
						},
						Damage = new Damage()
						{
							Value = 4
						}
					},
					new OnTargetHitDamagerSettings()
					{
						FilterSettings = new EntityFilterSettings()
						{
							ContainsFlags = EntityFlags.Creep,
						},
						Damage = new Damage()
						{
							ModType = ModifierTypes.Damage,
							Value = 1
						}
					},
                },
				GenerationSettings = new EntityGenerationSettings()
				{
					DifficaltyInc = 3.01f,
				}
			});

			// It uses FireRate 2 where storm_event uses a Cooldown modifier. It moves along a
			// random path over Build or Path nodes, from 60 to 300 away. Its shooter, named
			// TornadoTowerTotem, uses TargetsCount -1 and aims at alive totems and towers with
			// health. The two damagers that follow it are tied to the shooter by RequiredSource.
			_entitySettings.Add("tornado_event", new EntitySettings
			{
				PrefabName = "tornado_event",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
				Groups = EntityGroups.AOEDamage,
				FuseSettings = new FuseSettings()
				{
					FuseDamageKind = 4
				},
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Base stats are Range 113, Damage 150, FireRate 2 and MoveSpeed 40. The
						// occupier's AgroRadius reads Range through a ModifierGetter with Value 1.
						ModType = ModifierTypes.Range,
						Value = 113
					},
					new ModifierSettings()
					{
						ModType = ModifierTypes.Damage,
						Value = 150
					},
					new ModifierSettings()
					{
						ModType = ModifierTypes.FireRate,
						Value = 2
					},
					new ModifierSettings()
					{
						ModType = ModifierTypes.MoveSpeed,
						Value = 40
					}
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// The TornadoComponent takes at most 4 alive, non-Boss creeps that have
						// health and a path component, with RollChanceDelay 2. It skips
						// TornadoAffected, Underground, OnGround and AntiStun. All four damagers
						// use DamageTypes.NoDodge: totems get 1 scaled by Damage, towers a bare 3,
						// and the TornadoCreepFly and TornadoCreepGround sources get 0.65 and 3
						// scaled by Damage. Renaming ShooterName means updating the two
						// RequiredSource strings that match it.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new MoveComponentSettings
					{
						MoveType = MoveTypes.MoveWithoutRotation,
					},
					new RandomPathComponentSettings()
					{
						FilterSettings = new NodeFilterSettings()
						{
							AnyTypes = TileTypes.Build | TileTypes.Path
						},
						MinRange = 60,
						MaxRange = 300
					},
					new OccupierComponentSettings()
					{
						AgroRadius = new ModifierGetter()
						{
							ModType = ModifierTypes.Range,
							Value = 1
						},
					},
					new ShooterSettings()
					{
						UpdateCondition = UpdateCondition.OnAliveShoot,
						ShooterName = "TornadoTowerTotem",
						PlayType = PlayTypes.PlayShoot,
						TargetsCount = -1,
						FilterSettings = new EntityFilterSettings()
						{
							States = new EntityStates[] {EntityStates.Alive},
							AnyFlags = EntityFlags.Totem | EntityFlags.Tower,
							WithHealth = true,
						}
					},
					new OnTargetHitDamagerSettings()
					{
						RequiredSource = "TornadoTowerTotem",
						Damage = new Damage()
						{
							ModType = ModifierTypes.Damage,
							DamageType = DamageTypes.NoDodge,
							Value = 1,
						},
						FilterSettings = new EntityFilterSettings()
						{
							AnyFlags = EntityFlags.Totem,
						}
					},
					new OnTargetHitDamagerSettings()
					{
						RequiredSource = "TornadoTowerTotem",
						Damage = new Damage()
						{
							DamageType = DamageTypes.NoDodge,
							Value = 3,
						},
						FilterSettings = new EntityFilterSettings()
						{
							AnyFlags = EntityFlags.Tower,
						}
					},
					new TornadoComponentSettings()
					{
						FilterSettings = new EntityFilterSettings()
						{
							ContainsFlags = EntityFlags.Creep,
							NotContainsFlags = EntityFlags.Boss,
							WithHealth = true,
							WithPathComponent = true,
							TornadoDependent = true,
							Ignore = new ModifierTypes[] {ModifierTypes.TornadoAffected, ModifierTypes.Underground, ModifierTypes.OnGround, ModifierTypes.AntiStun},
							States = new EntityStates[] {EntityStates.Alive},
						},
						MaxCreepCount = 4,
						RollChanceDelay = 2,
					},
					new OnTargetHitDamagerSettings()
					{
						RequiredSource = "TornadoCreepFly",
						Damage = new Damage()
						{
							ModType = ModifierTypes.Damage,
							DamageType = DamageTypes.NoDodge,
							Value = 0.65f,
						}
					},
					new OnTargetHitDamagerSettings()
					{
						RequiredSource = "TornadoCreepGround",
						Damage = new Damage()
						{
							ModType = ModifierTypes.Damage,
							DamageType = DamageTypes.NoDodge,
							Value = 3,
						}
					},
				},
				GenerationSettings = new EntityGenerationSettings()
				{
					DifficaltyInc = 2.01f,
				}
			});

            // In EntityGroups.None and with no ActiveModes set. WindForce 0.5 feeds two filters:
            // the speed filter takes alive creeps with health that lack AntiSlow, TornadoAffected
            // and Underground, and the miss filter takes alive towers marked WindDependent.
            _entitySettings.Add("wind_event", new EntitySettings
			{
				PrefabName = "wind_event",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
				Groups = EntityGroups.None,
				FuseSettings = new FuseSettings(),
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Range 5000, the same as blind_event and the seven global buff and debuff
						// entries.
						ModType = ModifierTypes.Range,
						Value = 5000
					},
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// SpawnDuration 0.1 and DeadDuration 0, the same timings used by every
						// entry from here to the end of the method.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new WindEventComponentSettings
					{
						WindForce = 0.5f,
						SpeedModFilterSettings = new EntityFilterSettings()
						{
							States = new EntityStates[] {EntityStates.Alive},
							ContainsFlags = EntityFlags.Creep,
							WithHealth = true,
							Ignore = new ModifierTypes[] {ModifierTypes.AntiSlow, ModifierTypes.TornadoAffected, ModifierTypes.Underground},
						},
						MissModFilterSettings = new EntityFilterSettings()
						{
							States = new EntityStates[] {EntityStates.Alive},
							ContainsFlags = EntityFlags.Tower,
							WindDependent = true,
						},
					}
                },
				GenerationSettings = new EntityGenerationSettings()
				{
					DifficaltyInc = 1.01f,
				}
			});

			// Applies a one-second RangeReduction Debuff every 0.5 seconds to towers in Alive or
			// Spawn state. Entities flagged NoEffected are excluded by NotContainsFlags.
			_entitySettings.Add("blind_event", new EntitySettings
			{
				PrefabName = "blind_event",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget | EntityFlags.HasCard,
				Groups = EntityGroups.LongRange,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Range 5000.
						ModType = ModifierTypes.Range,
						Value = 5000
					},
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// Standard timings for this group: 0.1, -1, 0, 0.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new BlindComponentSettings
                    {
                        AbilitySettings = new AbilitySettings()
                        {
                            AbilityType = AbilityTypes.Debuff,
                            Duration = 1,
                            Modifiers = new[]
                            {
                                new ModifierSettings()
                                {
                                    // RangeReduction 95; night_magic's tower debuff uses the same
                                    // type at 0.
                                    ModType = ModifierTypes.RangeReduction,
                                    Value = 95,
                                }
                            },
                        },
                        Cooldown = 0.5f,
						FilterSettings = new EntityFilterSettings()
						{
							States = new EntityStates[] {EntityStates.Alive, EntityStates.Spawn},
							NotContainsFlags = EntityFlags.NoEffected,
							ContainsFlags = EntityFlags.Tower,
						}
					},
                },
				GenerationSettings = new EntityGenerationSettings()
				{
					DifficaltyInc = 2.01f,
				}
			});

			// This is the first of seven GlobalDebuffSettings entries. All seven use prefab empty,
			// no HasCard flag, Range 5000, DifficaltyInc 0, a one-second ability on a 0.5
			// cooldown, and a filter for Alive or Spawn targets without NoEffected. They differ
			// only in the target flag, the AbilityType and the modifier list.
			_entitySettings.Add("decrease_enemy_hp", new EntitySettings
			{
				PrefabName = "empty",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget,
				Groups = EntityGroups.LongRange,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Range 5000.
						ModType = ModifierTypes.Range,
						Value = 5000
					},
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// Same timings as the other global entries.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new GlobalDebuffSettings
					{
						FilterSettings = new EntityFilterSettings
                        {
							States = new EntityStates[] {EntityStates.Alive, EntityStates.Spawn},
							NotContainsFlags = EntityFlags.NoEffected,
							ContainsFlags = EntityFlags.Creep,
						},
						AbilitySettings = new AbilitySettings
						{
                            AbilityType = AbilityTypes.Debuff,
							Duration = 1,
							Modifiers = new ModifierSettings[]{}
						},
						Cooldown = 0.5f,
					}
                },
				GenerationSettings = new EntityGenerationSettings
				{
					DifficaltyInc = 0f,
				}
			});

			// Slows creeps: its debuff holds a single CrewMemberModifierSettings pairing
			// MoveSpeedPercentReduction with the DecreaseCreapSpeed talent type.
			_entitySettings.Add("decrease_enemy_speed", new EntitySettings
			{
				PrefabName = "empty",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget,
				Groups = EntityGroups.LongRange,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Range 5000.
						ModType = ModifierTypes.Range,
						Value = 5000
					},
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// Same timings as the other global entries.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new GlobalDebuffSettings
					{
						FilterSettings = new EntityFilterSettings
                        {
							States = new EntityStates[] {EntityStates.Alive, EntityStates.Spawn},
							NotContainsFlags = EntityFlags.NoEffected,
							ContainsFlags = EntityFlags.Creep,
						},
						AbilitySettings = new AbilitySettings
						{
                            AbilityType = AbilityTypes.Debuff,
							Duration = 1,
							Modifiers = new[]
							{
								new CrewMemberModifierSettings
								{
									// In the four crew-member modifiers in this method, Value is
									// always 1; the talent type set next to ModType is what tells
									// the entries apart.
									ModType = ModifierTypes.MoveSpeedPercentReduction, 
									CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapSpeed,
									Value = 1
								},
							}
						},
						Cooldown = 0.5f,
					}
                },
				GenerationSettings = new EntityGenerationSettings
				{
					DifficaltyInc = 0f,
				}
			});

			// The same percent slow as decrease_enemy_speed, but its filter uses ContainsFlags Fly
			// instead of Creep, and the talent type is SlowdownFlyCreaps.
			_entitySettings.Add("decrease_fly_enemy_speed", new EntitySettings
			{
				PrefabName = "empty",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget,
				Groups = EntityGroups.LongRange,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Range 5000.
						ModType = ModifierTypes.Range,
						Value = 5000
					},
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// Same timings as the other global entries.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new GlobalDebuffSettings
					{
						FilterSettings = new EntityFilterSettings
                        {
							States = new EntityStates[] {EntityStates.Alive, EntityStates.Spawn},
							NotContainsFlags = EntityFlags.NoEffected,
							ContainsFlags = EntityFlags.Fly,
						},
						AbilitySettings = new AbilitySettings
						{
                            AbilityType = AbilityTypes.Debuff,
							Duration = 1,
							Modifiers = new[]
							{
								new CrewMemberModifierSettings
								{
									// MoveSpeedPercentReduction with talent type SlowdownFlyCreaps
									// and Value 1.
									ModType = ModifierTypes.MoveSpeedPercentReduction, 
									CrewMemberTalentType = CrewMemberTalentType.SlowdownFlyCreaps,
									Value = 1
								},
							}
						},
						Cooldown = 0.5f,
					}
                },
				GenerationSettings = new EntityGenerationSettings
				{
					DifficaltyInc = 0f,
				}
			});

			// Targets creeps with a FireRatePercentReduction debuff tied to the
			// DecreaseCreapAttackSpeed talent type.
			_entitySettings.Add("decrease_enemy_attack_speed", new EntitySettings
			{
				PrefabName = "empty",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget,
				Groups = EntityGroups.LongRange,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Range 5000.
						ModType = ModifierTypes.Range,
						Value = 5000
					},
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// Same timings as the other global entries.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new GlobalDebuffSettings
					{
						FilterSettings = new EntityFilterSettings
                        {
							States = new EntityStates[] {EntityStates.Alive, EntityStates.Spawn},
							NotContainsFlags = EntityFlags.NoEffected,
							ContainsFlags = EntityFlags.Creep,
						},
						AbilitySettings = new AbilitySettings
						{
                            AbilityType = AbilityTypes.Debuff,
							Duration = 1,
							Modifiers = new[]
							{
								new CrewMemberModifierSettings
								{
									// The modifier type here is FireRatePercentReduction, not the
									// MoveSpeedPercentReduction used by the two slow entries.
									ModType = ModifierTypes.FireRatePercentReduction, 
									CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapAttackSpeed,
									Value = 1
								},
							}
						},
						Cooldown = 0.5f,
					}
                },
				GenerationSettings = new EntityGenerationSettings
				{
					DifficaltyInc = 0f,
				}
			});

			// Targets creeps with a DamagePercentReduction debuff tied to the DecreaseCreapDamage
			// talent type.
			_entitySettings.Add("decrease_enemy_damage", new EntitySettings
			{
				PrefabName = "empty",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget,
				Groups = EntityGroups.LongRange,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Range 5000.
						ModType = ModifierTypes.Range,
						Value = 5000
					},
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// Same timings as the other global entries.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new GlobalDebuffSettings
					{
						FilterSettings = new EntityFilterSettings
                        {
							States = new EntityStates[] {EntityStates.Alive, EntityStates.Spawn},
							NotContainsFlags = EntityFlags.NoEffected,
							ContainsFlags = EntityFlags.Creep,
						},
						AbilitySettings = new AbilitySettings
						{
                            AbilityType = AbilityTypes.Debuff,
							Duration = 1,
							Modifiers = new[]
							{
								new CrewMemberModifierSettings
								{
									// DamagePercentReduction paired with the DecreaseCreapDamage
									// talent type, Value 1.
									ModType = ModifierTypes.DamagePercentReduction, 
									CrewMemberTalentType = CrewMemberTalentType.DecreaseCreapDamage,
									Value = 1
								},
							}
						},
						Cooldown = 0.5f,
					}
                },
				GenerationSettings = new EntityGenerationSettings
				{
					DifficaltyInc = 0f,
				}
			});

			// It uses GlobalDebuffSettings like the debuff entries, but its filter selects towers
			// and its ability is typed Buff.
			_entitySettings.Add("increase_tower_damage", new EntitySettings
			{
				PrefabName = "empty",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget,
				Groups = EntityGroups.LongRange,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Range 5000.
						ModType = ModifierTypes.Range,
						Value = 5000
					},
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// Same timings as the other global entries.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new GlobalDebuffSettings
					{
						FilterSettings = new EntityFilterSettings
                        {
							States = new EntityStates[] {EntityStates.Alive, EntityStates.Spawn},
							NotContainsFlags = EntityFlags.NoEffected,
							ContainsFlags = EntityFlags.Tower,
						},
						AbilitySettings = new AbilitySettings
						{
                            AbilityType = AbilityTypes.Buff,
							Duration = 1,
						},
						Cooldown = 0.5f,
					}
                },
				GenerationSettings = new EntityGenerationSettings
				{
					DifficaltyInc = 0f,
				}
			});

			// A Buff for towers using the same component and filter shape as
			// increase_tower_damage, with a MaxHPPercentBonus modifier tied to the IncreaseTowerHP
			// talent type.
			_entitySettings.Add("increase_tower_hp", new EntitySettings
			{
				PrefabName = "empty",
				Flags = EntityFlags.Event | EntityFlags.Magic | EntityFlags.LevelAuraTarget,
				Groups = EntityGroups.LongRange,
				ActiveModes = EntityActiveModes.StartAndPause,
				FuseSettings = new FuseSettings(),	
				Modifiers = new[]
				{
					new ModifierSettings()
					{
						// Range 5000.
						ModType = ModifierTypes.Range,
						Value = 5000
					},
				},
				Components = new EntityComponentSettings[]
                {
					new StateSwitcherSettings()
					{
						// Same timings as the other global entries.
						SpawnDuration = 0.1f,
						AliveDuration = -1,
						DeadDuration = 0,
						DespawnDuration = 0,
					},
					new GlobalDebuffSettings
					{
						FilterSettings = new EntityFilterSettings
                        {
							States = new EntityStates[] {EntityStates.Alive, EntityStates.Spawn},
							NotContainsFlags = EntityFlags.NoEffected,
							ContainsFlags = EntityFlags.Tower,
						},
						AbilitySettings = new AbilitySettings
						{
                            AbilityType = AbilityTypes.Buff,
							Duration = 1,
							Modifiers = new[]
							{
								new CrewMemberModifierSettings
								{
									// MaxHPPercentBonus is the only bonus-type modifier in this
									// method; the other three crew-member modifiers are percent
									// reductions.
									ModType = ModifierTypes.MaxHPPercentBonus, 
									CrewMemberTalentType = CrewMemberTalentType.IncreaseTowerHP,
									Value = 1
								},
							}
						},
						Cooldown = 0.5f,
					}
                },
				GenerationSettings = new EntityGenerationSettings
				{
					DifficaltyInc = 0f,
				}
			});
        }
    }
}
