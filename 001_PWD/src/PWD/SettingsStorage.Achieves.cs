/*
 * Builds the achievement catalog by creating a fresh _achieveDictionary and filling it with
 * TaskSettings entries through AddAchieve. Entries come in chains of tiers, mostly three. Every
 * tier of a chain passes the first tier's key as its second argument, and all tiers share one
 * QuestCondition and one group string. The sixth argument numbers the tiers 0, 1, 2 and so on.
 * Within a chain, tiers differ either by a third argument that grows tier by tier, or, for rarity
 * and difficulty chains, by the eighth string argument while the third stays at 1. Code reading
 * _achieveDictionary sees these entries only after this method has run.
 */
using System.Collections.Generic;

namespace PWD
{
    public static partial class SettingsStorage
    {
        /// <summary>
        /// Takes no input and returns nothing. Its whole effect is the new dictionary plus whatever
        /// AddAchieve does with each entry. Because the field is reassigned before any entry is
        /// added, calling this a second time starts from an empty dictionary instead of adding to
        /// the old one. Every entry follows one constructor shape: a ConstantData.str value, a
        /// shared chain key, a count, a QuestCondition, a group string, a tier index, a seventh
        /// number, and an extra string.
        /// </summary>
        static void InitializeAchieves()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so keys that differ only in letter case are treated as distinct.
            _achieveDictionary = new Dictionary<string, TaskSettings>();
            // A single-tier chain with tier index 0. Its eighth argument is string.Empty, like
            // every entry whose condition needs no extra parameter.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achieve_fblogin), "achieve_fblogin", 1, QuestCondition.FacebookLogin, "Social", 0, 50, string.Empty));
            // Three invite tiers, all keyed under achieve_invite_1. The third argument rises 1, 5,
            // 20 and the sixth counts 0, 1, 2. For example, the middle tier is index 1 with a
            // third argument of 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achieve_invite_1), "achieve_invite_1", 1, QuestCondition.InviteFriends, "InviteFriends", 0, 3, string.Empty));
            // In this tier the seventh argument, not the third, is
            // DEFAULT_TOWER_BASE_MAX_USE_COUNT, so changing that constant changes this tier as
            // well.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achieve_invite_2), "achieve_invite_1", 5, QuestCondition.InviteFriends, "InviteFriends", 1, DEFAULT_TOWER_BASE_MAX_USE_COUNT, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achieve_invite_3), "achieve_invite_1", 20, QuestCondition.InviteFriends, "InviteFriends", 2, 20, string.Empty));
            
            // The LevelUp chain has nine tiers, indexed 0 to 8. The seventh argument is always the
            // index plus one. From the second tier on, the third argument steps by 10 from 20 to
            // 90. For example, index 4 has a third argument of 50 and a seventh of 5. The first
            // tier takes its third argument from DEFAULT_TOWER_BASE_MAX_USE_COUNT instead of a
            // literal.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_levelup_10), "achive_levelup_10", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.LevelUp, "LevelUp", 0, 1, string.Empty));
            // From here down, every LevelUp tier repeats the first tier's key achive_levelup_10 as
            // its second argument. Keys in this part of the table use the achive_ spelling, so
            // lookups by these strings must match that spelling exactly.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_levelup_20), "achive_levelup_10", 20, QuestCondition.LevelUp, "LevelUp", 1, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_levelup_30), "achive_levelup_10", 30, QuestCondition.LevelUp, "LevelUp", 2, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_levelup_40), "achive_levelup_10", 40, QuestCondition.LevelUp, "LevelUp", 3, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_levelup_50), "achive_levelup_10", 50, QuestCondition.LevelUp, "LevelUp", 4, 5, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_levelup_60), "achive_levelup_10", 60, QuestCondition.LevelUp, "LevelUp", 5, 6, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_levelup_70), "achive_levelup_10", 70, QuestCondition.LevelUp, "LevelUp", 6, 7, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_levelup_80), "achive_levelup_10", 80, QuestCondition.LevelUp, "LevelUp", 7, 8, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_levelup_90), "achive_levelup_10", 90, QuestCondition.LevelUp, "LevelUp", 8, 9, string.Empty));
            
