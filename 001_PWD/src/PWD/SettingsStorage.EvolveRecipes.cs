/*
 * Builds the table of evolve recipes for every card id written out below, held in the static
 * _evolveRecipes dictionary of the partial SettingsStorage class. InitializeEvolveRecipes first
 * points the field at a new, empty dictionary and then makes one helper call per id.
 * InitializeEvolveRecipeForCard takes an id followed by an ordered run of EssenceTypes values, and
 * InitializeEvolveRecipeForRedCard takes an id plus the single value RedCrystals. Most towers and
 * spells get four element essences, boss creeps get four essences dominated by Air, heroes get
 * HeroBronze, HeroSilver and HeroGold, and the red group gets RedCrystals alone. The method takes
 * no input, so the table changes only when these lines are edited.
 */
using System.Collections.Generic;

namespace PWD
{
  public static partial class SettingsStorage
  {
    /// <summary>
    /// Takes no arguments and returns nothing; its effect is the reassignment of _evolveRecipes
    /// plus whatever the two helpers do with each id and essence list. Because the field is reset
    /// at the top, a second call starts from an empty dictionary instead of adding to the previous
    /// one. The cards come in groups marked by the Russian section comments: red towers, spells,
    /// mobs and heroes. Plain towers come first, with no heading.
    /// </summary>
    private static void InitializeEvolveRecipes()
    {
      // The key type is string and the value is an array of EvolveRecipe, so one key can hold
      // several recipes; every helper call below passes a string id as its first argument. A
      // dictionary built without a comparer matches string keys ordinally and case-sensitively, so
      // "Ice_tower" and "ice_tower" would be two different keys.
      _evolveRecipes = new Dictionary<string, EvolveRecipe[]>();

      // Each tower call passes the id and then four of the six elements Wood, Stone, Water, Air,
      // Fire and Poison, with no element repeated within one call. The order differs from card to
      // card: here the run is Wood, Stone, Water, Air, while shoot_tower further down passes
      // Stone, Fire, Air, Water, so similar names do not imply a shared sequence.
      InitializeEvolveRecipeForCard("l_shoot_tower", EssenceTypes.Wood,
        EssenceTypes.Stone, EssenceTypes.Water, EssenceTypes.Air);
      // In the tower run, each id ending in _foil passes the same four essences in the same order
      // as the id without the suffix, here Wood, Stone, Water, Air again. To keep the pairs
      // matching, a change to a base card's sequence has to be repeated on its _foil line and on
      // any _zone51, super_, legend_ or epic_ line that copies it.
      InitializeEvolveRecipeForCard("l_shoot_tower_foil", EssenceTypes.Wood,
        EssenceTypes.Stone, EssenceTypes.Water, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("l_frost_tower", EssenceTypes.Wood,
        EssenceTypes.Water, EssenceTypes.Poison, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("l_frost_tower_foil", EssenceTypes.Wood,
        EssenceTypes.Water, EssenceTypes.Poison, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("l_poison_tower", EssenceTypes.Poison,
        EssenceTypes.Wood, EssenceTypes.Water, EssenceTypes.Stone);
      // Different cards can carry identical sequences. assault_tower passes Stone, Fire, Wood,
      // Water, and mortar_tower and fly_shoot_tower below pass exactly the same four values in the
      // same order, so the essence list alone does not identify a card.
      InitializeEvolveRecipeForCard("assault_tower", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("assault_tower_foil", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("l_air_tower", EssenceTypes.Air,
        EssenceTypes.Wood, EssenceTypes.Water, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("l_air_tower_foil", EssenceTypes.Air,
        EssenceTypes.Wood, EssenceTypes.Water, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("cone_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("cone_tower_foil", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("flare_tower", EssenceTypes.Water,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Stone);
      // The _zone51 variant sits between flare_tower and flare_tower_foil and repeats their Water,
      // Air, Wood, Stone sequence, so all three ids share one sequence.
      InitializeEvolveRecipeForCard("flare_zone51_tower", EssenceTypes.Water,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("flare_tower_foil", EssenceTypes.Water,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("curse_tower", EssenceTypes.Poison,
        EssenceTypes.Stone, EssenceTypes.Water, EssenceTypes.Wood);
      // super_curse_tower copies curse_tower exactly: Poison, Stone, Water, Wood.
      InitializeEvolveRecipeForCard("super_curse_tower", EssenceTypes.Poison,
        EssenceTypes.Stone, EssenceTypes.Water, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("air_tower", EssenceTypes.Air,
        EssenceTypes.Stone, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("air_tower_foil", EssenceTypes.Air,
        EssenceTypes.Stone, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("mortar_tower", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("mortar_tower_foil", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("buff_tower", EssenceTypes.Water,
        EssenceTypes.Wood, EssenceTypes.Fire, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("buff_tower_foil", EssenceTypes.Water,
        EssenceTypes.Wood, EssenceTypes.Fire, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("poison_tower", EssenceTypes.Poison,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("poison_tower_foil", EssenceTypes.Poison,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Fire);
      // shoot_tower, shoot_zone51_tower and shoot_tower_foil share Stone, Fire, Air, Water. That
      // differs from l_shoot_tower at the top (Wood, Stone, Water, Air), t_shoot_tower (Fire,
      // Stone, Poison, Wood) and zone_shoot_tower (Poison, Fire, Wood, Water), even though all
      // four names contain shoot_tower.
      InitializeEvolveRecipeForCard("shoot_tower", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("shoot_zone51_tower", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("shoot_tower_foil", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("stun_tower", EssenceTypes.Stone,
        EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("stun_tower_foil", EssenceTypes.Stone,
        EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("t_shoot_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Poison, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("t_shoot_tower_foil", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Poison, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("dragon_tower", EssenceTypes.Fire,
        EssenceTypes.Wood, EssenceTypes.Air, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("dragon_tower_foil", EssenceTypes.Fire,
        EssenceTypes.Wood, EssenceTypes.Air, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("knb_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Water, EssenceTypes.Wood);
      // frost_tower does not copy l_frost_tower. It passes Poison, Air, Wood, Water, while
      // l_frost_tower passes Wood, Water, Poison, Stone. The two share Wood, Water and Poison;
      // only frost_tower has Air and only l_frost_tower has Stone. super_frost_tower on the next
      // line copies frost_tower.
      InitializeEvolveRecipeForCard("frost_tower", EssenceTypes.Poison,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("super_frost_tower", EssenceTypes.Poison,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("chain_tower", EssenceTypes.Fire,
        EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("machinegun_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Water, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("sniper_tower", EssenceTypes.Stone,
        EssenceTypes.Air, EssenceTypes.Fire, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("sniper_tower_foil", EssenceTypes.Stone,
        EssenceTypes.Air, EssenceTypes.Fire, EssenceTypes.Poison);
      // sniper_tower, sniper_tower_foil, sniper_zone51_tower and legend_sniper_tower pass the same
      // Stone, Air, Fire, Poison run. The same holds for zone_shoot_tower, its _foil and
      // legend_zone_shoot_tower with Poison, Fire, Wood, Water.
      InitializeEvolveRecipeForCard("sniper_zone51_tower", EssenceTypes.Stone,
        EssenceTypes.Air, EssenceTypes.Fire, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("legend_sniper_tower", EssenceTypes.Stone,
        EssenceTypes.Air, EssenceTypes.Fire, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("zone_shoot_tower", EssenceTypes.Poison,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("zone_shoot_tower_foil", EssenceTypes.Poison,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("legend_zone_shoot_tower", EssenceTypes.Poison,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("ray_tower", EssenceTypes.Air,
        EssenceTypes.Fire, EssenceTypes.Stone, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("ray_tower_foil", EssenceTypes.Air,
        EssenceTypes.Fire, EssenceTypes.Stone, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("air_poison_tower", EssenceTypes.Air,
        EssenceTypes.Poison, EssenceTypes.Stone, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("air_poison_tower_foil", EssenceTypes.Air,
        EssenceTypes.Poison, EssenceTypes.Stone, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("tooth_tower", EssenceTypes.Wood,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("tooth_tower_foil", EssenceTypes.Wood,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("volcano_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Poison, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("volcano_tower_foil", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Poison, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("engineer_tower", EssenceTypes.Water,
        EssenceTypes.Stone, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("engineer_zone51_tower", EssenceTypes.Water,
        EssenceTypes.Stone, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("witcher_tower", EssenceTypes.Poison,
        EssenceTypes.Water, EssenceTypes.Fire, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("witcher_tower_foil", EssenceTypes.Poison,
        EssenceTypes.Water, EssenceTypes.Fire, EssenceTypes.Stone);
      // ice_tower and ice_tower_foil pass Water, Air, Wood, Poison, the same sequence that
      // frost_magic passes in the spell group.
      InitializeEvolveRecipeForCard("ice_tower", EssenceTypes.Water,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("ice_tower_foil", EssenceTypes.Water,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("snow_tower", EssenceTypes.Water,
        EssenceTypes.Wood, EssenceTypes.Poison, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("xray_tower", EssenceTypes.Wood,
        EssenceTypes.Poison, EssenceTypes.Air, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("xray_tower_foil", EssenceTypes.Wood,
        EssenceTypes.Poison, EssenceTypes.Air, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("clean_tower", EssenceTypes.Poison,
        EssenceTypes.Air, EssenceTypes.Water, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("clean_tower_foil", EssenceTypes.Poison,
        EssenceTypes.Air, EssenceTypes.Water, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("trample_tower", EssenceTypes.Stone,
        EssenceTypes.Wood, EssenceTypes.Poison, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("trample_tower_foil", EssenceTypes.Stone,
        EssenceTypes.Wood, EssenceTypes.Poison, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("sanken_tower", EssenceTypes.Stone,
        EssenceTypes.Water, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("sanken_tower_foil", EssenceTypes.Stone,
        EssenceTypes.Water, EssenceTypes.Wood, EssenceTypes.Poison);
      // epic_sanken_tower repeats sanken_tower's Stone, Water, Wood, Poison.
      InitializeEvolveRecipeForCard("epic_sanken_tower", EssenceTypes.Stone,
        EssenceTypes.Water, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("radiation_tower", EssenceTypes.Poison,
        EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("horrifying_tower", EssenceTypes.Poison,
        EssenceTypes.Wood, EssenceTypes.Air, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("horrifying_tower_foil", EssenceTypes.Poison,
        EssenceTypes.Wood, EssenceTypes.Air, EssenceTypes.Water);
      // shiny_crest_tower repeats the horrifying_tower sequence, Poison, Wood, Air, Water,
      // although its name shares nothing with it.
      InitializeEvolveRecipeForCard("shiny_crest_tower", EssenceTypes.Poison,
        EssenceTypes.Wood, EssenceTypes.Air, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("collapsible_tower", EssenceTypes.Wood,
        EssenceTypes.Stone, EssenceTypes.Fire, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("collapsible_tower_foil", EssenceTypes.Wood,
        EssenceTypes.Stone, EssenceTypes.Fire, EssenceTypes.Air);
      // electric_tower, zap_tower and its _foil, thistle_tower, and fly_electric_tower with its
      // _foil all pass Air, Water, Stone, Fire in that order.
      InitializeEvolveRecipeForCard("electric_tower", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("burst_fire_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Air, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("burst_fire_tower_foil", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Air, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("detonator_tower", EssenceTypes.Water,
        EssenceTypes.Wood, EssenceTypes.Stone, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("detonator_tower_foil", EssenceTypes.Water,
        EssenceTypes.Wood, EssenceTypes.Stone, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("zap_tower", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("zap_tower_foil", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("thistle_tower", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("aoe_stun_tower", EssenceTypes.Fire,
        EssenceTypes.Wood, EssenceTypes.Stone, EssenceTypes.Air);
      // The super_ ids in this stretch copy their base ids. super_machinegun_tower matches
      // machinegun_tower with Fire, Stone, Water, Air. super_l_poison_tower matches l_poison_tower
      // with Poison, Wood, Water, Stone. super_knb_tower matches knb_tower with Fire, Stone,
      // Water, Wood.
      InitializeEvolveRecipeForCard("super_machinegun_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Water, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("super_l_poison_tower", EssenceTypes.Poison,
        EssenceTypes.Wood, EssenceTypes.Water, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("super_knb_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Water, EssenceTypes.Wood);
      // ufo_tower, ufo_tower_foil and ufo_zone51_tower pass Fire, Stone, Poison, Wood, which is
      // also the sequence of volcano_tower and t_shoot_tower.
      InitializeEvolveRecipeForCard("ufo_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Poison, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("ufo_tower_foil", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Poison, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("ufo_zone51_tower", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Poison, EssenceTypes.Wood);
      // Each fly_ id matches some non-fly tower, though not always the one its name suggests.
      // fly_shoot_tower passes Stone, Fire, Wood, Water like assault_tower and mortar_tower, not
      // shoot_tower's Stone, Fire, Air, Water. fly_electric_tower matches electric_tower,
      // fly_eye_tower matches xray_tower (Wood, Poison, Air, Fire), and fly_trample_tower matches
      // trample_tower (Stone, Wood, Poison, Water).
      InitializeEvolveRecipeForCard("fly_shoot_tower", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("fly_shoot_tower_foil", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("fly_electric_tower", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("fly_electric_tower_foil", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Stone, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("fly_eye_tower", EssenceTypes.Wood,
        EssenceTypes.Poison, EssenceTypes.Air, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("fly_eye_tower_foil", EssenceTypes.Wood,
        EssenceTypes.Poison, EssenceTypes.Air, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("fly_trample_tower", EssenceTypes.Stone,
        EssenceTypes.Wood, EssenceTypes.Poison, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("fly_trample_tower_foil", EssenceTypes.Stone,
        EssenceTypes.Wood, EssenceTypes.Poison, EssenceTypes.Water);

      //красные башни 
      InitializeEvolveRecipeForRedCard("spider_nest_tower", EssenceTypes.RedCrystals);
      // Together with spider_nest_tower just above, these twelve tower ids go through
      // InitializeEvolveRecipeForRedCard with RedCrystals and no element essences. The helper is
      // chosen per id, not by name: mythic_mortar_tower and mythic2_mortar_tower use the red
      // helper, while mortar_tower earlier uses the four-element one.
      InitializeEvolveRecipeForRedCard("pumpkin_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("banshee_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("ghost_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("fly_bat_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("order_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("chaos_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("aim_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("snowball_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("pine_tree_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("mythic_mortar_tower", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("mythic2_mortar_tower", EssenceTypes.RedCrystals);

      //заклинания
      InitializeEvolveRecipeForCard("fireball_magic", EssenceTypes.Fire,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Water);
      // Together with fireball_magic just above, the spell ids use the same four-element helper as
      // the towers, with no element repeated in a call. Some spell sequences equal tower ones:
      // thunderball_magic passes Water, Air, Wood, Stone like flare_tower, and magma_magic passes
      // Fire, Stone, Wood, Poison like cone_tower.
      InitializeEvolveRecipeForCard("fireball_magic_foil", EssenceTypes.Fire,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("thunderball_magic", EssenceTypes.Water,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("thunderball_magic_foil", EssenceTypes.Water,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("prime_explosion_magic", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Poison, EssenceTypes.Fire);
      // In this id the _foil suffix comes before _magic, unlike fireball_magic_foil,
      // thunderball_magic_foil and prime_bomb_magic_foil. The string is passed exactly as written,
      // and its essences repeat prime_explosion_magic's Air, Water, Poison, Fire.
      InitializeEvolveRecipeForCard("prime_explosion_foil_magic", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Poison, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("prime_bomb_magic", EssenceTypes.Stone,
        EssenceTypes.Wood, EssenceTypes.Air, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("prime_bomb_magic_foil", EssenceTypes.Stone,
        EssenceTypes.Wood, EssenceTypes.Air, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("mine_trap_magic", EssenceTypes.Wood,
        EssenceTypes.Fire, EssenceTypes.Stone, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("firerain_magic", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Wood, EssenceTypes.Water);
      // poison_magic and curse_magic both pass Poison, Air, Water, Wood, the same run as
      // clean_tower.
      InitializeEvolveRecipeForCard("poison_magic", EssenceTypes.Poison,
        EssenceTypes.Air, EssenceTypes.Water, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("meteor_magic", EssenceTypes.Stone,
        EssenceTypes.Fire, EssenceTypes.Wood, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("lightning_magic", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Fire, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("magma_magic", EssenceTypes.Fire,
        EssenceTypes.Stone, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("frost_magic", EssenceTypes.Water,
        EssenceTypes.Air, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("flare_magic", EssenceTypes.Air,
        EssenceTypes.Stone, EssenceTypes.Fire, EssenceTypes.Water);
      InitializeEvolveRecipeForCard("curse_magic", EssenceTypes.Poison,
        EssenceTypes.Air, EssenceTypes.Water, EssenceTypes.Wood);
      // wind_magic and storm_magic use the same four elements but swap the last two. wind_magic
      // ends Poison, Wood, while storm_magic ends Wood, Poison, so order is the only difference
      // between them.
      InitializeEvolveRecipeForCard("wind_magic", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Poison, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("target_magic", EssenceTypes.Fire,
        EssenceTypes.Air, EssenceTypes.Poison, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("shield_magic", EssenceTypes.Poison,
        EssenceTypes.Air, EssenceTypes.Stone, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("clean_magic", EssenceTypes.Air,
        EssenceTypes.Stone, EssenceTypes.Water, EssenceTypes.Wood);
      InitializeEvolveRecipeForCard("storm_magic", EssenceTypes.Air,
        EssenceTypes.Water, EssenceTypes.Wood, EssenceTypes.Poison);
      InitializeEvolveRecipeForCard("witch_magic", EssenceTypes.Poison,
        EssenceTypes.Wood, EssenceTypes.Water, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("deadliness_magic", EssenceTypes.Poison,
        EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Stone);
      InitializeEvolveRecipeForCard("tornado_magic", EssenceTypes.Air,
        EssenceTypes.Poison, EssenceTypes.Water, EssenceTypes.Fire);
      InitializeEvolveRecipeForCard("vision_magic", EssenceTypes.Water,
        EssenceTypes.Air, EssenceTypes.Fire, EssenceTypes.Wood);
      // timestop_magic is the only spell given to the red helper, so not every _magic id gets four
      // element essences. Like the red towers, it receives RedCrystals alone.
      InitializeEvolveRecipeForRedCard("timestop_magic", EssenceTypes.RedCrystals);

      //мобы
      InitializeEvolveRecipeForCard("urdshas_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      // Boss creep calls pass four essences with Air in the last three places. The first value is
      // Air, Fire or Water depending on the id: urdshas above and goblin here use Air four times,
      // while mountain_king on the next line leads with Fire. Unlike the tower and spell calls,
      // these repeat one type within a call.
      InitializeEvolveRecipeForCard("goblin_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("mountain_king_boss_creep", EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("catboss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("zeppelin_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("miniboss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("carrier_boss_creep", EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      // carrier_zone51_boss_creep repeats carrier_boss_creep's Fire, Air, Air, Air, following the
      // zone51 copying seen among the towers.
      InitializeEvolveRecipeForCard("carrier_zone51_boss_creep", EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("scavenger_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("champion_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      // druid_boss_creep is the first creep here to lead with Water. witchdoctor, firemage, immune
      // and necromancer also lead with Water, followed by three Air values.
      InitializeEvolveRecipeForCard("druid_boss_creep", EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("witchdoctor_boss_creep", EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("forester_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("teamster_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("firemage_boss_creep", EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("dragon_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("glowworms_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("bronnerog_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("immune_boss_creep", EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("main_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("scarecrow_boss_creep", EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("harpy_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("worm_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("necromancer_boss_creep", EssenceTypes.Water, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("obscure_boss_creep", EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("voodoo_boss_creep", EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("ghoul_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("frostmage_boss_creep", EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("swamp_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("primemage_boss_creep", EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);
      InitializeEvolveRecipeForCard("forwarder_boss_creep", EssenceTypes.Fire, EssenceTypes.Air, EssenceTypes.Air, EssenceTypes.Air);

      //герои
      InitializeEvolveRecipeForCard("audrey_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("imir_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("ranger_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("piedpiper_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("lightningmaster_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("firefox_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("jaeger_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("duelist_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("warlord_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("demonologist_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("fay_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("inventor_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("nightqueen_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("doctrine_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("defender_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("daka_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("freeze_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("witch_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("mage_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("plane_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("gunner_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("plaguedoctor_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("rockman_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("snowqueen_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("dryad_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("monster_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("rifleman_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("faceless_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("archeress_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("invisible_crew", EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("pinkgirl_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("gunslinger_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("assassin_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("witchdoctor_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("witcher_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("ent_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("manawyrm_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("fallenangel_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("healer_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("magicgirl_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("highlander_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("alien_mechanic_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("alien_operator_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("alien_dispatcher_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("alien_pilot_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("unicorn_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("naga_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("stalker_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("zealot_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("ghostlord_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      InitializeEvolveRecipeForCard("fluffy_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);
      // snowmaiden_crew is the last hero on the bronze, silver and gold track; the crew ids after
      // the blank line use the red helper instead.
      InitializeEvolveRecipeForCard("snowmaiden_crew",EssenceTypes.HeroBronze,
        EssenceTypes.HeroSilver, EssenceTypes.HeroGold);

      // These six crew ids use RedCrystals through the red helper. Their ids are strings distinct
      // from the regular heroes: plaguedoctor_s2_crew differs from plaguedoctor_crew, and
      // witch_s1_a_crew differs from witch_crew, so each suffixed id gets its own call.
      InitializeEvolveRecipeForRedCard("wendigo_crew", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("plaguedoctor_s2_crew", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("vampire_s1_b_crew", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("witch_s1_a_crew", EssenceTypes.RedCrystals);
      InitializeEvolveRecipeForRedCard("chronicle_crew", EssenceTypes.RedCrystals);
      // snowdeer_crew is the final call; the method then returns, leaving _evolveRecipes referring
      // to the dictionary created at its start.
      InitializeEvolveRecipeForRedCard("snowdeer_crew", EssenceTypes.RedCrystals);


    }
  }
}
