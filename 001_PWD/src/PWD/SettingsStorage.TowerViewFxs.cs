/*
 * Fills the shared _entityViewResources table with the names of the visual and sound effects that
 * each tower kind plays, keyed by the tower's string id. A single private static method does all
 * the work: it assigns one freshly built EntityViewFxs per key, in a fixed sequence, and reads
 * nothing back. The SettingsStorage partial class owns the table, and readers find these tower
 * entries there only after this method has run. Each EntityViewFxs groups names by trigger: spawn,
 * shoot, target hit, splash, a shooter effect, an alternate shooter effect, and the Do and Cast
 * slots. Any slot an entry does not set keeps whatever default EntityViewFxs gives it.
 */
namespace PWD
{
	public static partial class SettingsStorage
	{
		/// <summary>
		/// Every entry is written through the indexer, so running the method again assigns a new
		/// object to each key instead of adding a second one, as long as the table behaves like a
		/// dictionary. It depends on _entityViewResources already holding an instance, because each
		/// line dereferences that field. Keys are stored exactly as written here, so renaming a key
		/// changes the id its effects are filed under. The order of the assignments matters only
		/// when a key repeats, and no key below repeats, so entries can be moved around freely.
		/// </summary>
		private static void InitializeTowersResources()
		{
			// This entry shows the pattern used throughout. The key is the tower id, OnSpawnFxs
			// holds the same fx and sfx pair as every other entry in this method, and the shoot
			// slot holds the tower's own names. Each new[] builds a separate array, so entries
			// that list the same names still share no array instance, and editing one entry's list
			// leaves the others untouched.
			_entityViewResources["air_poison_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_air_poison_fx", "air_poison_tower_shoot_sfx" },
			};
			// Most "_foil" keys copy their base tower's names exactly. Changing a base entry
			// therefore does not carry over to its foil entry; both must be edited to keep them
			// matching.
			_entityViewResources["air_poison_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_air_poison_fx", "air_poison_tower_shoot_sfx" },
			};
			_entityViewResources["air_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "air_tower_shoot_sfx" },
			};
			_entityViewResources["air_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "air_tower_shoot_sfx" },
			};
			// Assault towers also fill OnTargetHitFxs, a slot that only some entries set. Here it
			// carries a sound name for the moment a target is hit, separate from the shoot names.
			_entityViewResources["assault_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "assault_tower_shoot_sfx", "flash_blue_fx" },
				OnTargetHitFxs = new[] { "assault_tower_hit_sfx" },
			};
			_entityViewResources["assault_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "assault_tower_shoot_sfx", "flash_blue_fx" },
				OnTargetHitFxs = new[] { "assault_tower_hit_sfx" },
			};
			// This entry files the collapsible hit sound under OnSplashFxs. The collapsible
			// entries further down put that same name under OnTargetHitFxs, so the same sound is
			// reached through a different trigger depending on which key is looked up.
			_entityViewResources["aoe_stun_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "smoke_cone_fx", "collapsible_tower_shoot_sfx" },
				OnSplashFxs = new[] { "collapsible_tower_hit_sfx" },
			};
			// Buff towers give only spawn names. Their shoot, hit, splash and shooter slots stay
			// at the EntityViewFxs defaults.
			_entityViewResources["buff_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
			};
			_entityViewResources["buff_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
			};
			_entityViewResources["burst_fire_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "burst_fire_tower_shoot_sfx" },
			};
			_entityViewResources["burst_fire_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "burst_fire_tower_shoot_sfx" },
			};
			// ShooterFx is a single string, not an array. This entry sets it together with
			// OnShootFxs, so the tower has both a beam name and a shoot sound.
			_entityViewResources["chain_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "chain_beam_fx",
				OnShootFxs = new[] { "chain_tower_shoot_sfx" },
			};
			_entityViewResources["clean_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "clean_tower_shoot_sfx" },
			};
			_entityViewResources["clean_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "clean_tower_shoot_sfx" },
			};
			// The foil entry is written before its base key. Because the keys are distinct, this
			// ordering has no effect on the result.
			_entityViewResources["collapsible_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "smoke_cone_fx", "collapsible_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "collapsible_tower_hit_sfx" },
			};
			_entityViewResources["collapsible_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "smoke_cone_fx", "collapsible_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "collapsible_tower_hit_sfx" },
			};
			_entityViewResources["cone_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "fire_cone_fx", "cone_tower_shoot_sfx" },
			};
			_entityViewResources["cone_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "fire_cone_fx", "cone_tower_shoot_sfx" },
			};
			_entityViewResources["curse_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "curse_tower_shoot_sfx" },
			};
			// Detonator towers set ShooterFx and no OnShootFxs at all. The foil entry below points
			// at its own beam name instead of copying the base one, which makes it one of the foil
			// keys whose values differ.
			_entityViewResources["detonator_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "detonator_beam_fx",
			};
			_entityViewResources["detonator_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "detonator_foil_beam_fx",
			};
			_entityViewResources["dragon_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "dragon_tower_shoot_sfx" },
			};
			_entityViewResources["dragon_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "dragon_tower_shoot_sfx" },
			};
			_entityViewResources["electric_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "electric_tower_shoot_sfx", "electric_tower_fx" },
				OnTargetHitFxs = new[] { "electric_tower_hit_sfx" },
			};
			// The engineer keys are the only entries that set AltShooterFx. The name stored there
			// is the same one that ray_tower uses as its main ShooterFx, so changing that effect
			// affects both towers.
			_entityViewResources["engineer_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "engineer_beam_fx",
				AltShooterFx = "sunray_beam_fx",
			};
			// The zone51 keys repeat the values of their base towers. They are kept as separate
			// entries, each with its own arrays.
			_entityViewResources["engineer_zone51_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "engineer_beam_fx",
				AltShooterFx = "sunray_beam_fx",
			};
			_entityViewResources["flare_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "flare_beam_fx",
				OnShootFxs = new[] { "flare_tower_shoot_sfx" },
			};
			_entityViewResources["flare_zone51_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "flare_beam_fx",
				OnShootFxs = new[] { "flare_tower_shoot_sfx" },
			};
			_entityViewResources["flare_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "flare_beam_fx",
				OnShootFxs = new[] { "flare_tower_shoot_sfx" },
			};
			_entityViewResources["frost_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "frost_tower_fx", "frost_tower_shoot_sfx" },
			};
			// A "super_" key can simply duplicate its base tower's lists, as this entry does with
			// frost_tower.
			_entityViewResources["super_frost_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "frost_tower_fx", "frost_tower_shoot_sfx" },
			};
			_entityViewResources["horrifying_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "horrifying_tower_shoot_sfx" },
			};
			_entityViewResources["horrifying_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "horrifying_tower_shoot_sfx" },
			};
			// shiny_crest_tower reuses the horrifying tower's shoot sound. Keys are not tied to
			// the names they point at, so the id of an entry cannot be inferred from its effect
			// names.
			_entityViewResources["shiny_crest_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "horrifying_tower_shoot_sfx" },
			};
			_entityViewResources["ice_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "ice_tower_shoot_sfx" },
			};
			_entityViewResources["ice_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "ice_tower_shoot_sfx" },
			};
			// OnTargetHitFxs here holds a visual effect name rather than a sound. Slots mix fx and
			// sfx names freely, and they are not split by kind.
			_entityViewResources["knb_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_knb_fx", "knb_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "knb_hit_fx" },
			};
			_entityViewResources["super_knb_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_knb_fx", "knb_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "knb_hit_fx" },
			};
			_entityViewResources["l_air_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "l_air_tower_shoot_sfx" },
			};
			_entityViewResources["l_air_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "l_air_tower_shoot_sfx" },
			};
			_entityViewResources["l_frost_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "l_frost_tower_shoot_sfx" },
			};
			_entityViewResources["l_frost_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "l_frost_tower_shoot_sfx" },
			};
			_entityViewResources["l_poison_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_poison_fx", "l_poison_tower_shoot_sfx" },
			};
			_entityViewResources["super_l_poison_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_poison_fx", "l_poison_tower_shoot_sfx" },
			};
			_entityViewResources["l_shoot_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "l_shoot_tower_shoot_sfx" },
			};
			_entityViewResources["l_shoot_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "l_shoot_tower_shoot_sfx" },
			};
			// Machine-gun towers put a flash effect in ShooterFx and set no OnShootFxs. Their
			// per-shot visual therefore comes through the shooter slot rather than the shoot list.
			_entityViewResources["machinegun_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "flash_machinegun_fx",
			};
			_entityViewResources["super_machinegun_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "flash_machinegun_fx",
			};
			// Mortar towers add OnSplashFxs, which gives a sound for the splash that is separate
			// from the one played at firing. The mythic keys below copy both lists unchanged.
			_entityViewResources["mortar_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "mortar_tower_shoot_sfx" },
				OnSplashFxs = new[] { "mortar_tower_splash_sfx" },
			};
			_entityViewResources["mortar_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "mortar_tower_shoot_sfx" },
				OnSplashFxs = new[] { "mortar_tower_splash_sfx" },
			};
			_entityViewResources["mythic_mortar_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "mortar_tower_shoot_sfx" },
				OnSplashFxs = new[] { "mortar_tower_splash_sfx" },
			};
			_entityViewResources["mythic2_mortar_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "mortar_tower_shoot_sfx" },
				OnSplashFxs = new[] { "mortar_tower_splash_sfx" },
			};
			_entityViewResources["poison_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "poison_cone_fx", "poison_tower_shoot_sfx" },
			};
			_entityViewResources["poison_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "poison_cone_fx", "poison_tower_shoot_sfx" },
			};
			_entityViewResources["radiation_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "radiation_tower_shoot_sfx" },
			};
			_entityViewResources["ray_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "sunray_beam_fx",
			};
			// The ray foil entry names its own beam effect rather than reusing the base ray beam.
			_entityViewResources["ray_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "sunray_beam_foil_fx",
			};
			_entityViewResources["sanken_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "sanken_tower_shoot_sfx" },
			};
			_entityViewResources["sanken_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "sanken_tower_shoot_sfx" },
			};
			_entityViewResources["epic_sanken_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "sanken_tower_shoot_sfx" },
			};
			_entityViewResources["shoot_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "shoot_tower_shoot_sfx" },
			};
			_entityViewResources["shoot_zone51_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "shoot_tower_shoot_sfx" },
			};
			_entityViewResources["shoot_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "shoot_tower_shoot_sfx" },
			};
			_entityViewResources["shoot_tower_big"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "shoot_tower_shoot_sfx" },
			};
			_entityViewResources["sniper_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "sniper_tower_shoot_sfx" },
			};
			_entityViewResources["sniper_zone51_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "sniper_tower_shoot_sfx" },
			};
			_entityViewResources["sniper_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "sniper_tower_shoot_sfx" },
			};
			_entityViewResources["legend_sniper_towerr"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "sniper_tower_shoot_sfx" },
			};
			_entityViewResources["zap_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "zap_tower_shoot_sfx" },
			};
			// The zap foil entry swaps the base tower's blue flash for a violet one and keeps the
			// same shoot sound. thistle_tower, next, reuses the base zap names.
			_entityViewResources["zap_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_violet_fx", "zap_tower_shoot_sfx" },
			};
			_entityViewResources["thistle_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "zap_tower_shoot_sfx" },
			};
			// Snow towers set a beam through ShooterFx and a sound through OnShootFxs, in the same
			// way as the chain and flare towers.
			_entityViewResources["snow_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "snow_beam_fx",
				OnShootFxs = new[] { "show_tower_shoot_sfx" },
			};
			_entityViewResources["stun_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "stun_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "stun_tower_hit_sfx" },
			};
			_entityViewResources["stun_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "stun_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "stun_tower_hit_sfx" },
			};
			_entityViewResources["t_shoot_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "t_shoot_tower_shoot_sfx" },
			};
			_entityViewResources["t_shoot_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_blue_fx", "t_shoot_tower_shoot_sfx" },
			};
			_entityViewResources["tooth_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "tooth_tower_shoot_sfx" },
			};
			_entityViewResources["tooth_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "tooth_tower_shoot_sfx" },
			};
			_entityViewResources["trample_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "trample_tower_fx", "tramble_tower_shoot_sfx" },
			};
			// The trample foil entry has its own shoot effect but shares the base tower's sound
			// name.
			_entityViewResources["trample_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "trample_tower_foil_fx", "tramble_tower_shoot_sfx" },
			};
			_entityViewResources["volcano_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "volcano_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "volcano_tower_hit_sfx" },
			};
			_entityViewResources["volcano_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "volcano_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "volcano_tower_hit_sfx" },
			};
			_entityViewResources["witcher_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "witcher_tower_shoot_sfx" },
			};
			_entityViewResources["witcher_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "witcher_tower_shoot_sfx" },
			};
			_entityViewResources["xray_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "xray_beam_fx",
			};
			// The xray foil entry uses its own beam name. Like the base xray entry, it sets no
			// shoot sound.
			_entityViewResources["xray_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				ShooterFx = "xray_beam_foil_fx",
			};
			_entityViewResources["zone_shoot_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "zone_shoot_fx", "zone_shoot_tower_shoot_sfx" },
			};
			_entityViewResources["zone_shoot_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "zone_shoot_fx", "zone_shoot_tower_shoot_sfx" },
			};
			// The legend zone-shoot entry uses its own effect name and keeps the shared zone-shoot
			// sound.
			_entityViewResources["legend_zone_shoot_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "legend_zone_shoot_fx", "zone_shoot_tower_shoot_sfx" },
			};

			// UFO towers use the OnDoFxs and OnCastFxs slots instead of OnShootFxs. Both slots
			// hold the same two names, reusing the cone tower's shoot sound, but they are still
			// two separate arrays.
			_entityViewResources["ufo_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnDoFxs = new[] { "fire_sphere_cone_fx", "cone_tower_shoot_sfx" },
				OnCastFxs = new[] { "fire_sphere_cone_fx", "cone_tower_shoot_sfx" },
			};
			// The foil entry fills only OnDoFxs, so its OnCastFxs slot keeps the EntityViewFxs
			// default instead of copying ufo_tower's list.
			_entityViewResources["ufo_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnDoFxs = new[] { "fire_sphere_cone_fx", "cone_tower_shoot_sfx" },
			};
			// Fly-shoot towers reuse the assault tower's shoot and hit sounds without the blue
			// flash that assault_tower also lists.
			_entityViewResources["fly_shoot_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "assault_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "assault_tower_hit_sfx" },
			};
			_entityViewResources["fly_shoot_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "assault_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "assault_tower_hit_sfx" },
			};
			// This entry puts the electricity beam effect inside OnShootFxs rather than ShooterFx,
			// unlike the beam towers above. The foil entry below swaps in a foil beam name.
			_entityViewResources["fly_electric_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "electricity_beam_fx", "electric_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "electric_tower_hit_sfx" },
			};

			_entityViewResources["fly_electric_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "electricity_beam_foil_fx", "electric_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "electric_tower_hit_sfx" },
			};
			// Fly-eye towers list only the frost shoot sound under OnDoFxs and have no visual
			// there.
			_entityViewResources["fly_eye_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnDoFxs = new[] { "frost_tower_shoot_sfx" },
			};
			_entityViewResources["fly_eye_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnDoFxs = new[] { "frost_tower_shoot_sfx" },
			};
			// The boulder-spawn pair in OnDoFxs, together with the mortar splash sound, is shared
			// by the fly_trample, snowball and pumpkin entries.
			_entityViewResources["fly_trample_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnDoFxs = new[] { "boulder_spawn_fx", "mortar_tower_splash_sfx" },
			};
			_entityViewResources["fly_trample_tower_foil"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnDoFxs = new[] { "boulder_spawn_fx", "mortar_tower_splash_sfx" },
			};
			_entityViewResources["snowball_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnDoFxs = new[] { "boulder_spawn_fx", "mortar_tower_splash_sfx" },
			};
			// Spider nest, ghost, banshee, fly bat, order and aim towers set only OnSpawnFxs.
			// Every trigger-specific slot is left at its default.
			_entityViewResources["spider_nest_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
			};
			_entityViewResources["ghost_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
			};
			_entityViewResources["pumpkin_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnDoFxs = new[] { "boulder_spawn_fx", "mortar_tower_splash_sfx" },
			};
			_entityViewResources["banshee_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
			};
			_entityViewResources["fly_bat_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
			};
			_entityViewResources["order_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
			};
			// Chaos towers reuse the knb tower's shoot sound but have their own flash and hit
			// effects. As with knb, the hit slot holds a visual name.
			_entityViewResources["chaos_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnShootFxs = new[] { "flash_chaos_fx", "knb_tower_shoot_sfx" },
				OnTargetHitFxs = new[] { "chaos_hit_fx" },
			};
			_entityViewResources["aim_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
			};
			// The ufo_zone51 entry matches ufo_tower in full, including OnCastFxs, which
			// ufo_tower_foil does not set.
			_entityViewResources["ufo_zone51_tower"] = new EntityViewFxs
			{
				OnSpawnFxs = new[] { "tower_spawn_fx", "tower_spawn_sfx" },
				OnDoFxs = new[] { "fire_sphere_cone_fx", "cone_tower_shoot_sfx" },
				OnCastFxs = new[] { "fire_sphere_cone_fx", "cone_tower_shoot_sfx" },
			};
		}
	}
}