            // This is the first of several chains whose first-tier count is the shared
            // DEFAULT_TOWER_BASE_MAX_USE_COUNT constant, while the later tiers use literals, here
            // 20 and 40.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_openzone_1), "achive_openzone_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.OpenZone, "OpenZone", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_openzone_2), "achive_openzone_1", 20, QuestCondition.OpenZone, "OpenZone", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_openzone_3), "achive_openzone_1", 40, QuestCondition.OpenZone, "OpenZone", 2, 4, string.Empty));
            
            // A single tier with a third argument of 63 and tier index 0. No other entry repeats
            // its key, so the chain ends here.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_openallmap_1), "achive_openallmap_1", 63, QuestCondition.OpenAllMap, "OpenAllMap", 0, 5, string.Empty));

            // UseMagic counts jump 100, 10000, 20000. The seventh argument goes 2, 4, 5, so it
            // does not follow the tier index in a fixed step.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_usemagic_1), "achive_usemagic_1", 100, QuestCondition.UseMagic, "UseMagic", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_usemagic_2), "achive_usemagic_1", 10000, QuestCondition.UseMagic, "UseMagic", 1, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_usemagic_3), "achive_usemagic_1", 20000, QuestCondition.UseMagic, "UseMagic", 2, 5, string.Empty));
            
            // BuildTower counts rise 200, 2500, 5000, doubling between the last two tiers. The
            // seventh argument goes 3, 3, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_buildtower_1), "achive_buildtower_1", 200, QuestCondition.BuildTower, "BuildTower", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_buildtower_2), "achive_buildtower_1", 2500, QuestCondition.BuildTower, "BuildTower", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_buildtower_3), "achive_buildtower_1", 5000, QuestCondition.BuildTower, "BuildTower", 2, 5, string.Empty));

            // UpgradeTower starts from the shared constant, then uses 100 and 1000. The seventh
            // argument pattern 3, 3, 5 matches BuildTower.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_upgradetower_1), "achive_upgradetower_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.UpgradeTower, "UpgradeTower", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_upgradetower_2), "achive_upgradetower_1", 100, QuestCondition.UpgradeTower, "UpgradeTower", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_upgradetower_3), "achive_upgradetower_1", 1000, QuestCondition.UpgradeTower, "UpgradeTower", 2, 5, string.Empty));

            // GainPrime counts are successive powers of ten, 10^4, 10^5 and 10^6, with seventh
            // arguments 2, 3, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainprime_1), "achive_gainprime_1", 10000, QuestCondition.GainPrime, "GainPrime", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainprime_2), "achive_gainprime_1", 100000, QuestCondition.GainPrime, "GainPrime", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainprime_3), "achive_gainprime_1", 1000000, QuestCondition.GainPrime, "GainPrime", 2, 5, string.Empty));
            
            // GainSilver uses the same powers of ten as GainPrime but different seventh arguments
            // (3, 4, 5), so the two chains cannot simply be merged.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainsilver_1), "achive_gainsilver_1", 10000, QuestCondition.GainSilver, "GainSilver", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainsilver_2), "achive_gainsilver_1", 100000, QuestCondition.GainSilver, "GainSilver", 1, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainsilver_3), "achive_gainsilver_1", 1000000, QuestCondition.GainSilver, "GainSilver", 2, 5, string.Empty));
            
            // In the rarity chains the third argument stays at 1 on every tier. The tier is
            // instead set by the eighth argument, the strings "3", "5", "7", passed as text rather
            // than as numbers.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaintowerrarity_1), "achive_gaintowerrarity_1", 1, QuestCondition.GainTowerRarity, "GainTowerRarity", 0, 3, "3"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaintowerrarity_2), "achive_gaintowerrarity_1", 1, QuestCondition.GainTowerRarity, "GainTowerRarity", 1, 4, "5"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaintowerrarity_3), "achive_gaintowerrarity_1", 1, QuestCondition.GainTowerRarity, "GainTowerRarity", 2, 5, "7"));

