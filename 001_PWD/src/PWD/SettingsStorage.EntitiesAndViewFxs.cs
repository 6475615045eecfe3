/*
 * Builds two static lookup tables for the partial SettingsStorage class: entity settings keyed by
 * name, and lists of view effect names keyed by entity name. InitializeEntitySettings creates a
 * fresh settings dictionary, fills it through category initializers and then adds a few entities
 * inline, and finally copies each dictionary key into that entry's Key property.
 * ValidationEntityHasCard reads those Key values, so it gives meaningful results only after
 * InitializeEntitySettings has finished. InitializeEntityViewResources resets the effects
 * dictionary and a shared default instance, then fills the dictionary through category methods.
 * GetEntityViewFxs and IsDefaultEntityViewFxs both depend on that shared default object.
 */
using System.Collections.Generic;
using PWD;
using UnityEngine;

namespace PWD {
    public static partial class SettingsStorage {
        /// <summary>
        /// Assigns a new dictionary on every call, so calling it again drops earlier entries
        /// instead of merging with them. All entries go in through Dictionary.Add, which throws
        /// ArgumentException on a duplicate key. A name defined both by a category initializer and
        /// by one of the inline blocks below would therefore abort initialization partway through.
        /// </summary>
        private static void InitializeEntitySettings() {
            _entitySettings = new Dictionary<string, EntitySettings>();

            // The category initializers write into the _entitySettings instance created on the
            // line above, so they have to run after it and before the inline Adds and the
            // key-stamping loop.
            InitializeCreepEntitySettings();
            InitializeBossEntitySettings();
            InitializeTowerEntitySettings();
            InitializeMagicEntitySettings();
            InitializeEventEntitySettings();
            InitializeTotemEntitySettings();
            InitializeAnomalyEntitySettings();
            InitializeStoryEntitySettings();
            InitializeRuneSettings();
            InitializeCrewMembersEntitySettings();
            
            // Ground entity with Range 40 whose PrimeMineComponentSettings holds PrimeCount 20 and
            // a filter for alive creeps that can carry prime and lack the Placeholder flag. The
            // prime it works with is described by a complete EntitySettings nested inside the
            // component. That nested object is never added to the dictionary, so the Key loop at
            // the end never assigns its Key.
            _entitySettings.Add("prime_mine", new EntitySettings {
                Flags = EntityFlags.Ground,
                PrefabName = "prime_mine",
                Modifiers = new[] {
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 40f }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings {
                        // The StateSwitcherSettings values here (0, -1, 0, 0) repeat in every
                        // inline entity except placeholder_magic, which uses -1 for DeadDuration
                        // as well.
                        SpawnDuration = 0f,
                        AliveDuration = -1,
                        DeadDuration = 0f,
                        DespawnDuration = 0,
                    },
                    new MoveComponentSettings { MoveType = MoveTypes.Go },
                    new PrimeMineComponentSettings {
                        PrimeCount = 20,
                        FilterSettings = new EntityFilterSettings {
                            ContainsFlags = EntityFlags.Creep,
                            NotContainsFlags = EntityFlags.Placeholder,
                            CanCarryPrime = true,
                            States = new [] { EntityStates.Alive }
                        },
                        PrimeEntitySettings = new EntitySettings {
                            Flags = EntityFlags.Ground | EntityFlags.Resource,
                            PrefabName = "prime",
                            Modifiers = new []{
                                new TalentModifierSettings {
                                    // The nested prime has three modifiers: a
                                    // MoveSpeedPercentBonus of 2 tied to the ReturnPrimeSpeed ship
                                    // talent, a base MoveSpeed of 16 and a Range of 40. Its
                                    // PrimeComponentSettings holds a separate MoveSpeed 60
                                    // modifier as AdditionalMod. The prime's own filter sets no
                                    // NotContainsFlags, unlike the mine's filter, so placeholder
                                    // creeps are not excluded there by flags.
                                    ModType = ModifierTypes.MoveSpeedPercentBonus,
                                    ShipTalentType = ShipTalentType.ReturnPrimeSpeed,
                                    Value = 2f
                                }, new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 16f },
                                new ModifierSettings { ModType = ModifierTypes.Range, Value = 40f },
                            },
                            Components = new EntityComponentSettings[] {
                                new StateSwitcherSettings {
                                    SpawnDuration = 0f,
                                    AliveDuration = -1,
                                    DeadDuration = 0f,
                                    DespawnDuration = 0,
                                },
                                new MoveComponentSettings { MoveType = MoveTypes.Go },
                                new PrimeComponentSettings(){
                                    PlayerDamage = 1,
                                    TeleportMoveSpeed = 5f,
                                    TeleportTime = 20f,
                                    AdditionalMod = new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 60f },
                                    FilterSettings = new EntityFilterSettings {
                                        ContainsFlags = EntityFlags.Creep,
                                        CanCarryPrime = true,
                                        States = new [] { EntityStates.Alive }
                                    }
                                }
                            }
                        }
                    }
                }
            });

            // Ground placeholder with only a state switcher and a Go mover, at MoveSpeed 260. That
            // is far above the 16 given to the prime nested inside prime_mine.
            _entitySettings.Add("path_hint", new EntitySettings {
                Flags = EntityFlags.Ground | EntityFlags.Placeholder,
                PrefabName = "path_hint",
                Modifiers = new[] {
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 260f }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings {
                        SpawnDuration = 0f,
                        AliveDuration = -1,
                        DeadDuration = 0f,
                        DespawnDuration = 0,
                    },
                    new MoveComponentSettings { MoveType = MoveTypes.Go }
                }
            });

            // Uses the "prime" prefab name, the same one as the prime nested in prime_mine. It
            // sets no Modifiers of its own. Its TowerSpawnerComponentSettings carries FuseLevel 40
            // and MaxUpgradeLevel 7 as AddModifiers.
            _entitySettings.Add("tower_spawner", new EntitySettings {
                Flags = EntityFlags.Ground | EntityFlags.Placeholder,
                PrefabName = "prime",
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings {
                        SpawnDuration = 0f,
                        AliveDuration = -1,
                        DeadDuration = 0f,
                        DespawnDuration = 0
                    },
                    new TowerSpawnerComponentSettings {
                        AddModifiers = new[] {
                            new ModifierSettings { ModType = ModifierTypes.FuseLevel, Value = 40f },
                            new ModifierSettings { ModType = ModifierTypes.MaxUpgradeLevel, Value = 7f }
                        }
                    }
                }
            });


            // Tower placeholder active in StartAndPause mode, with its own Range 10.
            // ModifiersFromSource lists six stat types, each with Value 1: Range, Damage,
            // FireRate, Cooldown, Effectiveness and Duration. Besides the state switcher it has
            // only a highlight component.
            _entitySettings.Add("placeholder_tower", new EntitySettings {
                Flags = EntityFlags.Tower | EntityFlags.Placeholder,
                PrefabName = "placeholder_tower",
                ActiveModes = EntityActiveModes.StartAndPause,
                Modifiers = new[] {
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 10f }
                },
                ModifiersFromSource = new[]{
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 1f }, 
                    new ModifierSettings { ModType = ModifierTypes.Damage, Value = 1f }, 
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 1f },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 1f }, 
                    new ModifierSettings { ModType = ModifierTypes.Effectiveness, Value = 1f }, 
                    new ModifierSettings { ModType = ModifierTypes.Duration, Value = 1f }, 
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings {
                        SpawnDuration = 0f,
                        AliveDuration = -1,
                        DeadDuration = 0f,
                        DespawnDuration = 0,
                    },
                    new HighlightComponentSettings()
                }
            });

            // Same prefab, mode, Range 10 and six source modifiers as placeholder_tower, with two
            // additions. A seventh source modifier, MaxUpgradeLevel, is added, and an
            // UpgradeComponentSettings follows the highlight component. Changes to one of these
            // two entries are not carried over to the other.
            _entitySettings.Add("placeholder_build_tower", new EntitySettings
            {
                Flags = EntityFlags.Tower | EntityFlags.Placeholder,
                PrefabName = "placeholder_tower",
                ActiveModes = EntityActiveModes.StartAndPause,
                Modifiers = new[] {
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 10f }
                },
                ModifiersFromSource = new[]{
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 1f },
                    new ModifierSettings { ModType = ModifierTypes.Damage, Value = 1f },
                    new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 1f },
                    new ModifierSettings { ModType = ModifierTypes.Cooldown, Value = 1f },
                    new ModifierSettings { ModType = ModifierTypes.Effectiveness, Value = 1f },
                    new ModifierSettings { ModType = ModifierTypes.Duration, Value = 1f },
                    new ModifierSettings { ModType = ModifierTypes.MaxUpgradeLevel, Value = 1f },
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings {
                        SpawnDuration = 0f,
                        AliveDuration = -1,
                        DeadDuration = 0f,
                        DespawnDuration = 0,
                    },
                    new HighlightComponentSettings(),
                    new UpgradeComponentSettings()
                }
            });

            // Magic placeholder that takes only Range from its source, with no highlight
            // component. Its state switcher uses -1 for DeadDuration where the other inline
            // entries use 0.
            _entitySettings.Add("placeholder_magic", new EntitySettings {
                Flags = EntityFlags.Magic | EntityFlags.Placeholder,
                ActiveModes = EntityActiveModes.StartAndPause,
                PrefabName = "placeholder_magic",
                Modifiers = new[] {
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 10f }
                },
                ModifiersFromSource = new[]{
                    new ModifierSettings { ModType = ModifierTypes.Range, Value = 1f },
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings {
                        SpawnDuration = 0f,
                        AliveDuration = -1,
                        DeadDuration = -1,
                        DespawnDuration = 0,
                    },
                }
            });

            // Writes each dictionary key into its settings' Key property so that code holding only
            // an EntitySettings can get its name. This compiles only because EntitySettings is a
            // reference type, so the assignment updates the stored object without changing the
            // dictionary during enumeration. It covers entries from the category initializers as
            // well as the inline ones, but not settings nested inside components.
            foreach (var kvSettings in _entitySettings) {
                kvSettings.Value.Key = kvSettings.Key;
            }
        }

        /// <summary>
        /// Returns true when every entity whose Flags include HasCard gets a non-null result from
        /// GetCardType for its Key. The bitwise test passes whatever other flags are also set. The
        /// loop checks every entry instead of stopping at the first failure, so one run logs an
        /// error for each entity that lacks a card type.
        /// </summary>
        private static bool ValidationEntityHasCard() {
            var failed = false;
            foreach (var kvSettings in _entitySettings)
                if ((kvSettings.Value.Flags & EntityFlags.HasCard) == EntityFlags.HasCard &&
                    GetCardType(kvSettings.Value.Key) == null) {
                        Log.Error(LogChannels.Systems, "ValidationEntityHasCard : entity " + kvSettings.Value.Key + " hasn't card type!");
                        failed = true;
                }

            // The success message is written only while Application.isPlaying is true. The
            // per-entity errors above are logged whether or not the game is playing.
            if (!failed && UnityEngine.Application.isPlaying) Log.Info(LogChannels.Systems, "ValidationEntityHasCard : all entities have card type");
            return !failed;
        }

        /// <summary>
        /// Unknown names fall back to the shared _defaultEntityViewFxs instead of null, so callers
        /// always get an object. Dictionary.TryGetValue throws ArgumentNullException when name is
        /// null, so a null name is not mapped to the default.
        /// </summary>
        public static EntityViewFxs GetEntityViewFxs(string name) {
            if (_entityViewResources.TryGetValue(name, out EntityViewFxs entityViewFxs))
                return entityViewFxs;
            return _defaultEntityViewFxs;
        }

        /// <summary>
        /// Pairs with GetEntityViewFxs. A fallback result is the _defaultEntityViewFxs object
        /// itself, so comparing against it shows whether the requested name had no entry of its
        /// own.
        /// </summary>
        public static bool IsDefaultEntityViewFxs(EntityViewFxs entityViewFxs) => _defaultEntityViewFxs == entityViewFxs;

        /// <summary>
        /// Recreates the default object and the dictionary before filling them, so references to an
        /// earlier default stop matching IsDefaultEntityViewFxs after a re-run. The category
        /// methods assign through the indexer, which overwrites silently, unlike Add. If two of
        /// them set the same key, the later one wins, in the order Magic, Creeps, Towers, Totems.
        /// </summary>
        private static void InitializeEntityViewResources() {
            _defaultEntityViewFxs = new EntityViewFxs();
            _entityViewResources = new Dictionary<string, EntityViewFxs>();

            InitializeMagicResources();
            InitializeCreepsResources();
            InitializeTowersResources();
            InitializeTotemsResources();
        }

        /// <summary>
        /// Every totem entry plays "totem_spawn_sfx" on spawn. Most pair a kind-specific death
        /// effect with "totem_dying_sfx" on death. damage_totem uses "meteor_magic_sfx" in place of
        /// the dying sound. target_totem and the plain totem have only the dying sound.
        /// </summary>
        private static void InitializeTotemsResources() {
            _entityViewResources["accelerate_totem"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "totem_spawn_sfx"
                },
                OnDeadFxs = new[] {
                    "accelerate_totem_death_fx",
                    "totem_dying_sfx"
                }
            };
            _entityViewResources["buff_totem"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "totem_spawn_sfx"
                },
                OnDeadFxs = new[] {
                    "buff_totem_death_fx",
                    "totem_dying_sfx"
                }
            };
            _entityViewResources["clone_totem"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "totem_spawn_sfx"
                },
                OnDeadFxs = new[] {
                    "clone_totem_death_fx",
                    "totem_dying_sfx"
                }
            };
            _entityViewResources["damage_totem"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "totem_spawn_sfx"
                },
                OnDeadFxs = new[] {
                    "damage_totem_death_fx",
                    "meteor_magic_sfx"
                }
            };
            _entityViewResources["debuff_totem"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "totem_spawn_sfx"
                },
                OnDeadFxs = new[] {
                    "totem_death_fx",
                    "totem_dying_sfx"
                }
            };
            _entityViewResources["heal_totem"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "totem_spawn_sfx"
                },
                OnDeadFxs = new[] {
                    "heal_totem_death_fx",
                    "totem_dying_sfx"
                }
            };
            _entityViewResources["spawner_totem"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "totem_spawn_sfx"
                },
                OnDeadFxs = new[] {
                    "spawner_totem_death_fx",
                    "totem_dying_sfx"
                }
            };
            _entityViewResources["target_totem"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "totem_spawn_sfx"
                },
                OnDeadFxs = new[] {
                    "totem_dying_sfx"
                }
            };
            _entityViewResources["totem"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "totem_spawn_sfx"
                },
                OnDeadFxs = new[] {
                    "totem_dying_sfx"
                }
            };
            // These keys each get their own empty EntityViewFxs rather than relying on the
            // fallback. GetEntityViewFxs therefore returns a distinct object for them, which does
            // not compare equal to the default in IsDefaultEntityViewFxs.
            _entityViewResources["burrow_portal_enter"] = new EntityViewFxs();
            _entityViewResources["burrow_portal_exit"] = new EntityViewFxs();
            _entityViewResources["prime_mine"] = new EntityViewFxs();
            // The small portal defines only a target-hit effect, with no spawn, shoot or death
            // effects.
            _entityViewResources["small_portal"] = new EntityViewFxs {
                OnTargetHitFxs = new[] {
                    "teleport_fx"
                }
            };
        }

        /// <summary>
        /// Each magic or event key maps to effect names for spawn, shoot and/or target hit. Unset
        /// lists keep whatever EntityViewFxs gives by default. Several keys reuse another entry's
        /// names instead of having their own.
        /// </summary>
        private static void InitializeMagicResources() {

            _entityViewResources["clean_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "clean_magic_sfx"
                }
            };
            _entityViewResources["curse_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "curse_magic_sfx"
                }
            };
            _entityViewResources["deadliness_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "deadliness_magic_sfx",
                },
                OnTargetHitFxs = new[] {
                    "knb_hit_fx"
                }
            };
            // Same spawn list as fireball_magic and fireball_magic_foil: the fireball sound plus a
            // strong camera shake. Editing one of these three does not change the others.
            _entityViewResources["detonator_explosion_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "fireball_magic_sfx",
                    "camera_shake_xtr_fx"
                }
            };
            _entityViewResources["fireball_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "fireball_magic_sfx",
                    "camera_shake_xtr_fx"
                }
            };
            _entityViewResources["fireball_magic_foil"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "fireball_magic_sfx",
                    "camera_shake_xtr_fx"
                }
            };
            // Firerain sets only a shoot sound and nothing on spawn, unlike most magic entries
            // here.
            _entityViewResources["firerain_magic"] = new EntityViewFxs {
                OnShootFxs = new[] {
                    "firerain_magic_sfx",
                }
            };
            _entityViewResources["flare_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "flare_magic_sfx"
                }
            };
            _entityViewResources["fog_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "fog_magic_sfx"
                }
            };
            _entityViewResources["frost_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "frost_magic_sfx",
                }
            };
            // The foil variant below differs only in its target-hit effect, "lightning_foil_fx".
            // In contrast, the fireball, prime bomb and thunderball foil entries repeat their base
            // lists exactly.
            _entityViewResources["lightning_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "lightning_magic_sfx",
                },
                OnTargetHitFxs = new[] {
                    "lightning_fx"
                }
            };
            _entityViewResources["lightning_magic_foil"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "lightning_magic_sfx",
                },
                OnTargetHitFxs = new[] {
                    "lightning_foil_fx"
                }
            };
            _entityViewResources["magma_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "magma_magic_sfx",
                }
            };
            // Timestop reuses the storm sound on spawn. On shoot it has the medium camera shake,
            // the same shape as meteor_magic below.
            _entityViewResources["timestop_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "storm_magic_sfx",
                },
                OnShootFxs = new[] {
                    "camera_shake_med_fx"
                }
            };
            _entityViewResources["meteor_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "meteor_magic_sfx",
                },
                OnShootFxs = new[] {
                    "camera_shake_med_fx"
                }
            };
            // The mine trap has a spawn sound and, on shoot, both a visual effect and a separate
            // shoot sound.
            _entityViewResources["mine_trap_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "mine_magic_sfx",
                },
                OnShootFxs = new[] {
                    "mine_trap_fx",
                    "mine_magic_shoot_sfx"
                }
            };
            _entityViewResources["night_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "night_magic_sfx",
                }
            };
            _entityViewResources["poison_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "poison_magic_sfx"
                }
            };
            _entityViewResources["prime_bomb_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "prime_bomb_magic_sfx"
                }
            };
            _entityViewResources["prime_bomb_magic_foil"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "prime_bomb_magic_sfx"
                }
            };
            // Both prime explosion entries use only OnShootFxs, each array holding a visual and a
            // sound name. The foil entry swaps in the foil visual and keeps the same sound.
            _entityViewResources["prime_explosion_magic"] = new EntityViewFxs {
                OnShootFxs = new[] {
                    "prime_explosion_fx", "prime_explosion_magic_sfx"
                }
            };
            _entityViewResources["prime_explosion_magic_foil"] = new EntityViewFxs {
                OnShootFxs = new[] {
                    "prime_explosion_foil_fx", "prime_explosion_magic_sfx"
                }
            };
            // Shield and deadliness share "knb_hit_fx" as their target-hit effect.
            _entityViewResources["shield_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "shield_magic_sfx", 
                },
                OnTargetHitFxs = new[] {
                    "knb_hit_fx"
                }
            };
            // Reuses the shield spawn sound but has no target-hit effect.
            _entityViewResources["vision_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "shield_magic_sfx",
                },
            };
            // storm_magic and storm_event share the spawn sound and target-hit effect. The event's
            // shoot list leaves out "lightning_magic_fx" and keeps only the sound.
            _entityViewResources["storm_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "storm_magic_sfx"
                },
                OnShootFxs = new[] {
                    "lightning_magic_fx", "lightning_magic_sfx"
                },
                OnTargetHitFxs = new[] {
                    "lightning_fx"
                }
            };
            _entityViewResources["storm_event"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "storm_magic_sfx"
                },
                OnShootFxs = new[] {
                    "lightning_magic_sfx"
                },
                OnTargetHitFxs = new[] {
                    "lightning_fx"
                }
            };
            _entityViewResources["target_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "target_magic_sfx"
                }
            };
            _entityViewResources["thunderball_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "thunderball_magic_shoot_sfx"
                }
            };
            _entityViewResources["thunderball_magic_foil"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "thunderball_magic_shoot_sfx"
                }
            };
            _entityViewResources["tornado_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "tornado_magic_sfx"
                }
            };
            // The tornado event has its own spawn sound, separate from tornado_magic's.
            _entityViewResources["tornado_event"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "tornado_event_sfx"
                }
            };
            // Volcano and pumpkin both reuse "magma_magic_sfx" rather than having their own spawn
            // sounds.
            _entityViewResources["volcano_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "magma_magic_sfx"
                }
            };
            _entityViewResources["pumpkin_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "magma_magic_sfx"
                }
            };
            _entityViewResources["wind_event"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "wind_event_sfx"
                }
            };
            // blind_event reuses the wind event's spawn sound.
            _entityViewResources["blind_event"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "wind_event_sfx"
                }
            };
            // wind_magic has its own sound, separate from the "wind_event_sfx" shared by
            // wind_event and blind_event.
            _entityViewResources["wind_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "wind_magic_sfx"
                }
            };
            _entityViewResources["witch_magic"] = new EntityViewFxs {
                OnSpawnFxs = new[] {
                    "witch_magic_sfx"
                }
            };
        }
    }
}
