/*
 * Gathers the user-interface lookups and helpers that screens share. Readonly tables map game
 * enums and type ids to sprite names, colors and offset pairs, and formatting and NGUI helpers
 * cover prices, time spans, scroll focus, grid filling and greyed-out states. Every level-indexed
 * color getter clamps only the upper end, so a level past the last entry reuses the last color.
 * The only field that is ever reassigned is the material array, which GetMaterialForAddRarity
 * builds on its first call from the small-border colors. Lookups differ on missing keys: some
 * return string.Empty or null, while plain indexer lookups throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	using Object = UnityEngine.Object;

	/// <summary>
	/// Static, non-generic holder for all the helpers. Those two properties are what let it also
	/// declare extension methods such as FixRubleSign, SafeSetActive, Skip, FocusOn and DarkenTint.
	/// </summary>
	public static class UiUtils
	{
		#region Materials

		/// <summary>
		/// Add rarity materials. Dynamically instantiated.
		/// </summary>
		private static Material[] AddRarityMaterials;

		#endregion

		#region InteriorInfo

		/// <summary>
		/// Maps each cabin talent to the sprite and slot its interior uses. The three cabin_green
		/// sprites take the Center, Left and Right slots once each, and so do the three cabin_blue
		/// sprites, so within one color group no two talents share a slot. Talents not listed here
		/// have no interior, and GetCabinInteriorForTalent returns null for them. The entries are
		/// shared CabinInteriorSet objects, so editing a returned set changes the table for every
		/// later caller.
		/// </summary>
		private static readonly Dictionary<CabinTalentType, CabinInteriorSet> CabinInteriors = new Dictionary<CabinTalentType, CabinInteriorSet>
		                                                                                       {
			                                                                                       {
				                                                                                       CabinTalentType.IncreaseInventorySize, new CabinInteriorSet
				                                                                                                                              {
					                                                                                                                              SpriteName = "cabin_green_1",
					                                                                                                                              Slot = InteriorSlot.Center
				                                                                                                                              }
				                                                                                       },
			                                                                                       {
				                                                                                       CabinTalentType.DecreaseChestsCD, new CabinInteriorSet
				                                                                                                                         {
					                                                                                                                         SpriteName = "cabin_green_2",
					                                                                                                                         Slot = InteriorSlot.Left
				                                                                                                                         }
				                                                                                       },
			                                                                                       {
				                                                                                       CabinTalentType.EssencesX2Chance, new CabinInteriorSet
				                                                                                                                         {
					                                                                                                                         SpriteName = "cabin_green_3",
					                                                                                                                         Slot = InteriorSlot.Right
				                                                                                                                         }
				                                                                                       },
			                                                                                       {
				                                                                                       CabinTalentType.IncreaseLootQuality, new CabinInteriorSet
				                                                                                                                            {
					                                                                                                                            SpriteName = "cabin_blue_1",
					                                                                                                                            Slot = InteriorSlot.Right
				                                                                                                                            }
				                                                                                       },
			                                                                                       {
				                                                                                       CabinTalentType.DecreaseTowersPrice, new CabinInteriorSet
				                                                                                                                            {
					                                                                                                                            SpriteName = "cabin_blue_2",
					                                                                                                                            Slot = InteriorSlot.Left
				                                                                                                                            }
				                                                                                       },
			                                                                                       {
				                                                                                       CabinTalentType.IncreaseMagicAndTowerChance, new CabinInteriorSet
				                                                                                                                                    {
					                                                                                                                                    SpriteName = "cabin_blue_3",
					                                                                                                                                    Slot = InteriorSlot.Center
				                                                                                                                                    }
				                                                                                       },
		                                                                                       };

		/// <summary>
		/// Mutable pair of sprite name and slot. Because this is a class, the instances in
		/// CabinInteriors are handed out by reference, not copied.
		/// </summary>
		public class CabinInteriorSet
		{
			/// <summary>
			/// Sprite name for the interior image; the table uses the cabin_green_N and
			/// cabin_blue_N names.
			/// </summary>
			public string SpriteName;
			/// <summary>
			/// Placement of the sprite; no entry in CabinInteriors uses InteriorSlot.None.
			/// </summary>
			public InteriorSlot Slot;
		}

		/// <summary>
		/// The explicit values fix the numeric order Left &lt; Center &lt; Right independently of
		/// member order in the source.
		/// </summary>
		public enum InteriorSlot
		{
			/// <summary>
			/// Zero is the enum's default value, so a CabinInteriorSet created without a Slot reads
			/// as None.
			/// </summary>
			None = 0,
			Left = 1,
			Center = 2,
			Right = 3,
		}

		/// <summary>
		/// Looks the talent up with TryGetValue, so an unmapped talent yields null instead of an
		/// exception. Callers must null-check before reading SpriteName or Slot.
		/// </summary>
		public static CabinInteriorSet GetCabinInteriorForTalent(CabinTalentType talent)
		{
			CabinInteriorSet interior;
			return CabinInteriors.TryGetValue(talent, out interior) ? interior : null;
		}

		#endregion

		#region RarityColors

		/// <summary>
		/// Rarity background colors indexed by level 0 to 6. They are read only through
		/// GetBackgroundRarityColor, which clamps higher levels to index 6.
		/// </summary>
		private static readonly Color32[] RarityColorsBackground = new Color32[]
		                                                           {
			                                                           new Color32(48, 49, 54, 255),
			                                                           new Color32(50, 76, 16, 255),
			                                                           new Color32(19, 90, 89, 255),
			                                                           new Color32(21, 41, 84, 255),
			                                                           new Color32(74, 23, 117, 255),
			                                                           new Color32(110, 88, 19, 255),
			                                                           new Color32(106, 54, 10, 255)
		                                                           };

		/// <summary>
		/// The stored Color32 converts implicitly to Color, dividing each byte by 255, so a stored
		/// 255 becomes 1.0. Levels of 7 or more clamp to the last entry, e.g. level 9 reads index
		/// 6. The level must not be negative, because a negative array index throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static Color GetBackgroundRarityColor(int evolLevel)
		{
			if (evolLevel >= RarityColorsBackground.Length)
			{
				evolLevel = RarityColorsBackground.Length - 1;
			}

			return RarityColorsBackground[evolLevel];
		}

		#endregion

		/// <summary>
		/// Returns Color32 built from Color constants through the implicit conversion, which scales
		/// each channel by 255. CabinColor.Gray maps to Color.white, Green to Color.green and Blue
		/// to Color.cyan. Every other value takes the default branch and gets Color.gray.
		/// </summary>
		public static Color32 GetCabinColorValue(CabinColor color)
		{
			switch (color)
			{
				case CabinColor.Gray:
					return Color.white;
				case CabinColor.Green:
					return Color.green;
				case CabinColor.Blue:
					return Color.cyan;
				default:
					return Color.gray;
			}
		}

		#region EvolColors

		/// <summary>
		/// Evol colors for border
		/// </summary>
		private static readonly Color32[] EvolColorsBorder = new Color32[]
		                                                     {
			                                                     new Color32(113, 113, 113, 255),
			                                                     new Color32(70, 96, 30, 255),
			                                                     new Color32(24, 58, 118, 255),
			                                                     new Color32(85, 17, 142, 255),
			                                                     new Color32(122, 91, 23, 255),
			                                                     new Color32(101, 17, 17, 255),
			                                                     new Color32(19, 101, 114, 255)
		                                                     };

		/// <summary>
		/// Evol colors for small border
		/// </summary>
		private static readonly Color32[] EvolColorsSmallBorder = new Color32[]
		                                                          {
			                                                          new Color32(150, 150, 150, 255),
			                                                          new Color32(0, 178, 23, 255),
			                                                          new Color32(158, 189, 255, 255),
			                                                          new Color32(201, 139, 255, 255),
			                                                          new Color32(255, 121, 0, 255),
			                                                          new Color32(212, 123, 34, 255),
			                                                          new Color32(101, 17, 17, 255)
		                                                          };

		/// <summary>
		/// Evol colors for background
		/// </summary>
		private static readonly Color32[] EvolColorsBackground = new Color32[]
		                                                         {
			                                                         new Color32(81, 82, 89, 255),
			                                                         new Color32(88, 130, 36, 255),
			                                                         new Color32(18, 71, 173, 255),
			                                                         new Color32(111, 35, 183, 255),
			                                                         new Color32(196, 156, 49, 255),
			                                                         new Color32(161, 83, 27, 255),
			                                                         new Color32(29, 149, 168, 255)
		                                                         };

		/// <summary>
		/// Evol colors for Texts
		/// </summary>
		private static readonly Color32[] EvolColorsText = new Color32[]
		                                                   {
			                                                   new Color32(199, 199, 199, 255),
			                                                   new Color32(0, 178, 23, 255),
			                                                   new Color32(38, 49, 255, 255),
			                                                   new Color32(120, 39, 160, 255),
			                                                   new Color32(255, 121, 0, 255),
			                                                   new Color32(181, 17, 17, 255),
			                                                   new Color32(40, 156, 188, 255)
		                                                   };

		/// <summary>
		/// Crystal colors per level, read by GetCrystalEvolColor. All six evol tables hold seven
		/// entries, so levels 0 to 6 map one to one and anything higher reuses index 6.
		/// </summary>
		private static readonly Color32[] EvolColorsCrystal = new Color32[]
		                                                      {
			                                                      new Color32(130, 130, 130, 255),
			                                                      new Color32(0, 134, 29, 255),
			                                                      new Color32(55, 71, 189, 255),
			                                                      new Color32(92, 0, 156, 255),
			                                                      new Color32(255, 121, 0, 255),
			                                                      new Color32(186, 44, 0, 255),
			                                                      new Color32(5, 97, 105, 255)
		                                                      };

		/// <summary>
		/// Evol colors for rune names and upgrade
		/// </summary>
		private static readonly Color32[] EvolColorsRune = new Color32[]
		                                                   {
			                                                   new Color32(130, 130, 130, 255),
			                                                   new Color32(0, 134, 29, 255),
			                                                   new Color32(26, 122, 232, 255),
			                                                   new Color32(146, 0, 202, 255),
			                                                   new Color32(255, 121, 0, 255),
			                                                   new Color32(255, 25, 0, 255),
			                                                   new Color32(11, 174, 189, 255)
		                                                   };

		#endregion

		#region RuneTextures

		/// <summary>
		/// Magic rune texutres mapping
		/// </summary>
		private static readonly Dictionary<RuneSlots, string> RuneMagicTextures = new Dictionary<RuneSlots, string>()
		                                                                          {
			                                                                          {RuneSlots.Slot1, "rune_magic_1"},
			                                                                          {RuneSlots.Slot2, "rune_magic_2"},
			                                                                          {RuneSlots.Slot3, "rune_magic_3"},
			                                                                          {RuneSlots.Slot4, "rune_magic_4"},
			                                                                          {RuneSlots.Slot5, "rune_magic_5"},
			                                                                          {RuneSlots.Slot6, "rune_magic_6"},
			                                                                          {RuneSlots.Slot7, "rune_magic_7"},
		                                                                          };

		/// <summary>
		/// Tower rune texutres mapping
		/// </summary>
		private static readonly Dictionary<RuneSlots, string> RuneTowerTextures = new Dictionary<RuneSlots, string>()
		                                                                          {
			                                                                          {RuneSlots.Slot1, "rune_tower_1"},
			                                                                          {RuneSlots.Slot2, "rune_tower_2"},
			                                                                          {RuneSlots.Slot3, "rune_tower_3"},
			                                                                          {RuneSlots.Slot4, "rune_tower_4"},
			                                                                          {RuneSlots.Slot5, "rune_tower_5"},
			                                                                          {RuneSlots.Slot6, "rune_tower_6"},
			                                                                          {RuneSlots.Slot7, "rune_tower_7"},
		                                                                          };

		/// <summary>
		/// Glow sprite names for tower runes, keyed by slot like RuneTowerTextures.
		/// GetRuneGlowTextureName chooses between this table and the magic one.
		/// </summary>
		private static readonly Dictionary<RuneSlots, string> RuneTowerGlowTextures =
			new Dictionary<RuneSlots, string>
			{
				{RuneSlots.Slot1, "rune_tower_1_glow"},
				{RuneSlots.Slot2, "rune_tower_2_glow"},
				{RuneSlots.Slot3, "rune_tower_3_glow"},
				{RuneSlots.Slot4, "rune_tower_4_glow"},
				{RuneSlots.Slot5, "rune_tower_5_glow"},
				{RuneSlots.Slot6, "rune_tower_6_glow"},
				{RuneSlots.Slot7, "rune_tower_7_glow"},
			};

		/// <summary>
		/// Magic-rune counterpart of RuneTowerGlowTextures. Both tables cover Slot1 to Slot7 only,
		/// and a lookup for any other slot throws KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<RuneSlots, string> RuneMagicGlowTextures =
			new Dictionary<RuneSlots, string>
			{
				{RuneSlots.Slot1, "rune_magic_1_glow"},
				{RuneSlots.Slot2, "rune_magic_2_glow"},
				{RuneSlots.Slot3, "rune_magic_3_glow"},
				{RuneSlots.Slot4, "rune_magic_4_glow"},
				{RuneSlots.Slot5, "rune_magic_5_glow"},
				{RuneSlots.Slot6, "rune_magic_6_glow"},
				{RuneSlots.Slot7, "rune_magic_7_glow"},
			};

		#endregion

		#region Texture offset for runes

		/// <summary>
		/// Rune magic category offsets
		/// </summary>
		private static readonly Dictionary<RuneSlots, Vector2> MagicRuneCategoryOffsets = new Dictionary<RuneSlots, Vector2>()
		                                                                                  {
			                                                                                  {RuneSlots.Slot1, new Vector2(13, 6)},
			                                                                                  {RuneSlots.Slot2, new Vector2(0, -21)},
			                                                                                  {RuneSlots.Slot3, new Vector2(-12, 4)},
			                                                                                  {RuneSlots.Slot4, new Vector2(-13, 0)},
			                                                                                  {RuneSlots.Slot5, new Vector2(0, 25)},
			                                                                                  {RuneSlots.Slot6, new Vector2(12, -4)},
			                                                                                  {RuneSlots.Slot7, new Vector2(0, 0)},
		                                                                                  };

		/// <summary>
		/// Rune tower category offsets
		/// </summary>
		private static readonly Dictionary<RuneSlots, Vector2> TowerRuneCategoryOffsets = new Dictionary<RuneSlots, Vector2>()
		                                                                                  {
			                                                                                  {RuneSlots.Slot1, new Vector2(10, -5)},
			                                                                                  {RuneSlots.Slot2, new Vector2(5, -16)},
			                                                                                  {RuneSlots.Slot3, new Vector2(-11, -6)},
			                                                                                  {RuneSlots.Slot4, new Vector2(-10, -5)},
			                                                                                  {RuneSlots.Slot5, new Vector2(1, 17)},
			                                                                                  {RuneSlots.Slot6, new Vector2(12, -4)},
			                                                                                  {RuneSlots.Slot7, new Vector2(-2, 4)},
		                                                                                  };
		#endregion
 
		/// <summary>
		/// Essence textures mapping
		/// </summary>
		private static readonly Dictionary<EssenceTypes, string> EssenceTextures =
			new Dictionary<EssenceTypes, string>()
			{
				{EssenceTypes.Fire, "essences_fire"},
				{EssenceTypes.Air, "essences_air"},
				{EssenceTypes.Poison, "essences_poison"},
				{EssenceTypes.Stone, "essences_stone"},
				{EssenceTypes.Water, "essences_water"},
				{EssenceTypes.Wood, "essences_wood"}
			};

		/// <summary>
		/// Essence textures mapping
		/// </summary>
		private static readonly Dictionary<EssenceTypes, string> EssenceTexturesSmall =
			new Dictionary<EssenceTypes, string>()
			{
				{EssenceTypes.Fire, "fire_essence_small"},
				{EssenceTypes.Air, "air_essence_small"},
				{EssenceTypes.Poison, "poison_essence_small"},
				{EssenceTypes.Stone, "stone_essence_small"},
				{EssenceTypes.Water, "water_essence_small"},
				{EssenceTypes.Wood, "wood_essence_small"},
				{EssenceTypes.HeroBronze, "herobronze_essence_small"},
				{EssenceTypes.HeroSilver, "herosilver_essence_small"},
				{EssenceTypes.HeroGold, "herogold_essence_small"},
				{EssenceTypes.RedCrystals, "redcrystals_essence_small"},
			};

		/// <summary>
		/// Rune category textures
		/// </summary>
		private static readonly Dictionary<UseCategories, string> RuneCategoryTextures =
			new Dictionary<UseCategories, string>()
			{
				{UseCategories.ForHP, "rune_category_hp"},
				{UseCategories.ForDamage, "rune_category_damage"},
				{UseCategories.ForRange, "rune_category_range"},
				{UseCategories.ForFirerate, "rune_category_speed"},
				{UseCategories.ForEffectiveness, "rune_category_effectiveness"},
				{UseCategories.ForDuration, "rune_category_effectduration"},
				{UseCategories.ForChance, "rune_category_chance"},
				{UseCategories.ForMovespeed, "rune_category_speed"},
				{UseCategories.ForUpgrade, "rune_category_max_upgrade"},
				{UseCategories.ForAiroccupier, "rune_category_air_occupier"},

				{UseCategories.ForAccuracy, "rune_category_accuracy"},
				{UseCategories.ForResistance, "rune_category_resistance"},
				{UseCategories.ForUseCooldown, "rune_category_cd"},
				{UseCategories.ForEffectDuration, "rune_category_effectduration"},
				{UseCategories.ForHpAura, "rune_category_hpaura"},
				{UseCategories.ForMagicDuration, "rune_category_magic_duration"},
				{UseCategories.ForResistanceAura, "rune_category_resistance_aura"},
				{UseCategories.ForUndegroudOcccupier, "rune_category_undeground_occupier"},
				{UseCategories.ForUnivarsal, "rune_category_universal"},
				{UseCategories.ForUnknown, "random_category"},
				{UseCategories.ForDamageHP, "rune_category_damage_hp"},
				{UseCategories.ForUpgradeAirOccupier, "rune_category_max_upgrade_airoccupier"},
				{UseCategories.ForUniversalRange, "rune_category_universal_range"},
				{UseCategories.ForUpgradeUndergroundOccupier, "rune_category_max_upgrade_underoccupier"},
			};

		/// <summary>
		/// Ship talent textures
		/// </summary>
		private static readonly Dictionary<ShipTalentType, string> ShipTalentTextures =
			new Dictionary<ShipTalentType, string>()
			{
				{ShipTalentType.ComboBonus, "cabin_efficiency"},
				{ShipTalentType.CabinLevel, "cabin_colors"},
				{ShipTalentType.HeroEfficiency, "comfortableness"},
				{ShipTalentType.UnlockCabin, "add_cabin"},
				{ShipTalentType.BaseHPRegen, "base_hp_regen"},
				{ShipTalentType.MagicCDReduction, "magic_cd_reduction"},
				{ShipTalentType.StartPrime, "start_prime"},
				{ShipTalentType.ReturnPrimeSpeed, "return_prime_speed"},
				{ShipTalentType.OrdersQuantity, "journal_archive"},
				{ShipTalentType.MineReward, "heavenly_office"},
				{ShipTalentType.LeagueMineCostCut, "heavenly_office_leagues"},
				{ShipTalentType.NodeSpawnCDReduction, "nodes_cd_reduction"},
				{ShipTalentType.NodesQuantity, "add_nodes"}
			};

		/// <summary>
		/// Ship talent groups textures
		/// </summary>
		private static readonly Dictionary<ShipTalentGroup, string> ShipTalentGroupTextures =
			new Dictionary<ShipTalentGroup, string>()
			{
				{ShipTalentGroup.Team, "crew_upgrade"},
				{ShipTalentGroup.Battle, "battle_upgrade"},
				{ShipTalentGroup.GlobalMap, "navigation_upgrade"},
			};
		
		/// <summary>
		/// Crew textures
		/// </summary>
		private static readonly Dictionary<string, string> CrewTextures = new Dictionary<string, string>()
		                                                                 {
			                                                                 {"ranger_crew", "Ranger"},
			                                                                 {"imir_crew", "Imir"},
			                                                                 {"audrey_crew", "Audrey"},
			                                                                 {"firefox_crew", "Firefox"},
			                                                                 {"jaeger_crew", "Mowgli"},
			                                                                 {"duelist_crew", "Prince"},
			                                                                 {"warlord_crew", "Warlord"},
			                                                                 {"piedpiper_crew", "Ratcatcher"},
			                                                                 {"inventor_crew", "Inventor"},
			                                                                 {"fay_crew", "Fairy"},
			                                                                 {"nightqueen_crew", "Night"},
			                                                                 {"demonologist_crew", "Demonolog"},
			                                                                 {"doctrine_crew", "Alchemist"},
			                                                                 {"witch_crew", "Witch"},
			                                                                 {"daka_crew", "Crusader"},
			                                                                 {"defender_crew", "Angel"},
			                                                                 {"freeze_crew", "Freeze"},
			                                                                 {"lightningmaster_crew", "Thunder"},
			                                                                 {"mage_crew", "Mage"},
			                                                                 {"plane_crew", "Plane"},
			                                                                 {"gunner_crew", "Gunner"},
			                                                                 {"plaguedoctor_crew", "Plague doctor"},
			                                                                 {"rockman_crew", "Rockman"},
			                                                                 {"snowqueen_crew", "Snow Queen"},
			                                                                 {"dryad_crew", "Dryad"},
			                                                                 {"monster_crew", "Monster"},
			                                                                 {"rifleman_crew", "Rifleman"},
			                                                                 {"faceless_crew", "Faceless"},
			                                                                 {"archeress_crew", "Archeress"},
			                                                                 {"invisible_crew", "Invisible"},
															  {"pinkgirl_crew", "Pinkgirl"}
		                                                                 };

		/// <summary>
		/// Border color for an evolution level. A level of 7 or more reads the last of the seven
		/// entries, the same clamping every other level-indexed getter here uses.
		/// </summary>
		public static Color GetBorderEvolColor(int evolLevel)
		{
			if (evolLevel >= EvolColorsBorder.Length)
			{
				evolLevel = EvolColorsBorder.Length - 1;
			}

			return EvolColorsBorder[evolLevel];
		}

		/// <summary>
		/// Small-border color per level. GetMaterialForAddRarity also reads indices 0 to 6 of this
		/// table, so these colors decide the _AddColor of the cached materials too.
		/// </summary>
		public static Color GetSmallBorderEvolColor(int evolLevel)
		{
			if (evolLevel >= EvolColorsSmallBorder.Length)
			{
				evolLevel = EvolColorsSmallBorder.Length - 1;
			}

			return EvolColorsSmallBorder[evolLevel];
		}

		/// <summary>
		/// Background color per level from EvolColorsBackground. This table is separate from
		/// RarityColorsBackground, which GetBackgroundRarityColor reads.
		/// </summary>
		public static Color GetBackgroundEvolColor(int evolLevel)
		{
			if (evolLevel >= EvolColorsBackground.Length)
			{
				evolLevel = EvolColorsBackground.Length - 1;
			}

			return EvolColorsBackground[evolLevel];
		}

		/// <summary>
		/// Get the material for add rarity
		/// </summary>
		/// <param name="evolLevel">Evol level</param>
		/// <returns>Instance of material</returns>
		public static Material GetMaterialForAddRarity(int evolLevel)
		{
			// The materials are created once, on the first call, and kept in the static array for
			// the rest of the run. Every later call returns the same shared instance for a level,
			// so changing a returned material's properties affects every user of that level.
			if (AddRarityMaterials == null)
			{
				// Shader.Find looks the shader up by name at runtime. The same shader object backs
				// all seven materials.
				var shader = Shader.Find("Custom/RuneCategoryAdd");

				// The size 7 matches the seven entries of EvolColorsSmallBorder, so material i is
				// tinted with exactly the small-border color of level i.
				AddRarityMaterials = new Material[7];

				for (int i = 0; i < 7; i++)
				{
					AddRarityMaterials[i] = new Material(shader);
					// Writes the level's small-border color into the shader property _AddColor.
					// GetSmallBorderEvolColor already returns a Color, which SetColor takes
					// directly.
					AddRarityMaterials[i].SetColor("_AddColor", GetSmallBorderEvolColor(i));
				}
			}

			// Clamps the same way the color getters do: level 10 returns the material at index 6.
			if (evolLevel >= AddRarityMaterials.Length)
			{
				evolLevel = AddRarityMaterials.Length - 1;
			}

			return AddRarityMaterials[evolLevel];
		}

		/// <summary>
		/// Text color per level from EvolColorsText, clamped to the last of seven entries.
		/// </summary>
		public static Color GetTextEvolColor(int evolLevel)
		{
			if (evolLevel >= EvolColorsText.Length)
			{
				evolLevel = EvolColorsText.Length - 1;
			}

			return EvolColorsText[evolLevel];
		}

		/// <summary>
		/// Gets the ship talent texture name.
		/// </summary>
		/// <param name="type">Type to get.</param>
		/// <returns>Name of the texture, which corresponds to type</returns>
		public static string GetShipTalentTexture(ShipTalentType type)
		{
			// Plain indexer lookup: a ShipTalentType missing from the thirteen mapped types throws
			// KeyNotFoundException instead of returning an empty name.
			return ShipTalentTextures[type];
		}

		/// <summary>
		/// Only Team, Battle and GlobalMap have group textures. Any other group value throws
		/// KeyNotFoundException from the indexer.
		/// </summary>
		public static string GetShipTalentGroupTexture(ShipTalentGroup group)
		{
			return ShipTalentGroupTextures[group];
		}

		/// <summary>
		/// Crystal color per level; higher levels are clamped to index 6.
		/// </summary>
		public static Color GetCrystalEvolColor(int evolLevel)
		{
			if (evolLevel >= EvolColorsCrystal.Length)
			{
				evolLevel = EvolColorsCrystal.Length - 1;
			}

			return EvolColorsCrystal[evolLevel];
		}

		/// <summary>
		/// Gets the rune evol color by evol level.
		/// </summary>
		/// <param name="evolLevel">Evol level.</param>
		/// <returns>The rune evol color.</returns>
		public static Color GetRuneEvolColor(int evolLevel)
		{
			// Levels past the table reuse the last rune color, e.g. level 7 returns
			// EvolColorsRune[6].
			if (evolLevel >= EvolColorsRune.Length)
			{
				evolLevel = EvolColorsRune.Length - 1;
			}

			return EvolColorsRune[evolLevel];
		}

		/// <summary>
		/// Gets the rune texture name by isMagic and slot.
		/// </summary>
		/// <param name="forMagic">Flag indicating the magic rune.</param>
		/// <param name="slot">Rune slot.</param>
		/// <returns>Name of the rune for given flag and slot.</returns>
		public static string GetRuneTextureName(bool forMagic, RuneSlots slot)
		{
			// The flag chooses the magic or the tower table. Both are indexed directly, so a slot
			// outside Slot1 to Slot7 throws KeyNotFoundException.
			if (forMagic)
				return RuneMagicTextures[slot];

			return RuneTowerTextures[slot];
		}

		/// <summary>
		/// Same selection as GetRuneTextureName but on the glow tables. For a matching flag and
		/// slot, the glow name is the base name plus a _glow suffix.
		/// </summary>
		public static string GetRuneGlowTextureName(bool forMagic, RuneSlots slot)
		{
			if (forMagic)
				return RuneMagicGlowTextures[slot];
			return RuneTowerGlowTextures[slot];
		}


		/// <summary>
		/// Gets the name of the essence texture.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <returns></returns>
		public static string GetEssenceTextureName(EssenceTypes type)
		{
			// ContainsKey guards the lookup, so any type outside the six elemental essences, such
			// as HeroBronze or RedCrystals, gets string.Empty. GetEssenceIconName, by contrast,
			// has names for those types.
			if (EssenceTextures.ContainsKey(type))
			{
				return EssenceTextures[type];
			}

			return string.Empty;
		}


		/// <summary>
		/// Gets the name of the essence texture for collection card.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <returns></returns>
		public static string GetEssenceTextureNameForCollectionCard(EssenceTypes type)
		{
			// Uses the small-sprite table, which also covers the three hero essences and
			// RedCrystals; unmapped types return string.Empty. GetResourceImageSmall routes its
			// Essence case here.
			if (EssenceTexturesSmall.ContainsKey(type))
			{
				return EssenceTexturesSmall[type];
			}

			return string.Empty;
		}
		
		/// <summary>
		/// Gets the rune catregory texture name.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <returns></returns>
		public static string GetRuneCatregoryTextureName(UseCategories category)
		{
			// Guarded lookup that returns string.Empty for an unmapped category. Several
			// categories share a sprite: ForFirerate and ForMovespeed both map to
			// rune_category_speed, and ForDuration and ForEffectDuration both map to
			// rune_category_effectduration.
			if (RuneCategoryTextures.ContainsKey(category))
			{
				return RuneCategoryTextures[category];
			}

			return string.Empty;
		}

		/// <summary>
		/// Gets the offset for the rune category texture.
		/// </summary>
		/// <param name="forMagic">Flag indicating the magic rune.</param>
		/// <param name="slot">Rune slot.</param>
		/// <returns>Offset for category texture.</returns>
		public static Vector2 GetRuneCategoryOffset(bool forMagic, RuneSlots slot)
		{
			// Returns the offset pair stored for the slot and flag, e.g. magic Slot2 gives (0,
			// -21) while tower Slot2 gives (5, -16). A slot absent from the chosen table throws
			// KeyNotFoundException.
			return forMagic ? MagicRuneCategoryOffsets[slot] : TowerRuneCategoryOffsets[slot];
		}

		/// <summary>
		/// Gets the name of the crew icon by type Id or empty string if not exists.
		/// </summary>
		/// <param name="cardInstance">Card instance to determine type.</param>
		/// <returns>Name of the crew icon by type Id or empty string if not exists.</returns>
		public static string GetCrewTextureName(ICardInstance cardInstance)
		{
			// Only RegularCardInstance has the TypeId used as the key. The as cast yields null for
			// any other ICardInstance implementation and for a null argument, and both cases
			// return string.Empty.
			RegularCardInstance instance = cardInstance as RegularCardInstance;

			if (instance == null)
			{
				return string.Empty;
			}

			// TypeId is matched exactly and case-sensitively by the default string comparer, e.g.
			// ranger_crew returns Ranger while Ranger_crew finds nothing.
			if (CrewTextures.ContainsKey(instance.TypeId))
			{
				return CrewTextures[instance.TypeId];
			}

			return string.Empty;
		}

		/// <summary>
		/// Gets the color for shard full.
		/// </summary>
		/// <returns>The color for shard full.</returns>
		public static Color GetColorForShardFull()
		{
			// Multiplying a Color by a float scales all four channels, alpha included: (0.13,
			// 0.34, 0.5, 1) * 0.6 gives about (0.078, 0.204, 0.3, 0.6).
			return new Color(0.13f, 0.34f, 0.5f)*0.6f;
		}

		/// <summary>
		/// Gets the color for shard.
		/// </summary>
		/// <returns>The color for shard.</returns>
		public static Color GetColorForShard()
		{
			// Adds a flat 0.1 to the red, green and blue of GetColorForShardFull's color, giving
			// about (0.178, 0.304, 0.4). Color addition is also channel-wise.
			return new Color(0.1f, 0.1f, 0.1f) + new Color(0.13f, 0.34f, 0.5f)*0.6f;
		}

		/// <summary>
		/// Gets the components for sorting method.
		/// </summary>
		/// <param name="a">The first game object.</param>
		/// <param name="b">The second game object.</param>
		/// <param name="cA">The first component.</param>
		/// <param name="cB">The second component.</param>
		/// <typeparam name="T">The type of component.</typeparam>
		/// <returns>Flag indicating a success of getting components or false</returns>
		public static bool TryGetComponentsForSort<T>(Transform a, Transform b, out T cA, out T cB)
			where T : MonoBehaviour
		{
			// Both out parameters are set before any early return, as C# requires, so callers see
			// null for both when a transform is missing.
			cA = null;
			cB = null;

			// Transform comparison uses Unity's overloaded ==, so a destroyed transform also
			// counts as null here.
			if (a == null || b == null)
			{
				return false;
			}

			// GetComponent looks only at each transform's own object, not at its children.
			cA = a.GetComponent<T>();
			cB = b.GetComponent<T>();

			// Returns false if either object lacks T. cA can still be non-null in that case, when
			// only b is missing the component, so callers should rely on the return value.
			if (cA == null || cB == null)
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Sets the lock visuals to button.
		/// </summary>
		/// <param name="button"></param>
		/// <param name="locked"></param>
		public static void SetLockButton(GameObject button, bool locked)
		{
			// Collects the UIBasicSprite components under the button through the
			// GetComponentsInChildrenRecursivly extension. Each sprite's shader is then swapped
			// between Library's grayscale shader and its normal sprite shader.
			var sprites = button.GetComponentsInChildrenRecursivly<UIBasicSprite>();

			foreach (var sprite in sprites)
			{
				sprite.shader = locked ? Library.Instance.grayscaleShader : Library.Instance.spriteShader;
			}
			// The button object itself must carry a UIButtonAnimator, otherwise GetComponent
			// returns null and this assignment throws NullReferenceException. Active is set to the
			// inverse of locked.
			button.GetComponent<UIButtonAnimator>().Active = !locked;
		}

		/// <summary>
		/// Метод исправления символа рубля в новых версиях анроида 
		/// </summary>
		/// <param name="text"></param>
		/// <param name="isoCurrency"></param>
		/// <returns></returns>
		public static string FixRubleSign(this string text, string isoCurrency)
		{
			// Starts from the input, so null, empty, or text not meeting the check below is
			// returned exactly as passed in.
			var result = text;

			// Acts only when the text is non-empty and its final char has code 8381. Then every
			// '₽' character anywhere in the text is removed, not just the last one, and
			// isoCurrency is appended at the end.
			if (!string.IsNullOrEmpty(text) && text[text.Length - 1] == 8381)
			{
				result = text.Replace("" + '₽', string.Empty) + isoCurrency;
			}
			return result;
		}

		public static string FormatSteamPrice(float price, string currencyCode, bool stroken)
		{
			string formatted;

			// Currency codes compare case-insensitively, so usd and USD both take this branch.
			// Amounts use the 0.00 pattern under the current culture, e.g. 4.5 becomes $4.50.
			if (string.Equals(currencyCode, "USD", StringComparison.OrdinalIgnoreCase))
			{
				formatted = string.Format("${0:0.00}", price);
			}
			else if (string.Equals(currencyCode, "RUB", StringComparison.OrdinalIgnoreCase))
			{
				// RUB puts the amount first with a p. suffix: 99 becomes 99.00p.
				formatted = string.Format("{0:0.00}p.", price);
			}
			else
			{
				// Any other code, including null, is appended after a space: 1.5 with EUR gives
				// 1.50 EUR. A null code formats as an empty string, which leaves a trailing space.
				formatted = string.Format("{0:0.00} {1}", price, currencyCode);
			}

			if (stroken)
			{
				// Wraps the finished text in [s] and [/s] markup tags for a struck-through price,
				// e.g. [s]$4.50[/s].
				return string.Format("[s]{0}[/s]", formatted);
			}

			return formatted;
		}

		/// <summary>
		/// Метод получения информации об ресурсной иконке
		/// </summary>
		/// <param name="type">тип ресурса</param>
		/// <param name="iconSize">размер иконки</param>
		/// <param name="iconName">название иконки</param>
		public static void GetResourceIconInfo(ResourceTypes type, out Vector2 iconSize, out string iconName)
		{
			// Every branch assigns both out values, as C# requires. Premium and Essence share
			// money_icon and UIConst.SmallPremiumSize. Unlisted types log an error on
			// LogChannels.UI and return Vector2.zero with an empty name.
			switch (type)
			{
				case ResourceTypes.Prime:
					iconName = "silvercoin_icon";
					iconSize = UIConst.SmallSilverSize;
					break;
				case ResourceTypes.Premium:
					iconName = "money_icon";
					iconSize = UIConst.SmallPremiumSize;
					break;
				case ResourceTypes.Essence:
					iconName = "money_icon";
					iconSize = UIConst.SmallPremiumSize;
					break;
				default:
					Log.Error(LogChannels.UI, "{0} icon is not implemented", type);
					iconSize = Vector2.zero;
					iconName = string.Empty;
					break;
			}
		}

		/// <summary>
		/// Метод получения иконки валюты.
		/// </summary>
		/// <param name="currency">Валюта.</param>
		/// <param name="essence">Тип эссенции.</param>
		/// <returns>Возвращает название иконки валюты.</returns>
		public static string GetCurrencyIconName(ResourceTypes currency, EssenceTypes essence)
		{
			// Prime and Premium map to fixed names. Essence delegates to GetEssenceIconName with
			// the essence argument, which the other cases ignore. Unsupported types log a warning,
			// not an error, and return string.Empty.
			switch (currency)
			{
				case ResourceTypes.Prime:
					return "silver_simetric";
				case ResourceTypes.Premium:
					return "money_icon";
				case ResourceTypes.Essence:
					return GetEssenceIconName(essence);
				default:
					Log.Warning(LogChannels.UI, "{0} icon is not implemented", currency);
					return string.Empty;
			}
		}

		/// <summary>
		/// Метод получения иконки эссенции.
		/// </summary>
		/// <param name="essence">Эссенция.</param>
		/// <returns>Название иконки для эссенции.</returns>
		public static string GetEssenceIconName(EssenceTypes essence)
		{
			// Covers the six elemental essences with the same names that EssenceTextures holds,
			// plus the hero essences and RedCrystals with *_icon names. Any other value logs an
			// error and returns string.Empty.
			switch (essence)
			{
				case EssenceTypes.Air:
					return "essences_air";
				case EssenceTypes.Fire:
					return "essences_fire";
				case EssenceTypes.Poison:
					return "essences_poison";
				case EssenceTypes.Stone:
					return "essences_stone";
				case EssenceTypes.Water:
					return "essences_water";
				case EssenceTypes.Wood:
					return "essences_wood";
				case EssenceTypes.HeroBronze:
					return "essences_herobronze_icon";
				case EssenceTypes.HeroSilver:
					return "essences_herosilver_icon";
				case EssenceTypes.HeroGold:
					return "essences_herogold_icon";
				case EssenceTypes.RedCrystals:
					return "essences_redcrystals_icon";
				default:
					Log.Error(LogChannels.UI, "{0} essence icon not implemented", essence);
					return string.Empty;
			}
		}

		/// <summary>
		/// Метод получения иконки ресурса.
		/// </summary>
		/// <param name="type">Тип ресурса.</param>
		/// <param name="essence">Тип эссенции, по стандарту AIR.</param>
		/// <returns>Название иконки ресурса или пустая строка, если не поддерживается.</returns>
		public static string GetResourceImageSmall(ResourceTypes type, EssenceTypes essence = EssenceTypes.Air)
		{
			// Essence is the only case that reads the essence argument, which defaults to Air when
			// omitted. That name comes from the small essence table, which returns string.Empty
			// for an unmapped type without logging.
			switch (type)
			{
				case ResourceTypes.Premium:
					return "premium_small";
				case ResourceTypes.Prime:
					return "silver_small";
				case ResourceTypes.Keys:
					return "key_small";
				case ResourceTypes.Exp:
					return "card_mid_exp";
				case ResourceTypes.Crystals:
					return "card_mid_powder";
				case ResourceTypes.Essence:
					return GetEssenceTextureNameForCollectionCard(essence);
				case ResourceTypes.BoostHour:
					return "boosthour_small";
				default:
					Log.Warning(LogChannels.UI, "Resource image small not supported: {0}", type);
					return string.Empty;
			}
		}

		public static float RoundRange(float value)
		{
			// Divides by 75, then rounds to one decimal by scaling by 10 before rounding. For
			// example, 150 gives 2.0, while 100 gives 1.333..., scaled to 13.33, rounded to 13, so
			// the result is 1.3.
			return Mathf.Round(value / 75f * 10f) / 10f;
		}

		/// <summary>
		/// Мето безопасного включения выключения игрового объекта
		/// </summary>
		/// <param name="go">игровой объект для включения выключения</param>
		/// <param name="active">включен/выключен</param>
		public static void SafeSetActive(this GameObject go, bool active)
		{
			// Unity's overloaded != treats destroyed objects as null, so this also skips objects
			// that were destroyed but are still referenced.
			if (go != null)
			{
				go.SetActive(active);
			}
		}

		/// <summary>
		/// Пропуск анимации
		/// </summary>
		/// <param name="anim"></param>
		public static void Skip(this Animation anim)
		{
			// Sets the state time of the default clip to the clip's length, jumping playback to
			// its end. anim.clip must be assigned, since its name selects the state.
			anim[anim.clip.name].time = anim.clip.length;
		}

		/// <summary>
		/// Пропуск анимации
		/// </summary>
		/// <param name="anim"></param>
		/// <param name="animName"></param>
		public static void Skip(this Animation anim, string animName)
		{
			// Same as the parameterless Skip but for the named state, using that state's own
			// length. The name must match a clip added to the Animation, or the indexer finds no
			// state.
			anim[animName].time = anim[animName].length;
		}

		/// <summary>
		/// Фокусировка на объекте
		/// </summary>
		/// <param name="scrollView"></param>
		/// <param name="target"></param>
		/// <param name="instant"></param>
		public static void FocusOn(this UIScrollView scrollView, Transform target, bool instant = false)
		{
			var panel = scrollView.panel;
			var panelTransform = panel.cachedTransform;
			// World-space bounds of the target and its widgets. targetMin and targetMax are the
			// bottom-centre and top-centre points of those bounds.
			var targetBounds = NGUIMath.CalculateAbsoluteWidgetBounds(target);
			var targetMin = targetBounds.center + new Vector3(0, -targetBounds.extents.y, 0);
			var targetMax = targetBounds.center + new Vector3(0, targetBounds.extents.y, 0);

			// Nothing moves only when both the top and bottom points are inside the panel's
			// visible area. A partly visible target therefore still triggers scrolling.
			var targetVisible = panel.IsVisible(targetMin) && panel.IsVisible(targetMax);

			if (targetVisible) return;

			var worldCorners = scrollView.panel.worldCorners;
			// Corner 1 is read as the top edge and corner 0 as the bottom edge of the clipped
			// panel in world space.
			float topInWorld = worldCorners[1].y;
			float bottomInWorld = worldCorners[0].y;

			// The view scrolls up when the target's top is above the panel's top edge; otherwise
			// it brings the target up from below.
			var goingUp = topInWorld < targetMax.y;

			// Despite its name, this holds the target's position in the panel's local space, taken
			// from target.position rather than from the bounds centre.
			var targetWorldPosition = panelTransform.InverseTransformPoint(target.position);
			// Desired world centre for the target. Going up, the centre sits half a height below
			// the top edge, so the target's top meets the panel's top. Going down, the centre sits
			// 1.5 heights above the bottom edge: with bottom 0 and height 2 it lands at 3, so the
			// target spans 2 to 4 and one target height of space stays below it.
			var targetPosition = goingUp
				? new Vector3(panelTransform.position.x, topInWorld - targetBounds.extents.y, 0)
				: new Vector3(panelTransform.position.x, bottomInWorld + targetBounds.size.y + targetBounds.extents.y,
					0);

			var containerTargetPosition = panelTransform.InverseTransformPoint(targetPosition);
			// The shift that would carry the target onto the desired point, in panel-local units.
			// x is zeroed, so focusing only ever scrolls vertically.
			var containerDelta = targetWorldPosition - containerTargetPosition;
			containerDelta.x = 0;

			// A scroll view that cannot move vertically gets a zero delta, so the content ends up
			// where it already was.
			if (scrollView.canMoveVertically == false)
				containerDelta.y = 0;

			if (!instant)
			{
				// Animated path: SpringPanel.Begin eases the panel's local position toward the
				// shifted position with strength 8.
				SpringPanel.Begin(scrollView.panel.cachedGameObject, (panelTransform.localPosition - containerDelta), 8);
			}
			else
			{
				// Instant path: the panel moves by minus the delta while clipOffset moves by plus
				// the delta. The visible region keeps its place while the content scrolls under
				// it.
				panelTransform.localPosition = panelTransform.localPosition - containerDelta;
				Vector4 scrollViewClipOffset = panel.clipOffset;
				scrollViewClipOffset.x += containerDelta.x;
				scrollViewClipOffset.y += containerDelta.y;
				panel.clipOffset = scrollViewClipOffset;
			}
		}

		/// <summary>
		/// Заполнение UIGrid
		/// </summary>
		/// <param name="container">куда заполнять</param>
		/// <param name="prefab">префаб для заполнения</param>
		/// <param name="source">источник данных</param>
		/// <param name="action">логика</param>
		/// <typeparam name="TSource">Тип элемента источника данных</typeparam>
		/// <typeparam name="TBehaviour">Тип заполняемого элемента</typeparam>
		public static void FillUIGrid<TSource, TBehaviour>(UIGrid container, GameObject prefab,
			IEnumerable<TSource> source, FillGridAction<TSource, TBehaviour> action)
			where TSource : class
			where TBehaviour : MonoBehaviour
		{
			// Old children are cleared through RemoveAllChildren, then one child is added per
			// item. An empty source leaves only the clearing and the reposition.
			container.transform.RemoveAllChildren();

			foreach (var item in source)
			{
				// NGUITools.AddChild instantiates the prefab under the grid's object. The prefab
				// must carry TBehaviour, otherwise behaviour is null and the next line throws
				// NullReferenceException.
				var newChild = NGUITools.AddChild(container.gameObject, prefab);
				var behaviour = newChild.GetComponent<TBehaviour>();
				// The child is activated before the callback runs, so a prefab stored inactive as
				// a template still shows up and is active while it is set up.
				behaviour.gameObject.SetActive(true);
				// The callback receives behaviour by ref, but the local is not read again
				// afterwards, so replacing it inside the action has no effect on the grid.
				action(item, ref behaviour);
			}

			// Repositions once after all children are added, so the layout is computed a single
			// time for the full set.
			container.Reposition();
		}

		/// <summary>
		/// TSource is contravariant, so a handler written for a base type can serve derived items.
		/// TBehaviour cannot be variant because it is passed by ref.
		/// </summary>
		public delegate void FillGridAction<in TSource, TBehaviour>(TSource source, ref TBehaviour behaviour);


		public static string LocalizeTimeSpan(TimeSpan timeSpan)
		{
			// With at least one whole day, it formats days and hours under remaining_time_dh and
			// drops minutes; otherwise it formats hours and minutes under remaining_time_hm and
			// drops seconds. For example, 1 day 5 h 30 min passes (1, 5), and 5 h 30 min passes
			// (5, 30).
			return timeSpan.Days > 0 ? TextManager.ParseAndFormat("remaining_time_dh", timeSpan.Days, timeSpan.Hours) : TextManager.ParseAndFormat("remaining_time_hm", timeSpan.Hours, timeSpan.Minutes);
		}

		/// <summary>
		/// Switch gameObject shaders by desaturation property.
		/// </summary>
		/// <param name="gameObject">Game object to process</param>
		/// <param name="desaturate">True - use gayscale shader; false - default;</param>
		public static void Desaturate(GameObject gameObject, bool desaturate)
		{
			var library = Library.Instance;

			// Unlike SetLockButton, this uses Unity's GetComponentsInChildren, which includes the
			// object itself but by default skips inactive children. Sprites on inactive objects
			// therefore keep their old shader.
			var sprites = gameObject.GetComponentsInChildren<UIBasicSprite>();

			foreach (var sprite in sprites)
			{
				// Only the shader is switched; sprite colors and any button animator stay
				// untouched, unlike in SetLockButton.
				sprite.shader = desaturate ? library.grayscaleShader : library.spriteShader;
			}
		}

		public static void DarkenTint(this GameObject gameObject, bool darken)
		{
			// Like Desaturate, this reaches only sprites on active objects because of
			// GetComponentsInChildren's default.
			var sprites = gameObject.GetComponentsInChildren<UIBasicSprite>();

			foreach (var sprite in sprites)
			{
				// Overwrites each sprite's color with grey or white, so any earlier custom tint is
				// lost. Turning darken off sets white rather than restoring the previous color.
				sprite.color = darken ? Color.grey : Color.white;
			}
		}
	}
}
