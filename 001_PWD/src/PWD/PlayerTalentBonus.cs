/*
 * Talent bonus kinds with fixed values 0 to 11, so each keeps its number whatever the declaration
 * order. Several overlap with ShipTalentType, such as magic cooldown, regeneration and prime
 * return speed, but their numbers differ: MagicCooldown is 0 here, while MagicCDReduction is 5.
 */
namespace PWD
{
    public enum PlayerTalentBonus
    {
        MagicCooldown                 = 0, // magic cooldown reduction
        PlayerHealthRegeneration      = 1, // player regeneration
        SessionEntryHp                = 2, // entry health bonus
        PrimeReturnMoveSpeed          = 3, // returnprime move speed
        CardDeckSize                  = 4, // larger deck   (not a talent stat)
        FuseExpChance                 = 5, // bigger chance to get fuse included cards exp
        TalentDestroyCrystals         = 6, // return item cost when selling cards
        RuneShardCost                 = 7, // remove rune reset cost
        PrimeMineSpeed                = 8, // higher prime capture speed
        BetterLootChance              = 9, // boss loot chance
        ContentRestoreSpeed           = 10,// faster repair speed
        BossAuraPower                 = 11 // damage increase for all cards when boss is in deck
        
    }
}
