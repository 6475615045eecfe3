/*
 * Fills the shop offer catalogue in one pass. InitializeOfferShopSettings first puts a new
 * dictionary into _offerShopSettings, then builds one OfferItemSetting per offer, fills it field
 * by field and passes it to AddOfferShopSettings before starting the next one. Most entries are
 * written out by hand in families whose members differ in Header, text keys, loot list and Rarity.
 * Two loops at the end generate thirty box offers and six starter offers. Every entry shares the
 * same RegistryKey and LootType, so Header and contents are what tell offers apart. Because the
 * dictionary is recreated at the top, each run starts the catalogue again from an empty
 * collection.
 */
using System.Collections.Generic;

namespace PWD
{
	public static partial class SettingsStorage
	{
		/// <summary>
		/// Takes no arguments and returns nothing. Its only effects are the new dictionary and the
		/// AddOfferShopSettings calls, made strictly in the order written. Moving a block therefore
		/// changes the order in which offers are handed over, and nothing else. The method reads no
		/// outside state except ProfileRegistryKeys.RareBooster, the enum values and
		/// DEFAULT_TOWER_BASE_MAX_USE_COUNT, so its result is the same on every run.
		/// </summary>
		private static void InitializeOfferShopSettings()
		{
			// Assigned before any AddOfferShopSettings call, so the first entry is handed over
			// while _offerShopSettings holds a brand-new, empty dictionary. Entries from an
			// earlier run are no longer reachable through this field once the assignment happens.
			_offerShopSettings = new Dictionary<string, OfferItemSetting>();
			// One local is reused as the handle for every entry. Each new OfferItemSetting()
			// starts from the type's default field values, so a field an entry leaves unset keeps
			// that default and never the previous entry's value. Preview on this first entry is
			// such a field.
			OfferItemSetting setting = new OfferItemSetting();
			// Header is the only field that differs on every hand-written entry in this method.
			// Text keys, icons and even loot lists are shared between several entries, so the
			// Header string is what distinguishes one offer from another.
			setting.Header = "OBMENOBooster";
			// Every entry in this method, including the generated box and starter offers, uses
			// ProfileRegistryKeys.RareBooster. Changing it here affects only this one offer; the
			// others each set their own copy of the value.
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			// TitleKey, Description and Caption hold text keys built from the Header stem in the
			// pattern shop_<stem>_booster_title, _desk and _caption. An entry added by copying a
			// block must have all three keys renamed, or it shows another offer's text.
			setting.TitleKey = "shop_obmeno_booster_title";
			// Most entries share the default buy-button key. Only the sell and count families and
			// the generated entries supply their own BuyText key.
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_obmeno_booster_desk";
			// LootType is BOOSTER for every entry in the method, so no offer here is set apart by
			// this field.
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_obmeno_booster_caption";
			// Inventory is set by hand on each entry and is not derived from the loot keys. An
			// entry whose loot mixes card, rune, essence or currency keys still carries a single
			// Inventory value.
			setting.Inventory = LootInventoryType.Cards;
			// Loot is a jagged array. Every entry in this method supplies exactly one inner array,
			// and each string in that array is one reward key. This entry's inner array holds a
			// single card key.
			setting.Loot = new[] { new[] { "GMOL_card_fireball_magic_r1_l5_c5" } };
			// Rarity values in this method run from 0, used only by the generated box offers, to
			// 6, used by the top tier of each rune family. At 3 this entry sits with the counter,
			// essence and sell offers.
			setting.Rarity = 3;
			setting.IconName = "obmeno_offer";
			// Only this entry sets ForOBMENO; every other entry keeps the default. It is also
			// the only hand-written entry that does not set Preview.
			setting.ForOBMENO = true;
			// Each entry is filled in completely before this call. Right afterwards, setting is
			// pointed at a new object, so no entry is changed after it has been handed over. Any
			// new field must be assigned above this line in each block.
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// firstbuy1_0, firstbuy1_1 and firstbuy1_2 form a set. They grant the same detonator
			// tower card and fuse enchant card, and only the third, currency key changes: Keys 30,
			// Premium 100 and Prime 11000 respectively.
			setting.Header = "firstbuy1_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy1_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy1_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy1_0_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Three reward keys in one inner array: a tower card, an enchant card and a currency
			// key. The first two are repeated verbatim in the other two firstbuy1 entries, so
			// editing one of them here leaves those entries unchanged.
			setting.Loot = new[] { new[] { "GMOL_card_detonator_tower_r3_l1_c2", "GMOL_card_fuse_enchant_tower_lAdaptive_c0", "GMOL_currency_Keys_m_30_30" } };
			// All three firstbuy1 entries use Rarity 3. Every later first-purchase entry uses 4.
			setting.Rarity = 3;
			// All first-purchase entries share this icon name. The icon alone does not tell them
			// apart; the text keys and loot do.
			setting.IconName = "firstbuy_offer";
			// Every first-purchase entry sets Preview to Cards, including the ones whose loot
			// holds only currency or a rune key.
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Matches firstbuy1_0 in every field except Header, the three text keys and the last
			// loot key.
			setting.Header = "firstbuy1_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy1_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy1_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy1_1_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// The currency key is Premium 100 in place of Keys 30. The card keys are the same
			// strings as in firstbuy1_0.
			setting.Loot = new[] { new[] { "GMOL_card_detonator_tower_r3_l1_c2", "GMOL_card_fuse_enchant_tower_lAdaptive_c0", "GMOL_currency_Premium_m_100_100" } };
			setting.Rarity = 3;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Last of the firstbuy1 set; it swaps the currency reward for Prime.
			setting.Header = "firstbuy1_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy1_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy1_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy1_2_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Only this first-purchase entry grants Prime 11000. The remaining first-purchase
			// entries grant Premium, Keys or a smaller Prime amount.
			setting.Loot = new[] { new[] { "GMOL_card_detonator_tower_r3_l1_c2", "GMOL_card_fuse_enchant_tower_lAdaptive_c0", "GMOL_currency_Prime_m_11000_11000" } };
			setting.Rarity = 3;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// firstbuy2_0, firstbuy2_1 and firstbuy2_2 share the fuse enchant card and Premium
			// 200, and differ only in the first tower card: ray, buff and horrifying respectively.
			setting.Header = "firstbuy2_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy2_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy2_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy2_0_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Compared with the firstbuy1 set, the tower card key changes and the currency becomes
			// Premium 200; the fuse enchant key is the same string.
			setting.Loot = new[] { new[] { "GMOL_card_ray_tower_r4_l1_c1", "GMOL_card_fuse_enchant_tower_lAdaptive_c0", "GMOL_currency_Premium_m_200_200" } };
			// Rarity rises to 4 from this set onward, one above the firstbuy1 entries.
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same fields as firstbuy2_0 except Header, text keys and the tower card key.
			setting.Header = "firstbuy2_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy2_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy2_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy2_1_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Only the first key differs from firstbuy2_0: a buff tower card instead of a ray
			// tower card.
			setting.Loot = new[] { new[] { "GMOL_card_buff_tower_r4_l1_c1", "GMOL_card_fuse_enchant_tower_lAdaptive_c0", "GMOL_currency_Premium_m_200_200" } };
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Closes the firstbuy2 set with a horrifying tower card.
			setting.Header = "firstbuy2_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy2_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy2_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy2_2_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 200 and the fuse enchant card match the other firstbuy2 entries exactly.
			setting.Loot = new[] { new[] { "GMOL_card_horrifying_tower_r4_l1_c1", "GMOL_card_fuse_enchant_tower_lAdaptive_c0", "GMOL_currency_Premium_m_200_200" } };
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// firstbuy3_0, firstbuy3_1 and firstbuy3_2 drop the fuse enchant card. Each grants one
			// tower card plus Premium 100, so their loot lists have two keys rather than three.
			setting.Header = "firstbuy3_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy3_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy3_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy3_0_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// A machinegun tower card plus Premium 100. Every firstbuy3 entry uses the same
			// currency key.
			setting.Loot = new[] { new[] { "GMOL_card_machinegun_tower_r2_l1_c3", "GMOL_currency_Premium_m_100_100" } };
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Differs from firstbuy3_0 only in Header, text keys and the tower card key.
			setting.Header = "firstbuy3_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy3_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy3_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy3_1_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// The t_shoot tower card replaces the machinegun card; the Premium 100 key is shared.
			setting.Loot = new[] { new[] { "GMOL_card_t_shoot_tower_r2_l1_c3", "GMOL_currency_Premium_m_100_100" } };
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Last of the firstbuy3 set, with a dragon tower card.
			setting.Header = "firstbuy3_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy3_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy3_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy3_2_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Same two-key shape as the rest of the firstbuy3 set.
			setting.Loot = new[] { new[] { "GMOL_card_dragon_tower_r2_l1_c3", "GMOL_currency_Premium_m_100_100" } };
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// firstbuy4_0 has no card at all. Its loot is three currency keys, while Inventory and
			// Preview still say Cards like the other first-purchase entries.
			setting.Header = "firstbuy4_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy4_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy4_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy4_0_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 200, Keys 50 and Prime 2000 in one list. This is the only first-purchase
			// entry with more than one currency key.
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_200_200", "GMOL_currency_Keys_m_50_50", "GMOL_currency_Prime_m_2000_2000" } };
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// firstbuy5_0 and firstbuy5_1 each grant one magic card plus Premium 100, the same
			// two-key shape as the firstbuy3 set but with magic cards.
			setting.Header = "firstbuy5_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy5_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy5_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy5_0_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// The fireball key here shares its prefix with the OBMENOBooster loot but is a
			// different string, so the two entries grant different rewards.
			setting.Loot = new[] { new[] { "GMOL_card_fireball_magic_r1_l1_c5", "GMOL_currency_Premium_m_100_100" } };
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Differs from firstbuy5_0 only in Header, text keys and the magic card key.
			setting.Header = "firstbuy5_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy5_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy5_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy5_1_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// A thunderball magic card replaces the fireball card; the Premium 100 key matches
			// firstbuy5_0.
			setting.Loot = new[] { new[] { "GMOL_card_thunderball_magic_r3_l1_c3", "GMOL_currency_Premium_m_100_100" } };
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// firstbuy6_0 is the only first-purchase entry whose loot includes a rune key.
			// Inventory and Preview stay Cards as in the rest of the group.
			setting.Header = "firstbuy6_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_firstbuy6_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_firstbuy6_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_firstbuy6_0_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// One upgrade rune key plus Premium 200. The rune key string is the same one used by
			// the rune families further down, so both grant the same item key.
			setting.Loot = new[] { new[] { "GMOL_rune_upgrade_tower_rune1_r3", "GMOL_currency_Premium_m_200_200" } };
			setting.Rarity = 4;
			setting.IconName = "firstbuy_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// counter0 to counter7 each grant exactly one card whose key carries the lAdaptive
			// marker. All of them use Rarity 3 and Preview Cards, and they differ only in Header,
			// text keys, card key and icon.
			setting.Header = "counter0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_counter0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_counter0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_counter0_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Single-key loot. This card key appears in no other entry of the method.
			setting.Loot = new[] { new[] { "GMOL_card_air_tower_lAdaptive_c1" } };
			setting.Rarity = 3;
			// The icon is chosen by hand to match the card: entries with a tower card use
			// counter_offer_tower, and the two with a magic card use counter_offer_magic.
			setting.IconName = "counter_offer_tower";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same layout as counter0Booster, with an engineer tower card.
			setting.Header = "counter1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_counter1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_counter1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_counter1_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Only the card key differs from counter0Booster's loot.
			setting.Loot = new[] { new[] { "GMOL_card_engineer_tower_lAdaptive_c1" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_tower";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// First counter entry with a magic card, so its icon switches to the magic variant.
			setting.Header = "counter2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_counter2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_counter2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_counter2_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// A flare magic card; its key ends in c3, while the tower counter cards end in c1.
			setting.Loot = new[] { new[] { "GMOL_card_flare_magic_lAdaptive_c3" } };
			setting.Rarity = 3;
			// Must be kept in step with the loot by hand. Nothing in this method checks that the
			// icon matches whether the card key is a tower or a magic key.
			setting.IconName = "counter_offer_magic";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Second and last magic counter entry, again with the magic icon.
			setting.Header = "counter3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_counter3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_counter3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_counter3_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// A witch magic card, same shape as counter2Booster's loot.
			setting.Loot = new[] { new[] { "GMOL_card_witch_magic_lAdaptive_c3" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_magic";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Back to tower cards from here to counter7, all with the tower icon.
			setting.Header = "counter4Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_counter4_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_counter4_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_counter4_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// An xray tower card, single key.
			setting.Loot = new[] { new[] { "GMOL_card_xray_tower_lAdaptive_c1" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_tower";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same layout as the other tower counters, with a trample tower card.
			setting.Header = "counter5Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_counter5_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_counter5_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_counter5_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Only the card key differs from the neighbouring counter entries.
			setting.Loot = new[] { new[] { "GMOL_card_trample_tower_lAdaptive_c1" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_tower";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// A cone tower card, otherwise identical in shape to counter5.
			setting.Header = "counter6Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_counter6_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_counter6_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_counter6_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Single key, like every counter offer.
			setting.Loot = new[] { new[] { "GMOL_card_cone_tower_lAdaptive_c1" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_tower";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Last counter entry, with a snow tower card.
			setting.Header = "counter7Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_counter7_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_counter7_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_counter7_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Ends the counter family; the next block starts the rune families.
			setting.Loot = new[] { new[] { "GMOL_card_snow_tower_lAdaptive_c1" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_tower";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Each rune family is written out in tiers in the order _0, _00, no suffix, _1, _2,
			// _3. Rarity runs 2, 3, 4, 5, 5, 6 and loot lengths run 6, 8, 5, 5, 7, 7 across those
			// tiers. towerrune1 follows that layout exactly.
			setting.Header = "towerrune1_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune1_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune1_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune1_0_booster_caption";
			// Rune families switch Inventory to Runes and Preview to Runes. Their icon is
			// runes_offer throughout.
			setting.Inventory = LootInventoryType.Runes;
			// Three pairs of keys. A repeated key is written out once per copy, since these loot
			// lists have no count field; six strings here means two each of rune1, rune2 and
			// rune3.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_tower_rune1_r1", "GMOL_rune_damage_tower_rune1_r1", "GMOL_rune_damage_tower_rune2_r1", "GMOL_rune_damage_tower_rune2_r1", "GMOL_rune_damage_tower_rune3_r1", "GMOL_rune_damage_tower_rune3_r1" } };
			// Rarity 2 is the lowest used by any hand-written entry in this method.
			setting.Rarity = 2;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// The _00 tier keeps the three pairs from _0, raises their suffix from r1 to r2, and
			// adds a fourth pair.
			setting.Header = "towerrune1_00Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune1_00_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune1_00_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune1_00_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Eight keys: pairs of damage rune1 to rune3 plus a pair of upgrade rune4, all with
			// the r2 suffix.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_tower_rune1_r2", "GMOL_rune_damage_tower_rune1_r2", "GMOL_rune_damage_tower_rune2_r2", "GMOL_rune_damage_tower_rune2_r2", "GMOL_rune_damage_tower_rune3_r2", "GMOL_rune_damage_tower_rune3_r2", "GMOL_rune_upgrade_tower_rune4_r2", "GMOL_rune_upgrade_tower_rune4_r2" } };
			setting.Rarity = 3;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// The base tier has no tier suffix in its Header. It switches from pairs to one key
			// each for rune1 through rune5, all at r3.
			setting.Header = "towerrune1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Five single keys. The rune5 range key appears in this family from this tier on.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_tower_rune1_r3", "GMOL_rune_damage_tower_rune2_r3", "GMOL_rune_damage_tower_rune3_r3", "GMOL_rune_upgrade_tower_rune4_r3", "GMOL_rune_range_tower_rune5_r3" } };
			// Rarity 4 at the base tier, between _00 at 3 and _1 at 5.
			setting.Rarity = 4;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same five keys as the base tier with the suffix raised from r3 to r4.
			setting.Header = "towerrune1_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune1_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune1_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune1_1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Only the r-suffix differs from the towerrune1 base loot.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_tower_rune1_r4", "GMOL_rune_damage_tower_rune2_r4", "GMOL_rune_damage_tower_rune3_r4", "GMOL_rune_upgrade_tower_rune4_r4", "GMOL_rune_range_tower_rune5_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds universal rune6 and firerate rune7 to the five r4 keys of _1, for seven keys in
			// all.
			setting.Header = "towerrune1_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune1_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune1_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune1_2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Seven single keys at r4. The first five are the same strings as in towerrune1_1.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_tower_rune1_r4", "GMOL_rune_damage_tower_rune2_r4", "GMOL_rune_damage_tower_rune3_r4", "GMOL_rune_upgrade_tower_rune4_r4", "GMOL_rune_range_tower_rune5_r4", "GMOL_rune_universal_tower_rune6_r4", "GMOL_rune_firerate_tower_rune7_r4" } };
			// Rarity stays 5 although two keys were added. Rarity is set by hand and is not
			// computed from the loot.
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Top tier of towerrune1: the same seven kinds as _2 with the suffix raised to r5.
			setting.Header = "towerrune1_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune1_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune1_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune1_3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Every key here ends in r5, the highest suffix used anywhere in the rune families.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_tower_rune1_r5", "GMOL_rune_damage_tower_rune2_r5", "GMOL_rune_damage_tower_rune3_r5", "GMOL_rune_upgrade_tower_rune4_r5", "GMOL_rune_range_tower_rune5_r5", "GMOL_rune_universal_tower_rune6_r5", "GMOL_rune_firerate_tower_rune7_r5" } };
			// Rarity 6 is the highest value in this method and appears only on the _3 tier of each
			// rune family.
			setting.Rarity = 6;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// towerrune2 reuses the tier layout of towerrune1, but rune1 is universal, rune3 is
			// effectiveness and rune5 is effectiveness.
			setting.Header = "towerrune2_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune2_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune2_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune2_0_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Three pairs again: universal rune1, damage rune2 and effectiveness rune3, all at r2.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_tower_rune1_r2", "GMOL_rune_universal_tower_rune1_r2", "GMOL_rune_damage_tower_rune2_r2", "GMOL_rune_damage_tower_rune2_r2", "GMOL_rune_effectiveness_tower_rune3_r2", "GMOL_rune_effectiveness_tower_rune3_r2" } };
			setting.Rarity = 2;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Extends towerrune2_0 with a pair of upgrade rune4 keys, for eight keys.
			setting.Header = "towerrune2_00Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune2_00_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune2_00_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune2_00_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// The first six keys are the same strings as in towerrune2_0; the last pair is upgrade
			// rune4 at r2.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_tower_rune1_r2", "GMOL_rune_universal_tower_rune1_r2", "GMOL_rune_damage_tower_rune2_r2", "GMOL_rune_damage_tower_rune2_r2", "GMOL_rune_effectiveness_tower_rune3_r2", "GMOL_rune_effectiveness_tower_rune3_r2", "GMOL_rune_upgrade_tower_rune4_r2", "GMOL_rune_upgrade_tower_rune4_r2" } };
			setting.Rarity = 3;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Base tier of towerrune2: one key each for rune1 through rune5 at r3.
			setting.Header = "towerrune2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Effectiveness appears at both rune3 and rune5, the only repeated kind in this list.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_tower_rune1_r3", "GMOL_rune_damage_tower_rune2_r3", "GMOL_rune_effectiveness_tower_rune3_r3", "GMOL_rune_upgrade_tower_rune4_r3", "GMOL_rune_effectiveness_tower_rune5_r3" } };
			setting.Rarity = 4;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same five kinds as the towerrune2 base with the suffix raised to r4.
			setting.Header = "towerrune2_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune2_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune2_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune2_1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Only the r-suffix differs from the previous tier.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_tower_rune1_r4", "GMOL_rune_damage_tower_rune2_r4", "GMOL_rune_effectiveness_tower_rune3_r4", "GMOL_rune_upgrade_tower_rune4_r4", "GMOL_rune_effectiveness_tower_rune5_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds universal rune6 and effectiveness rune7 to the five r4 keys.
			setting.Header = "towerrune2_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune2_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune2_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune2_2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Seven keys at r4; effectiveness now covers rune3, rune5 and rune7.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_tower_rune1_r4", "GMOL_rune_damage_tower_rune2_r4", "GMOL_rune_effectiveness_tower_rune3_r4", "GMOL_rune_upgrade_tower_rune4_r4", "GMOL_rune_effectiveness_tower_rune5_r4", "GMOL_rune_universal_tower_rune6_r4", "GMOL_rune_effectiveness_tower_rune7_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Top tier of towerrune2, everything raised to r5.
			setting.Header = "towerrune2_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune2_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune2_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune2_3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Same seven kinds as towerrune2_2, all ending in r5.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_tower_rune1_r5", "GMOL_rune_damage_tower_rune2_r5", "GMOL_rune_effectiveness_tower_rune3_r5", "GMOL_rune_upgrade_tower_rune4_r5", "GMOL_rune_effectiveness_tower_rune5_r5", "GMOL_rune_universal_tower_rune6_r5", "GMOL_rune_effectiveness_tower_rune7_r5" } };
			setting.Rarity = 6;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// towerrune3 swaps in upgrade at rune1, chance at rune3 and duration at rune5, keeping
			// the tier layout of the other tower families.
			setting.Header = "towerrune3_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune3_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune3_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune3_0_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Six keys in three pairs; upgrade rune1 and damage rune2 end in r1, while the chance
			// rune3 pair ends in r2.
			setting.Loot = new[] { new[] { "GMOL_rune_upgrade_tower_rune1_r1", "GMOL_rune_upgrade_tower_rune1_r1", "GMOL_rune_damage_tower_rune2_r1", "GMOL_rune_damage_tower_rune2_r1", "GMOL_rune_chance_tower_rune3_r2", "GMOL_rune_chance_tower_rune3_r2" } };
			setting.Rarity = 2;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds an upgrade rune4 pair to the towerrune3 pairs, for eight keys at r2.
			setting.Header = "towerrune3_00Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune3_00_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune3_00_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune3_00_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Upgrade appears at both rune1 and rune4 here, so four of the eight keys are upgrade
			// runes.
			setting.Loot = new[] { new[] { "GMOL_rune_upgrade_tower_rune1_r2", "GMOL_rune_upgrade_tower_rune1_r2", "GMOL_rune_damage_tower_rune2_r2", "GMOL_rune_damage_tower_rune2_r2", "GMOL_rune_chance_tower_rune3_r2", "GMOL_rune_chance_tower_rune3_r2", "GMOL_rune_upgrade_tower_rune4_r2", "GMOL_rune_upgrade_tower_rune4_r2" } };
			setting.Rarity = 3;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Base tier of towerrune3: one key each for rune1 through rune5 at r3.
			setting.Header = "towerrune3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Duration rune5 appears in this family from this tier on.
			setting.Loot = new[] { new[] { "GMOL_rune_upgrade_tower_rune1_r3", "GMOL_rune_damage_tower_rune2_r3", "GMOL_rune_chance_tower_rune3_r3", "GMOL_rune_upgrade_tower_rune4_r3", "GMOL_rune_duration_tower_rune5_r3" } };
			setting.Rarity = 4;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same five kinds as the towerrune3 base at r4.
			setting.Header = "towerrune3_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune3_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune3_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune3_1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Only the r-suffix differs from the previous tier.
			setting.Loot = new[] { new[] { "GMOL_rune_upgrade_tower_rune1_r4", "GMOL_rune_damage_tower_rune2_r4", "GMOL_rune_chance_tower_rune3_r4", "GMOL_rune_upgrade_tower_rune4_r4", "GMOL_rune_duration_tower_rune5_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds universal rune6 and chance rune7 to the five r4 keys.
			setting.Header = "towerrune3_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune3_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune3_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune3_2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Seven r4 keys; chance now covers rune3 and rune7.
			setting.Loot = new[] { new[] { "GMOL_rune_upgrade_tower_rune1_r4", "GMOL_rune_damage_tower_rune2_r4", "GMOL_rune_chance_tower_rune3_r4", "GMOL_rune_upgrade_tower_rune4_r4", "GMOL_rune_duration_tower_rune5_r4", "GMOL_rune_universal_tower_rune6_r4", "GMOL_rune_chance_tower_rune7_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Top tier of towerrune3, all keys at r5.
			setting.Header = "towerrune3_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune3_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune3_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune3_3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Same seven kinds as towerrune3_2 with the r5 suffix.
			setting.Loot = new[] { new[] { "GMOL_rune_upgrade_tower_rune1_r5", "GMOL_rune_damage_tower_rune2_r5", "GMOL_rune_chance_tower_rune3_r5", "GMOL_rune_upgrade_tower_rune4_r5", "GMOL_rune_duration_tower_rune5_r5", "GMOL_rune_universal_tower_rune6_r5", "GMOL_rune_chance_tower_rune7_r5" } };
			setting.Rarity = 6;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// towerrune4 has no _0 or _00 tiers and starts at the base tier, so its Rarity runs 4,
			// 5, 5, 6 across four entries.
			setting.Header = "towerrune4Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune4_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune4_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune4_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// hp at rune1 and rune3, taunt at rune5, all at r3.
			setting.Loot = new[] { new[] { "GMOL_rune_hp_tower_rune1_r3", "GMOL_rune_damage_tower_rune2_r3", "GMOL_rune_hp_tower_rune3_r3", "GMOL_rune_upgrade_tower_rune4_r3", "GMOL_rune_taunt_tower_rune5_r3" } };
			setting.Rarity = 4;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same five kinds as the towerrune4 base at r4.
			setting.Header = "towerrune4_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune4_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune4_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune4_1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Only the r-suffix differs from the previous tier.
			setting.Loot = new[] { new[] { "GMOL_rune_hp_tower_rune1_r4", "GMOL_rune_damage_tower_rune2_r4", "GMOL_rune_hp_tower_rune3_r4", "GMOL_rune_upgrade_tower_rune4_r4", "GMOL_rune_taunt_tower_rune5_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds universal rune6 and hp rune7, so hp covers rune1, rune3 and rune7.
			setting.Header = "towerrune4_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune4_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune4_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune4_2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Seven keys at r4; the first five match towerrune4_1 exactly.
			setting.Loot = new[] { new[] { "GMOL_rune_hp_tower_rune1_r4", "GMOL_rune_damage_tower_rune2_r4", "GMOL_rune_hp_tower_rune3_r4", "GMOL_rune_upgrade_tower_rune4_r4", "GMOL_rune_taunt_tower_rune5_r4", "GMOL_rune_universal_tower_rune6_r4", "GMOL_rune_hp_tower_rune7_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Last tower rune entry, with all seven kinds at r5.
			setting.Header = "towerrune4_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_towerrune4_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_towerrune4_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_towerrune4_3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Same seven kinds as towerrune4_2 with the r5 suffix.
			setting.Loot = new[] { new[] { "GMOL_rune_hp_tower_rune1_r5", "GMOL_rune_damage_tower_rune2_r5", "GMOL_rune_hp_tower_rune3_r5", "GMOL_rune_upgrade_tower_rune4_r5", "GMOL_rune_taunt_tower_rune5_r5", "GMOL_rune_universal_tower_rune6_r5", "GMOL_rune_hp_tower_rune7_r5" } };
			setting.Rarity = 6;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// The magic rune families repeat the tower rune tier layout, but every key names magic
			// instead of tower.
			setting.Header = "magicrune1_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune1_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune1_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune1_0_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Pairs of damage rune1 to rune3 at r1, parallel to towerrune1_0 but with magic keys.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_magic_rune1_r1", "GMOL_rune_damage_magic_rune1_r1", "GMOL_rune_damage_magic_rune2_r1", "GMOL_rune_damage_magic_rune2_r1", "GMOL_rune_damage_magic_rune3_r1", "GMOL_rune_damage_magic_rune3_r1" } };
			setting.Rarity = 2;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds a range rune4 pair and raises the pairs to r2, for eight keys.
			setting.Header = "magicrune1_00Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune1_00_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune1_00_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune1_00_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// range rune4 takes the place that upgrade rune4 holds in the tower families.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_magic_rune1_r2", "GMOL_rune_damage_magic_rune1_r2", "GMOL_rune_damage_magic_rune2_r2", "GMOL_rune_damage_magic_rune2_r2", "GMOL_rune_damage_magic_rune3_r2", "GMOL_rune_damage_magic_rune3_r2", "GMOL_rune_range_magic_rune4_r2", "GMOL_rune_range_magic_rune4_r2" } };
			setting.Rarity = 3;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Base tier of magicrune1: one key each for rune1 through rune5 at r3.
			setting.Header = "magicrune1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// usecooldown appears at rune5 in this family and in magicrune2.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_magic_rune1_r3", "GMOL_rune_damage_magic_rune2_r3", "GMOL_rune_damage_magic_rune3_r3", "GMOL_rune_range_magic_rune4_r3", "GMOL_rune_usecooldown_magic_rune5_r3" } };
			setting.Rarity = 4;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same five kinds as the magicrune1 base at r4.
			setting.Header = "magicrune1_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune1_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune1_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune1_1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Only the r-suffix differs from the previous tier.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_magic_rune1_r4", "GMOL_rune_damage_magic_rune2_r4", "GMOL_rune_damage_magic_rune3_r4", "GMOL_rune_range_magic_rune4_r4", "GMOL_rune_usecooldown_magic_rune5_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds universal rune6 and range rune7 to the five r4 keys.
			setting.Header = "magicrune1_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune1_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune1_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune1_2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Seven keys at r4; range now covers rune4 and rune7.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_magic_rune1_r4", "GMOL_rune_damage_magic_rune2_r4", "GMOL_rune_damage_magic_rune3_r4", "GMOL_rune_range_magic_rune4_r4", "GMOL_rune_usecooldown_magic_rune5_r4", "GMOL_rune_universal_magic_rune6_r4", "GMOL_rune_range_magic_rune7_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Top tier of magicrune1, all at r5.
			setting.Header = "magicrune1_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune1_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune1_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune1_3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Same seven kinds as magicrune1_2 with the r5 suffix.
			setting.Loot = new[] { new[] { "GMOL_rune_damage_magic_rune1_r5", "GMOL_rune_damage_magic_rune2_r5", "GMOL_rune_damage_magic_rune3_r5", "GMOL_rune_range_magic_rune4_r5", "GMOL_rune_usecooldown_magic_rune5_r5", "GMOL_rune_universal_magic_rune6_r5", "GMOL_rune_range_magic_rune7_r5" } };
			setting.Rarity = 6;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// magicrune2 matches magicrune1 except that rune1, and from _2 on rune7, use livetime
			// keys.
			setting.Header = "magicrune2_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune2_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune2_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune2_0_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Pairs of livetime rune1 and damage rune2 and rune3, all at r1.
			setting.Loot = new[] { new[] { "GMOL_rune_livetime_magic_rune1_r1", "GMOL_rune_livetime_magic_rune1_r1", "GMOL_rune_damage_magic_rune2_r1", "GMOL_rune_damage_magic_rune2_r1", "GMOL_rune_damage_magic_rune3_r1", "GMOL_rune_damage_magic_rune3_r1" } };
			setting.Rarity = 2;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds a range rune4 pair and raises the pairs to r2.
			setting.Header = "magicrune2_00Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune2_00_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune2_00_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune2_00_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Eight keys; apart from the livetime pair, these match magicrune1_00 exactly.
			setting.Loot = new[] { new[] { "GMOL_rune_livetime_magic_rune1_r2", "GMOL_rune_livetime_magic_rune1_r2", "GMOL_rune_damage_magic_rune2_r2", "GMOL_rune_damage_magic_rune2_r2", "GMOL_rune_damage_magic_rune3_r2", "GMOL_rune_damage_magic_rune3_r2", "GMOL_rune_range_magic_rune4_r2", "GMOL_rune_range_magic_rune4_r2" } };
			setting.Rarity = 3;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Base tier of magicrune2, five single keys at r3.
			setting.Header = "magicrune2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// usecooldown rune5 as in magicrune1; only rune1 differs.
			setting.Loot = new[] { new[] { "GMOL_rune_livetime_magic_rune1_r3", "GMOL_rune_damage_magic_rune2_r3", "GMOL_rune_damage_magic_rune3_r3", "GMOL_rune_range_magic_rune4_r3", "GMOL_rune_usecooldown_magic_rune5_r3" } };
			setting.Rarity = 4;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same five kinds as the magicrune2 base at r4.
			setting.Header = "magicrune2_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune2_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune2_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune2_1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Only the r-suffix differs from the previous tier.
			setting.Loot = new[] { new[] { "GMOL_rune_livetime_magic_rune1_r4", "GMOL_rune_damage_magic_rune2_r4", "GMOL_rune_damage_magic_rune3_r4", "GMOL_rune_range_magic_rune4_r4", "GMOL_rune_usecooldown_magic_rune5_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds universal rune6 and livetime rune7, so livetime covers rune1 and rune7.
			setting.Header = "magicrune2_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune2_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune2_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune2_2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Seven keys at r4.
			setting.Loot = new[] { new[] { "GMOL_rune_livetime_magic_rune1_r4", "GMOL_rune_damage_magic_rune2_r4", "GMOL_rune_damage_magic_rune3_r4", "GMOL_rune_range_magic_rune4_r4", "GMOL_rune_usecooldown_magic_rune5_r4", "GMOL_rune_universal_magic_rune6_r4", "GMOL_rune_livetime_magic_rune7_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Top tier of magicrune2, all at r5.
			setting.Header = "magicrune2_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune2_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune2_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune2_3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Same seven kinds as magicrune2_2 with the r5 suffix.
			setting.Loot = new[] { new[] { "GMOL_rune_livetime_magic_rune1_r5", "GMOL_rune_damage_magic_rune2_r5", "GMOL_rune_damage_magic_rune3_r5", "GMOL_rune_range_magic_rune4_r5", "GMOL_rune_usecooldown_magic_rune5_r5", "GMOL_rune_universal_magic_rune6_r5", "GMOL_rune_livetime_magic_rune7_r5" } };
			setting.Rarity = 6;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// magicrune3 uses universal at rune1 and duration at rune3 and rune5.
			setting.Header = "magicrune3_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune3_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune3_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune3_0_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// The universal rune1 pair ends in r2, while damage and duration end in r1.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r2", "GMOL_rune_universal_magic_rune1_r2", "GMOL_rune_damage_magic_rune2_r1", "GMOL_rune_damage_magic_rune2_r1", "GMOL_rune_duration_magic_rune3_r1", "GMOL_rune_duration_magic_rune3_r1" } };
			setting.Rarity = 2;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds a range rune4 pair and raises the damage and duration pairs to r2.
			setting.Header = "magicrune3_00Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune3_00_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune3_00_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune3_00_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Eight keys: universal, damage, duration and range pairs, all ending in r2.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r2", "GMOL_rune_universal_magic_rune1_r2", "GMOL_rune_damage_magic_rune2_r2", "GMOL_rune_damage_magic_rune2_r2", "GMOL_rune_duration_magic_rune3_r2", "GMOL_rune_duration_magic_rune3_r2", "GMOL_rune_range_magic_rune4_r2", "GMOL_rune_range_magic_rune4_r2" } };
			setting.Rarity = 3;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Base tier of magicrune3, five single keys at r3.
			setting.Header = "magicrune3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Duration appears at both rune3 and rune5.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r3", "GMOL_rune_damage_magic_rune2_r3", "GMOL_rune_duration_magic_rune3_r3", "GMOL_rune_range_magic_rune4_r3", "GMOL_rune_duration_magic_rune5_r3" } };
			setting.Rarity = 4;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same five kinds as the magicrune3 base at r4.
			setting.Header = "magicrune3_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune3_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune3_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune3_1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Only the r-suffix differs from the previous tier.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r4", "GMOL_rune_damage_magic_rune2_r4", "GMOL_rune_duration_magic_rune3_r4", "GMOL_rune_range_magic_rune4_r4", "GMOL_rune_duration_magic_rune5_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds universal rune6 and range rune7 to the r4 keys.
			setting.Header = "magicrune3_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune3_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune3_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune3_2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Seven keys at r4; universal covers rune1 and rune6, range covers rune4 and rune7.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r4", "GMOL_rune_damage_magic_rune2_r4", "GMOL_rune_duration_magic_rune3_r4", "GMOL_rune_range_magic_rune4_r4", "GMOL_rune_duration_magic_rune5_r4", "GMOL_rune_universal_magic_rune6_r4", "GMOL_rune_range_magic_rune7_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Top tier of magicrune3, all at r5.
			setting.Header = "magicrune3_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune3_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune3_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune3_3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Same seven kinds as magicrune3_2 with the r5 suffix.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r5", "GMOL_rune_damage_magic_rune2_r5", "GMOL_rune_duration_magic_rune3_r5", "GMOL_rune_range_magic_rune4_r5", "GMOL_rune_duration_magic_rune5_r5", "GMOL_rune_universal_magic_rune6_r5", "GMOL_rune_range_magic_rune7_r5" } };
			setting.Rarity = 6;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// magicrune4 uses universal at rune1 and effectiveness at rune3, rune5 and, from _2
			// on, rune7.
			setting.Header = "magicrune4_0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune4_0_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune4_0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune4_0_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Universal rune1 and effectiveness rune3 pairs end in r2; the damage rune2 pair ends
			// in r1.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r2", "GMOL_rune_universal_magic_rune1_r2", "GMOL_rune_damage_magic_rune2_r1", "GMOL_rune_damage_magic_rune2_r1", "GMOL_rune_effectiveness_magic_rune3_r2", "GMOL_rune_effectiveness_magic_rune3_r2" } };
			setting.Rarity = 2;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds a range rune4 pair, with all pairs at r2.
			setting.Header = "magicrune4_00Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune4_00_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune4_00_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune4_00_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Eight keys: universal, damage, effectiveness and range pairs.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r2", "GMOL_rune_universal_magic_rune1_r2", "GMOL_rune_damage_magic_rune2_r2", "GMOL_rune_damage_magic_rune2_r2", "GMOL_rune_effectiveness_magic_rune3_r2", "GMOL_rune_effectiveness_magic_rune3_r2", "GMOL_rune_range_magic_rune4_r2", "GMOL_rune_range_magic_rune4_r2" } };
			setting.Rarity = 3;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Base tier of magicrune4, five single keys at r3.
			setting.Header = "magicrune4Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune4_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune4_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune4_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Effectiveness appears at both rune3 and rune5.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r3", "GMOL_rune_damage_magic_rune2_r3", "GMOL_rune_effectiveness_magic_rune3_r3", "GMOL_rune_range_magic_rune4_r3", "GMOL_rune_effectiveness_magic_rune5_r3" } };
			setting.Rarity = 4;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same five kinds as the magicrune4 base at r4.
			setting.Header = "magicrune4_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune4_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune4_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune4_1_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Only the r-suffix differs from the previous tier.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r4", "GMOL_rune_damage_magic_rune2_r4", "GMOL_rune_effectiveness_magic_rune3_r4", "GMOL_rune_range_magic_rune4_r4", "GMOL_rune_effectiveness_magic_rune5_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Adds universal rune6 and effectiveness rune7 to the r4 keys.
			setting.Header = "magicrune4_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune4_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune4_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune4_2_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Seven keys at r4; effectiveness covers rune3, rune5 and rune7.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r4", "GMOL_rune_damage_magic_rune2_r4", "GMOL_rune_effectiveness_magic_rune3_r4", "GMOL_rune_range_magic_rune4_r4", "GMOL_rune_effectiveness_magic_rune5_r4", "GMOL_rune_universal_magic_rune6_r4", "GMOL_rune_effectiveness_magic_rune7_r4" } };
			setting.Rarity = 5;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Last rune entry in the method, with all seven kinds at r5.
			setting.Header = "magicrune4_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_magicrune4_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_magicrune4_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_magicrune4_3_booster_caption";
			setting.Inventory = LootInventoryType.Runes;
			// Same seven kinds as magicrune4_2 with the r5 suffix.
			setting.Loot = new[] { new[] { "GMOL_rune_universal_magic_rune1_r5", "GMOL_rune_damage_magic_rune2_r5", "GMOL_rune_effectiveness_magic_rune3_r5", "GMOL_rune_range_magic_rune4_r5", "GMOL_rune_effectiveness_magic_rune5_r5", "GMOL_rune_universal_magic_rune6_r5", "GMOL_rune_effectiveness_magic_rune7_r5" } };
			setting.Rarity = 6;
			setting.IconName = "runes_offer";
			setting.Preview = OfferPreviewMode.Runes;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// The essence packs come in four tiers, each with six entries in the order Fire,
			// Water, Air, Poison, Stone, Wood. The base Header of a tier is the Fire one and _1 to
			// _5 are the other elements. All of them use Rarity 3, Inventory Essences and Preview
			// Cards.
			setting.Header = "essence1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence1_booster_caption";
			// Inventory switches to Essences for this group even though each loot list also holds
			// a Prime currency key.
			setting.Inventory = LootInventoryType.Essences;
			// Tier 1 pairs 700 of one essence with Prime 5000. Both numbers appear twice in each
			// key, and only that number pair changes between tiers.
			setting.Loot = new[] { new[] { "GMOL_essence_Fire_m_700_700", "GMOL_currency_Prime_m_5000_5000" } };
			setting.Rarity = 3;
			// Every essence entry uses this icon name as written; the element is not reflected in
			// the icon.
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same as essence1Booster with Water in place of Fire.
			setting.Header = "essence1_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence1_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence1_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence1_1_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Only the element name in the first key differs from the Fire entry; the Prime key is
			// identical.
			setting.Loot = new[] { new[] { "GMOL_essence_Water_m_700_700", "GMOL_currency_Prime_m_5000_5000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Third element of tier 1, Air.
			setting.Header = "essence1_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence1_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence1_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence1_2_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Air essence 700 plus the shared Prime 5000 key.
			setting.Loot = new[] { new[] { "GMOL_essence_Air_m_700_700", "GMOL_currency_Prime_m_5000_5000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Fourth element of tier 1, Poison.
			setting.Header = "essence1_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence1_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence1_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence1_3_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Same two-key shape as the other tier 1 entries.
			setting.Loot = new[] { new[] { "GMOL_essence_Poison_m_700_700", "GMOL_currency_Prime_m_5000_5000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Fifth element of tier 1, Stone.
			setting.Header = "essence1_4Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence1_4_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence1_4_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence1_4_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Stone essence 700 plus Prime 5000.
			setting.Loot = new[] { new[] { "GMOL_essence_Stone_m_700_700", "GMOL_currency_Prime_m_5000_5000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Last element of tier 1, Wood.
			setting.Header = "essence1_5Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence1_5_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence1_5_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence1_5_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Wood essence 700 plus Prime 5000; the next block starts tier 2.
			setting.Loot = new[] { new[] { "GMOL_essence_Wood_m_700_700", "GMOL_currency_Prime_m_5000_5000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 2 repeats the six elements with larger amounts, starting again with Fire.
			setting.Header = "essence2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence2_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Tier 2 grants 2000 essence and Prime 10000, against 700 and 5000 in tier 1.
			setting.Loot = new[] { new[] { "GMOL_essence_Fire_m_2000_2000", "GMOL_currency_Prime_m_10000_10000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 2 Water, same amounts as the tier 2 Fire entry.
			setting.Header = "essence2_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence2_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence2_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence2_1_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Only the element name differs from essence2Booster's loot.
			setting.Loot = new[] { new[] { "GMOL_essence_Water_m_2000_2000", "GMOL_currency_Prime_m_10000_10000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 2 Air.
			setting.Header = "essence2_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence2_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence2_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence2_2_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Air essence 2000 plus Prime 10000.
			setting.Loot = new[] { new[] { "GMOL_essence_Air_m_2000_2000", "GMOL_currency_Prime_m_10000_10000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 2 Poison.
			setting.Header = "essence2_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence2_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence2_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence2_3_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Poison essence 2000 plus Prime 10000.
			setting.Loot = new[] { new[] { "GMOL_essence_Poison_m_2000_2000", "GMOL_currency_Prime_m_10000_10000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 2 Stone.
			setting.Header = "essence2_4Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence2_4_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence2_4_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence2_4_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Stone essence 2000 plus Prime 10000.
			setting.Loot = new[] { new[] { "GMOL_essence_Stone_m_2000_2000", "GMOL_currency_Prime_m_10000_10000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 2 Wood, closing the tier.
			setting.Header = "essence2_5Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence2_5_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence2_5_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence2_5_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Wood essence 2000 plus Prime 10000.
			setting.Loot = new[] { new[] { "GMOL_essence_Wood_m_2000_2000", "GMOL_currency_Prime_m_10000_10000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 3 starts with Fire again.
			setting.Header = "essence3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence3_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Tier 3 grants 5500 essence and Prime 25000.
			setting.Loot = new[] { new[] { "GMOL_essence_Fire_m_5500_5500", "GMOL_currency_Prime_m_25000_25000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 3 Water.
			setting.Header = "essence3_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence3_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence3_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence3_1_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Water essence 5500 plus Prime 25000.
			setting.Loot = new[] { new[] { "GMOL_essence_Water_m_5500_5500", "GMOL_currency_Prime_m_25000_25000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 3 Air.
			setting.Header = "essence3_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence3_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence3_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence3_2_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Air essence 5500 plus Prime 25000.
			setting.Loot = new[] { new[] { "GMOL_essence_Air_m_5500_5500", "GMOL_currency_Prime_m_25000_25000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 3 Poison.
			setting.Header = "essence3_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence3_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence3_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence3_3_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Poison essence 5500 plus Prime 25000.
			setting.Loot = new[] { new[] { "GMOL_essence_Poison_m_5500_5500", "GMOL_currency_Prime_m_25000_25000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 3 Stone.
			setting.Header = "essence3_4Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence3_4_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence3_4_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence3_4_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Stone essence 5500 plus Prime 25000.
			setting.Loot = new[] { new[] { "GMOL_essence_Stone_m_5500_5500", "GMOL_currency_Prime_m_25000_25000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 3 Wood, closing the tier.
			setting.Header = "essence3_5Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence3_5_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence3_5_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence3_5_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Wood essence 5500 plus Prime 25000.
			setting.Loot = new[] { new[] { "GMOL_essence_Wood_m_5500_5500", "GMOL_currency_Prime_m_25000_25000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 4, the largest essence tier, starting with Fire.
			setting.Header = "essence4Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence4_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence4_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence4_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Tier 4 grants 15000 essence and Prime 50000.
			setting.Loot = new[] { new[] { "GMOL_essence_Fire_m_15000_15000", "GMOL_currency_Prime_m_50000_50000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 4 Water.
			setting.Header = "essence4_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence4_1_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence4_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence4_1_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Water essence 15000 plus Prime 50000.
			setting.Loot = new[] { new[] { "GMOL_essence_Water_m_15000_15000", "GMOL_currency_Prime_m_50000_50000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 4 Air.
			setting.Header = "essence4_2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence4_2_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence4_2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence4_2_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Air essence 15000 plus Prime 50000.
			setting.Loot = new[] { new[] { "GMOL_essence_Air_m_15000_15000", "GMOL_currency_Prime_m_50000_50000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 4 Poison.
			setting.Header = "essence4_3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence4_3_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence4_3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence4_3_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Poison essence 15000 plus Prime 50000.
			setting.Loot = new[] { new[] { "GMOL_essence_Poison_m_15000_15000", "GMOL_currency_Prime_m_50000_50000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 4 Stone.
			setting.Header = "essence4_4Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence4_4_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence4_4_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence4_4_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Stone essence 15000 plus Prime 50000.
			setting.Loot = new[] { new[] { "GMOL_essence_Stone_m_15000_15000", "GMOL_currency_Prime_m_50000_50000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Tier 4 Wood, the last essence entry.
			setting.Header = "essence4_5Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_essence4_5_booster_title";
			setting.BuyText = "shop_default_buy_button";
			setting.Description = "shop_essence4_5_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_essence4_5_booster_caption";
			setting.Inventory = LootInventoryType.Essences;
			// Wood essence 15000 plus Prime 50000.
			setting.Loot = new[] { new[] { "GMOL_essence_Wood_m_15000_15000", "GMOL_currency_Prime_m_50000_50000" } };
			setting.Rarity = 3;
			setting.IconName = "essense_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// The sell family grants only currency. sell1Booster and its _50, _100 and _200
			// variants all grant Premium, with amounts 200, 300, 400 and 600 in that order.
			setting.Header = "sell1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell1_booster_title";
			// The sell entries use their own buy-button keys instead of the shared default. All
			// four sell1 variants share this one key.
			setting.BuyText = "shop_sell1_buy_button";
			setting.Description = "shop_sell1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell1_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_200_200" } };
			setting.Rarity = 3;
			// Every Premium-only sell entry uses premium_offer; the Keys entries use keys_offer.
			setting.IconName = "premium_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// The Header suffix _50 is also appended to the title, description and caption keys,
			// so each variant has its own text.
			setting.Header = "sell1Booster_50";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell1_booster_title_50";
			setting.BuyText = "shop_sell1_buy_button";
			setting.Description = "shop_sell1_booster_desk_50";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell1_booster_caption_50";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 300, 100 more than sell1Booster.
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_300_300" } };
			setting.Rarity = 3;
			setting.IconName = "premium_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Second variant, with the _100 suffix on Header and text keys.
			setting.Header = "sell1Booster_100";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell1_booster_title_100";
			setting.BuyText = "shop_sell1_buy_button";
			setting.Description = "shop_sell1_booster_desk_100";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell1_booster_caption_100";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 400.
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_400_400" } };
			setting.Rarity = 3;
			setting.IconName = "premium_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Third variant, with the _200 suffix on Header and text keys.
			setting.Header = "sell1Booster_200";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell1_booster_title_200";
			setting.BuyText = "shop_sell1_buy_button";
			setting.Description = "shop_sell1_booster_desk_200";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell1_booster_caption_200";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 600, the largest sell1 amount.
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_600_600" } };
			setting.Rarity = 3;
			setting.IconName = "premium_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// sell2Booster and sell2_1Booster both grant Keys 30. They differ only in Header, text
			// keys and buy-button key.
			setting.Header = "sell2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell2_booster_title";
			setting.BuyText = "shop_sell2_buy_button";
			setting.Description = "shop_sell2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell2_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// The same Keys 30 key also appears in firstbuy1_0's loot.
			setting.Loot = new[] { new[] { "GMOL_currency_Keys_m_30_30" } };
			setting.Rarity = 3;
			setting.IconName = "keys_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same reward as sell2Booster, with a separate set of text keys, including its own
			// buy-button key.
			setting.Header = "sell2_1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell2_1_booster_title";
			setting.BuyText = "shop_sell2_1_buy_button";
			setting.Description = "shop_sell2_1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell2_1_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Identical loot to sell2Booster.
			setting.Loot = new[] { new[] { "GMOL_currency_Keys_m_30_30" } };
			setting.Rarity = 3;
			setting.IconName = "keys_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// sell3 to sell7 are single Premium offers with rising amounts: 550, 1200, 1800, 2500
			// and 3500.
			setting.Header = "sell3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell3_booster_title";
			setting.BuyText = "shop_sell3_buy_button";
			setting.Description = "shop_sell3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell3_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 550.
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_550_550" } };
			setting.Rarity = 3;
			setting.IconName = "premium_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Next Premium step.
			setting.Header = "sell4Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell4_booster_title";
			setting.BuyText = "shop_sell4_buy_button";
			setting.Description = "shop_sell4_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell4_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 1200.
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_1200_1200" } };
			setting.Rarity = 3;
			setting.IconName = "premium_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Next Premium step.
			setting.Header = "sell5Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell5_booster_title";
			setting.BuyText = "shop_sell5_buy_button";
			setting.Description = "shop_sell5_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell5_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 1800.
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_1800_1800" } };
			setting.Rarity = 3;
			setting.IconName = "premium_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Next Premium step.
			setting.Header = "sell6Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell6_booster_title";
			setting.BuyText = "shop_sell6_buy_button";
			setting.Description = "shop_sell6_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell6_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 2500.
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_2500_2500" } };
			setting.Rarity = 3;
			setting.IconName = "premium_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Largest sell offer.
			setting.Header = "sell7Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_sell7_booster_title";
			setting.BuyText = "shop_sell7_buy_button";
			setting.Description = "shop_sell7_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_sell7_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Premium 3500, the highest Premium amount in the method.
			setting.Loot = new[] { new[] { "GMOL_currency_Premium_m_3500_3500" } };
			setting.Rarity = 3;
			setting.IconName = "premium_offer";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// count0 to count3 each grant two copies of one use_enchant card. Tower cards go to
			// count0 and count1 and magic cards to count2 and count3, and the icon follows that
			// split.
			setting.Header = "count0Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_count0_booster_title";
			setting.BuyText = "shop_count0_buy_button";
			setting.Description = "shop_count0_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_count0_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// The same key is written twice to grant two copies, as in the rune pairs.
			setting.Loot = new[] { new[] { "GMOL_card_use_enchant_tower_r3_l1_c0", "GMOL_card_use_enchant_tower_r3_l1_c0" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_tower";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Same as count0Booster with the card key's r-part raised from r3 to r4.
			setting.Header = "count1Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_count1_booster_title";
			setting.BuyText = "shop_count1_buy_button";
			setting.Description = "shop_count1_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_count1_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Two copies of the r4 tower use_enchant card.
			setting.Loot = new[] { new[] { "GMOL_card_use_enchant_tower_r4_l1_c0", "GMOL_card_use_enchant_tower_r4_l1_c0" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_tower";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// First magic entry of the count family, so the icon switches to counter_offer_magic.
			setting.Header = "count2Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_count2_booster_title";
			setting.BuyText = "shop_count2_buy_button";
			setting.Description = "shop_count2_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_count2_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Two copies of the r3 magic use_enchant card.
			setting.Loot = new[] { new[] { "GMOL_card_use_enchant_magic_r3_l1_c0", "GMOL_card_use_enchant_magic_r3_l1_c0" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_magic";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			setting = new OfferItemSetting();
			// Last hand-written entry; its text keys and loot are reused by the starter loop
			// below.
			setting.Header = "count3Booster";
			setting.RegistryKey = ProfileRegistryKeys.RareBooster;
			setting.TitleKey = "shop_count3_booster_title";
			setting.BuyText = "shop_count3_buy_button";
			setting.Description = "shop_count3_booster_desk";
			setting.LootType = LootType.BOOSTER;
			setting.Caption = "shop_count3_booster_caption";
			setting.Inventory = LootInventoryType.Cards;
			// Two copies of the r4 magic use_enchant card. The starter entries copy this exact
			// list.
			setting.Loot = new[] { new[] { "GMOL_card_use_enchant_magic_r4_l1_c0", "GMOL_card_use_enchant_magic_r4_l1_c0" } };
			setting.Rarity = 3;
			setting.IconName = "counter_offer_magic";
			setting.Preview = OfferPreviewMode.Cards;
			AddOfferShopSettings(setting);

			// Generates thirty box offers, i from 0 to 29. Changing the bound changes how many of
			// these Headers exist.
			for (int i = 0; i < 30; i++)
			{
				setting = new OfferItemSetting();
				// The D3 format pads i to three digits: i = 0 gives boxOffer000, i = 7 gives
				// boxOffer007 and i = 29 gives boxOffer029. Padding keeps the Headers the same
				// length up to i = 999; from 1000 on they grow to four digits.
				setting.Header = $"boxOffer{i:D3}";
				setting.RegistryKey = ProfileRegistryKeys.RareBooster;
				// All thirty box offers share the same title, buy, description and caption keys,
				// so only the Header tells them apart.
				setting.TitleKey = "shop_booster_title_untset";
				setting.BuyText = "shop_buuster_buy_unset";
				setting.Description = "shop_booster_desk_unset";
				setting.LootType = LootType.BOOSTER;
				setting.Caption = "shop_booster_caption_unset";
				setting.Inventory = LootInventoryType.Cards;
				// Each box offer gets the same loot, Prime 1000.
				setting.Loot = new[] { new[] { "GMOL_currency_Prime_m_1000_1000" } };
				// Rarity 0 is used only by these box offers; every hand-written entry has Rarity 2
				// or higher.
				setting.Rarity = 0;
				setting.IconName = "premium_offer";
				setting.Preview = OfferPreviewMode.Cards;
				AddOfferShopSettings(setting);
			}

			// The middle value comes from DEFAULT_TOWER_BASE_MAX_USE_COUNT. The list order sets
			// the order of the starter entries, and each value is formatted into a Header below.
			List<int> enchantLevels = new List<int>() { 5, DEFAULT_TOWER_BASE_MAX_USE_COUNT, 20 };
			// Two name parts, each combined with every level, gives 3 × 2 = 6 starter entries.
			List<string> enchantNames = new List<string>() { "t", "r" };

			// Levels form the outer loop, so the order is starter_t_5, starter_r_5, the two
			// Headers for DEFAULT_TOWER_BASE_MAX_USE_COUNT, then starter_t_20 and starter_r_20.
			foreach (int lvl in enchantLevels)
			{
				// Inner loop over the name parts; both parts run for each level before the level
				// changes.
				foreach (string enchantName in enchantNames)
				{
					setting = new OfferItemSetting();
					// The Header is the only field that depends on the loop variables; for
					// example, lvl = 20 and enchantName = "r" give starter_r_20. If
					// DEFAULT_TOWER_BASE_MAX_USE_COUNT equals 5 or 20, two iterations build the
					// same Header.
					setting.Header = $"starter_{enchantName}_{lvl}";
					setting.RegistryKey = ProfileRegistryKeys.RareBooster;
					// The text keys are the count3 ones, so every starter entry shows the same
					// text as count3Booster.
					setting.TitleKey = "shop_count3_booster_title";
					setting.BuyText = "shop_count3_buy_button";
					setting.Description = "shop_count3_booster_desk";
					setting.LootType = LootType.BOOSTER;
					setting.Caption = "shop_count3_booster_caption";
					setting.Inventory = LootInventoryType.Cards;
					// The loot is the same two r4 magic use_enchant keys as count3Booster and does
					// not change with lvl or enchantName.
					setting.Loot = new[] { new[] { "GMOL_card_use_enchant_magic_r4_l1_c0", "GMOL_card_use_enchant_magic_r4_l1_c0" } };
					setting.Rarity = 3;
					// Every starter entry uses the magic icon, matching the magic card keys in its
					// loot.
					setting.IconName = "counter_offer_magic";
					setting.Preview = OfferPreviewMode.Cards;
					// Called once per level and name pair, six times in all, each with a fresh
					// object built in this iteration.
					AddOfferShopSettings(setting);
				}
			}
		}
	}
}
