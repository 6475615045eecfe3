/*
 * Conditions a quest can track: playing and winning by map point kind, actions such as fusing,
 * opening chests or using magic, kills by creep kind, resource and rarity gains, and special wins
 * such as with full or one HP. TowerDamage and MagicDamage accumulate over time. Values are
 * implicit, so inserting a member renumbers every member below it.
 */
namespace PWD
{

    public enum QuestCondition
    {
        None,
        Empty = None,
        PlayPVP,
        PlayRPVE,
        WinEPVE,
        WinSPVE,
        AssignBossOnMine,
        GetPrimeFromMine,
        OpenChest,
        Fuse,
        CompleteJobs,
        PlayWithFriendCard,
        SendGifts,
        OpenCards,
        WinRaidPVE,
        WinRPVE,
        GetResoucesFromMine,
        GetEssenceFromMine,
        KillCreeps,
        WinLevel,
        WinSpecificLevel,
        WinPVP,
        LevelUp,
        UseMagic,
        BuildTower,
        UpgradeTower,
        GainPrime,
        GainSilver,
        GainTowerRarity,
        GainMagicRarity,
        GainRuneRarity,
        GainCardsBaseRarity,
        CompleteQuests,
        TowerDamage, // cumulative
        MagicDamage, // cumulative
        KillBoss,
        KillFly,
        KillSwarm,
        KillDamager,
        KillUnderground,
        KillArmored,
        KillSpawner,
        KillTotem,
        WinDifficulty,
        WinHardModes,
        WinHardModeLevel,
        OpenZone,
        OpenAllMap,
        WinWithFullHp,
        ControlMines,
        WinHighDifficulty,
        WinWithoutMagic,
        WinWithOneHp,
        WinWithoutTowers,

        FacebookLogin,
        InviteFriends,
        WinEasyPve,
        WinNormalPve,
        WinHardPve,
        WinDifferentHardModes
            
    }
}