            // The GainMagicRarity chain copies the tower rarity layout exactly: count 1, seventh
            // arguments 3, 4, 5, and eighth strings "3", "5", "7".
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainmagicrarity_1), "achive_gainmagicrarity_1", 1, QuestCondition.GainMagicRarity, "GainMagicRarity", 0, 3, "3"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainmagicrarity_2), "achive_gainmagicrarity_1", 1, QuestCondition.GainMagicRarity, "GainMagicRarity", 1, 4, "5"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainmagicrarity_3), "achive_gainmagicrarity_1", 1, QuestCondition.GainMagicRarity, "GainMagicRarity", 2, 5, "7"));
            
            // GainRuneRarity repeats the same rarity layout a third time. Only the key, the
            // condition and the group string change.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainrunerarity_1), "achive_gainrunerarity_1", 1, QuestCondition.GainRuneRarity, "GainRuneRarity", 0, 3, "3"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainrunerarity_2), "achive_gainrunerarity_1", 1, QuestCondition.GainRuneRarity, "GainRuneRarity", 1, 4, "5"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gainrunerarity_3), "achive_gainrunerarity_1", 1, QuestCondition.GainRuneRarity, "GainRuneRarity", 2, 5, "7"));

            // The next three chains all use QuestCondition.GainCardsBaseRarity. Only the fifth
            // argument (GainCardsBaseRarity3, 4 or 5) and the key tell them apart. Here the eighth
            // string is fixed at "3" for all tiers, and the third argument rises 1, 7, 12.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity3_1), "achive_gaincardsbaserarity3_1", 1, QuestCondition.GainCardsBaseRarity, "GainCardsBaseRarity3", 0, 2, "3"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity3_2), "achive_gaincardsbaserarity3_1", 7, QuestCondition.GainCardsBaseRarity, "GainCardsBaseRarity3", 1, 3, "3"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity3_3), "achive_gaincardsbaserarity3_1", 12, QuestCondition.GainCardsBaseRarity, "GainCardsBaseRarity3", 2, 3, "3"));

            // This is the same counts-1-7-12 chain as above, with the eighth string fixed at "4"
            // and seventh arguments 3, 4, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity4_1), "achive_gaincardsbaserarity4_1", 1, QuestCondition.GainCardsBaseRarity, "GainCardsBaseRarity4", 0, 3, "4"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity4_2), "achive_gaincardsbaserarity4_1", 7, QuestCondition.GainCardsBaseRarity, "GainCardsBaseRarity4", 1, 4, "4"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity4_3), "achive_gaincardsbaserarity4_1", 12, QuestCondition.GainCardsBaseRarity, "GainCardsBaseRarity4", 2, 5, "4"));

            // This is the highest base-rarity chain, with the eighth string fixed at "5". Its
            // seventh arguments 5, 6, 6 are the largest of the three base-rarity chains.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity5_1), "achive_gaincardsbaserarity5_1", 1, QuestCondition.GainCardsBaseRarity, "GainCardsBaseRarity5", 0, 5, "5"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity5_2), "achive_gaincardsbaserarity5_1", 7, QuestCondition.GainCardsBaseRarity, "GainCardsBaseRarity5", 1, 6, "5"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity5_3), "achive_gaincardsbaserarity5_1", 12, QuestCondition.GainCardsBaseRarity, "GainCardsBaseRarity5", 2, 6, "5"));

            // Fuse follows the constant-then-100-then-1000 pattern also used by UpgradeTower, with
            // seventh arguments 3, 3, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_fuse_1), "achive_fuse_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.Fuse, "Fuse", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_fuse_2), "achive_fuse_1", 100, QuestCondition.Fuse, "Fuse", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_fuse_3), "achive_fuse_1", 1000, QuestCondition.Fuse, "Fuse", 2, 5, string.Empty));

            // OpenChest starts from the shared constant, then uses 50 and 250, with seventh
            // arguments 2, 3, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_openchest_1), "achive_openchest_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.OpenChest, "OpenChest", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_openchest_2), "achive_openchest_1", 50, QuestCondition.OpenChest, "OpenChest", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_openchest_3), "achive_openchest_1", 250, QuestCondition.OpenChest, "OpenChest", 2, 5, string.Empty));
            
            // CompleteQuests counts go 5, 50, 250: a factor of ten, then a factor of five. The
            // seventh arguments are 2 steps apart at the top, 4 and 6.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_completequests_1), "achive_completequests_1", 5, QuestCondition.CompleteQuests, "CompleteQuests", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_completequests_2), "achive_completequests_1", 50, QuestCondition.CompleteQuests, "CompleteQuests", 1, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_completequests_3), "achive_completequests_1", 250, QuestCondition.CompleteQuests, "CompleteQuests", 2, 6, string.Empty));
            
            // CompleteJobs uses the constant, 100 and 1000. It shares the 3, 4, 6 seventh-argument
            // pattern with CompleteQuests.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_completejobs_1), "achive_completejobs_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.CompleteJobs, "CompleteJobs", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_completejobs_2), "achive_completejobs_1", 100, QuestCondition.CompleteJobs, "CompleteJobs", 1, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_completejobs_3), "achive_completejobs_1", 1000, QuestCondition.CompleteJobs, "CompleteJobs", 2, 6, string.Empty));

            // WinDifficulty keeps the count at 1 and moves the tier through the eighth string:
            // "5", "20", "40".
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_windifficulty_1), "achive_windifficulty_1", 1, QuestCondition.WinDifficulty, "WinDifficulty", 0, 2, "5"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_windifficulty_2), "achive_windifficulty_1", 1, QuestCondition.WinDifficulty, "WinDifficulty", 1, 3, "20"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_windifficulty_3), "achive_windifficulty_1", 1, QuestCondition.WinDifficulty, "WinDifficulty", 2, 4, "40"));

            // WinHighDifficulty works the same way with eighth strings "1", "3", "5" and seventh
            // arguments 2, 5, 6.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winhighdifficulty_1), "achive_winhighdifficulty_1", 1, QuestCondition.WinHighDifficulty, "WinHighDifficulty", 0, 2, "1"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winhighdifficulty_2), "achive_winhighdifficulty_1", 1, QuestCondition.WinHighDifficulty, "WinHighDifficulty", 1, 5, "3"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winhighdifficulty_3), "achive_winhighdifficulty_1", 1, QuestCondition.WinHighDifficulty, "WinHighDifficulty", 2, 6, "5"));

            // All three WinWithoutMagic tiers share a seventh argument of 2. Only the count (5,
            // 25, 50) and the tier index change.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winwithoutmagic_1), "achive_winwithoutmagic_1", 5, QuestCondition.WinWithoutMagic, "WinWithoutMagic", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winwithoutmagic_2), "achive_winwithoutmagic_1", 25, QuestCondition.WinWithoutMagic, "WinWithoutMagic", 1, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winwithoutmagic_3), "achive_winwithoutmagic_1", 50, QuestCondition.WinWithoutMagic, "WinWithoutMagic", 2, 2, string.Empty)); 

            // A single-tier chain with a count of 1, tier index 0 and a seventh argument of 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winwithonehp_1), "achive_winwithonehp_1", 1, QuestCondition.WinWithOneHp, "WinWithOneHp", 0, 5, string.Empty));

            // WinPVP counts go 1, 50, 100, with seventh arguments 4, 5, 6.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winpvp_1), "achive_winpvp_1", 1, QuestCondition.WinPVP, "WinPVP", 0, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winpvp_2), "achive_winpvp_1", 50, QuestCondition.WinPVP, "WinPVP", 1, 5, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winpvp_3), "achive_winpvp_1", 100, QuestCondition.WinPVP, "WinPVP", 2, 6, string.Empty));
            
            // The three PVE chains that follow share counts (constant, 100, 250). They differ in
            // the seventh argument of their first tier: 3 here, 4 for the raid and E variants.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winrpve_1), "achive_winrpve_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.WinRPVE, "WinRPVE", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winrpve_2), "achive_winrpve_1", 100, QuestCondition.WinRPVE, "WinRPVE", 1, 5, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winrpve_3), "achive_winrpve_1", 250, QuestCondition.WinRPVE, "WinRPVE", 2, 6, string.Empty));
            
            // The raid PVE chain: same counts as above, seventh arguments 4, 5, 6.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winraidpve_1), "achive_winraidpve_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.WinRaidPVE, "WinRaidPVE", 0, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winraidpve_2), "achive_winraidpve_1", 100, QuestCondition.WinRaidPVE, "WinRaidPVE", 1, 5, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winraidpve_3), "achive_winraidpve_1", 250, QuestCondition.WinRaidPVE, "WinRaidPVE", 2, 6, string.Empty));

            // The E PVE chain repeats the raid chain's numbers exactly, under its own key and
            // condition.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winepve_1), "achive_winepve_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.WinEPVE, "WinEPVE", 0, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winepve_2), "achive_winepve_1", 100, QuestCondition.WinEPVE, "WinEPVE", 1, 5, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winepve_3), "achive_winepve_1", 250, QuestCondition.WinEPVE, "WinEPVE", 2, 6, string.Empty));

            // WinHardModes counts 1, 20, 100. The following three lines start a separate chain
            // with its own key and condition, even though no blank line separates them.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winhardmodes_1), "achive_winhardmodes_1", 1, QuestCondition.WinHardModes, "WinHardModes", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winhardmodes_2), "achive_winhardmodes_1", 20, QuestCondition.WinHardModes, "WinHardModes", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winhardmodes_3), "achive_winhardmodes_1", 100, QuestCondition.WinHardModes, "WinHardModes", 2, 3, string.Empty));
            // WinHardModeLevel is a parameter-driven chain like the rarity ones: count 1, with
            // eighth strings "3", "5", "7".
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winhardmodelevel_1), "achive_winhardmodelevel_1", 1, QuestCondition.WinHardModeLevel, "WinHardModeLevel", 0, 4, "3"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winhardmodelevel_2), "achive_winhardmodelevel_1", 1, QuestCondition.WinHardModeLevel, "WinHardModeLevel", 1, 5, "5"));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winhardmodelevel_3), "achive_winhardmodelevel_1", 1, QuestCondition.WinHardModeLevel, "WinHardModeLevel", 2, 6, "7"));

            // WinWithFullHp uses the constant, 100 and 1000, with seventh arguments 2, 3, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winwithfullhp_1), "achive_winwithfullhp_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.WinWithFullHp, "WinWithFullHp", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winwithfullhp_2), "achive_winwithfullhp_1", 100, QuestCondition.WinWithFullHp, "WinWithFullHp", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_winwithfullhp_3), "achive_winwithfullhp_1", 1000, QuestCondition.WinWithFullHp, "WinWithFullHp", 2, 5, string.Empty));

            // ControlMines counts double each tier: 3, 6, 12.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_controlmines_1), "achive_controlmines_1", 3, QuestCondition.ControlMines, "ControlMines", 0, 5, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_controlmines_2), "achive_controlmines_1", 6, QuestCondition.ControlMines, "ControlMines", 1, 5, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_controlmines_3), "achive_controlmines_1", 12, QuestCondition.ControlMines, "ControlMines", 2, 6, string.Empty));
            
            // TowerDamage counts climb by large factors: 200000, then 10000000 (50 times more),
            // then 1000000000 (100 times more).
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_towerdamage_1), "achive_towerdamage_1", 200000, QuestCondition.TowerDamage, "TowerDamage", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_towerdamage_2), "achive_towerdamage_1", 10000000, QuestCondition.TowerDamage, "TowerDamage", 1, 3, string.Empty));
            // The literal 1000000000 is below Int32.MaxValue (2147483647), so C# types it as int.
            // A count ten times larger would become a long literal and would no longer pass where
            // an int is expected.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_towerdamage_3), "achive_towerdamage_1", 1000000000,QuestCondition.TowerDamage, "TowerDamage", 2, 6, string.Empty));

            // MagicDamage counts go 20000, 1000000, 10000000, with seventh arguments 2, 4, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_magicdamage_1), "achive_magicdamage_1", 20000, QuestCondition.MagicDamage, "MagicDamage", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_magicdamage_2), "achive_magicdamage_1", 1000000, QuestCondition.MagicDamage, "MagicDamage", 1, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_magicdamage_3), "achive_magicdamage_1", 10000000, QuestCondition.MagicDamage, "MagicDamage", 2, 5, string.Empty));

            // KillBoss counts go 20, 100, 1000, with seventh arguments 2, 3, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killboss_1), "achive_killboss_1", 20, QuestCondition.KillBoss, "KillBoss", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killboss_2), "achive_killboss_1", 100, QuestCondition.KillBoss, "KillBoss", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killboss_3), "achive_killboss_1", 1000, QuestCondition.KillBoss, "KillBoss", 2, 5, string.Empty));

            // KillFly counts are powers of ten, 100 to 10000, with seventh arguments 3, 4, 6.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killfly_1), "achive_killfly_1", 100, QuestCondition.KillFly, "KillFly", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killfly_2), "achive_killfly_1", 1000, QuestCondition.KillFly, "KillFly", 1, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killfly_3), "achive_killfly_1", 10000, QuestCondition.KillFly, "KillFly", 2, 6, string.Empty));

            // KillSwarm counts go 5000, 10000, 50000. Its first tier starts higher than any other
            // kill chain's.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killswarm_1), "achive_killswarm_1", 5000, QuestCondition.KillSwarm, "KillSwarm", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killswarm_2), "achive_killswarm_1", 10000, QuestCondition.KillSwarm, "KillSwarm", 1, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killswarm_3), "achive_killswarm_1", 50000, QuestCondition.KillSwarm, "KillSwarm", 2, 6, string.Empty));

            // KillDamager gives both later tiers a count of 1000. Those two tiers differ only in
            // tier index and seventh argument (5 against 6).
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killdamager_1), "achive_killdamager_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.KillDamager, "KillDamager", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killdamager_2), "achive_killdamager_1", 1000, QuestCondition.KillDamager, "KillDamager", 1, 5, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killdamager_3), "achive_killdamager_1", 1000, QuestCondition.KillDamager, "KillDamager", 2, 6, string.Empty));

            // KillUnderground counts go 100, 1000, 5000, with seventh arguments 4, 5, 6.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killunderground_1), "achive_killunderground_1", 100, QuestCondition.KillUnderground, "KillUnderground", 0, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killunderground_2), "achive_killunderground_1", 1000, QuestCondition.KillUnderground, "KillUnderground", 1, 5, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killunderground_3), "achive_killunderground_1", 5000, QuestCondition.KillUnderground, "KillUnderground", 2, 6, string.Empty));

            // KillArmored counts are powers of ten, 100 to 10000, with seventh arguments 2, 3, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killarmored_1), "achive_killarmored_1", 100, QuestCondition.KillArmored, "KillArmored", 0, 2, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killarmored_2), "achive_killarmored_1", 1000, QuestCondition.KillArmored, "KillArmored", 1, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killarmored_3), "achive_killarmored_1", 10000, QuestCondition.KillArmored, "KillArmored", 2, 5, string.Empty));

            // KillSpawner uses the same counts as KillArmored, but its seventh arguments run one
            // higher on the first two tiers: 3, 4, 5.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killspawner_1), "achive_killspawner_1", 100, QuestCondition.KillSpawner, "KillSpawner", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killspawner_2), "achive_killspawner_1", 1000, QuestCondition.KillSpawner, "KillSpawner", 1, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killspawner_3), "achive_killspawner_1", 10000, QuestCondition.KillSpawner, "KillSpawner", 2, 5, string.Empty));

            // KillTotem is the last chain added: constant, 100, 1000, with seventh arguments 3, 4,
            // 6. Once it is added, the dictionary holds the full catalog.
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killtotem_1), "achive_killtotem_1", DEFAULT_TOWER_BASE_MAX_USE_COUNT, QuestCondition.KillTotem, "KillTotem", 0, 3, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killtotem_2), "achive_killtotem_1", 100, QuestCondition.KillTotem, "KillTotem", 1, 4, string.Empty));
            AddAchieve(new TaskSettings(ConstantData.str(ConstantData.GameAchievements.achive_killtotem_3), "achive_killtotem_1", 1000, QuestCondition.KillTotem, "KillTotem", 2, 6, string.Empty));
        }
    }
}
