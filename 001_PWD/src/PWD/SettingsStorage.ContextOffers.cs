/*
 * Fills the ContextOfferSettings dictionary with every special offer the game can show. It builds
 * one setting object per offer and passes each to AddContextOfferSetting, in a fixed order from
 * top to bottom. Each block sets a level window, optional spender groups and the Repeatable and
 * Rebuyable flags. It then attaches a PremiumShopItem that holds the store product id, loot id,
 * price, priority and, for some offers, a discount. Counter offers also carry a HasNotCards list
 * and triggers that name enemy entities, level windows and loss counts. Two loops at the end build
 * thirty numbered box offers and six starter offers from an index and a few short lists.
 */
using System;
using System.Xml.Schema;
using UnityEngine;
using System.Collections.Generic;
using SharedTypes;
using PWD;

namespace PWD
{
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Must run before anything reads ContextOfferSettings, because its first statement
        /// replaces the dictionary with a new, empty one. Calling it a second time drops the
        /// earlier contents and rebuilds the same entries. Each offer sits in its own brace block,
        /// so every block can declare a local named setting without clashing with the others. The
        /// method reads no input or player state, so every call produces the same catalogue.
        /// </summary>
        private static void InitializeContextOfferSettings()
        {
            // This has to come before the first AddContextOfferSetting call, because every block
            // below hands its setting to that helper and the dictionary must already exist and be
            // empty at that point. Keys are strings. Every Id assigned in this method is a
            // distinct string, including the generated Box and starter ids, so no two blocks
            // compete for the same Id.
            ContextOfferSettings = new Dictionary<string, ContextOfferSetting>();
            {
                // This is the only block built as ObmenoOfferSetting rather than ContextOfferSetting.
                // None of that subtype's extra members are assigned here, so they keep their
                // defaults. AppearLevel 2 is the lowest nonzero level in the file, and no
                // DisappearLevel is given. Repeatable and Rebuyable are both false, the same pair
                // the one-time sale ladder further down uses.
                ObmenoOfferSetting setting = new ObmenoOfferSetting();
                setting.Id = "OBMENOOffer";
                setting.AppearLevel = 2;
                setting.Repeatable = false;
                setting.Rebuyable = false;

                // Unlike the first-purchase offers that follow, this product carries a discount.
                // Value 50 and RibbonText "50%" are separate literals, so editing one does not
                // change the other; the same pair recurs on every discounted sale offer below.
                // Priority 11 appears here and again on the tier 4 essence offers. It is well
                // apart from the Priority 1 of the first-purchase group.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.obmeno",
                    ForReal = true,
                    LootId = "OBMENOBooster",
                    Category = PremiumShopCategory.Offers,
                    Price = 50,
                    Priority = 11,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                // First of three first-purchase variants (1_0, 1_1 and 1_2) that agree on every
                // value except Id, ProductId and LootId: levels 12 to 40, price 99, Priority 1.
                // Every first-purchase offer pairs Repeatable true with Rebuyable false. Nothing
                // in the code ties the three blocks together, so a change to the window or price
                // has to be copied into each one by hand.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (1_0)";
                setting.AppearLevel         = 12;
                setting.DisappearLevel      = 40;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                // The base variant's ProductId ends in firstbuy1 with no _0, while its LootId
                // spells the variant out as firstbuy1_0Booster. The _1 and _2 variants carry the
                // suffix in both ids. A search on the loot-id pattern with the _0 suffix finds all
                // three variants; the same search on product ids misses this one.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy1",
                    ForReal = true,
                    LootId = "firstbuy1_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Second variant of group 1. Its ProductId adds _1 after firstbuy1 and its LootId
                // uses the same suffix, so from this variant on the two ids line up apart from the
                // Booster ending.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (1_1)";
                setting.AppearLevel         = 12;
                setting.DisappearLevel      = 40;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy1_1",
                    ForReal = true,
                    LootId = "firstbuy1_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Third and last variant of group 1. Its DisappearLevel of 40 equals the
                // AppearLevel of group 2 below, so the two windows meet at level 40. Whether a
                // player at exactly level 40 matches group 1, group 2, both or neither depends on
                // how the reader of these settings compares the bounds.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (1_2)";
                setting.AppearLevel         = 12;
                setting.DisappearLevel      = 40;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy1_2",
                    ForReal = true,
                    LootId = "firstbuy1_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Group 2 starts at level 40 and leaves DisappearLevel at its default instead of
                // closing at a set level. It is the only first-purchase group that does this. The
                // price rises to 499 while Priority stays at 1, which shows that price and
                // priority are set independently across the groups.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (2_0)";
                setting.AppearLevel         = 40;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                // As in group 1, the base ProductId drops the _0 (firstbuy2) while the LootId
                // keeps it (firstbuy2_0Booster), so the two ids of this variant do not share a
                // pattern.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy2",
                    ForReal = true,
                    LootId = "firstbuy2_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Second variant of group 2, a copy of 2_0 apart from the three identifying
                // strings. Level, price and priority stay in step only because they were typed the
                // same.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (2_1)";
                setting.AppearLevel         = 40;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy2_1",
                    ForReal = true,
                    LootId = "firstbuy2_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Last variant of group 2. With 2_0 and 2_1 it gives three products at 499 that
                // share the same lower bound of 40 and no assigned upper bound.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (2_2)";
                setting.AppearLevel         = 40;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy2_2",
                    ForReal = true,
                    LootId = "firstbuy2_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Groups 3, 4 and 5 all use the window from level 5 to 15 at price 99, earlier
                // than group 1. That puts six variants (3_0, 3_1, 3_2, 4_0, 5_0 and 5_1) on the
                // same levels. Here the base variant's ProductId keeps the _0 suffix
                // (firstbuy3_0), so in groups 3 to 6 the product id and loot id match apart from
                // the Booster ending.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (3_0)";
                setting.AppearLevel         = 5;
                setting.DisappearLevel      = 15;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy3_0",
                    ForReal = true,
                    LootId = "firstbuy3_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Second variant of group 3. Its level window, price and priority are identical to
                // 3_0's.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (3_1)";
                setting.AppearLevel         = 5;
                setting.DisappearLevel      = 15;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy3_1",
                    ForReal = true,
                    LootId = "firstbuy3_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Third variant of group 3. Its DisappearLevel of 15 equals the AppearLevel of
                // group 6 below, so group 6's window begins at the level where groups 3 to 5 end.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (3_2)";
                setting.AppearLevel         = 5;
                setting.DisappearLevel      = 15;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy3_2",
                    ForReal = true,
                    LootId = "firstbuy3_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Group 4 has a single variant, 4_0, with the same window and price as group 3;
                // this method defines no 4_1 or 4_2.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (4_0)";
                setting.AppearLevel         = 5;
                setting.DisappearLevel      = 15;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy4_0",
                    ForReal = true,
                    LootId = "firstbuy4_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Group 5 has two variants, 5_0 and 5_1, again on the window from level 5 to 15 at
                // price 99 and Priority 1.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (5_0)";
                setting.AppearLevel         = 5;
                setting.DisappearLevel      = 15;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy5_0",
                    ForReal = true,
                    LootId = "firstbuy5_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Second and last variant of group 5, and the last first-purchase offer on the
                // early window.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (5_1)";
                setting.AppearLevel         = 5;
                setting.DisappearLevel      = 15;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy5_1",
                    ForReal = true,
                    LootId = "firstbuy5_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {
                // Group 6 is the only first-purchase offer for levels 15 to 29. Its price of 299
                // sits between the 99 of the early groups and the 499 of group 2. Its window lies
                // inside group 1's window of 12 to 40, so both groups are configured for levels 15
                // through 29.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Firstbuy (6_0)";
                setting.AppearLevel         = 15;
                setting.DisappearLevel      = 29;
                setting.Repeatable          = true;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.firstbuy6_0",
                    ForReal = true,
                    LootId = "firstbuy6_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 1
                };

                AddContextOfferSetting(setting);
            }
            {    
                // Counter offers add two members to the shared fields: HasNotCards, an array of
                // card ids, and Triggers, an array of CounterOfferTrigger objects. This offer
                // names air_tower and is the only counter offer with four triggers; the others
                // have two. Its AppearLevel of 11 equals the MinLevel of its first trigger. Every
                // counter offer below keeps that same match, so changing one value means changing
                // the other.
                CounterOfferSetting setting = new CounterOfferSetting();
                setting.Id = "Counter (0)";
                // new[] infers string[] from the string literal. The later blocks write new
                // string[] explicitly, which gives the same array type.
                setting.HasNotCards = new[] { "air_tower" };
                setting.Triggers = new[]
                {
                    new CounterOfferTrigger
                    {
                        // Triggers come in two shapes. The first shape, used here, has Chance 100,
                        // a short level window, MaxChallengeNumber 1 and NeedLossCount 3. The
                        // second shape has Chance 10, a wider window, MaxChallengeNumber 3 and
                        // NeedLossCount 1. This offer alternates the two over levels 11–15, 15–47,
                        // 47–49 and 49 upward; the windows share the end points 15, 47 and 49, and
                        // the last trigger sets no MaxLevel. The first list holds only fly_creep,
                        // swarm_fly_creep and harpy_boss_creep, and the third only the zeppelin
                        // and dragon ids.
                        Chance = 100,
                        MinLevel = 11,
                        MaxLevel = 15,
                        Entities = new[]
                        {
                            "fly_creep",
                            "swarm_fly_creep",
                            "harpy_boss_creep",
                        },
                        MaxChallengeNumber = 1,
                        NeedLossCount = 3
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 10,
                        MinLevel = 15,
                        MaxLevel = 47,
                        Entities = new[]
                        {
                            "fly_creep",
                            "swarm_fly_creep",
                            "harpy_boss_creep",
                            "zeppelin_creep",
                            "zeppelin_boss_creep",
                            "dragon_boss_creep"
                        },
                        MaxChallengeNumber = 3,
                        NeedLossCount = 1
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 100,
                        MinLevel = 47,
                        MaxLevel = 49,
                        Entities = new[]
                        {
                            "zeppelin_creep",
                            "zeppelin_boss_creep",
                            "dragon_boss_creep"
                        },
                        MaxChallengeNumber = 1,
                        NeedLossCount = 3
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 10,
                        MinLevel = 49,
                        Entities = new[]
                        {
                            "fly_creep",
                            "swarm_fly_creep",
                            "harpy_boss_creep",
                            "zeppelin_creep",
                            "zeppelin_boss_creep",
                            "dragon_boss_creep"
                        },
                        MaxChallengeNumber = 3,
                        NeedLossCount = 1
                    }
                };
                // These assignments follow Triggers only because of the layout. All values are in
                // place before AddContextOfferSetting receives the setting at the end of the
                // block. DisappearLevel and ForSpenders are never written for this offer, so they
                // keep whatever defaults the setting type gives them.
                setting.AppearLevel = 11;
                setting.Repeatable = true;
                setting.Rebuyable = false;

                // All eight counter offers use Priority 20, the largest Priority in the file.
                // Price 399 is shared with counters 1, 4, 5 and 6, while counters 2, 3 and 7 use
                // 499, 1999 and 1499.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.counter0",
                    ForReal = true,
                    LootId = "counter0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 399,
                    Priority = 20
                };
                
