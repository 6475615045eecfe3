/*
 * Fills static lookup tables in SettingsStorage with hard-coded shop entries: rewarded video and
 * offerwall items under literal string keys, 33 discounted booster offers keyed by Header, and
 * five event boosters keyed by BoosterId. Each Initialize method first assigns a new Dictionary to
 * its field, so calling it again discards every earlier entry and rebuilds the table from scratch.
 * The sale and event initializers pass each entry through a small Add helper that writes straight
 * into the field, so the helper can only run after its Initialize has created the dictionary.
 * Because every insert uses Add, an entry whose key is already present throws ArgumentException,
 * and the entries after it are never added. AddOfferShopSettings applies the same keyed-by-Header
 * insert to _offerShopSettings and likewise needs that field to be non-null before it is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.Serialization.Json;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using PWD;

namespace PWD
{
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Keys an offer setting by its Header. If _offerShopSettings is still null the call throws
        /// NullReferenceException, so whatever creates that field must run before any offer is
        /// added.
        /// </summary>
        private static void AddOfferShopSettings(OfferItemSetting settings)
        {
            // Any rule on repeated or null Headers comes from the Add of the collection held in
            // _offerShopSettings, not from a check here.
            _offerShopSettings.Add(settings.Header, settings);
        }

        /// <summary>
        /// Rebuilds _supersonicShopSettings with four fixed entries. The dictionary key is a
        /// literal written per entry, not read from a property of the setting, so a key need not
        /// equal the entry's Placement.
        /// </summary>
        private static void InitializeSupersonicShopSettings()
        {
            // Assigning a new dictionary, rather than clearing the old one, leaves any reference
            // taken earlier pointing at the previous entries while the field moves to the rebuilt
            // table.
            _supersonicShopSettings = new Dictionary<string, SupersonicItemSettings>();

            // Key and Placement carry the same string here, as they also do for the two video_
            // entries below. Changing one without the other breaks that match for this entry.
            _supersonicShopSettings.Add("DefaultRewardedVideo", new SupersonicItemSettings
            {
                LootId = "supersonicVideo_loot",
                IconName = "gold_stars",
                Type = PWD.SupersonicItemSettings.RewardType.Video,
                TitleKey = "default_reward_video_title",
                Placement = "DefaultRewardedVideo",
                AvaibleInShop = true
            });
            // This is the only Offerwall-type entry. Unlike the three Video entries, its LootId
            // and Placement are both string.Empty. Its key is spelled exactly DefaultOfferwal, and
            // lookups must use that string because the default string comparer of Dictionary is
            // ordinal and case-sensitive.
            _supersonicShopSettings.Add("DefaultOfferwal", new SupersonicItemSettings
            {
                LootId = string.Empty,
                IconName = "gold_stars",
                Type = PWD.SupersonicItemSettings.RewardType.Offerwall,
                TitleKey = "default_offerwall_title",
                Placement = string.Empty,
                AvaibleInShop = true
            });
            
            // This entry and the next share one LootId and differ only in key, TitleKey and
            // Placement. Both set AvaibleInShop to false, while the two Default entries above set
            // it to true.
            _supersonicShopSettings.Add("video_prime", new SupersonicItemSettings
            {
                LootId = "com.nival.defenders2.premiumtier1_loot",
                IconName = "gold_stars",
                Type = PWD.SupersonicItemSettings.RewardType.Video,
                TitleKey = "video_prime",
                Placement = "video_prime",
                AvaibleInShop = false
            });
            // Reusing a LootId under a second key is allowed, because only the dictionary key must
            // be unique. Two placements can therefore name the same loot id.
            _supersonicShopSettings.Add("video_premium", new SupersonicItemSettings
            {
                LootId = "com.nival.defenders2.premiumtier1_loot",
                IconName = "gold_stars",
                Type = PWD.SupersonicItemSettings.RewardType.Video,
                TitleKey = "video_premium",
                Placement = "video_premium",
                AvaibleInShop = false
            });
        }

        /// <summary>
        /// Rebuilds the sale table with 33 entries, each stored under its Header by
        /// AddSaleShopSettings. The entries come in families per tier: a base Header followed by
        /// _50, _100 and _200 variants, and premiumtier25 is the one family with only its base
        /// entry. Within a family, the suffix is added to the Header, TitleKey, Caption,
        /// Description and first Loot string, while the icon and the second Loot string stay the
        /// same.
        /// </summary>
        private static void InitializeSaleShopSettings()
        {
            // The field must hold a dictionary before the first AddSaleShopSettings below, or that
            // call dereferences null. Replacing it on every call also keeps a second run from
            // throwing on Headers left over from the first.
            _saleShopSettings = new Dictionary<string, ShopItemSetting>();
            // Loot is an array of arrays. Every sale entry holds exactly one inner array of two
            // strings: a loot id first and a saleShopOfferRange name second. All 33 entries share
            // BuyText shop_default_buy_button, LootType.BOOSTER and
            // ProfileRegistryKeys.RareBooster, so only the text keys, icon and Loot pair vary.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier1_sale_loot",
                TitleKey = "shop_sale1_title",
                Caption = "shop_sale1_booster_caption",
                Description = "shop_sale1_booster_desk",
                BuyText = "shop_default_buy_button",
                IconName = "gold_stars",
                Loot = new[]
                {
                    new[]
                    {
                        "com.nival.defenders2.premiumtier1_loot",
                        "saleShopOfferRange1"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _50 variant of premiumtier1. Header, TitleKey, Caption, Description and loot id
            // all gain _50, while IconName gold_stars and saleShopOfferRange1 stay as in the base
            // entry. The _100 and _200 entries below repeat this with their own suffix.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier1_sale_loot_50",
                TitleKey = "shop_sale1_title_50",
                Caption = "shop_sale1_booster_caption_50",
                Description = "shop_sale1_booster_desk_50",
                BuyText = "shop_default_buy_button",
                IconName = "gold_stars",
                Loot = new[]
                {
                    new[]
                    {
                        "com.nival.defenders2.premiumtier1_loot_50",
                        "saleShopOfferRange1"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The Header has to stay unique across all 33 entries. A collision makes Add throw
            // partway through, leaving the table holding only the entries added before it.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier1_sale_loot_100",
                TitleKey = "shop_sale1_title_100",
                Caption = "shop_sale1_booster_caption_100",
                Description = "shop_sale1_booster_desk_100",
                BuyText = "shop_default_buy_button",
                IconName = "gold_stars",
                Loot = new[]
                {
                    new[]
                    {
                        "com.nival.defenders2.premiumtier1_loot_100",
                        "saleShopOfferRange1"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // This closes the premiumtier1 family, the only one drawn with the gold_stars icon.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier1_sale_loot_200",
                TitleKey = "shop_sale1_title_200",
                Caption = "shop_sale1_booster_caption_200",
                Description = "shop_sale1_booster_desk_200",
                BuyText = "shop_default_buy_button",
                IconName = "gold_stars",
                Loot = new[]
                {
                    new[]
                    {
                        "com.nival.defenders2.premiumtier1_loot_200",
                        "saleShopOfferRange1"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The premiumtier2 family switches the icon to gold_bag and the second Loot string to
            // saleShopOfferRange2. Its text keys use the sale2 prefix.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier2_sale_loot",
                TitleKey = "shop_sale2_title",
                Caption = "shop_sale2_booster_caption",
                Description = "shop_sale2_booster_desk",
                BuyText = "shop_default_buy_button",
                IconName = "gold_bag",
                Loot = new[]
                {
                    new[]
                {
                        "com.nival.defenders2.premiumtier2_loot",
                        "saleShopOfferRange2"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _50 variant of premiumtier2, following the same suffix rule as the premiumtier1
            // variants.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier2_sale_loot_50",
                TitleKey = "shop_sale2_title_50",
                Caption = "shop_sale2_booster_caption_50",
                Description = "shop_sale2_booster_desk_50",
                BuyText = "shop_default_buy_button",
                IconName = "gold_bag",
                Loot = new[]
                {
                    new[]
                {
                        "com.nival.defenders2.premiumtier2_loot_50",
                        "saleShopOfferRange2"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _100 variant. Only the suffixed strings differ from the base premiumtier2 entry.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier2_sale_loot_100",
                TitleKey = "shop_sale2_title_100",
                Caption = "shop_sale2_booster_caption_100",
                Description = "shop_sale2_booster_desk_100",
                BuyText = "shop_default_buy_button",
                IconName = "gold_bag",
                Loot = new[]
                {
                    new[]
                {
                        "com.nival.defenders2.premiumtier2_loot_100",
                        "saleShopOfferRange2"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _200 variant, which closes the premiumtier2 family.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier2_sale_loot_200",
                TitleKey = "shop_sale2_title_200",
                Caption = "shop_sale2_booster_caption_200",
                Description = "shop_sale2_booster_desk_200",
                BuyText = "shop_default_buy_button",
                IconName = "gold_bag",
                Loot = new[]
                {
                    new[]
                {
                        "com.nival.defenders2.premiumtier2_loot_200",
                        "saleShopOfferRange2"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The premiumtier5 family uses sale3 text keys and saleShopOfferRange3. The number in
            // the text keys therefore differs from the tier number in the Header, so neither can
            // be derived from the other. The icon is still gold_bag.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier5_sale_loot",
                TitleKey = "shop_sale3_title",
                Caption = "shop_sale3_booster_caption",
                Description = "shop_sale3_booster_desk",
                BuyText = "shop_default_buy_button",
                IconName = "gold_bag",
                Loot = new[]
                {
                    new[]
                {
                        "com.nival.defenders2.premiumtier5_loot",
                        "saleShopOfferRange3"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _50 variant of premiumtier5. Its text keys keep the sale3 prefix and add _50.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier5_sale_loot_50",
                TitleKey = "shop_sale3_title_50",
                Caption = "shop_sale3_booster_caption_50",
                Description = "shop_sale3_booster_desk_50",
                BuyText = "shop_default_buy_button",
                IconName = "gold_bag",
                Loot = new[]
                {
                    new[]
                {
                        "com.nival.defenders2.premiumtier5_loot_50",
                        "saleShopOfferRange3"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _100 variant of premiumtier5.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier5_sale_loot_100",
                TitleKey = "shop_sale3_title_100",
                Caption = "shop_sale3_booster_caption_100",
                Description = "shop_sale3_booster_desk_100",
                BuyText = "shop_default_buy_button",
                IconName = "gold_bag",
                Loot = new[]
                {
                    new[]
                {
                        "com.nival.defenders2.premiumtier5_loot_100",
                        "saleShopOfferRange3"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _200 variant, which is the last sale entry drawn with gold_bag.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier5_sale_loot_200",
                TitleKey = "shop_sale3_title_200",
                Caption = "shop_sale3_booster_caption_200",
                Description = "shop_sale3_booster_desk_200",
                BuyText = "shop_default_buy_button",
                IconName = "gold_bag",
                Loot = new[]
                {
                    new[]
                {
                        "com.nival.defenders2.premiumtier5_loot_200",
                        "saleShopOfferRange3"
                    }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // From premiumtier10 on, every sale entry uses the gold_chest icon. This family pairs
            // its loot ids with saleShopOfferRange4 and uses sale4 text keys.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier10_sale_loot",
                TitleKey = "shop_sale4_title",
                Caption = "shop_sale4_booster_caption",
                Description = "shop_sale4_booster_desk",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier10_loot",
                        "saleShopOfferRange4"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _50 variant of premiumtier10. Its loot id is the one the premiumtier10_1 _50
            // entry below reuses.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier10_sale_loot_50",
                TitleKey = "shop_sale4_title_50",
                Caption = "shop_sale4_booster_caption_50",
                Description = "shop_sale4_booster_desk_50",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier10_loot_50",
                        "saleShopOfferRange4"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _100 variant of premiumtier10.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier10_sale_loot_100",
                TitleKey = "shop_sale4_title_100",
                Caption = "shop_sale4_booster_caption_100",
                Description = "shop_sale4_booster_desk_100",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier10_loot_100",
                        "saleShopOfferRange4"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _200 variant, which closes the premiumtier10 family.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier10_sale_loot_200",
                TitleKey = "shop_sale4_title_200",
                Caption = "shop_sale4_booster_caption_200",
                Description = "shop_sale4_booster_desk_200",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier10_loot_200",
                        "saleShopOfferRange4"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The premiumtier10_1 family reuses the premiumtier10 loot ids, TitleKey and
            // Description. It differs only in Header, a Caption containing _1, and the second Loot
            // string saleShopOfferRange4_1. Distinct Headers are what let both families sit in the
            // same table.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier10_1_sale_loot",
                TitleKey = "shop_sale4_title",
                Caption = "shop_sale4_1_booster_caption",
                Description = "shop_sale4_booster_desk",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier10_loot",
                        "saleShopOfferRange4_1"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _50 variant of premiumtier10_1. Its Caption carries both _1 and _50, but its
            // TitleKey and Description carry only _50.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier10_1_sale_loot_50",
                TitleKey = "shop_sale4_title_50",
                Caption = "shop_sale4_1_booster_caption_50",
                Description = "shop_sale4_booster_desk_50",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier10_loot_50",
                        "saleShopOfferRange4_1"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _100 variant of premiumtier10_1, with the same mix of shared and _1 keys.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier10_1_sale_loot_100",
                TitleKey = "shop_sale4_title_100",
                Caption = "shop_sale4_1_booster_caption_100",
                Description = "shop_sale4_booster_desk_100",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier10_loot_100",
                        "saleShopOfferRange4_1"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _200 variant, which closes the premiumtier10_1 family.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier10_1_sale_loot_200",
                TitleKey = "shop_sale4_title_200",
                Caption = "shop_sale4_1_booster_caption_200",
                Description = "shop_sale4_booster_desk_200",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier10_loot_200",
                        "saleShopOfferRange4_1"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The premiumtier20 family uses sale6 text keys and pairs its loot ids with
            // saleShopOfferRange6.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier20_sale_loot",
                TitleKey = "shop_sale6_title",
                Caption = "shop_sale6_booster_caption",
                Description = "shop_sale6_booster_desk",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier20_loot",
                        "saleShopOfferRange6"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _50 variant of premiumtier20.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier20_sale_loot_50",
                TitleKey = "shop_sale6_title_50",
                Caption = "shop_sale6_booster_caption_50",
                Description = "shop_sale6_booster_desk_50",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier20_loot_50",
                        "saleShopOfferRange6"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _100 variant of premiumtier20.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier20_sale_loot_100",
                TitleKey = "shop_sale6_title_100",
                Caption = "shop_sale6_booster_caption_100",
                Description = "shop_sale6_booster_desk_100",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier20_loot_100",
                        "saleShopOfferRange6"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _200 variant, which closes the premiumtier20 family.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier20_sale_loot_200",
                TitleKey = "shop_sale6_title_200",
                Caption = "shop_sale6_booster_caption_200",
                Description = "shop_sale6_booster_desk_200",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier20_loot_200",
                        "saleShopOfferRange6"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The premiumtier20_1 family relates to premiumtier20 as premiumtier10_1 does to
            // premiumtier10. It keeps the same loot ids, TitleKey and Description, adds a _1
            // Caption, and uses saleShopOfferRange6_1 as the second Loot string.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier20_1_sale_loot",
                TitleKey = "shop_sale6_title",
                Caption = "shop_sale6_1_booster_caption",
                Description = "shop_sale6_booster_desk",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier20_loot",
                        "saleShopOfferRange6_1"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _50 variant of premiumtier20_1.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier20_1_sale_loot_50",
                TitleKey = "shop_sale6_title_50",
                Caption = "shop_sale6_1_booster_caption_50",
                Description = "shop_sale6_booster_desk_50",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier20_loot_50",
                        "saleShopOfferRange6_1"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _100 variant of premiumtier20_1.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier20_1_sale_loot_100",
                TitleKey = "shop_sale6_title_100",
                Caption = "shop_sale6_1_booster_caption_100",
                Description = "shop_sale6_booster_desk_100",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier20_loot_100",
                        "saleShopOfferRange6_1"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _200 variant, which closes the premiumtier20_1 family.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier20_1_sale_loot_200",
                TitleKey = "shop_sale6_title_200",
                Caption = "shop_sale6_1_booster_caption_200",
                Description = "shop_sale6_booster_desk_200",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier20_loot_200",
                        "saleShopOfferRange6_1"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // premiumtier25 has only this base entry, with no _50, _100 or _200 variants. It uses
            // sale5 text keys and saleShopOfferRange5, and the premiumtier40 family below uses
            // that same range string.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier25_sale_loot",
                TitleKey = "shop_sale5_title",
                Caption = "shop_sale5_booster_caption",
                Description = "shop_sale5_booster_desk",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier25_loot",
                        "saleShopOfferRange5"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The premiumtier40 family pairs its loot ids with saleShopOfferRange5, the same
            // second string as premiumtier25, while its text keys use sale7. Sharing that string
            // is allowed because only the Header is the key.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier40_sale_loot",
                TitleKey = "shop_sale7_title",
                Caption = "shop_sale7_booster_caption",
                Description = "shop_sale7_booster_desk",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier40_loot",
                        "saleShopOfferRange5"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _50 variant of premiumtier40, still paired with saleShopOfferRange5.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier40_sale_loot_50",
                TitleKey = "shop_sale7_title_50",
                Caption = "shop_sale7_booster_caption_50",
                Description = "shop_sale7_booster_desk_50",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier40_loot_50",
                        "saleShopOfferRange5"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _100 variant of premiumtier40.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier40_sale_loot_100",
                TitleKey = "shop_sale7_title_100",
                Caption = "shop_sale7_booster_caption_100",
                Description = "shop_sale7_booster_desk_100",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier40_loot_100",
                        "saleShopOfferRange5"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });

            // The _200 variant of premiumtier40 is the final sale entry. A new entry appended
            // after it needs its own unique Header and the same one-pair Loot shape as the rest.
            AddSaleShopSettings(new ShopItemSetting
            {
                Header = "premiumtier40_sale_loot_200",
                TitleKey = "shop_sale7_title_200",
                Caption = "shop_sale7_booster_caption_200",
                Description = "shop_sale7_booster_desk_200",
                BuyText = "shop_default_buy_button",
                IconName = "gold_chest",
                Loot = new[]
                {
                    new[]
                {
                    "com.nival.defenders2.premiumtier40_loot_200",
                        "saleShopOfferRange5"
                }
                },
                LootType = LootType.BOOSTER,
                RegistryKey = ProfileRegistryKeys.RareBooster
            });
        }

        /// <summary>
        /// Keys each sale setting by Header. Dictionary.Add throws ArgumentException when that
        /// Header is already present and ArgumentNullException when it is null.
        /// InitializeSaleShopSettings must already have created _saleShopSettings.
        /// </summary>
        private static void AddSaleShopSettings(ShopItemSetting settings)
        {
            // The settings object itself is stored, so any later change made through another
            // reference to it shows up in the table.
            _saleShopSettings.Add(settings.Header, settings);
        }

        /// <summary>
        /// Rebuilds _eventShopSettings with five Zone51 boosters, keyed by BoosterId rather than by
        /// Header as the sale table is. In every entry BoosterId, Header and TitleKey hold the same
        /// string, so which one is the key only matters if they are ever made to differ.
        /// </summary>
        private static void InitializeEventShopSettings()
        {
            // A fresh dictionary on every call, for the same reason as in the sale initializer: a
            // rerun would otherwise throw on BoosterIds already present.
            _eventShopSettings = new Dictionary<string, EventShopItemSetting>();
            // Each event entry sets LootItemsCount to 1 and gives Loot one inner array holding a
            // single string, unlike the two-string pairs in the sale table. All five share Rarity
            // 3, LootInventoryType.Cards, BuyText shop_default_buy_button and
            // ProfileRegistryKeys.RareBooster.
            AddEventShopSettings(new EventShopItemSetting
            {
                BoosterId = "Zone51_Booster1",
                LootItemsCount = 1,
                Header = "Zone51_Booster1",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "Zone51_Booster1",
                BuyText = "shop_default_buy_button",
                Description = "shop_zone51_booster1_desk",
                Inventory = LootInventoryType.Cards,
                Loot = new[]
                {
                    new[]
                    {
                        "LootBoosterZone51Booster1Slot0"
                    }
                },
                Rarity = 3,
                IconName = "booster_zone51_1"
            });
            // This entry follows the Booster1 pattern with the number 2 in BoosterId, Header,
            // TitleKey, the description key, the Loot string and the icon name.
            AddEventShopSettings(new EventShopItemSetting
            {
                BoosterId = "Zone51_Booster2",
                LootItemsCount = 1,
                Header = "Zone51_Booster2",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "Zone51_Booster2",
                BuyText = "shop_default_buy_button",
                Description = "shop_zone51_booster2_desk",
                Inventory = LootInventoryType.Cards,
                Loot = new[]
                {
                    new[]
                    {
                        "LootBoosterZone51Booster2Slot0"
                    }
                },
                Rarity = 3,
                IconName = "booster_zone51_2"
            });
            // The same pattern with 3. Only the numbered strings change between the five event
            // entries.
            AddEventShopSettings(new EventShopItemSetting
            {
                BoosterId = "Zone51_Booster3",
                LootItemsCount = 1,
                Header = "Zone51_Booster3",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "Zone51_Booster3",
                BuyText = "shop_default_buy_button",
                Description = "shop_zone51_booster3_desk",
                Inventory = LootInventoryType.Cards,
                Loot = new[]
                {
                    new[]
                    {
                        "LootBoosterZone51Booster3Slot0"
                    }
                },
                Rarity = 3,
                IconName = "booster_zone51_3"
            });
            // The same pattern with 4. Its BoosterId must differ from the others, because it
            // becomes the dictionary key.
            AddEventShopSettings(new EventShopItemSetting
            {
                BoosterId = "Zone51_Booster4",
                LootItemsCount = 1,
                Header = "Zone51_Booster4",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "Zone51_Booster4",
                BuyText = "shop_default_buy_button",
                Description = "shop_zone51_booster4_desk",
                Inventory = LootInventoryType.Cards,
                Loot = new[]
                {
                    new[]
                    {
                        "LootBoosterZone51Booster4Slot0"
                    }
                },
                Rarity = 3,
                IconName = "booster_zone51_4"
            });
            // The fifth and last event booster. A sixth would need a new unique BoosterId and its
            // own numbered description, Loot and icon strings.
            AddEventShopSettings(new EventShopItemSetting
            {
                BoosterId = "Zone51_Booster5",
                LootItemsCount = 1,
                Header = "Zone51_Booster5",
                RegistryKey = ProfileRegistryKeys.RareBooster,
                TitleKey = "Zone51_Booster5",
                BuyText = "shop_default_buy_button",
                Description = "shop_zone51_booster5_desk",
                Inventory = LootInventoryType.Cards,
                Loot = new[]
                {
                    new[]
                    {
                        "LootBoosterZone51Booster5Slot0"
                    }
                },
                Rarity = 3,
                IconName = "booster_zone51_5"
            });
        }

        /// <summary>
        /// Keys event settings by BoosterId, not by Header as AddSaleShopSettings does. A repeated
        /// BoosterId throws ArgumentException and a null one throws ArgumentNullException.
        /// _eventShopSettings must already have been created by InitializeEventShopSettings.
        /// </summary>
        private static void AddEventShopSettings(EventShopItemSetting settings)
        {
            // Header plays no part in this keying, so two event entries could share a Header
            // without error as long as their BoosterIds differ.
            _eventShopSettings.Add(settings.BoosterId, settings);
        }
    }
}
