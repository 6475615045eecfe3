/*
 * Builds the shop's booster catalogue. InitializeShopItems calls seven private helpers in a fixed
 * order, and each helper appends one or more ShopItemSetting records to the shared _shopSettings
 * collection owned by the SettingsStorage partial class. Every record is a fixed description of
 * one purchasable booster: localization keys, a currency and price, a jagged Loot array of loot
 * ids, and a bulk purchase count with its own price. No method takes input or returns a value, so
 * the catalogue's content and entry order depend only on which helpers InitializeShopItems calls
 * and in what order. Nothing here clears the collection or checks Header values for repeats, so
 * each further call appends another copy of every entry.
 */
namespace PWD
{
    /// <summary>
    /// Хранилище настроек игры
    /// </summary>
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Fills _shopSettings with every booster entry defined in this part of the class. Entries
        /// are added in call order, not in the order the helpers are written below: red first, then
        /// rare, the three crew boosters, the fifteen league boosters, and finally tower, magic and
        /// feeder. Moving a call moves that group's position in the collection. Dropping a call
        /// removes that group from the shop, because no other method here adds those headers.
        /// </summary>
        private static void InitializeShopItems()
        {
            ShopItemsAddRedBoosters();
            ShopItemsAddRareBoosters();
            ShopItemsAddCrewBoosters();
            // League boosters go in before the tower, magic and feeder entries. The fifteen league
            // records therefore sit between the crew records and the three premium boosters that
            // carry bonus loot.
            ShopItemsAddLeagueBoosters();
            ShopItemsAddTowerBoosters();
            ShopItemsAddSpellBoosters();
            // Feeder is added last, so it ends up at the tail of the collection, after the tower
            // and magic boosters that share its pricing.
            ShopItemsAddFeederBoosters();
        }

        /// <summary>
        /// Раритетные бустеры.
        /// </summary>
        private static void ShopItemsAddRareBoosters()
        {
            // This is the only entry in this file with ForWatchingVideos set to true. XTimesPrice
            // equals XTimes times Price (5 × 1500 = 7500), so the bulk price is exactly five
            // single prices; keep the three values in step if the price changes. Despite its
            // header, this entry is registered under ProfileRegistryKeys.CommonBooster, the same
            // key used by every league booster.
            _shopSettings.Add(new ShopItemSetting
            {
                Header = "RareBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_rare_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_rare_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Prime,
                Inventory = LootInventoryType.Cards,
                Price = 1500,
                ForWatchingVideos = true,
                Loot = new[]
                    {
                        new[]
                        {
                            "LootBoosterRareCase0Slot0",
                            "LootBoosterRareCase0Slot1",
                            "LootBoosterRareCase0Slot2",
                            "LootBoosterRareCase0Slot3",
                            "LootBoosterRareCase0Slot4"
                        }
                    },
                Rarity = 1,
                IconName = "booster_rare",
                XTimes = 5,
                BonusLootId = null,
                XTimesPrice = 7500
            });
        }