                AddContextOfferSetting(setting);
            }
            {    
                // Keyed to engineer_tower. From here on every counter offer has exactly two
                // triggers. The first is of the first shape, over a short window that starts at
                // the offer's AppearLevel. The second is of the second shape, begins at or after
                // the end of the first window and sets no MaxLevel. Here the windows are 20 to 24,
                // then 24 upward.
                CounterOfferSetting setting = new CounterOfferSetting();
                setting.Id = "Counter (1)";
                setting.HasNotCards = new string[] { "engineer_tower" };
                setting.Triggers = new[]
                {
                    new CounterOfferTrigger
                    {
                        // The seven-entity list is written out again in the second trigger, with
                        // no shared variable. Adding or removing an entity in one list leaves the
                        // other unchanged, so both copies must be edited together. The list
                        // includes the zeppelin_creep, zeppelin_boss_creep and dragon_boss_creep
                        // ids, which Counter (0) also names.
                        Chance = 100,
                        MinLevel = 20,
                        MaxLevel = 24,
                        Entities = new[]
                        {
                            "bomber_creep",
                            "firemage_boss_creep",
                            "goblin_boss_creep",
                            "carrier_boss_creep",
                            "zeppelin_creep",
                            "zeppelin_boss_creep",
                            "dragon_boss_creep",
                        },
                        MaxChallengeNumber = 1,
                        NeedLossCount = 3
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 10,
                        MinLevel = 24,
                        Entities = new[]
                        {
                            "bomber_creep",
                            "firemage_boss_creep",
                            "goblin_boss_creep",
                            "carrier_boss_creep",
                            "zeppelin_creep",
                            "zeppelin_boss_creep",
                            "dragon_boss_creep",
                        },
                        MaxChallengeNumber = 3,
                        NeedLossCount = 1
                    }
                };
                setting.AppearLevel = 20;
                setting.Repeatable = true;
                setting.Rebuyable = false;
                
                // Same price and priority as Counter (0). The product and loot ids follow the
                // counter index: counter1 and counter1Booster.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.counter1",
                    ForReal = true,
                    LootId = "counter1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 399,
                    Priority = 20
                };
                
                AddContextOfferSetting(setting);
            }
            {    
                // Keyed to flare_magic. It has the shortest entity list of the counter offers, two
                // ids, and its windows are 25 to 28 and then 28 upward. Its price of 499 is one
                // step above the 399 of most counters.
                CounterOfferSetting setting = new CounterOfferSetting();
                setting.Id = "Counter (2)";
                setting.HasNotCards = new string[] { "flare_magic" };
                setting.Triggers = new[]
                {
                    new CounterOfferTrigger
                    {
                        Chance = 100,
                        MinLevel = 25,
                        MaxLevel = 28,
                        Entities = new[]
                        {
                            "stealth_creep",
                            "obscure_boss_creep",
                        },
                        MaxChallengeNumber = 1,
                        NeedLossCount = 3
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 10,
                        MinLevel = 28,
                        Entities = new[]
                        {
                            "stealth_creep",
                            "obscure_boss_creep",
                        },
                        MaxChallengeNumber = 3,
                        NeedLossCount = 1
                    }
                };
                setting.AppearLevel = 25;
                setting.Repeatable = true;
                setting.Rebuyable = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.counter2",
                    ForReal = true,
                    LootId = "counter2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 20
                };
                
                AddContextOfferSetting(setting);
            }
            {    
                // Keyed to witch_magic. Its second trigger uses Chance 5 where the other counters
                // use 10. It is one of the two counter offers that set ForSpenders, and its price
                // of 1999 is the highest among the counters. Its twelve entity ids include
                // main_boss_creep, also named by Counter (5), and zombie_creep, ghoul_creep,
                // ghoul_boss_creep and urdshas_boss_creep, also named by Counter (6). Those ids
                // therefore appear in more than one counter offer.
                CounterOfferSetting setting = new CounterOfferSetting();
                setting.Id = "Counter (3)";
                setting.HasNotCards = new string[] { "witch_magic" };
                setting.Triggers = new[]
                {
                    new CounterOfferTrigger
                    {
                        // First-shape trigger for levels 28 to 30. The second trigger repeats the
                        // same twelve ids, in the same order, starting at level 30.
                        Chance = 100,
                        MinLevel = 28,
                        MaxLevel = 30,
                        Entities = new[]
                        {
                            "base_creep",
                            "mage_creep",
                            "druid_boss_creep",
                            "witchdoctor_boss_creep",
                            "forester_boss_creep",
                            "teamster_boss_creep",
                            "ghoul_boss_creep",
                            "main_boss_creep",
                            "urdshas_boss_creep",
                            "teleporter_creep",
                            "ghoul_creep",
                            "zombie_creep"
                        },
                        MaxChallengeNumber = 1,
                        NeedLossCount = 3
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 5,
                        MinLevel = 30,
                        Entities = new[]
                        {
                            "base_creep",
                            "mage_creep",
                            "druid_boss_creep",
                            "witchdoctor_boss_creep",
                            "forester_boss_creep",
                            "teamster_boss_creep",
                            "ghoul_boss_creep",
                            "main_boss_creep",
                            "urdshas_boss_creep",
                            "teleporter_creep",
                            "ghoul_creep",
                            "zombie_creep"
                        },
                        MaxChallengeNumber = 3,
                        NeedLossCount = 1
                    }
                };
                setting.AppearLevel = 28;
                // ForSpenders limits this offer to groups I, II and III. Counter (7) uses the same
                // three groups, and the other counter blocks never assign this field.
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable = true;
                setting.Rebuyable = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.counter3",
                    ForReal = true,
                    LootId = "counter3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1999,
                    Priority = 20
                };
                
                AddContextOfferSetting(setting);
            }
            {    
                // Keyed to xray_tower. Besides two creep ids, its lists name four global_fog
                // entries that end in _magic, so a trigger's Entities array is not limited to
                // creeps. The windows run from 33 to 36 and then 36 upward, and the price returns
                // to 399.
                CounterOfferSetting setting = new CounterOfferSetting();
                setting.Id = "Counter (4)";
                setting.HasNotCards = new string[] { "xray_tower" };
                setting.Triggers = new[]
                {
                    new CounterOfferTrigger
                    {
                        Chance = 100,
                        MinLevel = 33,
                        MaxLevel = 36,
                        Entities = new[]
                        {
                            "pollywog_creep",
                            "catboss_creep",
                            "global_fog_with_direction_magic",
                            "global_fog_with_target_magic",
                            "global_fog_whole_map_magic",
                            "global_fog_some_clouds_magic",
                        },
                        MaxChallengeNumber = 1,
                        NeedLossCount = 3
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 10,
                        MinLevel = 36,
                        Entities = new[]
                        {
                            "pollywog_creep",
                            "catboss_creep",
                            "global_fog_with_direction_magic",
                            "global_fog_with_target_magic",
                            "global_fog_whole_map_magic",
                            "global_fog_some_clouds_magic",
                        },
                        MaxChallengeNumber = 3,
                        NeedLossCount = 1
                    }
                };
                setting.AppearLevel = 33;
                setting.Repeatable = true;
                setting.Rebuyable = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.counter4",
                    ForReal = true,
                    LootId = "counter4Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 399,
                    Priority = 20
                };
                
                AddContextOfferSetting(setting);
            }
            {    
                // Keyed to trample_tower. Its four entity ids include main_boss_creep, which
                // Counter (3) also lists. The windows run from 39 to 41 and then 41 upward, with
                // the usual Chance values of 100 and 10.
                CounterOfferSetting setting = new CounterOfferSetting();
                setting.Id = "Counter (5)";
                setting.HasNotCards = new string[] { "trample_tower" };
                setting.Triggers = new[]
                {
                    new CounterOfferTrigger
                    {
                        Chance = 100,
                        MinLevel = 39,
                        MaxLevel = 41,
                        Entities = new[]
                        {
                            "mole_creep",
                            "worm_creep",
                            "worm_boss_creep",
                            "main_boss_creep",
                        },
                        MaxChallengeNumber = 1,
                        NeedLossCount = 3
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 10,
                        MinLevel = 41,
                        Entities = new[]
                        {
                            "mole_creep",
                            "worm_creep",
                            "worm_boss_creep",
                            "main_boss_creep",
                        },
                        MaxChallengeNumber = 3,
                        NeedLossCount = 1
                    }
                };
                setting.AppearLevel = 39;
                setting.Repeatable = true;
                setting.Rebuyable = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.counter5",
                    ForReal = true,
                    LootId = "counter5Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 399,
                    Priority = 20
                };
                
                AddContextOfferSetting(setting);
            }
            {    
                // Keyed to cone_tower. Every entity id here except necromancer_boss_creep also
                // appears in Counter (3); necromancer_boss_creep appears only in this offer. The
                // first trigger covers levels 42 to 44, and the second has MinLevel 45.
                CounterOfferSetting setting = new CounterOfferSetting();
                setting.Id = "Counter (6)";
                setting.HasNotCards = new string[] { "cone_tower" };
                setting.Triggers = new[]
                {
                    new CounterOfferTrigger
                    {
                        Chance = 100,
                        MinLevel = 42,
                        MaxLevel = 44,
                        Entities = new[]
                        {
                            "zombie_creep",         
                            "ghoul_creep",         
                            "ghoul_boss_creep",     
                            "necromancer_boss_creep",     
                            "urdshas_boss_creep",     
                        },
                        MaxChallengeNumber = 1,
                        NeedLossCount = 3
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 10,
                        MinLevel = 45,
                        Entities = new[]
                        {
                            "zombie_creep",         
                            "ghoul_creep",         
                            "ghoul_boss_creep",     
                            "necromancer_boss_creep",     
                            "urdshas_boss_creep",     
                        },
                        MaxChallengeNumber = 3,
                        NeedLossCount = 1
                    }
                };
                setting.AppearLevel = 42;
                setting.Repeatable = true;
                setting.Rebuyable = false;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.counter6",
                    ForReal = true,
                    LootId = "counter6Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 399,
                    Priority = 20
                };
                
                AddContextOfferSetting(setting);
            }
            {    
                // Keyed to snow_tower. This is the last counter offer, and its three entity ids
                // are not named by any other counter. Its windows are 48 to 50 and then 50 upward.
                // Like Counter (3), it restricts ForSpenders to I, II and III, and it costs 1499.
                CounterOfferSetting setting = new CounterOfferSetting();
                setting.Id = "Counter (7)";
                setting.HasNotCards = new string[] { "snow_tower" };
                setting.Triggers = new[]
                {
                    new CounterOfferTrigger
                    {
                        Chance = 100,
                        MinLevel = 48,
                        MaxLevel = 50,
                        Entities = new[]
                        {
                            "yeti_creep",         
                            "frostmage_boss_creep",         
                            "mountain_king_boss_creep",     
                        },
                        MaxChallengeNumber = 1,
                        NeedLossCount = 3
                    },
                    new CounterOfferTrigger
                    {
                        Chance = 10,
                        MinLevel = 50,
                        Entities = new[]
                        {
                            "yeti_creep",         
                            "frostmage_boss_creep",         
                            "mountain_king_boss_creep",     
                        },
                        MaxChallengeNumber = 3,
                        NeedLossCount = 1
                    }
                };
                setting.AppearLevel = 48;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable = true;
                setting.Rebuyable = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.counter7",
                    ForReal = true,
                    LootId = "counter7Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1499,
                    Priority = 20
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Rune sets come in families of rarity steps that share one layout. Rarity 2
                // appears at level 15 for 199, rarity 3 at 25 for 299, rarity 4 at 35 for 299,
                // rarity 5 at 35 for 999, rarity 5+ at 35 for 1299, and rarity 6 at 35 for 4999.
                // Priority climbs from 2 to 7 across the steps. Every rune set sets Repeatable and
                // Rebuyable to true and assigns no DisappearLevel, so none of them gets an upper
                // level bound here.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Tower Rune Set (2 rarity)";
                setting.AppearLevel         = 15;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                // ProductId and LootId encode the rarity step with a suffix after the family
                // number: _0 for rarity 2, _00 for rarity 3, none for rarity 4, _1 for rarity 5,
                // _2 for 5+ and _3 for rarity 6. So towerrune1_0 and towerrune1_00 are different
                // products, and the suffix order does not follow the rarity order.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune1_0",
                    ForReal = true,
                    LootId = "towerrune1_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Rarity 3 appears ten levels after rarity 2, at level 25, for 299 with Priority
                // 3.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Tower Rune Set (3 rarity)";
                setting.AppearLevel         = 25;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune1_00",
                    ForReal = true,
                    LootId = "towerrune1_00Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 3
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Rarities 4 through 6 all appear at level 35, so from that level four offers of
                // this family share the same lower bound and differ only in price, Priority and
                // spender groups. The bare ProductId, towerrune1, belongs to rarity 4, not to the
                // lowest rarity.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Tower Rune Set (4 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune1",
                    ForReal = true,
                    LootId = "towerrune1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 4
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Rarity 5 costs 999 with Priority 5 and is still offered to groups I, II and III.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Tower Rune Set (5 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune1_1",
                    ForReal = true,
                    LootId = "towerrune1_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 5
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // The 5+ step costs 1299 and narrows ForSpenders to II and III. In the damage and
                // utility families, only the 5+ and rarity 6 steps drop group I.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Tower Rune Set (5 rarity)+";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune1_2",
                    ForReal = true,
                    LootId = "towerrune1_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1299,
                    Priority = 6
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Rarity 6 is the most expensive step of every full rune family, at 4999, and
                // carries the highest rune Priority, 7.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Tower Rune Set (6 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune1_3",
                    ForReal = true,
                    LootId = "towerrune1_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 4999,
                    Priority = 7
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Utility Tower Rune Set 1 uses family number 2 in its ids (towerrune2_...). The
                // family numbers map to Id names as follows: Damage Tower is 1, Utility Tower Set
                // 1 is 2, Utility Tower Set 2 is 3 and Taunt Tower is 4. This mapping cannot be
                // read from the Id text, so renaming an Id leaves the product it sells unchanged.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 1 (2 rarity)";
                setting.AppearLevel         = 15;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune2_0",
                    ForReal = true,
                    LootId = "towerrune2_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 1 (3 rarity)";
                setting.AppearLevel         = 25;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune2_00",
                    ForReal = true,
                    LootId = "towerrune2_00Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 3
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 1 (4 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune2",
                    ForReal = true,
                    LootId = "towerrune2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 4
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 1 (5 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune2_1",
                    ForReal = true,
                    LootId = "towerrune2_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 5
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 1 (5 rarity)+";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune2_2",
                    ForReal = true,
                    LootId = "towerrune2_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1299,
                    Priority = 6
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 1 (6 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune2_3",
                    ForReal = true,
                    LootId = "towerrune2_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 4999,
                    Priority = 7
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Utility Tower Rune Set 2 is family 3 (towerrune3_...). It uses the same levels,
                // prices and spender groups as the two tower families above.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 2 (2 rarity)";
                setting.AppearLevel         = 15;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune3_0",
                    ForReal = true,
                    LootId = "towerrune3_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 2 (3 rarity)";
                setting.AppearLevel         = 25;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune3_00",
                    ForReal = true,
                    LootId = "towerrune3_00Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 2
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 2 (4 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune3",
                    ForReal = true,
                    LootId = "towerrune3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 4
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 2 (5 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune3_1",
                    ForReal = true,
                    LootId = "towerrune3_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 5
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 2 (5 rarity)+";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune3_2",
                    ForReal = true,
                    LootId = "towerrune3_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1299,
                    Priority = 6
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Tower Rune Set 2 (6 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune3_3",
                    ForReal = true,
                    LootId = "towerrune3_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 4999,
                    Priority = 7
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // The taunt family starts at rarity 4 and has no rarity 2 or 3 entries, so its ids
                // use only the bare, _1, _2 and _3 forms. At each step its prices are lower than
                // those of the other tower families: 99, 499, 699 and 1999, against 299, 999, 1299
                // and 4999.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Taunt Tower Rune Set (4 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                // Priority still follows rarity, 4 for rarity 4, even though this is the cheapest
                // rune offer in the file.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune4",
                    ForReal = true,
                    LootId = "towerrune4Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 4
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Taunt Tower Rune Set (5 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune4_1",
                    ForReal = true,
                    LootId = "towerrune4_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 5
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Taunt Tower Rune Set (5 rarity)+";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune4_2",
                    ForReal = true,
                    LootId = "towerrune4_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 699,
                    Priority = 6
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Rarity 6 of the taunt family costs 1999, well below the 4999 of the other
                // families' rarity 6.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Taunt Tower Rune Set (6 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.towerrune4_3",
                    ForReal = true,
                    LootId = "towerrune4_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1999,
                    Priority = 7
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Magic rune families reuse the tower layout exactly: the same six rarity steps,
                // levels, prices, priorities and spender groups, with magicrune in place of
                // towerrune in both ids. Damage Magic Rune Set is family 1, and Utility Magic Rune
                // Sets 1 to 3 are families 2 to 4.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Magic Rune Set (2 rarity)";
                setting.AppearLevel         = 15;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune1_0",
                    ForReal = true,
                    LootId = "magicrune1_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Magic Rune Set (3 rarity)";
                setting.AppearLevel         = 25;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune1_00",
                    ForReal = true,
                    LootId = "magicrune1_00Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 3
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Magic Rune Set (4 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune1",
                    ForReal = true,
                    LootId = "magicrune1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 4
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Magic Rune Set (5 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune1_1",
                    ForReal = true,
                    LootId = "magicrune1_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 5
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Damage Magic Rune Set (5 rarity)+";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune1_2",
                    ForReal = true,
                    LootId = "magicrune1_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1299,
                    Priority = 6
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                // Rarity 6 of the damage magic family, priced at 4999 like its tower counterpart
                // and restricted to groups II and III.
                setting.Id                  = "Damage Magic Rune Set (6 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune1_3",
                    ForReal = true,
                    LootId = "magicrune1_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 4999,
                    Priority = 7
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Utility Magic Rune Set 1 is family 2 (magicrune2_...), with the same six rarity
                // steps as the damage magic family.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 1 (2 rarity)";
                setting.AppearLevel         = 15;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune2_0",
                    ForReal = true,
                    LootId = "magicrune2_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 1 (3 rarity)";
                setting.AppearLevel         = 25;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune2_00",
                    ForReal = true,
                    LootId = "magicrune2_00Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 3
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 1 (4 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune2",
                    ForReal = true,
                    LootId = "magicrune2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 4
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 1 (5 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune2_1",
                    ForReal = true,
                    LootId = "magicrune2_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 5
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 1 (5 rarity)+";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune2_2",
                    ForReal = true,
                    LootId = "magicrune2_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1299,
                    Priority = 6
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 1 (6 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune2_3",
                    ForReal = true,
                    LootId = "magicrune2_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 4999,
                    Priority = 7
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Utility Magic Rune Set 2 is family 3 (magicrune3_...).
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 2 (2 rarity)";
                setting.AppearLevel         = 15;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune3_0",
                    ForReal = true,
                    LootId = "magicrune3_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 2 (3 rarity)";
                setting.AppearLevel         = 25;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune3_00",
                    ForReal = true,
                    LootId = "magicrune3_00Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 3
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 2 (4 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune3",
                    ForReal = true,
                    LootId = "magicrune3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 4
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 2 (5 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune3_1",
                    ForReal = true,
                    LootId = "magicrune3_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 5
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 2 (5 rarity)+";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune3_2",
                    ForReal = true,
                    LootId = "magicrune3_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1299,
                    Priority = 6
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 2 (6 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune3_3",
                    ForReal = true,
                    LootId = "magicrune3_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 4999,
                    Priority = 7
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Utility Magic Rune Set 3 is family 4 (magicrune4_...), the last rune family in
                // the catalogue.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 3 (2 rarity)";
                setting.AppearLevel         = 15;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune4_0",
                    ForReal = true,
                    LootId = "magicrune4_0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 3 (3 rarity)";
                setting.AppearLevel         = 15;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune4_00",
                    ForReal = true,
                    LootId = "magicrune4_00Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 3
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 3 (4 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune4",
                    ForReal = true,
                    LootId = "magicrune4Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 299,
                    Priority = 4
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 3 (5 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune4_1",
                    ForReal = true,
                    LootId = "magicrune4_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 5
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 3 (5 rarity)+";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune4_2",
                    ForReal = true,
                    LootId = "magicrune4_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1299,
                    Priority = 6
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Utility Magic Rune Set 3 (6 rarity)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.magicrune4_3",
                    ForReal = true,
                    LootId = "magicrune4_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 4999,
                    Priority = 7
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Fire Essense offer (1)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                // The ProductId is spelled essense while the LootId is spelled essence, and the Id
                // string uses Essense. A text search across all three needs both spellings.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense1",
                    ForReal = true,
                    LootId = "essence1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 8
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Fire tier 2: level 45, price 499, Priority 9, with ids essense2 and
                // essence2Booster.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Fire Essense offer (2)";
                setting.AppearLevel         = 45;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense2",
                    ForReal = true,
                    LootId = "essence2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 9
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Fire tier 3: level 55, price 999, Priority 10.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Fire Essense offer (3)";
                setting.AppearLevel         = 55;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense3",
                    ForReal = true,
                    LootId = "essence3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 10
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Tier 4 is the only essence tier that narrows ForSpenders to II and III. It
                // appears at level 65 for 1999 with Priority 11.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Fire Essense offer (4)";
                setting.AppearLevel         = 65;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense4",
                    ForReal = true,
                    LootId = "essence4Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1999,
                    Priority = 11
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Water is element suffix _1, placed after the tier digit: essense1_1 is Water
                // tier 1 and essense4_1 is Water tier 4. The loot ids follow the same numbers.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Water Essense offer (1)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense1_1",
                    ForReal = true,
                    LootId = "essence1_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 8
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Water Essense offer (2)";
                setting.AppearLevel         = 45;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense2_1",
                    ForReal = true,
                    LootId = "essence2_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 9
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Water Essense offer (3)";
                setting.AppearLevel         = 55;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense3_1",
                    ForReal = true,
                    LootId = "essence3_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 10
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Water Essense offer (4)";
                setting.AppearLevel         = 65;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense4_1",
                    ForReal = true,
                    LootId = "essence4_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1999,
                    Priority = 11
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Air is element suffix _2. Its four tiers repeat Fire's levels, prices and
                // priorities.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Air Essense offer (1)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense1_2",
                    ForReal = true,
                    LootId = "essence1_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 8
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Air Essense offer (2)";
                setting.AppearLevel         = 45;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense2_2",
                    ForReal = true,
                    LootId = "essence2_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 9
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Air Essense offer (3)";
                setting.AppearLevel         = 55;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense3_2",
                    ForReal = true,
                    LootId = "essence3_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 10
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Air Essense offer (4)";
                setting.AppearLevel         = 65;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense4_2",
                    ForReal = true,
                    LootId = "essence4_2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1999,
                    Priority = 11
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Poison is element suffix _3, with the same four tiers.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Poison Essense offer (1)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense1_3",
                    ForReal = true,
                    LootId = "essence1_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 8
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Poison Essense offer (2)";
                setting.AppearLevel         = 45;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense2_3",
                    ForReal = true,
                    LootId = "essence2_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 9
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Poison Essense offer (3)";
                setting.AppearLevel         = 55;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense3_3",
                    ForReal = true,
                    LootId = "essence3_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 10
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Poison Essense offer (4)";
                setting.AppearLevel         = 65;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense4_3",
                    ForReal = true,
                    LootId = "essence4_3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1999,
                    Priority = 11
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Stone is element suffix _4, with the same four tiers.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Stone Essense offer (1)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense1_4",
                    ForReal = true,
                    LootId = "essence1_4Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 8
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Stone Essense offer (2)";
                setting.AppearLevel         = 45;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense2_4",
                    ForReal = true,
                    LootId = "essence2_4Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 9
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Stone Essense offer (3)";
                setting.AppearLevel         = 55;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense3_4",
                    ForReal = true,
                    LootId = "essence3_4Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 10
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Stone Essense offer (4)";
                setting.AppearLevel         = 65;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense4_4",
                    ForReal = true,
                    LootId = "essence4_4Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1999,
                    Priority = 11
                };
                
                AddContextOfferSetting(setting);
            }
            {
                // Wood is element suffix _5, the last essence element in the grid.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Wood Essense offer (1)";
                setting.AppearLevel         = 35;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense1_5",
                    ForReal = true,
                    LootId = "essence1_5Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 8
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Wood Essense offer (2)";
                setting.AppearLevel         = 45;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense2_5",
                    ForReal = true,
                    LootId = "essence2_5Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 9
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Wood Essense offer (3)";
                setting.AppearLevel         = 55;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense3_5",
                    ForReal = true,
                    LootId = "essence3_5Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 10
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                // Wood tier 4 is the last essence offer; it completes the six-by-four grid at 24
                // entries.
                setting.Id                  = "Wood Essense offer (4)";
                setting.AppearLevel         = 65;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;
                
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.essense4_5",
                    ForReal = true,
                    LootId = "essence4_5Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1999,
                    Priority = 11
                };
                
                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Sale offer";
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.NP };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                // The ProductId uses the word sale while the LootId uses sell (sell1Booster). That
                // split holds for every sale and key offer below, so the two ids must be searched
                // separately.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale1",
                    ForReal = true,
                    LootId = "sell1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                // The (+50%) in the Id appears as _50 in both ProductId and LootId. Nothing else
                // in this setting changes with it, not even the discount Value.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Sale offer (+50%)";
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.NP };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale1_50",
                    ForReal = true,
                    LootId = "sell1Booster_50",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                // The (+100%) entry maps to _100 in both ids. Price, priority and discount are
                // unchanged from the plain sale offer.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Sale offer (+100%)";
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.NP };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale1_100",
                    ForReal = true,
                    LootId = "sell1Booster_100",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                // The (+200%) entry maps to _200. The four sale offers so far differ only in these
                // strings.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Sale offer (+200%)";
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.NP };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale1_200",
                    ForReal = true,
                    LootId = "sell1Booster_200",
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 2,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Sale offer 3";
                setting.AppearLevel         = 10;
                setting.DisappearLevel      = 15;
                setting.ForSpenders = new[] { SpenderGroup.I };
                setting.Repeatable          = false;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale4",
                    ForReal = true,
                    LootId = "sell3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 2,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Sale offer 4";
                setting.AppearLevel         = 15;
                setting.DisappearLevel      = 20;
                setting.ForSpenders = new[] { SpenderGroup.I };
                setting.Repeatable          = false;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale5",
                    ForReal = true,
                    LootId = "sell4Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 999,
                    Priority = 2,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                // Third step: levels 20 to 25 at 1499, the first step that adds group II.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Sale offer 5";
                setting.AppearLevel         = 20;
                setting.DisappearLevel      = 25;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.II };
                setting.Repeatable          = false;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale6",
                    ForReal = true,
                    LootId = "sell5Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1499,
                    Priority = 2,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Sale offer 6";
                setting.AppearLevel         = 25;
                setting.DisappearLevel      = 30;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = false;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale7",
                    ForReal = true,
                    LootId = "sell6Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1999,
                    Priority = 2,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                // Last step: starts at level 30 with no DisappearLevel assigned, for groups II and
                // III at 2499, the highest sale price.
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Sale offer 7";
                setting.AppearLevel         = 30;
                setting.ForSpenders = new[] { SpenderGroup.II, SpenderGroup.III };
                setting.Repeatable          = false;
                setting.Rebuyable           = false;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale8",
                    ForReal = true,
                    LootId = "sell7Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 2499,
                    Priority = 2,
                    Discount = new PremiumShopDiscount{Enabled = true, EnabledRibbon = true, Value = 50, RibbonText = "50%"}
                };

                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Keys offer";
                setting.AppearLevel         = 10;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.NP };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale2",
                    ForReal = true,
                    LootId = "sell2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 3
                };

                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Keys offer 2";
                setting.AppearLevel         = 10;
                setting.ForSpenders = new[] { SpenderGroup.I, SpenderGroup.NP };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                // The second key offer's LootId, sell2_1Booster, extends the first key offer's
                // loot id with _1, while its ProductId moves on to sale3.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.sale3",
                    ForReal = true,
                    LootId = "sell2_1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 99,
                    Priority = 3
                };

                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Count offer (1_0)";
                setting.AppearLevel         = 15;
                setting.DisappearLevel      = 45; 
                setting.ForSpenders = new[] { SpenderGroup.I };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.count0",
                    ForReal = true,
                    LootId = "count0Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 3
                };

                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                // Count offer (2_0) starts at level 30, sets no DisappearLevel, and is offered to
                // group II only at 1499.
                setting.Id                  = "Count offer (2_0)";
                setting.AppearLevel         = 30;
                setting.ForSpenders = new[] { SpenderGroup.II };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.count1",
                    ForReal = true,
                    LootId = "count1Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1499,
                    Priority = 3
                };

                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Count offer (3_0)";
                setting.AppearLevel         = 15;
                setting.DisappearLevel      = 45; 
                setting.ForSpenders = new[] { SpenderGroup.I };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.count2",
                    ForReal = true,
                    LootId = "count2Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 499,
                    Priority = 3
                };

                AddContextOfferSetting(setting);
            }
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Count offer (4_0)";
                setting.AppearLevel         = 30;
                setting.ForSpenders = new[] { SpenderGroup.II };
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.count3",
                    ForReal = true,
                    LootId = "count3Booster",
                    Category = PremiumShopCategory.Offers,
                    Price = 1499,
                    Priority = 3
                };

                AddContextOfferSetting(setting);
            }
            // Builds thirty box offers in one loop instead of separate blocks. boxIndex runs from
            // 0 to 29, and each pass makes a fresh setting, so no object is shared between
            // entries. The D3 format pads the index to at least three digits: index 7 gives Id
            // Box007, a ProductId ending in box007 and LootId boxOffer007. D3 sets a minimum
            // width, not a maximum, so an index of 1000 would print as four digits.
            for (int boxIndex = 0; boxIndex < 30; ++boxIndex)
            {
                ContextOfferSetting setting = new ContextOfferSetting();
                setting.Id                  = "Box" + boxIndex.ToString("D3");
                // AppearLevel 0 is written explicitly here and on the starter offers; no other
                // block assigns 0.
                setting.AppearLevel         = 0;
                // new SpenderGroup[1] is a one-element array whose single entry is
                // default(SpenderGroup), the enum value zero. Its Length is 1, not 0, and every
                // box gets its own array.
                setting.ForSpenders = new SpenderGroup[1];
                setting.Repeatable          = true;
                setting.Rebuyable           = true;

                // Price 199 and Priority 3 are fixed in the loop body, so all thirty boxes share
                // them and differ only in the padded index inside their ids.
                setting.Product = new PremiumShopItem{
                    ProductId = "com.fenbenix.defenders2.box" + boxIndex.ToString("D3"),
                    ForReal = true,
                    LootId = "boxOffer" + boxIndex.ToString("D3"),
                    Category = PremiumShopCategory.Offers,
                    Price = 199,
                    Priority = 3
                };

                AddContextOfferSetting(setting);
            }

            // Starter offers are defined by nesting two lists: for each of the two ids in raceIds
            // ("t" and "r"), one offer per level delta, giving six offers in all. prices is read
            // with the same index as levelDeltas, so the two lists must stay the same length and
            // in step: delta 5 costs 499, 10 costs 999 and 20 costs 1999. If prices were shorter,
            // prices[i] would throw ArgumentOutOfRangeException.
            var raceIds = new List<string> { "t", "r" };
            var levelDeltas = new List<int> { 5, 10, 20 };
            var prices = new List<int> { 499, 999, 1999 };
            // With raceIds as the outer loop and levelDeltas as the inner loop, the offers are
            // added in this order: starter_t_5, starter_t_10, starter_t_20, starter_r_5,
            // starter_r_10, starter_r_20.
            foreach (var raceId in raceIds)
            {
                for(int i=0; i < levelDeltas.Count; i++)
                {
                    // string.Format inserts the race id and the level delta into the name. For
                    // raceId "r" and i = 2 the name is starter_r_20, which is then reused
                    // unchanged as the tail of the ProductId and as the whole LootId.
                    var offerName = string.Format("starter_{0}_{1}", raceId, levelDeltas[i]);
                    ContextOfferSetting setting = new ProgressOfferSetting
                    {
                        Enabled = false,
                        Id = offerName,
                        AppearLevel = 0,
                        ForSpenders = new[] { SpenderGroup.NP, SpenderGroup.I, SpenderGroup.II, SpenderGroup.III, SpenderGroup.IV, SpenderGroup.V },
                        LifeTime = TimeSpan.FromDays(1),
                        Repeatable = false,
                        Rebuyable = false,
                    };

                    // The LootId is the bare offer name with no Booster suffix, unlike every
                    // hand-written offer above. Price comes from prices[i], so the level delta at
                    // the same index decides it.
                    setting.Product = new PremiumShopItem{
                        ProductId = string.Format("com.fenbenix.defenders2.{0}", offerName),
                        ForReal = true,
                        LootId = offerName,
                        Category = PremiumShopCategory.Offers,
                        Price = prices[i],
                        Priority = 3
                    };

                    // Each pass adds a separate setting object, so the six starter entries share
                    // no state even though they come from the same loop body.
                    AddContextOfferSetting(setting);
                }
            }
        }
    }
}
