/*
 * Builds a complete daily rewards configuration in code. Generate creates an intro table, a main
 * table and a dictionary of random loot tables, then links the two item tables to the config by
 * their Id strings. Each table entry is either a GMOL key made with CreateGmol, or a loot key plus
 * icon key made with CreateLoot. The main table's loot keys match the Ids that
 * GenerateRandomTables stores. Both item lists hold 25 entries, the exact count
 * DailyRewardsConfig.Validate demands.
 */
using System.Collections.Generic;
using PWD;
using SharedTypes;

namespace PWD
{
    public static class LocalDailyRewardConfig
    {
        public static DailyRewardsConfig Generate()
        {
            // Each table gets its Id before the config is built, so the config can copy that Id
            // into IntroTableId.
            var introTable = new DailyRewardsItemTable
            {
                Id = "IntroTable",
                Items = GenerateIntroTable(),
            };

            var mainTable = new DailyRewardsItemTable
            {
                Id = "MainTable",
                Items = GenerateMainTable(),
            };

            // The table objects are marked BsonIgnore in DailyRewardsConfig, so in a BSON document
            // only IntroTableId and MainTableId tie the config to its tables. Both forms are
            // therefore filled here.
            var result = new DailyRewardsConfig
            {
                IntroTableId = introTable.Id,
                MainTableId = mainTable.Id,
                IntroTable = introTable,
                MainTable = mainTable,
                RandomTables = GenerateRandomTables(),
            };

            return result;
        }

        /// <summary>
        /// Entries keep list order. There must be exactly 25, or Validate rejects the config with
        /// "Not enough reward items in intro table".
        /// </summary>
        private static List<DailyRewardsItemSettings> GenerateIntroTable()
        { 
            // Every entry here is GMOL-only: LootKey and IconKey stay null, so
            // EnumerateLootRandomIds yields nothing for this table.
            var itemSettings = new List<DailyRewardsItemSettings>
            {
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_3_3"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Prime_m_15000_15000"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_BoostHour_m_72_72"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_5_5"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_dragon_tower_r2_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_5_5"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_assault_tower_r1_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_prime_explosion_magic_r2_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_10_10"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_fay_crew_r2_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_7_7"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_super_machinegun_tower_r3_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_rune_damage_tower_rune2_r2"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_15_15"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_BoostHour_m_72_72"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_10_10"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_air_tower_r3_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_thunderball_magic_r3_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_20_20"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_witch_crew_r3_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_15_15"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_mortar_tower_r3_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_rune_damage_tower_rune3_r3"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_25_25"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_ray_tower_r4_l1_c1"),
            };

            return itemSettings;
        }

        /// <summary>
        /// Also exactly 25 entries in list order. Six of them are loot entries, and all others are
        /// GMOL entries.
        /// </summary>
        private static List<DailyRewardsItemSettings> GenerateMainTable()
        {
            var itemSettings = new List<DailyRewardsItemSettings>
            {
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_3_3"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Prime_m_20000_20000"),
                DailyRewardsItemSettings.CreateGmol("GMOL_essence_HeroGold_m_50_50"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_5_5"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_engineer_tower_r3_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_5_5"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_mortar_tower_r3_l1_c1"),
                DailyRewardsItemSettings.CreateGmol("GMOL_rune_damage_tower_rune3_r3"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_10_10"),
                DailyRewardsItemSettings.CreateLoot("random_crew_r4", "card_crew_r4"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_7_7"),
                DailyRewardsItemSettings.CreateLoot("random_tower_r4", "card_tower_r4"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_fuse_enchant_magic_lAdaptive_c0"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_15_15"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_BoostHour_m_72_72"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_10_10"),
                DailyRewardsItemSettings.CreateGmol("GMOL_card_use_enchant_tower_r3_l1_c0"),
                DailyRewardsItemSettings.CreateLoot("random_magic_r4", "card_magic_r4"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_20_20"),
                DailyRewardsItemSettings.CreateLoot("random_magic_r5", "card_magic_r5"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Keys_m_15_15"),
                DailyRewardsItemSettings.CreateLoot("random_tower_r5", "card_tower_r5"),
                DailyRewardsItemSettings.CreateGmol("GMOL_rune_damage_tower_rune3_r4"),
                DailyRewardsItemSettings.CreateGmol("GMOL_currency_Premium_m_25_25"),
                DailyRewardsItemSettings.CreateLoot("random_crew_r5", "card_crew_r5"),
            };

            return itemSettings;
        }

        /// <summary>
        /// Each Create, AddItem, Store chain adds one LootRandom to tables under its Id. A repeated
        /// Id would throw from Dictionary.Add inside Store.
        /// </summary>
        private static Dictionary<string, LootRandom> GenerateRandomTables()
        {
            var tables = new Dictionary<string, LootRandom>();

            // r4 loot
            LootRandom.Create("random_crew_r4")
                .AddItem("GMOL_card_plane_crew_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_doctrine_crew_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_lightningmaster_crew_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_witch_crew_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_fallenangel_crew_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_healer_crew_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_unicorn_crew_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_fluffy_crew_r3_l1_c1", 0.25f)
                .Store(tables);

            // Nine tower items, each at 0.25.
            LootRandom.Create("random_tower_r4")
                .AddItem("GMOL_card_cone_tower_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_air_tower_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_mortar_tower_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_xray_tower_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_trample_tower_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_burst_fire_tower_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_detonator_tower_r3_l1_c2", 0.25f)
                .AddItem("GMOL_card_engineer_tower_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_super_machinegun_tower_r3_l1_c1", 0.25f)
                .Store(tables);


            // Five magic items, each at 0.25.
            LootRandom.Create("random_magic_r4")
                .AddItem("GMOL_card_flare_magic_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_tornado_magic_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_thunderball_magic_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_storm_magic_r3_l1_c1", 0.25f)
                .AddItem("GMOL_card_clean_magic_r3_l1_c1", 0.25f)
                .Store(tables);


            // r5 loot

            LootRandom.Create("random_magic_r5")
                .AddItem("GMOL_card_witch_magic_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_meteor_magic_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_firerain_magic_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_curse_magic_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_vision_magic_r4_l1_c1", 0.25f)
                .Store(tables);


            // Eleven tower items, each at 0.25.
            LootRandom.Create("random_tower_r5")
                .AddItem("GMOL_card_buff_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_chain_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_ray_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_volcano_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_snow_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_radiation_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_horrifying_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_electric_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_zap_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_witcher_tower_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_aoe_stun_tower_r4_l1_c1", 0.25f)
                .Store(tables);


            // Six crew items; this is the last table, giving six entries in total, one per loot
            // key in the main table.
            LootRandom.Create("random_crew_r5")
                .AddItem("GMOL_card_defender_crew_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_daka_crew_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_mage_crew_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_magicgirl_crew_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_highlander_crew_r4_l1_c1", 0.25f)
                .AddItem("GMOL_card_zealot_crew_r4_l1_c1", 0.25f)
                .Store(tables);


            // The caller receives the dictionary with all six tables, keyed by Id.
            return tables;
        }
    }
}