        /// <summary>
        /// Adds the one booster charged in red crystal essence. Its MinLevel of 70 is the highest
        /// level gate in this file.
        /// </summary>
        private static void ShopItemsAddRedBoosters()
        {
            // Currency is Essence, so EssenceCurrency selects which essence is charged; entries
            // paid in Prime or Premium leave that property unset. The single loot case names the
            // tower slot id three times and the crew slot id twice, giving five slots split 3:2
            // between the two ids. XTimesPrice again equals 5 × 100 = 500.
            _shopSettings.Add(new ShopItemSetting
            {
                MinLevel = 70,
                Header = "RedBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_red_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_red_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Essence,
                EssenceCurrency = EssenceTypes.RedCrystals,
                Inventory = LootInventoryType.Cards,
                Price = 100,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "RedBoosterTowerSlot",
                            "RedBoosterTowerSlot",
                            "RedBoosterTowerSlot",
                            "RedBoosterCrewSlot",
                            "RedBoosterCrewSlot"
                        }
                    },
                Rarity = 1,
                IconName = "red_booster",
                XTimes = 5,
                BonusLootId = null,
                XTimesPrice = 500
            });
        }

        /// <summary>
        /// Adds the premium tower booster. It is one of three entries, with magic and feeder, that
        /// carry bonus loot.
        /// </summary>
        private static void ShopItemsAddTowerBoosters()
        {
            // Unlike the rare booster, this entry is keyed under ProfileRegistryKeys.RareBooster.
            // XTimes comes from the shared DEFAULT_TOWER_BASE_MAX_USE_COUNT constant rather than a
            // literal. Changing that constant alters the bulk count here, in the magic and feeder
            // boosters, and in all fifteen league boosters at once, while XTimesPrice stays at the
            // literal 995. BonusLootId and BonusLootLocalization are set together; entries with a
            // null bonus leave BonusLootLocalization unset.
            _shopSettings.Add(new ShopItemSetting
            {
                Header = "TowerBooster",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "shop_tower_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_tower_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 100,
                Loot = new[]
                    {
                        new[]
                        {
                            "LootBoosterTowerCase0Slot0",
                            "LootBoosterTowerCase0Slot1",
                            "LootBoosterTowerCase0Slot2",
                            "LootBoosterTowerCase0Slot3",
                            "LootBoosterTowerCase0Slot4"
                        }
                    },
                Rarity = 3,
                IconName = "booster_tower",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = "LootPremiumTowersX10",
                XTimesPrice = 995,
                BonusLootLocalization = "booster_tower_bonus"
            });
        }

        /// <summary>
        /// Adds three crew boosters, one for each hero essence (gold, silver and bronze). All three
        /// require level 15 and cost 100 of their own essence.
        /// </summary>
        private static void ShopItemsAddCrewBoosters()
        {
            // Each crew loot array holds a single slot id, unlike the five-slot boosters
            // elsewhere. The gold booster points at case 2, silver at case 1 and bronze at case 0.
            // XTimesPrice of 500 equals 5 × 100.
            _shopSettings.Add(new ShopItemSetting
            {
                MinLevel = 15,
                Header = "CrewBoosterGold",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "shop_crew_booster_gold_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_crew_booster_gold_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Essence,
                EssenceCurrency = EssenceTypes.HeroGold,
                Inventory = LootInventoryType.Cards,
                Price = 100,
                Loot = new[]
                    {
                        new[]
                        {
                            "LootBoosterCrewCase2Slot0"
                        }
                    },
                Rarity = 3,
                IconName = "booster_crew_gold",
                XTimes = 5,
                BonusLootId = null,
                XTimesPrice = 500
            });
            // Same as the gold entry except for the header, localization keys, icon, the
            // HeroSilver essence and the case 1 loot id.
            _shopSettings.Add(new ShopItemSetting
            {
                MinLevel = 15,
                Header = "CrewBoosterSilver",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "shop_crew_booster_silver_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_crew_booster_silver_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Essence,
                EssenceCurrency = EssenceTypes.HeroSilver,
                Inventory = LootInventoryType.Cards,
                Price = 100,
                Loot = new[]
                    {
                        new[]
                        {
                            "LootBoosterCrewCase1Slot0"
                        }
                    },
                Rarity = 3,
                IconName = "booster_crew_silver",
                XTimes = 5,
                BonusLootId = null,
                XTimesPrice = 500
            });
            // Bronze variant, charged in HeroBronze essence with the case 0 loot id. It is added
            // last, so the crew entries appear in the collection as gold, silver, bronze.
            _shopSettings.Add(new ShopItemSetting
            {
                MinLevel = 15,
                Header = "CrewBoosterBronze",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "shop_crew_booster_bronze_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_crew_booster_bronze_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Essence,
                EssenceCurrency = EssenceTypes.HeroBronze,
                Inventory = LootInventoryType.Cards,
                Price = 100,
                Loot = new[]
                    {
                        new[]
                        {
                            "LootBoosterCrewCase0Slot0"
                        }
                    },
                Rarity = 3,
                IconName = "booster_crew_bronze",
                XTimes = 5,
                BonusLootId = null,
                XTimesPrice = 500
            });
        }

        /// <summary>
        /// Adds the premium magic booster. Every string this method registers uses "magic" rather
        /// than "spell".
        /// </summary>
        private static void ShopItemsAddSpellBoosters()
        {
            // Shares price 100, bulk price 995, rarity 3 and the DEFAULT_TOWER_BASE_MAX_USE_COUNT
            // bulk count with the tower booster. A price change meant for all three bonus boosters
            // therefore has to be made separately in the tower, magic and feeder entries. Its
            // bonus loot id and bonus localization key are specific to magic.
            _shopSettings.Add(new ShopItemSetting
            {
                Header = "MagicBooster",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "shop_magic_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_magic_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 100,
                Loot = new[]
                    {
                        new[]
                        {
                            "LootBoosterMagicCase0Slot0",
                            "LootBoosterMagicCase0Slot1",
                            "LootBoosterMagicCase0Slot2",
                            "LootBoosterMagicCase0Slot3",
                            "LootBoosterMagicCase0Slot4"
                        }
                    },
                Rarity = 3,
                IconName = "booster_magic",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = "LootPremiumMagicX10",
                XTimesPrice = 995,
                BonusLootLocalization = "booster_magic_bonus"
            });
        }

        /// <summary>
        /// Adds the premium feeder booster, the last entry appended by InitializeShopItems.
        /// </summary>
        private static void ShopItemsAddFeederBoosters()
        {
            // The icon name is booster_enchants rather than a feeder name, so IconName and Header
            // do not share a stem here as they do in the other premium boosters. Bonus loot and
            // its localization key follow the same pairing as the tower and magic entries.
            _shopSettings.Add(new ShopItemSetting
            {
                Header = "FeederBooster",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "shop_feeder_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_feeder_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 100,
                Loot = new[]
                    {
                        new[]
                        {
                            "LootBoosterFeederCase0Slot0",
                            "LootBoosterFeederCase0Slot0",
                            "LootBoosterFeederCase0Slot0",
                            "LootBoosterFeederCase0Slot3",
                            "LootBoosterFeederCase0Slot4"
                        }
                    },
                Rarity = 3,
                IconName = "booster_enchants",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = "LootPremiumFeederX10",
                XTimesPrice = 995,
                BonusLootLocalization = "booster_feeder_bonus"
            });
        }

        /// <summary>
        /// Adds fifteen league boosters: tiers 3, 2 and 1 for each of Stone, Bronze, Silver, Gold
        /// and Legend, in that order. Every entry is paid in Premium, is keyed under CommonBooster,
        /// uses the same title, description and booster_rare icon, and takes XTimes from
        /// DEFAULT_TOWER_BASE_MAX_USE_COUNT. The entries differ only in CurrentTopLeague, Header,
        /// Price, Rarity, XTimesPrice and loot. Within each group XTimesPrice is eight times Price,
        /// for example 25 × 8 = 200 for Stone and 250 × 8 = 2000 for Legend.
        /// </summary>
        private static void ShopItemsAddLeagueBoosters()
        {
            #region Stone

            // CurrentTopLeague ties the entry to a single league value. The first loot slot of
            // every league entry is that league's own leagueMine fuse id. In the Stone group the
            // other four slots all repeat the tier's own r1 league loot id.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Stone3,
                Header = "Stone3LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 25,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Stone3_Loot_Fuse",
                            "r1_stone3_league_loot",
                            "r1_stone3_league_loot",
                            "r1_stone3_league_loot",
                            "r1_stone3_league_loot"
                        }
                    },
                Rarity = 1,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 200
            });
            // Stone 2 has the same price (25) and rarity (1) as Stone 3, with Stone 2 ids in every
            // slot.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Stone2,
                Header = "Stone2LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 25,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Stone2_Loot_Fuse",
                            "r1_stone2_league_loot",
                            "r1_stone2_league_loot",
                            "r1_stone2_league_loot",
                            "r1_stone2_league_loot"
                        }
                    },
                Rarity = 1,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 200
            });
            // Stone 1's r1_stone1_league_loot id is reused as a slot in every Bronze, Silver, Gold
            // and Legend 3 entry below. Renaming it affects those entries too.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Stone1,
                Header = "Stone1LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 25,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Stone1_Loot_Fuse",
                            "r1_stone1_league_loot",
                            "r1_stone1_league_loot",
                            "r1_stone1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 1,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 200
            });

            #endregion

            #region Bronze

            // Bronze raises Price to 50, XTimesPrice to 400 and Rarity to 2. Its loot places the
            // tier's own r2 id in slot three, with three Stone 1 ids in slots two, four and five.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Bronze3,
                Header = "Bronze3LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 50,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Bronze3_Loot_Fuse",
                            "r1_stone1_league_loot",
                            "r2_bronze3_league_loot",
                            "r1_stone1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 2,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 400
            });
            // Bronze 2 differs from Bronze 3 only in CurrentTopLeague, header, fuse id and the r2
            // id in slot three.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Bronze2,
                Header = "Bronze2LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 50,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Bronze2_Loot_Fuse",
                            "r1_stone1_league_loot",
                            "r2_bronze2_league_loot",
                            "r1_stone1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 2,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 400
            });
            // Bronze 1's r2_bronze1_league_loot id appears again in every Silver, Gold and Legend
            // entry that follows.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Bronze1,
                Header = "Bronze1LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 50,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Bronze1_Loot_Fuse",
                            "r1_stone1_league_loot",
                            "r2_bronze1_league_loot",
                            "r1_stone1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 2,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 400
            });

            #endregion

            #region Silver

            // Silver keeps Rarity 2 but triples the Bronze price: 150 for one and 1200 for the
            // bulk purchase. Its loot combines one Bronze 1 id and two Stone 1 ids with the tier's
            // own r3 id in slot three.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Silver3,
                Header = "Silver3LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 150,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Silver3_Loot_Fuse",
                            "r2_bronze1_league_loot",
                            "r3_Silver3_league_loot",
                            "r1_stone1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 2,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 1200
            });
            // Silver 2 changes only the league, header, fuse id and the r3 id in slot three.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Silver2,
                Header = "Silver2LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 150,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Silver2_Loot_Fuse",
                            "r2_bronze1_league_loot",
                            "r3_Silver2_league_loot",
                            "r1_stone1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 2,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 1200
            });
            // The r3_Silver1_league_loot id from this tier is reused in every Gold and Legend
            // entry below.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Silver1,
                Header = "Silver1LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 150,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Silver1_Loot_Fuse",
                            "r2_bronze1_league_loot",
                            "r3_Silver1_league_loot",
                            "r1_stone1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 2,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 1200
            });

            #endregion

            #region Gold

            // Gold moves to Rarity 3, Price 200 and XTimesPrice 1600. Its loot takes one id each
            // from Silver 1, Bronze 1 and Stone 1 and places the tier's own r4 id in slot three.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Gold3,
                Header = "Gold3LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 200,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Gold3_Loot_Fuse",
                            "r3_Silver1_league_loot",
                            "r4_Gold3_league_loot",
                            "r2_bronze1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 3,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 1600
            });
            // Gold 2 keeps the Gold 3 layout and swaps only the league, header, fuse id and r4 id.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Gold2,
                Header = "Gold2LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 200,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Gold2_Loot_Fuse",
                            "r3_Silver1_league_loot",
                            "r4_Gold2_league_loot",
                            "r2_bronze1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 3,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 1600
            });
            // Gold 1 completes the Gold group. Its r4 id is not referenced by any later entry.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Gold1,
                Header = "Gold1LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 200,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Gold1_Loot_Fuse",
                            "r3_Silver1_league_loot",
                            "r4_Gold1_league_loot",
                            "r2_bronze1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 3,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 1600
            });

            #endregion

            #region Legend

            // Legend uses the highest Rarity in this file, 4, with Price 250 and XTimesPrice 2000.
            // Legend 3 keeps the Gold slot layout, and its own id in slot three carries the r4
            // prefix. It is the last entry that includes the Stone 1 id.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Legend3,
                Header = "Legend3LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 250,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Legend3_Loot_Fuse",
                            "r3_Silver1_league_loot",
                            "r4_Legend3_league_loot",
                            "r2_bronze1_league_loot",
                            "r1_stone1_league_loot"
                        }
                    },
                Rarity = 4,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 2000
            });
            // From Legend 2 the layout shifts. Slot two holds the Legend 3 r4 id and slot three
            // the tier's own r5 id, while Silver 1 and Bronze 1 move to slots four and five and
            // Stone 1 drops out.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Legend2,
                Header = "Legend2LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 250,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Legend2_Loot_Fuse",
                            "r4_Legend3_league_loot",
                            "r5_Legend2_league_loot",
                            "r3_Silver1_league_loot",
                            "r2_bronze1_league_loot"
                        }
                    },
                Rarity = 4,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 2000
            });
            // Legend 1 repeats the Legend 2 layout with its own fuse id and r5 id. It is the last
            // record this method adds, so it sits directly before the tower booster in the
            // collection.
            _shopSettings.Add(new ShopItemSetting
            {
                CurrentTopLeague = League.Legend1,
                Header = "Legend1LeagueBooster",
                RegistryKey = ProfileRegistryKeys.CommonBooster,
                TitleKey = "shop_league_booster_title",
                BuyText = "shop_default_buy_button",
                Description = "shop_league_booster_desk",
                LootType = LootType.BOOSTER,
                Currency = ResourceTypes.Premium,
                Inventory = LootInventoryType.Cards,
                Price = 250,
                ForWatchingVideos = false,
                Loot = new[]
                    {
                        new[]
                        {
                            "leagueMine_Legend1_Loot_Fuse",
                            "r4_Legend3_league_loot",
                            "r5_Legend1_league_loot",
                            "r3_Silver1_league_loot",
                            "r2_bronze1_league_loot"
                        }
                    },
                Rarity = 4,
                IconName = "booster_rare",
                XTimes = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                BonusLootId = null,
                XTimesPrice = 2000
            });

            #endregion
        }
    }
}
