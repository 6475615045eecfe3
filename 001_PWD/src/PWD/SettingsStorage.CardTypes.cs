/*
 * Builds the game's full catalogue of card definitions in one step and publishes it as a lookup
 * keyed by card Id in the shared `_cardTypes` field of the static partial `SettingsStorage` class.
 * `InitializeCardTypes` constructs one object per card, using the subclass that fits its kind
 * (creeps, bosses, towers, magics, anomalies, totems, events, runes and crew members). Each
 * object's properties are set through object initializers. Many entries name other cards by string
 * key in their `Counters`, `JobTargets` and `DeckExclusive` arrays, so the catalogue is a web of
 * cross-references rather than a flat list. Once the array is built, the method scans it for
 * repeated Ids and logs them. Only then is the array turned into the dictionary that the rest of
 * the class reads.
 */
using System;
using System.Linq;

namespace PWD
{
    public static partial class SettingsStorage
    {
		/// <summary>
		/// Rebuilds the catalogue from scratch on every call and replaces `_cardTypes` with a new
		/// dictionary, so any earlier contents are dropped rather than merged. Code in the class
		/// that reads `_cardTypes` sees none of these definitions until this method has run to the
		/// end. The array itself is local, so only the dictionary outlives the call.
		/// </summary>
		private static void InitializeCardTypes ()
		{
			// Holds every card definition in one array, grouped by the section comments, though
			// the grouping and order carry no meaning once the dictionary is built.
			// Cross-reference arrays such as `Counters`, `JobTargets` and `DeckExclusive` hold
			// plain strings, so renaming a card's key means every string that points at it must be
			// changed by hand. Nothing here checks those strings against the entries.
			// `ShardsForAssemble` often follows the same ladder as the `RarityShardsForAssemble`
			// arrays of the enchant entries: 2 for rarity 0, 5 for 1,
			// `DEFAULT_TOWER_BASE_MAX_USE_COUNT` for 2, 25 for 3 and 100 above. Some entries
			// differ, for example `epic_sanken_tower` at rarity 3 uses the constant, so each value
			// stands on its own. `DEFAULT_TOWER_BASE_MAX_USE_COUNT` is also reused as a shard
			// count and as a `BaseUseCount`, so changing it moves all of those values together.
			var cardTypes = new CardType[] {
                // common
                new CreepCardType ("fast_creep", "fast_creep", 800) { BaseRarity = 0 },
                new CreepCardType ("small_creep", "small_creep", 801) { BaseRarity = 0 },
                new CreepCardType ("large_creep", "large_creep", 802) { BaseRarity = 0 },
                new CreepCardType ("swarm_creep", "swarm_creep", 803) { BaseRarity = 0 },
                new CreepCardType ("rats_creep", "rats_creep", 804) { BaseRarity = 0 },

                // uncommon
                new CreepCardType ("carrier_creep", "carrier_creep", 805) { BaseRarity = 1 },
                new CreepCardType ("immune_creep", "immune_creep", 806) { BaseRarity = 3 },
                new CreepCardType ("witcher_creep", "witcher_creep", 807) { BaseRarity = 1 },
                new CreepCardType ("dodger_creep", "dodger_creep", 808) { BaseRarity = 3 },
                new CreepCardType ("adventurer_creep", "adventurer_creep", 809) { BaseRarity = 1 },
                new CreepCardType ("glowworms_creep", "glowworms_creep", 810) { BaseRarity = 1 },

                // rare
                new CreepCardType ("base_creep", "base_creep", 811) { BaseRarity = 2,
                    Counters = new[] {
                        "clean_tower", "witcher_tower", "witcher_tower_foil", "order_tower"
                    }
                },

                // epic
                new CreepCardType ("bomber_creep", "bomber_creep", 812) { BaseRarity = 3,
                    Counters = new[] {
                        "shoot_tower", "shoot_tower_foil", "shield_magic", "engineer_tower", "horrifying_tower", "horrifying_tower_foil", "shiny_crest_tower", "witch_magic", "vision_magic", "banshee_tower"
                    }
                },
                new CreepCardType ("bomber_zone51_creep", "bomber_zone51_creep", 945) { BaseRarity = 3,
                    Counters = new[] {
                        "shoot_zone51_tower", "shoot_tower", "shoot_tower_foil", "shield_magic", "engineer_tower", "horrifying_tower", "horrifying_tower_foil", "shiny_crest_tower", "witch_magic", "vision_magic", "banshee_tower"
                    }
                },
                new CreepCardType ("mage_creep", "mage_creep", 813) { BaseRarity = 3,
                    Counters = new[] {
                        "clean_tower", "witcher_tower", "witcher_tower_foil", "horrifying_tower", "horrifying_tower_foil", "shiny_crest_tower", "witch_magic", "banshee_tower", "order_tower"
                    }
                },
                new CreepCardType ("pollywog_creep", "pollywog_creep", 814) { BaseRarity = 2,
                    Counters = new[] {
                        "wind_magic", "xray_tower", "flare_magic", "vision_magic", "fly_eye_tower", "fly_eye_tower_foil", "fly_bat_tower"
                    }
                },

                new CreepCardType ("fly_creep", "fly_creep", 815) { BaseRarity = 1,
                    Counters = new[] {
                        "l_air_tower", "l_air_tower_foil", "air_tower", "air_tower_foil", "storm_magic", "xray_tower_foil"
                    }
                },
                new CreepCardType ("fly_zone51_creep", "fly_zone51_creep", 952) { BaseRarity = 1,
                    Counters = new[] {
                        "ufo_zone51_tower", "l_air_tower", "l_air_tower_foil", "air_tower", "air_tower_foil", "storm_magic", "xray_tower_foil"
                    }
                },
                new CreepCardType ("robot_creep", "robot_creep", 816) { BaseRarity = 1,
                    Counters = new[] {
                        "l_shoot_tower", "l_shoot_tower_foil", "sniper_tower", "sniper_tower_foil", "chain_tower"
                    }
                },
                new CreepCardType ("stealth_creep", "stealth_creep", 817) { BaseRarity = 1,
                    Counters = new[] {
                        "flare_tower", "flare_tower_foil", "flare_magic", "radiation_tower", "vision_magic", "fly_eye_tower", "fly_eye_tower_foil", "fly_bat_tower", "ghost_tower"
                    }
                },
                new CreepCardType ("stealth_zone51_creep", "stealth_zone51_creep", 951) { BaseRarity = 1,
                    Counters = new[] {
                        "flare_zone51_tower", "flare_tower"
                    }
                },
                new CreepCardType ("yeti_creep", "yeti_creep", 818) { BaseRarity = 3,
                    Counters = new[] {
                        "ice_tower", "ice_tower_foil", "snow_tower", "witcher_tower", "witcher_tower_foil", "vision_magic"
                    }
                },
                new CreepCardType ("mole_creep", "mole_creep", 819) { BaseRarity = 2,
                    Counters = new[] {
                        "sanken_tower", "prime_explosion_magic", "magma_magic", "trample_tower", "trample_tower_foil"
                    }
                },
                new CreepCardType ("worm_creep", "worm_creep", 820) { BaseRarity = 2,
                    Counters = new[] {
                        "sanken_tower", "stun_tower", "stun_tower_foil", "magma_magic", "trample_tower", "trample_tower_foil"
                    }
                },
                new CreepCardType ("teleporter_creep", "teleporter_creep", 821) { BaseRarity = 3,
                    Counters = new[] {
                        "assault_tower", "assault_tower_foil", "sniper_tower", "sniper_tower_foil", "burst_fire_tower", "zap_tower", "zap_tower_foil"
                    }
                },
                new CreepCardType ("ghoul_creep", "ghoul_creep", 822) { BaseRarity = 2,
                    Counters = new[] {
                        "dragon_tower", "dragon_tower_foil", "cone_tower", "cone_tower_foil", "volcano_tower", "volcano_tower_foil", "ufo_tower", "ufo_tower_foil"
                    }
                },
                new CreepCardType ("zombie_creep", "zombie_creep", 823) { BaseRarity = 2,
                    Counters = new[] {
                        "fireball_magic", "prime_bomb_magic", "dragon_tower", "dragon_tower_foil", "cone_tower", "cone_tower_foil", "firerain_magic", "volcano_tower", "volcano_tower_foil", "ufo_tower", "ufo_tower_foil"
                    }
                },
                new CreepCardType ("swarm_fly_creep", "swarm_fly_creep", 824) { BaseRarity = 1,
                    Counters = new[] {
                        "air_poison_tower", "air_poison_tower_foil", "storm_magic"
                    }
                },
                new CreepCardType ("zeppelin_creep", "zeppelin_creep", 825) { BaseRarity = 2,
                    Counters = new[] {
                        "shield_magic", "air_tower", "air_tower_foil", "storm_magic", "vision_magic", "xray_tower_foil"
                    }
                },

                // boss
                new BossCardType ("necromancer_boss_creep", "necromancer_boss_creep", 850) { BaseRarity = 3,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "dragon_tower", "dragon_tower_foil", "cone_tower", "cone_tower_foil", "witch_magic", "horrifying_tower", "horrifying_tower_foil", "shiny_crest_tower", "ufo_tower", "ufo_tower_foil", "banshee_tower"
                    }
                },
                new BossCardType ("forester_boss_creep", "forester_boss_creep", 851) { BaseRarity = 0,
                    Role = CardRole.Buffer,
                    Counters = new[] {
                        "l_shoot_tower", "l_shoot_tower_foil", "sniper_tower", "sniper_tower_foil", "ice_tower", "ice_tower_foil", "chain_tower", "witcher_tower", "witcher_tower_foil"
                    }
                },
                new BossCardType ("bronnerog_boss_creep", "bronnerog_boss_creep", 852) { BaseRarity = 0,
                    Role = CardRole.Tank
                },
                new BossCardType ("urdshas_boss_creep", "urdshas_boss_creep", 853) { BaseRarity = 4,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "dragon_tower", "dragon_tower_foil", "cone_tower", "cone_tower_foil", "target_magic", "witch_magic", "horrifying_tower", "horrifying_tower_foil", "shiny_crest_tower", "ufo_tower", "ufo_tower_foil", "banshee_tower"
                    }
                },
                new BossCardType ("harpy_boss_creep", "harpy_boss_creep", 854) { BaseRarity = 0,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "l_air_tower", "l_air_tower_foil", "air_tower", "air_tower_foil", "storm_magic", "xray_tower_foil"
                    }
                },
                new BossCardType ("champion_boss_creep", "champion_boss_creep", 855) { BaseRarity = 4,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "witch_magic", "thistle_tower"
                    }
                },
                new BossCardType ("catboss_creep", "catboss_creep", 856) { BaseRarity = 2,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "wind_magic", "xray_tower", "flare_magic", "witch_magic", "vision_magic", "fly_eye_tower", "fly_eye_tower_foil", "fly_bat_tower"
                    }
                },
                new BossCardType ("obscure_boss_creep", "obscure_boss_creep", 857) { BaseRarity = 0,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "flare_tower", "flare_tower_foil", "flare_magic", "vision_magic", "fly_eye_tower", "fly_eye_tower_foil", "fly_bat_tower", "ghost_tower"
                    }
                },
                new BossCardType ("miniboss_creep", "miniboss_creep", 858) { BaseRarity = 2,
                    Role = CardRole.Tank
                },
                new BossCardType ("mountain_king_boss_creep", "mountain_king_boss_creep", 859) { BaseRarity = 3,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "ice_tower", "ice_tower_foil", "target_magic", "witch_magic", "witcher_tower", "witcher_tower_foil", "horrifying_tower", "horrifying_tower_foil", "shiny_crest_tower", "vision_magic", "banshee_tower"
                    }
                },
                new BossCardType ("dragon_boss_creep", "dragon_boss_creep", 860) { BaseRarity = 4,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "shield_magic", "air_tower", "air_tower_foil", "engineer_tower", "vision_magic", "xray_tower_foil"
                    }
                },
                new BossCardType ("goblin_boss_creep", "goblin_boss_creep", 861) { BaseRarity = 2,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "shoot_tower", "shoot_tower_foil", "shiny_crest_tower", "target_magic", "shield_magic", "engineer_tower", "witch_magic", "vision_magic"
                    }
                },
                new BossCardType ("voodoo_boss_creep", "voodoo_boss_creep", 862) { BaseRarity = 1,
                    Role = CardRole.Tank,
                    Counters = new[] {
                        "ice_tower", "ice_tower_foil", "witcher_tower", "witcher_tower_foil"
                    }
                },
                new BossCardType ("scarecrow_boss_creep", "scarecrow_boss_creep", 863) { BaseRarity = 3,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "l_shoot_tower", "l_shoot_tower_foil", "sniper_tower", "sniper_tower_foil", "chain_tower"
                    }
                },
                new BossCardType ("druid_boss_creep", "druid_boss_creep", 864) { BaseRarity = 1,
                    Role = CardRole.Buffer,
                    Counters = new[] {
                        "clean_tower", "target_magic", "witch_magic", "witcher_tower", "witcher_tower_foil", "horrifying_tower", "horrifying_tower_foil", "shiny_crest_tower", "banshee_tower", "order_tower"
                    }
                },
                new BossCardType ("witchdoctor_boss_creep", "witchdoctor_boss_creep", 865) { BaseRarity = 3,
                    Role = CardRole.Buffer,
                    Counters = new[] {
                        "clean_tower", "witch_magic", "witcher_tower", "witcher_tower_foil", "horrifying_tower", "horrifying_tower_foil", "shiny_crest_tower", "banshee_tower", "order_tower"
                    }
                },
                new BossCardType ("frostmage_boss_creep", "frostmage_boss_creep", 866) { BaseRarity = 1,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "ice_tower", "ice_tower_foil", "snow_tower", "witch_magic"
                    }
                },
                new BossCardType ("scavenger_boss_creep", "scavenger_boss_creep", 867) { BaseRarity = 1,
                    Role = CardRole.Tank,
                },
                new BossCardType ("firemage_boss_creep", "firemage_boss_creep", 868) { BaseRarity = 3,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "shoot_tower", "shoot_tower_foil", "shiny_crest_tower", "shield_magic", "engineer_tower", "vision_magic"
                    }
                },
                new BossCardType ("carrier_boss_creep", "carrier_boss_creep", 869) { BaseRarity = 2,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "shoot_tower", "shoot_tower_foil", "shiny_crest_tower", "shield_magic", "engineer_tower", "vision_magic"
                    }
                },
                new BossCardType ("carrier_zone51_boss_creep", "carrier_zone51_boss_creep", 946) { BaseRarity = 2,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "shoot_zone51_tower", "shoot_tower", "shoot_tower_foil", "shiny_crest_tower", "shield_magic", "engineer_tower", "vision_magic"
                    }
                },
                new BossCardType ("teamster_boss_creep", "teamster_boss_creep", 870) { BaseRarity = 4,
                    Role = CardRole.Buffer,
                    Counters = new[] {
                        "clean_tower", "witch_magic", "witcher_tower", "witcher_tower_foil", "order_tower"
                    }
                },
                new BossCardType ("primemage_boss_creep", "primemage_boss_creep", 871) { BaseRarity = 4,
                    Role = CardRole.Tank,
                },
                new BossCardType ("immune_boss_creep", "immune_boss_creep", 872) { BaseRarity = 0,
                    Role = CardRole.Tank,
                },
                new BossCardType ("glowworms_boss_creep", "glowworms_boss_creep", 873) { BaseRarity = 2,
                    Role = CardRole.Tank,
                },
                new BossCardType ("ghoul_boss_creep", "ghoul_boss_creep", 874) { BaseRarity = 1,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "dragon_tower", "dragon_tower_foil", "cone_tower", "cone_tower_foil", "ufo_tower", "ufo_tower_foil"
                    }
                },
                new BossCardType ("main_boss_creep", "main_boss_creep", 875) { BaseRarity = 0,
                    Role = CardRole.Buffer,
                    Counters = new[] {
                        "sanken_tower", "target_magic", "magma_magic", "trample_tower", "trample_tower_foil", "witch_magic"
                    }
                },
                new BossCardType ("zeppelin_boss_creep", "zeppelin_boss_creep", 876) { BaseRarity = 3,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "air_poison_tower", "air_poison_tower_foil", "target_magic", "storm_magic", "air_tower", "air_tower_foil", "xray_tower_foil"
                    }
                },
                new BossCardType ("forwarder_boss_creep", "forwarder_boss_creep", 877) { BaseRarity = 2,
                    Role = CardRole.Tank,
                },
                new BossCardType ("worm_boss_creep", "worm_boss_creep", 878) { BaseRarity = 4,
                    Role = CardRole.Special,
                    Counters = new[] {
                        "sanken_tower", "stun_tower", "stun_tower_foil", "magma_magic", "trample_tower", "trample_tower_foil"
                    }
                },

                // towers
                new TowerCardType ("l_shoot_tower", "l_shoot_tower", 200) { BaseRarity = 0, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 2, RuneAbilityLocalizationKey = "penetration_ability_type", RuneAffectsChance = true},
                new TowerCardType ("l_shoot_tower_foil", "l_shoot_tower_foil", 245) { BaseRarity = 0, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 2, RuneAbilityLocalizationKey = "penetration_ability_type", RuneAffectsChance = true},
                new TowerCardType ("mortar_tower", "mortar_tower", 201) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 25, DeckExclusive = new[] {"mortar_tower_foil", "mythic_mortar_tower", "mythic2_mortar_tower"} },
                new TowerCardType ("mortar_tower_foil", "mortar_tower_foil", 264) { BaseRarity = 3, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 25, DeckExclusive = new[] {"mortar_tower", "mythic_mortar_tower", "mythic2_mortar_tower"} },
                new TowerCardType ("aoe_stun_tower", "aoe_stun_tower", 202) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "stun_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true},
                new TowerCardType ("dragon_tower", "dragon_tower", 203) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "dot_burn_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("dragon_tower_foil", "dragon_tower_foil", 262) { BaseRarity = 2, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "dot_burn_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("cone_tower", "cone_tower", 204) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "dot_burn_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("cone_tower_foil", "cone_tower_foil", 263) { BaseRarity = 3, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "dot_burn_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("tooth_tower", "tooth_tower", 205) { BaseRarity = 0, BaseUseCount = 6, BaseMaxUseCount = 8, MaxUseCountBonus = 2, Role = CardRole.Damage, ShardsForAssemble = 2},
                new TowerCardType ("tooth_tower_foil", "tooth_tower_foil", 270) { BaseRarity = 0, BaseFoilLevel = 1, BaseUseCount = DEFAULT_TOWER_BASE_MAX_USE_COUNT, BaseMaxUseCount = 12, MaxUseCountBonus = 2, Role = CardRole.Damage, ShardsForAssemble = 2},
                new TowerCardType ("frost_tower", "frost_tower", 206) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("super_frost_tower", "super_frost_tower", 249) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("flare_tower", "flare_tower", 207) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, JobTargets = new[] { "stealth_creep"}, DeckExclusive = new[]{"flare_tower_foil", "flare_zone51_tower"}},
                new TowerCardType ("flare_tower_foil", "flare_tower_foil", 250) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, JobTargets = new[] { "stealth_creep"}, DeckExclusive = new[]{"flare_tower", "flare_zone51_tower"}},
                new TowerCardType ("flare_zone51_tower", "flare_zone51_tower", 949) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, JobTargets = new[] { "stealth_creep"}, DeckExclusive = new[]{"flare_tower", "flare_tower_foil"}},
                new TowerCardType ("shoot_tower", "shoot_tower", 208) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, DeckExclusive = new[]{"shoot_tower_foil", "shoot_zone51_tower"} },
                new TowerCardType ("shoot_tower_foil", "shoot_tower_foil", 251) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, DeckExclusive = new[]{"shoot_tower", "shoot_zone51_tower"} },
                new TowerCardType ("shoot_zone51_tower", "shoot_zone51_tower", 947) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, DeckExclusive = new[]{"shoot_tower", "shoot_tower_foil"} },
                new TowerCardType ("l_air_tower", "l_air_tower", 209) { BaseRarity = 0, BaseUseCount = 2, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 2, JobTargets = new[] { "fly_creep", "swarm_fly_creep", "zeppelin_creep", "zeppelin_boss_creep"}},
                new TowerCardType ("l_air_tower_foil", "l_air_tower_foil", 252) { BaseRarity = 0, BaseFoilLevel = 1, BaseUseCount = 2, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 2, JobTargets = new[] { "fly_creep", "swarm_fly_creep", "zeppelin_creep", "zeppelin_boss_creep"}},
                new TowerCardType ("stun_tower", "stun_tower", 210) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "stun_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true},
                new TowerCardType ("stun_tower_foil", "stun_tower_foil", 253) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "stun_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true},
                new TowerCardType ("xray_tower", "xray_tower", 211) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25},
                new TowerCardType ("xray_tower_foil", "xray_tower_foil", 269) { BaseRarity = 3, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25},
                new TowerCardType ("poison_tower", "poison_tower", 212) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "dot_poison_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("poison_tower_foil", "poison_tower_foil", 254) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "dot_poison_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("ray_tower", "ray_tower", 213) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "sun_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("ray_tower_foil", "ray_tower_foil", 288) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "sun_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("air_tower", "air_tower", 214) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25, JobTargets = new[] { "fly_creep", "swarm_fly_creep", "zeppelin_creep", "zeppelin_boss_creep"}},
                new TowerCardType ("air_tower_foil", "air_tower_foil", 275) { BaseRarity = 3, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25, JobTargets = new[] { "fly_creep", "swarm_fly_creep", "zeppelin_creep", "zeppelin_boss_creep"}},
                new TowerCardType ("sniper_tower", "sniper_tower", 215) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "penetration_ability_type", RuneAffectsChance = true, DeckExclusive = new[]{"sniper_zone51_tower", "sniper_tower_foil", "legend_sniper_tower"}},
                new TowerCardType ("sniper_zone51_tower", "sniper_zone51_tower", 950) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "penetration_ability_type", RuneAffectsChance = true, DeckExclusive = new[]{"sniper_tower", "sniper_tower_foil", "legend_sniper_tower"}},
                new TowerCardType ("sniper_tower_foil", "sniper_tower_foil", 255) { BaseRarity = 2, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "penetration_ability_type", RuneAffectsChance = true, DeckExclusive = new[]{"sniper_tower", "sniper_zone51_tower"}},
                new TowerCardType ("zap_tower", "zap_tower", 216) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "sun_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("zap_tower_foil", "zap_tower_foil", 286) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "sun_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("thistle_tower", "thistle_tower", 267) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "totemdamage_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("t_shoot_tower", "t_shoot_tower", 217) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "totemdamage_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("t_shoot_tower_foil", "t_shoot_tower_foil", 256) { BaseRarity = 2, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "totemdamage_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("l_frost_tower", "l_frost_tower", 218) { BaseRarity = 0, BaseUseCount = 2, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 2, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("l_frost_tower_foil", "l_frost_tower_foil", 257) { BaseRarity = 0, BaseFoilLevel = 1, BaseUseCount = 2, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 2, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("l_poison_tower", "l_poison_tower", 219) { BaseRarity = 0, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 2, RuneAbilityLocalizationKey = "dot_poison_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("super_l_poison_tower", "super_l_poison_tower", 247) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "dot_poison_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("assault_tower", "assault_tower", 220) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 5},
                new TowerCardType ("assault_tower_foil", "assault_tower_foil", 258) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 5},
                new TowerCardType ("burst_fire_tower", "burst_fire_tower", 221) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 25},
                new TowerCardType ("burst_fire_tower_foil", "burst_fire_tower_foil", 268) { BaseRarity = 3, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 25},
                new TowerCardType ("ice_tower", "ice_tower", 222) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "primeexplosion_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("ice_tower_foil", "ice_tower_foil", 274) { BaseRarity = 2, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "primeexplosion_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("curse_tower", "curse_tower", 223) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "curse_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("super_curse_tower", "super_curse_tower", 259) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "curse_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("knb_tower", "knb_tower", 224) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 5},
                new TowerCardType ("super_knb_tower", "super_knb_tower", 248) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 25},
                new TowerCardType ("chain_tower", "chain_tower", 225) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 8, MaxUseCountBonus = 2, Role = CardRole.Counter, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "penetration_ability_type", RuneAffectsChance = true},
                new TowerCardType ("machinegun_tower", "machinegun_tower", 226) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT},
                new TowerCardType ("super_machinegun_tower", "super_machinegun_tower", 246) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 25},
                new TowerCardType ("ufo_tower", "ufo_tower", 227) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "dot_burn_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true, DeckExclusive = new[]{"ufo_tower_foil", "ufo_zone51_tower"} },
                new TowerCardType ("ufo_tower_foil", "ufo_tower_foil", 279) { BaseRarity = 3, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "dot_burn_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true, DeckExclusive = new[]{"ufo_tower", "ufo_zone51_tower"} },
                new TowerCardType ("fly_shoot_tower", "fly_shoot_tower", 277) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 100},
                new TowerCardType ("fly_shoot_tower_foil", "fly_shoot_tower_foil", 280) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 100},
                new TowerCardType ("fly_electric_tower", "fly_electric_tower", 278) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 100},
                new TowerCardType ("fly_electric_tower_foil", "fly_electric_tower_foil", 281) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 100},
                new TowerCardType ("fly_eye_tower", "fly_eye_tower", 282) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 100},
                new TowerCardType ("fly_eye_tower_foil", "fly_eye_tower_foil", 283) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 100},
                new TowerCardType ("fly_trample_tower", "fly_trample_tower", 284) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "stun_ability_type", RuneAffectsDuration = true},
                new TowerCardType ("fly_trample_tower_foil", "fly_trample_tower_foil", 285) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "stun_ability_type", RuneAffectsDuration = true},
                new TowerCardType ("zone_shoot_tower", "zone_shoot_tower", 228) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, DeckExclusive = new[]{"mythic_zone_shoot_tower", "zone_shoot_tower_foil"} },
                new TowerCardType ("zone_shoot_tower_foil", "zone_shoot_tower_foil", 260) { BaseRarity = 2, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, DeckExclusive = new[]{"mythic_zone_shoot_tower", "zone_shoot_tower"} },
                new TowerCardType ("air_poison_tower", "air_poison_tower", 229) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "dot_poison_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true,
                    JobTargets = new[] { "swarm_fly_creep", "zeppelin_boss_creep"}
                },
                new TowerCardType ("air_poison_tower_foil", "air_poison_tower_foil", 261) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "dot_poison_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true,
                    JobTargets = new[] { "swarm_fly_creep", "zeppelin_boss_creep"}
                },
                new TowerCardType ("snow_tower", "snow_tower", 230) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("volcano_tower", "volcano_tower", 231) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "lava_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("volcano_tower_foil", "volcano_tower_foil", 287) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "lava_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("trample_tower", "trample_tower", 232) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25, JobTargets = new[] { "mole_creep", "worm_creep", "main_boss_creep", "burrow_portal_enter"}},
                new TowerCardType ("trample_tower_foil", "trample_tower_foil", 265) { BaseRarity = 3, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25, RuneAffectsDuration = true, RuneAffectsEffectiveness = true, JobTargets = new[] { "mole_creep", "worm_creep", "main_boss_creep", "burrow_portal_enter"} },
                new TowerCardType ("sanken_tower", "sanken_tower", 233) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, JobTargets = new[] { "mole_creep", "worm_creep", "main_boss_creep", "burrow_portal_enter" }, DeckExclusive = new[]{"epic_sanken_tower", "sanken_tower_foil"}},
                new TowerCardType ("sanken_tower_foil", "sanken_tower_foil", 273) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, JobTargets = new[] { "mole_creep", "worm_creep", "main_boss_creep", "burrow_portal_enter" }, DeckExclusive = new[]{"epic_sanken_tower", "sanken_tower"}},
                new TowerCardType ("detonator_tower", "detonator_tower", 234) { BaseRarity = 3, BaseUseCount = 2, BaseMaxUseCount = DEFAULT_TOWER_BASE_MAX_USE_COUNT, MaxUseCountBonus = 5, Role = CardRole.Damage, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "detonation_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("detonator_tower_foil", "detonator_tower_foil", 276) { BaseRarity = 3, BaseFoilLevel = 1, BaseUseCount = 2, BaseMaxUseCount = DEFAULT_TOWER_BASE_MAX_USE_COUNT, MaxUseCountBonus = 5, Role = CardRole.Damage, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "detonation_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("electric_tower", "electric_tower", 235) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 100},
                new TowerCardType ("collapsible_tower", "collapsible_tower", 236) { BaseRarity = 0, BaseUseCount = 2, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 2},
                new TowerCardType ("collapsible_tower_foil", "collapsible_tower_foil", 271) { BaseRarity = 0, BaseFoilLevel = 1, BaseUseCount = 2, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 2 },
                new TowerCardType ("radiation_tower", "radiation_tower", 237) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "dot_other_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("clean_tower", "clean_tower", 238) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "cleansing_ability_type", RuneAffectsDuration = true, JobTargets = new[] { "ghoul_creep", "base_creep", "mage_creep", "witchdoctor_boss_creep", "teamster_boss_creep", "urdshas_boss_creep"}},
                new TowerCardType ("clean_tower_foil", "clean_tower_foil", 272) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "cleansing_ability_type", RuneAffectsDuration = true, JobTargets = new[] { "ghoul_creep", "base_creep", "mage_creep", "witchdoctor_boss_creep", "teamster_boss_creep", "urdshas_boss_creep"}},
                new TowerCardType ("witcher_tower", "witcher_tower", 239) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "cleansing_ability_type", RuneAffectsDuration = true, JobTargets = new[] { "ghoul_creep", "base_creep", "mage_creep", "immune_creep", "glowworm_creep", "witcher_creep", "yeti_creep", "witchdoctor_boss_creep", "teamster_boss_creep", "mountain_king_boss_creep", "urdshas_boss_creep" }, DeckExclusive = new[]{"witcher_tower_foil"}},
                new TowerCardType ("witcher_tower_foil", "witcher_tower_foil", 959) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "cleansing_ability_type", RuneAffectsDuration = true, JobTargets = new[] { "ghoul_creep", "base_creep", "mage_creep", "immune_creep", "glowworm_creep", "witcher_creep", "yeti_creep", "witchdoctor_boss_creep", "teamster_boss_creep", "mountain_king_boss_creep", "urdshas_boss_creep" }, DeckExclusive = new[]{"witcher_tower"}},
                new TowerCardType ("buff_tower", "buff_tower", 240) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 100, DeckExclusive = new[] { "buff_tower_foil" }, RuneAbilityLocalizationKey = "sun_ability_type", RuneAffectsEffectiveness = true},
                new TowerCardType ("buff_tower_foil", "buff_tower_foil", 957) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "sun_ability_type", RuneAffectsEffectiveness = true, DeckExclusive = new[] { "buff_tower" }, },
                new TowerCardType ("engineer_tower", "engineer_tower", 241) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "repair_ability_type", RuneAffectsEffectiveness = true, JobTargets = new[] { "goblin_creep", "zeppelin_creep", "goblin_boss_creep", "firemage_boss_creep", "carrier_boss_creep", "dragon_boss_creep", "tornado_event", "storm_event" }, DeckExclusive = new[]{"engineer_zone51_tower"}},
                new TowerCardType ("engineer_zone51_tower", "engineer_zone51_tower", 948) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "repair_ability_type", RuneAffectsEffectiveness = true, JobTargets = new[] { "goblin_creep", "zeppelin_creep", "goblin_boss_creep", "firemage_boss_creep", "carrier_boss_creep", "dragon_boss_creep", "tornado_event", "storm_event" }, DeckExclusive = new[]{"engineer_tower"}},
                new TowerCardType ("horrifying_tower", "horrifying_tower", 242) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "fear_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true, DeckExclusive = new[] { "horrifying_tower_foil" }},
                new TowerCardType ("horrifying_tower_foil", "horrifying_tower_foil", 958) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "fear_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true, DeckExclusive = new[] { "horrifying_tower" }},
                new TowerCardType ("shiny_crest_tower", "shiny_crest_tower", 266) { BaseRarity = 4, BaseFoilLevel = 1, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "fear_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true},
                new TowerCardType ("use_enchant_tower", "use_enchant_tower", 243) { BaseRarity = 0, BaseUseCount = 0, BaseMaxUseCount = 0, MaxUseCountBonus = 0, Role = CardRole.UseEnchant, ShardsDependFromRarity = true,
                    RarityShardsForAssemble = new[] {
                        2,
                        5,
                        DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                        25,
                        100,
                        100,
                        100
                    }
                },
                new TowerCardType ("fuse_enchant_tower", "fuse_enchant_tower", 244) { BaseRarity = 0, BaseUseCount = 0, BaseMaxUseCount = 0, MaxUseCountBonus = 0, Role = CardRole.FuseEnchant },

                // mythic
                new TowerCardType ("spider_nest_tower", "spider_nest_tower", 289) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.Service,
                    ShardsForAssemble = 100, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("ghost_tower", "ghost_tower", 290) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.Damage,
                    ShardsForAssemble = 100, RuneAbilityLocalizationKey = "flare_ability_type", RuneAffectsDuration = true},
                new TowerCardType ("pumpkin_tower", "pumpkin_tower", 291) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.AreaDamage,
                    ShardsForAssemble = 100, RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("fly_bat_tower", "fly_bat_tower", 292) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.Counter,
                    ShardsForAssemble = 100, RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("banshee_tower", "banshee_tower", 293) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.Service,
                    ShardsForAssemble = 100, RuneAbilityLocalizationKey = "curse_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("order_tower", "order_tower", 294) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.Service,
                    ShardsForAssemble = 100, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new TowerCardType ("chaos_tower", "chaos_tower", 295) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.Service,
                    ShardsForAssemble = 100, RuneAbilityLocalizationKey = "fear_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true},
                new TowerCardType ("aim_tower", "aim_tower", 296) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.Service,
                    ShardsForAssemble = 100, RuneAffectsEffectiveness = true, DeckExclusive = new [] {"buff_tower_foil", "buff_tower"} },
                new TowerCardType ("snowball_tower", "snowball_tower", 297) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.AreaDamage,
                    ShardsForAssemble = 100, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsDuration = true},
                new TowerCardType ("pine_tree_tower", "pine_tree_tower", 298) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 25, MaxUseCountBonus = 15, Role = CardRole.Service,
                    ShardsForAssemble = 100, RuneAbilityLocalizationKey = "fear_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true},
                new TowerCardType ("mythic_mortar_tower", "mythic_mortar_tower", 299) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.AreaDamage,
                    ShardsForAssemble = 100, RuneAbilityLocalizationKey = "stun_ability_type", RuneAffectsDuration = true, RuneAffectsChance = true, DeckExclusive = new[] {"mythic2_mortar_tower", "mortar_tower", "mortar_tower_foil"}},
                new TowerCardType ("mythic2_mortar_tower", "mythic2_mortar_tower", 300) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 3, Role = CardRole.AreaDamage,
                    ShardsForAssemble = 100, DeckExclusive = new[] {"mythic_mortar_tower", "mortar_tower", "mortar_tower_foil"}},

                // mythic epic event cards
                new TowerCardType ("epic_sanken_tower", "epic_sanken_tower", 301) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 2, Role = CardRole.Counter,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAffectsEffectiveness = true, DeckExclusive = new[]{"sanken_tower", "sanken_tower_foil"}},
                new TowerCardType ("legend_zone_shoot_tower", "legend_zone_shoot_tower", 302) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 2, Role = CardRole.AreaDamage,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, DeckExclusive = new[] { "zone_shoot_tower_foil", "zone_shoot_tower" }},
                new TowerCardType ("legend_sniper_tower", "legend_sniper_tower", 303) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 2, Role = CardRole.Counter,
                    ShardsForAssemble = 25, RuneAbilityLocalizationKey = "penetration_ability_type", RuneAffectsChance = true, DeckExclusive = new[]{"sniper_zone51_tower", "sniper_tower_foil", "sniper_tower"}},

                // magics
                new MagicCardType ("flare_magic", "flare_magic", 500) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 3, Role = CardRole.Counter, ShardsForAssemble = 25, CanCastAtStart = true, RuneAbilityLocalizationKey = "flare_ability_type", RuneAffectsDuration = true, JobTargets = new[]{"stealth_creep", "pollywog_creep", "global_fog_with_directional_magic", "global_fog_whole_map_magic"}},
                new MagicCardType ("curse_magic", "curse_magic", 501) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 3, Role = CardRole.Service, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "curse_ability_type", RuneAffectsEffectiveness = true},
                new MagicCardType ("poison_magic", "poison_magic", 502) { BaseRarity = 0, BaseUseCount = 2, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 2, RuneAbilityLocalizationKey = "dot_poison_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new MagicCardType ("frost_magic", "frost_magic", 503) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 2, Role = CardRole.Service, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsEffectiveness = true},
                new MagicCardType ("shield_magic", "shield_magic", 504) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 2, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "shield_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true, JobTargets = new[] { "goblin_creep", "zeppelin_creep", "goblin_boss_creep", "firemage_boss_creep", "carrier_boss_creep", "dragon_boss_creep", "tornado_event", "storm_event"}},
                new MagicCardType ("deadliness_magic", "deadliness_magic", 505) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 2, Role = CardRole.Service, ShardsForAssemble = 5, RuneAbilityLocalizationKey = "crit_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true},
                new MagicCardType ("thunderball_magic", "thunderball_magic", 506) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 25},
                new MagicCardType ("thunderball_magic_foil", "thunderball_magic_foil", 524) { BaseRarity = 3, BaseFoilLevel = 1, BaseUseCount = 5, BaseMaxUseCount = 30, MaxUseCountBonus = 5, Role = CardRole.Damage, ShardsForAssemble = 25},
                new MagicCardType ("fireball_magic", "fireball_magic", 507) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 5},
                new MagicCardType ("fireball_magic_foil", "fireball_magic_foil", 527) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 5, BaseMaxUseCount = 25, MaxUseCountBonus = 5, Role = CardRole.Damage, ShardsForAssemble = 5},
                new MagicCardType ("prime_bomb_magic", "prime_bomb_magic", 508) { BaseRarity = 1, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 5},
                new MagicCardType ("prime_bomb_magic_foil", "prime_bomb_magic_foil", 526) { BaseRarity = 1, BaseFoilLevel = 1, BaseUseCount = 5, BaseMaxUseCount = 25, MaxUseCountBonus = 5, Role = CardRole.Damage, ShardsForAssemble = 5},
                new MagicCardType ("mine_trap_magic", "mine_trap_magic", 509) { BaseRarity = 0, BaseUseCount = 2, BaseMaxUseCount = 5, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = 2},
                new MagicCardType ("prime_explosion_magic", "prime_explosion_magic", 510) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.Damage, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "primeexplosion_ability_type", RuneAffectsEffectiveness = true},
                new MagicCardType ("prime_explosion_magic_foil", "prime_explosion_magic_foil", 525) { BaseRarity = 2, BaseFoilLevel = 1, BaseUseCount = 5, BaseMaxUseCount = 30, MaxUseCountBonus = 5, Role = CardRole.Damage, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "primeexplosion_ability_type", RuneAffectsEffectiveness = true},
                new MagicCardType ("tornado_magic", "tornado_magic", 511) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 2, Role = CardRole.Service, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "tornado_ability_type", RuneAffectsDuration = true},
                new MagicCardType ("meteor_magic", "meteor_magic", 512) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 3, Role = CardRole.Damage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "stun_ability_type", RuneAffectsDuration = true},
                new MagicCardType ("magma_magic", "magma_magic", 513) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 2, Role = CardRole.Service, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsEffectiveness = true},
                new MagicCardType ("lightning_magic", "lightning_magic", 514) { BaseRarity = 0, BaseUseCount = 2, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Service, ShardsForAssemble = 2, RuneAbilityLocalizationKey = "stun_ability_type", RuneAffectsDuration = true},
                new MagicCardType ("lightning_magic_foil", "lightning_magic_foil", 528) { BaseRarity = 0, BaseFoilLevel = 1, BaseUseCount = DEFAULT_TOWER_BASE_MAX_USE_COUNT, BaseMaxUseCount = 20, MaxUseCountBonus = 5, Role = CardRole.Service, ShardsForAssemble = 2, RuneAbilityLocalizationKey = "stun_ability_type", RuneAffectsDuration = true},
                new MagicCardType ("firerain_magic", "firerain_magic", 515) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 8, MaxUseCountBonus = 2, Role = CardRole.Damage, ShardsForAssemble = 100},
                new MagicCardType ("wind_magic", "wind_magic", 516) { BaseRarity = 0, BaseUseCount = 2, BaseMaxUseCount = 4, MaxUseCountBonus = 2, Role = CardRole.Counter, CanCastAtStart = true, ShardsForAssemble = 2, JobTargets = new[]{"pollywog_creep", "global_fog_with_directional_magic", "global_fog_whole_map_magic" }},
                new MagicCardType ("target_magic", "target_magic", 517) { BaseRarity = 2, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 2, Role = CardRole.Counter, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT, RuneAbilityLocalizationKey = "target_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true, JobTargets = new[]{"goblin_boss_creep", "zeppelin_boss_creep", "mountain_king_boss_creep", "main_boss_creep", "urdshas_boss_creep", "champion_boss_creep" }},
                new MagicCardType ("storm_magic", "storm_magic", 518) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 2, Role = CardRole.Service, ShardsForAssemble = 25, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsEffectiveness = true, JobTargets = new[]{"fly_creep", "zeppelin_creep", "swarm_fly_creep", "zeppelin_boss_creep" }},
                new MagicCardType ("witch_magic", "witch_magic", 519) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 8, MaxUseCountBonus = 3, Role = CardRole.Counter, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "silence_ability_type", RuneAffectsDuration = true, JobTargets = new[]{"mage_creep", "goblin_creep" }},
                new MagicCardType ("clean_magic", "clean_magic", 520) { BaseRarity = 3, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, Role = CardRole.Counter, ShardsForAssemble = 25, NotUsed = true},
                new MagicCardType ("vision_magic", "vision_magic", 521) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 8, MaxUseCountBonus = 3, Role = CardRole.Counter, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "vision_ability_type", RuneAffectsDuration = true, JobTargets = new[]{"goblin_creep", "zeppelin_creep", "goblin_boss_creep", "firemage_boss_creep", "carrier_boss_creep", "dragon_boss_creep",
                        "stealth_creep", "pollywog_creep", "yeti_creep", "tornado_event", "storm_event", "global_fog_with_directional_magic", "global_fog_whole_map_magic" }},
                new MagicCardType ("fuse_enchant_magic", "fuse_enchant_magic", 522) { BaseRarity = 0, BaseUseCount = 0, BaseMaxUseCount = 0, MaxUseCountBonus = 0, Role = CardRole.FuseEnchant},
                new MagicCardType ("use_enchant_magic", "use_enchant_magic", 523) { BaseRarity = 0, BaseUseCount = 0, BaseMaxUseCount = 0, MaxUseCountBonus = 0, Role = CardRole.UseEnchant, ShardsDependFromRarity = true,
                    RarityShardsForAssemble = new[] {
                        2,
                        5,
                        DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                        25,
                        100,
                        100,
                        100
                    }
                },
                new MagicCardType ("timestop_magic", "timestop_magic", 529) { BaseRarity = 5, BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 5, Role = CardRole.Service, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "slow_ability_type", RuneAffectsDuration = true},

                // anomaly
                new AnomalyCardType ("speed_anomaly", "speed_anomaly", 700) { BaseRarity = 0},
                new AnomalyCardType ("damage_anomaly", "damage_anomaly", 701) { BaseRarity = 0},
                new AnomalyCardType ("range_anomaly", "range_anomaly", 702) { BaseRarity = 0},
                new AnomalyCardType ("time_anomaly", "time_anomaly", 703) { BaseRarity = 2, NotUsed = true},
                new AnomalyCardType ("effectiveness_anomaly", "effectiveness_anomaly", 704) { BaseRarity = 2, NotUsed = true},
                new AnomalyCardType ("stone_anomaly", "stone_anomaly", 705) { BaseRarity = 1, NotUsed = true},
                new AnomalyCardType ("heal_anomaly", "heal_anomaly", 706) { BaseRarity = 1, NotUsed = true},
                new AnomalyCardType ("refund_anomaly", "refund_anomaly", 707) { BaseRarity = 1, NotUsed = true},

                // totem
                new TotemCardType ("totem", "totem", 733) { BaseRarity = 0 },
                new TotemCardType ("damage_totem", "damage_totem", 734) { BaseRarity = 0 },
                new TotemCardType ("magic_cooldown_totem", "magic_cooldown_totem", 735) { BaseRarity = 1, NotUsed = true },
                new TotemCardType ("spawner_totem", "spawner_totem", 736) {
                    BaseRarity = 3,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("spawner_totem_heal", "spawner_totem_heal", 737) {
                    BaseRarity = 3,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("spawner_totem_immune", "spawner_totem_immune", 738) {
                BaseRarity = 3,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("spawner_totem_mole", "spawner_totem_mole", 739) {
                    BaseRarity = 4,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("spawner_totem_fly", "spawner_totem_fly", 740) {
                    BaseRarity = 4,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("spawner_totem_zombie", "spawner_totem_zombie", 741) {
                    BaseRarity = 4,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("spawner_totem_yeti", "spawner_totem_yeti", 742) {
                    BaseRarity = 4,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("spawner_totem_bomber", "spawner_totem_bomber", 743) {
                    BaseRarity = 4,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("spawner_totem_robot", "spawner_totem_robot", 744) {
                    BaseRarity = 3,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("spawner_totem_pollywog", "spawner_totem_pollywog", 745) {
                    BaseRarity = 4,
                    DefaultLargeImage = "spawner_totem_large",
                    DefaultSmallImage = "spawner_totem_small",
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "target_magic", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("target_totem", "target_totem", 746) { BaseRarity = 2,
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("clone_totem", "clone_totem", 747) { BaseRarity = 3,
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "chain_tower", "thistle_tower"
                    }
                },
                new TotemCardType ("accelerate_totem", "accelerate_totem", 748) { BaseRarity = 0,
                    Counters = new[] {
                        "clean_tower", "t_shoot_tower", "t_shoot_tower_foil", "chain_tower", "witcher_tower", "witcher_tower_foil", "thistle_tower", "order_tower"
                    }
                },
                new TotemCardType ("buff_totem", "buff_totem", 749) { BaseRarity = 0,
                    Counters = new[] {
                        "clean_tower", "t_shoot_tower", "t_shoot_tower_foil", "chain_tower", "witcher_tower", "witcher_tower_foil", "thistle_tower", "order_tower"
                    }
                },
                new TotemCardType ("heal_totem", "heal_totem", 750) { BaseRarity = 1,
                    Counters = new[] {
                        "clean_tower", "t_shoot_tower", "t_shoot_tower_foil", "chain_tower", "witcher_tower", "witcher_tower_foil", "thistle_tower", "order_tower"
                    }
                },
                new TotemCardType ("invisible_totem", "invisible_totem", 751) { BaseRarity = 2,
                    Counters = new[] {
                        "flare_tower", "flare_tower_foil", "t_shoot_tower", "t_shoot_tower_foil", "flare_magic", "chain_tower", "radiation_tower", "vision_magic", "thistle_tower", "fly_eye_tower", "fly_eye_tower_foil", "fly_bat_tower", "ghost_tower"
                    }, NotUsed = true
                },
                new TotemCardType ("tower_damage_totem", "tower_damage_totem", 752) {
                    BaseRarity = 2,
                    DefaultLargeImage = "damage_totem_large",
                    DefaultSmallImage = "damage_totem_small",
                    Counters = new[] {
                        "shield_magic", "engineer_tower", "vision_magic"
                    }, NotUsed = true
                },
                new TotemCardType ("debuff_totem", "debuff_totem", 753) { BaseRarity = 1,
                    Counters = new[] {
                        "t_shoot_tower", "t_shoot_tower_foil", "chain_tower", "vision_magic", "thistle_tower"
                    }
                },

                // events
                new EventCardType ("night_magic", "night_magic", 766) { BaseRarity = 1,
                    Counters = new[] {
                        "l_shoot_tower", "l_shoot_tower_foil", "assault_tower", "assault_tower_foil", "sniper_tower", "sniper_tower_foil", "flare_magic", "mortar_tower", "mortar_tower_foil", "zap_tower", "zap_tower_foil", "fly_eye_tower", "fly_bat_tower", "ghost_tower"
                    }
                },
                new EventCardType ("storm_event", "storm_event", 767) { BaseRarity = 2,
                    DefaultLargeImage = "lighting_event_large",
                    Counters = new[] {
                        "shoot_tower", "shoot_tower_foil", "shiny_crest_tower", "stun_tower", "stun_tower_foil", "air_tower", "air_tower_foil", "engineer_tower", "electric_tower"
                    }
                },
                new EventCardType ("wind_event", "wind_event", 768) { BaseRarity = 1,
                    DefaultLargeImage = "storm_event_large",
                    Counters = new[] {
                        "flare_tower", "flare_tower_foil", "xray_tower", "detonator_tower", "detonator_tower_foil", "engineer_tower", "ray_tower", "chain_tower", "fly_eye_tower", "fly_eye_tower_foil", "fly_bat_tower", "ghost_tower"
                    }
                },
                new EventCardType ("blind_event", "blind_event", 769) { BaseRarity = 1,
                    DefaultLargeImage = "haze_event_large",
                    Counters = new[] {
                        "assault_tower", "assault_tower_foil", "sniper_tower", "sniper_tower_foil", "xray_tower", "zap_tower", "zap_tower_foil"
                    }
                },
                new EventCardType ("tornado_event", "tornado_event", 770) { BaseRarity = 2,
                    DefaultLargeImage = "tornado_event_large",
                    Counters = new[] {
                        "shield_magic", "engineer_tower", "vision_magic"
                    }
                },
                new EventCardType ("burrow_portal_enter", "burrow_portal_enter", 771) { BaseRarity = 2,
                    DefaultLargeImage = "burrow_portal_large",
                    Counters = new[] {
                        "sanken_tower", "t_shoot_tower", "t_shoot_tower_foil", "trample_tower", "trample_tower_foil", "chain_tower", "thistle_tower"
                    }
                },
                new EventCardType ("burrow_portal_exit", "burrow_portal_exit", 772) { BaseRarity = 2,
                    DefaultLargeImage = "burrow_portal_large",
                    Counters = new[] {
                        "sanken_tower", "t_shoot_tower", "t_shoot_tower_foil", "trample_tower", "trample_tower_foil", "chain_tower", "thistle_tower"
                    }
                },
                new EventCardType ("small_portal", "small_portal", 773) { BaseRarity = 3,
                    Counters = new[] {
                        "prime_bomb_magic", "t_shoot_tower", "thunderball_magic", "chain_tower", "thistle_tower"
                    }
                },
                new EventCardType ("global_fog_with_target_magic", "global_fog_with_target_magic", 774) { BaseRarity = 1,
                    DefaultLargeImage = "fog_event_large",
                    Counters = new[] {
                        "wind_magic", "xray_tower", "flare_magic", "vision_magic", "fly_eye_tower", "fly_eye_tower_foil", "fly_bat_tower", "ghost_tower"
                    }
                },
                new EventCardType ("global_fog_with_direction_magic", "global_fog_with_direction_magic", 775) { BaseRarity = 1,
                    DefaultLargeImage = "fog_event_large",
                    Counters = new[] {
                        "wind_magic", "xray_tower", "flare_magic", "vision_magic", "fly_eye_tower", "fly_eye_tower_foil", "fly_bat_tower", "ghost_tower"
                    }
                },
                new EventCardType ("global_fog_whole_map_magic", "global_fog_whole_map_magic", 776) { BaseRarity = 1,
                    DefaultLargeImage = "fog_event_large",
                    Counters = new[] {
                        "wind_magic", "xray_tower", "flare_magic", "vision_magic", "fly_eye_tower", "fly_eye_tower_foil", "fly_bat_tower", "ghost_tower"
                    }
                },

                // runes
                new RuneCardType ("damage_tower_rune1", "damage_tower_rune", 1) { Slot = RuneSlots.Slot1, Category = UseCategories.ForTower | UseCategories.ForDamage, BaseRarity = 0 },
                new RuneCardType ("damage_tower_rune2", "damage_tower_rune", 2) { Slot = RuneSlots.Slot2, Category = UseCategories.ForTower | UseCategories.ForDamage, BaseRarity = 0, MinLevelForEpveSlot1 = 13},
                new RuneCardType ("damage_tower_rune3", "damage_tower_rune", 3) { Slot = RuneSlots.Slot3, Category = UseCategories.ForTower | UseCategories.ForDamage, BaseRarity = 0, MinLevelForEpveSlot1 = 23, MinLevelForEpveSlot2 = 15},
                new RuneCardType ("damage_tower_rune5", "damage_tower_rune", 4) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForDamage, BaseRarity = 0, NotUsed = true},

                new RuneCardType ("hp_tower_rune1", "hp_tower_rune", 5) { Slot = RuneSlots.Slot1, Category = UseCategories.ForTower | UseCategories.ForHP, BaseRarity = 0},
                new RuneCardType ("hp_tower_rune3", "hp_tower_rune", 6) { Slot = RuneSlots.Slot3, Category = UseCategories.ForTower | UseCategories.ForHP, BaseRarity = 0, MinLevelForEpveSlot1 = 23, MinLevelForEpveSlot2 = 15},
                new RuneCardType ("hp_tower_rune5", "hp_tower_rune", 7) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForHP, BaseRarity = 0, NotUsed = true},
                new RuneCardType ("hp_tower_rune7", "hp_tower_rune", 8) { Slot = RuneSlots.Slot7, Category = UseCategories.ForTower | UseCategories.ForHP, BaseRarity = 0},

                new RuneCardType ("range_tower_rune3", "range_tower_rune", 9) { Slot = RuneSlots.Slot3, Category = UseCategories.ForTower | UseCategories.ForRange, BaseRarity = 1, NotUsed = true},
                new RuneCardType ("range_tower_rune5", "range_tower_rune", 10) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForRange, BaseRarity = 1, MinLevelForEpveSlot1 = 43, MinLevelForEpveSlot2 = 35},

                new RuneCardType ("duration_tower_rune1", "duration_tower_rune", 11) { Slot = RuneSlots.Slot1, Category = UseCategories.ForTower | UseCategories.ForEffectDuration, BaseRarity = 1, NotUsed = true},
                new RuneCardType ("duration_tower_rune3", "duration_tower_rune", 12) { Slot = RuneSlots.Slot3, Category = UseCategories.ForTower | UseCategories.ForEffectDuration, BaseRarity = 1, MinLevelForEpveSlot1 = 29, MinLevelForEpveSlot2 = 15},
                new RuneCardType ("duration_tower_rune5", "duration_tower_rune", 13) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForEffectDuration, BaseRarity = 1, MinLevelForEpveSlot1 = 43, MinLevelForEpveSlot2 = 35},
                new RuneCardType ("duration_tower_rune7", "duration_tower_rune", 14) { Slot = RuneSlots.Slot7, Category = UseCategories.ForTower | UseCategories.ForEffectDuration, BaseRarity = 1, NotUsed = true},

                new RuneCardType ("firerate_tower_rune5", "firerate_tower_rune", 15) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForFirerate, BaseRarity = 1, NotUsed = true},
                new RuneCardType ("firerate_tower_rune7", "firerate_tower_rune", 16) { Slot = RuneSlots.Slot7, Category = UseCategories.ForTower | UseCategories.ForFirerate, BaseRarity = 1},

                new RuneCardType ("upgrade_tower_rune1", "upgrade_tower_rune", 17) { Slot = RuneSlots.Slot1, Category = UseCategories.ForTower | UseCategories.ForUpgrade, BaseRarity = 1, MinLevelForEpveSlot1 = 13 },
                new RuneCardType ("upgrade_tower_rune4", "upgrade_tower_rune", 18) { Slot = RuneSlots.Slot4, Category = UseCategories.ForTower | UseCategories.ForUpgrade, BaseRarity = 1, MinLevelForEpveSlot1 = 33, MinLevelForEpveSlot2 = 25},
                new RuneCardType ("upgrade_tower_rune5", "upgrade_tower_rune", 19) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForUpgrade, BaseRarity = 1, NotUsed = true},

                new RuneCardType ("airoccupier_tower_rune1", "airoccupier_tower_rune", 20) { Slot = RuneSlots.Slot1, Category = UseCategories.ForTower | UseCategories.ForAiroccupier, BaseRarity = 1, MinLevelForEpveSlot1 = 13},
                new RuneCardType ("airoccupier_tower_rune5", "airoccupier_tower_rune", 21) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForAiroccupier, BaseRarity = 1, MinLevelForEpveSlot1 = 43, MinLevelForEpveSlot2 = 35},
                new RuneCardType ("airoccupier_tower_rune7", "airoccupier_tower_rune", 22) { Slot = RuneSlots.Slot7, Category = UseCategories.ForTower | UseCategories.ForAiroccupier, BaseRarity = 1, NotUsed = true},

                new RuneCardType ("undergroundoccupier_tower_rune1", "undergroundoccupier_tower_rune", 23) { Slot = RuneSlots.Slot1, Category = UseCategories.ForTower | UseCategories.ForUndegroudOcccupier, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("undergroundoccupier_tower_rune5", "undergroundoccupier_tower_rune", 24) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForUndegroudOcccupier, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("undergroundoccupier_tower_rune7", "undergroundoccupier_tower_rune", 25) { Slot = RuneSlots.Slot7, Category = UseCategories.ForTower | UseCategories.ForUndegroudOcccupier, BaseRarity = 2, NotUsed = true},

                new RuneCardType ("universal_tower_rune1", "universal_tower_rune", 26) { Slot = RuneSlots.Slot1, Category = UseCategories.ForTower | UseCategories.ForUnivarsal, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("universal_tower_rune4", "universal_tower_rune", 27) { Slot = RuneSlots.Slot4, Category = UseCategories.ForTower | UseCategories.ForUnivarsal, BaseRarity = 2, NotUsed = true},
                new RuneCardType ("universal_tower_rune6", "universal_tower_rune", 28) { Slot = RuneSlots.Slot6, Category = UseCategories.ForTower | UseCategories.ForUnivarsal, BaseRarity = 2},

                new RuneCardType ("chance_tower_rune3", "chance_tower_rune", 29) { Slot = RuneSlots.Slot3, Category = UseCategories.ForTower | UseCategories.ForChance, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("chance_tower_rune7", "chance_tower_rune", 30) { Slot = RuneSlots.Slot7, Category = UseCategories.ForTower | UseCategories.ForChance, BaseRarity = 2},

                new RuneCardType ("effectiveness_tower_rune3", "effectiveness_tower_rune", 31) { Slot = RuneSlots.Slot3, Category = UseCategories.ForTower | UseCategories.ForEffectiveness, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("effectiveness_tower_rune5", "effectiveness_tower_rune", 32) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForEffectiveness, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("effectiveness_tower_rune7", "effectiveness_tower_rune", 33) { Slot = RuneSlots.Slot7, Category = UseCategories.ForTower | UseCategories.ForEffectiveness, BaseRarity = 2},

                new RuneCardType ("accuracy_tower_rune3", "accuracy_tower_rune", 34) { Slot = RuneSlots.Slot3, Category = UseCategories.ForTower | UseCategories.ForAccuracy, BaseRarity = 2, NotUsed = true},
                new RuneCardType ("accuracy_tower_rune4", "accuracy_tower_rune", 35) { Slot = RuneSlots.Slot4, Category = UseCategories.ForTower | UseCategories.ForAccuracy, BaseRarity = 2, NotUsed = true},
                new RuneCardType ("accuracy_tower_rune6", "accuracy_tower_rune", 36) { Slot = RuneSlots.Slot6, Category = UseCategories.ForTower | UseCategories.ForAccuracy, BaseRarity = 2, NotUsed = true},
                new RuneCardType ("accuracy_tower_rune7", "accuracy_tower_rune", 37) { Slot = RuneSlots.Slot7, Category = UseCategories.ForTower | UseCategories.ForAccuracy, BaseRarity = 2, NotUsed = true},

                new RuneCardType ("taunt_tower_rune5", "taunt_tower_rune", 38) { Slot = RuneSlots.Slot5, Category = UseCategories.ForTower | UseCategories.ForAccuracy, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},

                new RuneCardType ("damage_hp_tower_rune2", "damage_hp_tower_rune", 40) { Slot = RuneSlots.Slot2, Category = UseCategories.ForTower | UseCategories.ForDamageHP, BaseRarity = 3, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},

                new RuneCardType ("upgrade_airoccupier_tower_rune1", "upgrade_airoccupier_tower_rune", 43) { Slot = RuneSlots.Slot1, Category = UseCategories.ForTower | UseCategories.ForUpgradeAirOccupier, BaseRarity = 3, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("universal_range_tower_rune3", "universal_range_tower_rune", 44) { Slot = RuneSlots.Slot3, Category = UseCategories.ForTower | UseCategories.ForUniversalRange, BaseRarity = 3, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("upgrade_undergroundoccupier_tower_rune4", "upgrade_undergroundoccupier_tower_rune", 45) { Slot = RuneSlots.Slot4, Category = UseCategories.ForTower | UseCategories.ForUpgradeUndergroundOccupier, BaseRarity = 3, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},

                new RuneCardType ("range_magic_rune1", "range_magic_rune", 100) { Slot = RuneSlots.Slot1, Category = UseCategories.ForMagic | UseCategories.ForRange, BaseRarity = 0 },
                new RuneCardType ("range_magic_rune4", "range_magic_rune", 101) { Slot = RuneSlots.Slot4, Category = UseCategories.ForMagic | UseCategories.ForRange, BaseRarity = 0, MinLevelForEpveSlot1 = 33, MinLevelForEpveSlot2 = 25 },
                new RuneCardType ("range_magic_rune5", "range_magic_rune", 102) { Slot = RuneSlots.Slot5, Category = UseCategories.ForMagic | UseCategories.ForRange, BaseRarity = 0, NotUsed = true },
                new RuneCardType ("range_magic_rune7", "range_magic_rune", 103) { Slot = RuneSlots.Slot7, Category = UseCategories.ForMagic | UseCategories.ForRange, BaseRarity = 0 },

                new RuneCardType ("damage_magic_rune1", "damage_magic_rune", 104) { Slot = RuneSlots.Slot1, Category = UseCategories.ForMagic | UseCategories.ForDamage, BaseRarity = 0 },
                new RuneCardType ("damage_magic_rune2", "damage_magic_rune", 105) { Slot = RuneSlots.Slot2, Category = UseCategories.ForMagic | UseCategories.ForDamage, BaseRarity = 0, MinLevelForEpveSlot1 = 13 },
                new RuneCardType ("damage_magic_rune3", "damage_magic_rune", 106) { Slot = RuneSlots.Slot3, Category = UseCategories.ForMagic | UseCategories.ForDamage, BaseRarity = 0, MinLevelForEpveSlot1 = 23, MinLevelForEpveSlot2 = 15 },
                new RuneCardType ("damage_magic_rune5", "damage_magic_rune", 107) { Slot = RuneSlots.Slot5, Category = UseCategories.ForMagic | UseCategories.ForDamage, BaseRarity = 0, NotUsed = true },

                new RuneCardType ("duration_magic_rune1", "duration_magic_rune", 108) { Slot = RuneSlots.Slot1, Category = UseCategories.ForMagic | UseCategories.ForEffectDuration, BaseRarity = 1, NotUsed = true },
                new RuneCardType ("duration_magic_rune3", "duration_magic_rune", 109) { Slot = RuneSlots.Slot3, Category = UseCategories.ForMagic | UseCategories.ForEffectDuration, BaseRarity = 1, MinLevelForEpveSlot1 = 29, MinLevelForEpveSlot2 = 15 },
                new RuneCardType ("duration_magic_rune5", "duration_magic_rune", 110) { Slot = RuneSlots.Slot5, Category = UseCategories.ForMagic | UseCategories.ForEffectDuration, BaseRarity = 1, MinLevelForEpveSlot1 = 43, MinLevelForEpveSlot2 = 35 },
                new RuneCardType ("duration_magic_rune7", "duration_magic_rune", 111) { Slot = RuneSlots.Slot7, Category = UseCategories.ForMagic | UseCategories.ForEffectDuration, BaseRarity = 1, NotUsed = true },

                new RuneCardType ("effectiveness_magic_rune3", "effectiveness_magic_rune", 112) { Slot = RuneSlots.Slot3, Category = UseCategories.ForMagic | UseCategories.ForEffectiveness, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("effectiveness_magic_rune5", "effectiveness_magic_rune", 113) { Slot = RuneSlots.Slot5, Category = UseCategories.ForMagic | UseCategories.ForEffectiveness, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("effectiveness_magic_rune7", "effectiveness_magic_rune", 114) { Slot = RuneSlots.Slot7, Category = UseCategories.ForMagic | UseCategories.ForEffectiveness, BaseRarity = 2},

                new RuneCardType ("universal_magic_rune1", "universal_magic_rune", 115) { Slot = RuneSlots.Slot1, Category = UseCategories.ForMagic | UseCategories.ForUnivarsal, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},
                new RuneCardType ("universal_magic_rune4", "universal_magic_rune", 116) { Slot = RuneSlots.Slot4, Category = UseCategories.ForMagic | UseCategories.ForUnivarsal, BaseRarity = 2, NotUsed = true},
                new RuneCardType ("universal_magic_rune6", "universal_magic_rune", 117) { Slot = RuneSlots.Slot6, Category = UseCategories.ForMagic | UseCategories.ForUnivarsal, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},

                new RuneCardType ("accuracy_magic_rune1", "accuracy_magic_rune", 118) { Slot = RuneSlots.Slot1, Category = UseCategories.ForMagic | UseCategories.ForAccuracy, BaseRarity = 2, NotUsed = true},
                new RuneCardType ("accuracy_magic_rune4", "accuracy_magic_rune", 119) { Slot = RuneSlots.Slot4, Category = UseCategories.ForMagic | UseCategories.ForAccuracy, BaseRarity = 2, NotUsed = true},
                new RuneCardType ("accuracy_magic_rune6", "accuracy_magic_rune", 120) { Slot = RuneSlots.Slot6, Category = UseCategories.ForMagic | UseCategories.ForAccuracy, BaseRarity = 2, NotUsed = true},
                new RuneCardType ("accuracy_magic_rune7", "accuracy_magic_rune", 121) { Slot = RuneSlots.Slot7, Category = UseCategories.ForMagic | UseCategories.ForAccuracy, BaseRarity = 2, NotUsed = true},

                new RuneCardType ("chance_magic_rune3", "chance_magic_rune", 122) { Slot = RuneSlots.Slot3, Category = UseCategories.ForMagic | UseCategories.ForChance, BaseRarity = 2, NotUsed = true},
                new RuneCardType ("chance_magic_rune7", "chance_magic_rune", 123) { Slot = RuneSlots.Slot7, Category = UseCategories.ForMagic | UseCategories.ForChance, BaseRarity = 2, NotUsed = true},

                new RuneCardType ("livetime_magic_rune1", "livetime_magic_rune", 124) { Slot = RuneSlots.Slot1, Category = UseCategories.ForMagic | UseCategories.ForMagicDuration, BaseRarity = 1, MinLevelForEpveSlot1 = 13 },
                new RuneCardType ("livetime_magic_rune3", "livetime_magic_rune", 125) { Slot = RuneSlots.Slot3, Category = UseCategories.ForMagic | UseCategories.ForMagicDuration, BaseRarity = 1, NotUsed = true },
                new RuneCardType ("livetime_magic_rune5", "livetime_magic_rune", 126) { Slot = RuneSlots.Slot5, Category = UseCategories.ForMagic | UseCategories.ForMagicDuration, BaseRarity = 1, NotUsed = true },
                new RuneCardType ("livetime_magic_rune7", "livetime_magic_rune", 127) { Slot = RuneSlots.Slot7, Category = UseCategories.ForMagic | UseCategories.ForMagicDuration, BaseRarity = 1 },

                new RuneCardType ("usecooldown_magic_rune5", "usecooldown_magic_rune", 128) { Slot = RuneSlots.Slot5, Category = UseCategories.ForMagic | UseCategories.ForUseCooldown, BaseRarity = 2, MinLevelForEpveSlot1 = 44, MinLevelForEpveSlot2 = 29},

                new RuneCardType ("upgrade_magic_rune1", "upgrade_magic_rune", 129) { Slot = RuneSlots.Slot1, Category = UseCategories.ForMagic | UseCategories.ForUpgrade, BaseRarity = 1, MinLevelForEpveSlot1 = 13 },
                new RuneCardType ("upgrade_magic_rune4", "upgrade_magic_rune", 130) { Slot = RuneSlots.Slot4, Category = UseCategories.ForMagic | UseCategories.ForUpgrade, BaseRarity = 1, MinLevelForEpveSlot1 = 33, MinLevelForEpveSlot2 = 25 },

                // crew members
                new CrewMemberCardType ("lightningmaster_crew", "lightningmaster_crew", 900) { BaseRarity = 3,
                    Role = CardRole.Thunderstorm, GroupTag = "Thunderstorm", BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1,
                    ShardsForAssemble = 25
                },
                new CrewMemberCardType ("ranger_crew", "ranger_crew", 901) { BaseRarity = 1,
                    Role = CardRole.LandStudy, GroupTag = "LandStudy", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("imir_crew", "imir_crew", 902) { BaseRarity = 1,
                    Role = CardRole.HiddenTreasures, GroupTag = "HiddenTreasures", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("audrey_crew", "audrey_crew", 903) { BaseRarity = 2,
                    Role = CardRole.Economy, GroupTag = "Economy", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("firefox_crew", "firefox_crew", 904) { BaseRarity = 2,
                    Role = CardRole.StrengthTowers, GroupTag = "StrengthTowers", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("jaeger_crew", "jaeger_crew", 905) { BaseRarity = 2,
                    Role = CardRole.ArmorTowers, GroupTag = "ArmorTowers", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("duelist_crew", "duelist_crew", 906) { BaseRarity = 1,
                    Role = CardRole.Tactics, GroupTag = "Tactics", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("warlord_crew", "warlord_crew", 907) { BaseRarity = 1,
                    Role = CardRole.Training, GroupTag = "Training", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("piedpiper_crew", "piedpiper_crew", 908) { BaseRarity = 2,
                    Role = CardRole.CombatExperience, GroupTag = "CombatExperience", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("fay_crew", "fay_crew", 910) { BaseRarity = 2,
                    Role = CardRole.SlowingFlying, GroupTag = "SlowingFlying", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("nightqueen_crew", "nightqueen_crew", 911) { BaseRarity = 2,
                    Role = CardRole.Luck, GroupTag = "Luck", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("demonologist_crew", "demonologist_crew", 912) { BaseRarity = 2,
                    Role = CardRole.Deviance, GroupTag = "Deviance", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("doctrine_crew", "doctrine_crew", 913) { BaseRarity = 3,
                    Role = CardRole.DurationSpells, GroupTag = "DurationSpells", BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1,
                    ShardsForAssemble = 25
                },
                new CrewMemberCardType ("witch_crew", "witch_crew", 914) { BaseRarity = 3,
                    Role = CardRole.MagicCoverage, GroupTag = "MagicCoverage", BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1,
                    ShardsForAssemble = 25
                },
                new CrewMemberCardType ("daka_crew", "daka_crew", 915) { BaseRarity = 4,
                    Role = CardRole.DamageTowers, GroupTag = "DamageTowers", BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("defender_crew", "defender_crew", 916) { BaseRarity = 4,
                    Role = CardRole.WeaknessCreeps, GroupTag = "WeaknessCreeps", BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("freeze_crew", "freeze_crew", 917) { BaseRarity = 2,
                    Role = CardRole.SlowingCreeps, GroupTag = "SlowingCreeps", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("mage_crew", "mage_crew", 918) { BaseRarity = 4,
                    Role = CardRole.MagicDamage, GroupTag = "MagicDamage", BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("plane_crew", "plane_crew", 919) { BaseRarity = 3,
                    Role = CardRole.Air, GroupTag = "Air", BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1,
                    ShardsForAssemble = 25
                },
                new CrewMemberCardType ("gunner_crew", "gunner_crew", 920) { BaseRarity = 1,
                    Role = CardRole.WeaponsMassDestruction, GroupTag = "WeaponsMassDestruction", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("inventor_crew", "inventor_crew", 921) { BaseRarity = 2,
                    Role = CardRole.Support, GroupTag = "Support", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("plaguedoctor_crew", "plaguedoctor_crew", 922) { BaseRarity = 2,
                    Role = CardRole.Poison, GroupTag = "Poison", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("rockman_crew", "rockman_crew", 923) { BaseRarity = 2,
                    Role = CardRole.FireStrom, GroupTag = "FireStrom", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("snowqueen_crew", "snowqueen_crew", 924) { BaseRarity = 2,
                    Role = CardRole.IceDefense, GroupTag = "IceDefense", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("dryad_crew", "dryad_crew", 925) { BaseRarity = 2,
                    Role = CardRole.Nature, GroupTag = "Nature", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("monster_crew", "monster_crew", 926) { BaseRarity = 1,
                    Role = CardRole.UndergroundPredators, GroupTag = "UndergroundPredators", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("rifleman_crew", "rifleman_crew", 927) { BaseRarity = 1,
                    Role = CardRole.Shooter, GroupTag = "Shooter", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("faceless_crew", "faceless_crew", 928) { BaseRarity = 1,
                    Role = CardRole.CurseGhost, GroupTag = "CurseGhost", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("archeress_crew", "archeress_crew", 929) { BaseRarity = 1,
                    Role = CardRole.AirDefense, GroupTag = "AirDefense", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("invisible_crew", "invisible_crew", 930) { BaseRarity = 2,
                    Role = CardRole.Detection, GroupTag = "Detection", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("pinkgirl_crew", "pinkgirl_crew", 931) { BaseRarity = 2,
                    Role = CardRole.Stunning, GroupTag = "Stunning", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("unicorn_crew", "unicorn_crew", 960) { BaseRarity = 3,
                    Role = CardRole.SunExplosion, GroupTag = "SunExplosion", BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1,
                    ShardsForAssemble = 25
                },
                new CrewMemberCardType ("naga_crew", "naga_crew", 961) { BaseRarity = 1,
                    Role = CardRole.DestructiveControl, GroupTag = "DestructiveControl", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("stalker_crew", "stalker_crew", 962) { BaseRarity = 1,
                    Role = CardRole.MasterAssault, GroupTag = "MasterAssault", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("zealot_crew", "zealot_crew", 963) { BaseRarity = 4,
                    Role = CardRole.Ligth, GroupTag = "Ligth", BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("ghostlord_crew", "ghostlord_crew", 964) { BaseRarity = 2,
                    Role = CardRole.CurseGhost, GroupTag = "CurseGhost", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("fluffy_crew", "fluffy_crew", 965) { BaseRarity = 3,
                    Role = CardRole.Stunning, GroupTag = "Stunning", BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1,
                    ShardsForAssemble = 25
                },
                new CrewMemberCardType ("wendigo_crew", "wendigo_crew", 966) { BaseRarity = 5,
                    Role = CardRole.NightHunter, GroupTag = "NightHunter", BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 3,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("plaguedoctor_s2_crew", "plaguedoctor_s2_crew", 967) { BaseRarity = 5,
                    Role = CardRole.Trickster, GroupTag = "Trickster", BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 3,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("vampire_s1_b_crew", "vampire_s1_b_crew", 968) { BaseRarity = 5,
                    Role = CardRole.Vampire, GroupTag = "Vampire", BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 3,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("witch_s1_a_crew", "witch_s1_a_crew", 969) { BaseRarity = 5,
                    Role = CardRole.SpookyStory, GroupTag = "SpookyStory", BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 3,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("chronicle_crew", "chronicle_crew", 970) { BaseRarity = 5,
                    Role = CardRole.Timeless, GroupTag = "Timeless", BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 3,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("snowdeer_crew", "snowdeer_crew", 971) { BaseRarity = 5,
                    Role = CardRole.NewYearWish, GroupTag = "NewYearWish", BaseUseCount = 1, BaseMaxUseCount = 7, MaxUseCountBonus = 3,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("snowmaiden_crew", "snowmaiden_crew", 972) { BaseRarity = 4,
                    Role = CardRole.SantaHelper, GroupTag = "SantaHelper", BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("use_enchant_crew", "use_enchant_crew", 932) { BaseRarity = 0, BaseUseCount = 0, BaseMaxUseCount = 0, MaxUseCountBonus = 0, Role = CardRole.UseEnchant, ShardsDependFromRarity = true,
                    RarityShardsForAssemble = new[] {
                        2,
                        5,
                        DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                        25,
                        100,
                        100,
                        100
                    }
                },
                new CrewMemberCardType ("fuse_enchant_crew", "fuse_enchant_crew", 933) { BaseRarity = 0, BaseUseCount = 0, BaseMaxUseCount = 0, MaxUseCountBonus = 0, Role = CardRole.FuseEnchant },
                new CrewMemberCardType ("fallenangel_crew", "fallenangel_crew", 934) { BaseRarity = 3,
                    Role = CardRole.ControlElements, GroupTag = "ControlElements", BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1,
                    ShardsForAssemble = 25
                },
                new CrewMemberCardType ("assassin_crew", "assassin_crew", 935) { BaseRarity = 2,
                    Role = CardRole.Assassin, GroupTag = "Assassin", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("witchdoctor_crew", "witchdoctor_crew", 936) { BaseRarity = 2,
                    Role = CardRole.Curse, GroupTag = "Curse", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("witcher_crew", "witcher_crew", 937) { BaseRarity = 2,
                    Role = CardRole.MagicCharm, GroupTag = "MagicCharm", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("gunslinger_crew", "gunslinger_crew", 938) { BaseRarity = 1,
                    Role = CardRole.Traps, GroupTag = "Traps", BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1
                },
                new CrewMemberCardType ("ent_crew", "ent_crew", 939) { BaseRarity = 2,
                    Role = CardRole.SlowingUnderground, GroupTag = "SlowingUnderground", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new CrewMemberCardType ("magicgirl_crew", "magicgirl_crew", 940) { BaseRarity = 4,
                    Role = CardRole.FireGroup, GroupTag = "FireGroup", BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("highlander_crew", "highlander_crew", 941) { BaseRarity = 4,
                    Role = CardRole.RoFGroup, GroupTag = "RoFGroup", BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1,
                    ShardsForAssemble = 100
                },
                new CrewMemberCardType ("healer_crew", "healer_crew", 942) { BaseRarity = 3,
                    Role = CardRole.Ligth, GroupTag = "Ligth", BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1,
                    ShardsForAssemble = 25
                },
                new CrewMemberCardType ("manawyrm_crew", "manawyrm_crew", 943) { BaseRarity = 2,
                    Role = CardRole.FuryHeavens, GroupTag = "FuryHeavens", BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1,
                    ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT
                },
                new TowerCardType ("ufo_zone51_tower", "ufo_zone51_tower", 944) { BaseRarity = 4, BaseUseCount = 1, BaseMaxUseCount = 6, MaxUseCountBonus = 1, Role = CardRole.AreaDamage, ShardsForAssemble = 100, RuneAbilityLocalizationKey = "dot_burn_ability_type", RuneAffectsDuration = true, RuneAffectsEffectiveness = true, DeckExclusive = new[]{"ufo_tower", "ufo_tower_foil"} },
                new CrewMemberCardType ("alien_mechanic_crew", "alien_mechanic_crew", 953) { BaseRarity = 1, Role = CardRole.HeroSession, BaseUseCount = 1, BaseMaxUseCount = 2, MaxUseCountBonus = 1, ShardsForAssemble = 5},
                new CrewMemberCardType ("alien_operator_crew", "alien_operator_crew", 954) { BaseRarity = 2, Role = CardRole.HeroSession, BaseUseCount = 1, BaseMaxUseCount = 3, MaxUseCountBonus = 1, ShardsForAssemble = DEFAULT_TOWER_BASE_MAX_USE_COUNT},
                new CrewMemberCardType ("alien_dispatcher_crew", "alien_dispatcher_crew", 955) { BaseRarity = 3, Role = CardRole.HeroSession, BaseUseCount = 1, BaseMaxUseCount = 4, MaxUseCountBonus = 1, ShardsForAssemble = 25},
                new CrewMemberCardType ("alien_pilot_crew", "alien_pilot_crew", 956) { BaseRarity = 4, Role = CardRole.HeroSession, BaseUseCount = 1, BaseMaxUseCount = 5, MaxUseCountBonus = 1, ShardsForAssemble = 100},
            };
			// Finds every entry whose `Id` occurs more than once by counting, for each entry, how
			// many entries in the whole array share its `Id`. This compares every pair, so n
			// entries cost n times n comparisons, a cost paid once per call. An `Id` that appears
			// k times is listed k times, not once. For example, two entries sharing Id X yield the
			// array {X, X}. Ids are compared with `==` on the `Id` property, so the result depends
			// on that property's type and equality.
			string[] duplicateCardTypeIds = cardTypes.Where(ct => cardTypes.Count(ct2 => ct2.Id == ct.Id) > 1).Select(ct => ct.Id).ToArray();
			// Logging happens before the dictionary is built so the offending Ids are recorded.
			// `Enumerable.ToDictionary` throws `ArgumentException` when it meets a repeated key,
			// and that exception names only one key. Without this check the list of all duplicates
			// would be lost.
			if (duplicateCardTypeIds.Length > 0) {
				// Writes all duplicated Ids into one error message on the `Files` log channel,
				// separated by single spaces, for example "X X Y Y" when X and Y each appear
				// twice. Logging does not stop execution, so control still reaches the dictionary
				// build below.
				Log.Error (LogChannels.Files, "Duplicate card types: {0}", String.Join (" ", duplicateCardTypeIds));
			}
			// Converts the array into a dictionary keyed by `Id`, using the same objects created
			// above. `Enumerable.ToDictionary` throws on a repeated key and on a null key. In
			// either case `_cardTypes` is left as it was before the call, because the assignment
			// never happens. On success the dictionary has exactly one entry per array element.
			_cardTypes = cardTypes.ToDictionary (c => c.Id);
		}
    }
}
