/*
 * Ship talent kinds with fixed values. None is -1, so a field of this type left at its default of
 * 0 reads as ComboBonus, not None.
 */
namespace PWD
{
    public enum ShipTalentType {
        None = -1,
        ComboBonus = 0,
        CabinLevel = 1,
        HeroEfficiency = 2,       // Decrease speed of health usage during battle
        UnlockCabin = 3,          // Buy new cabin in ship
        BaseHPRegen = 4,          // Player HP regeneration during battle
        MagicCDReduction = 5,     // Decrease cooldown of magic
        StartPrime = 6,           // Number of primes at start of battle
        ReturnPrimeSpeed = 7,     // Speed of returning primes to the ship
        OrdersQuantity = 8,       // Number of orders that can be completed simultaneously
        MineReward = 9,           // Reward for mine capture
        NodeSpawnCDReduction = 10,// Decreases cooldown for map point appearence
        NodesQuantity = 11,        // Number of map point that can appear simultaneously
        LeagueMineCostCut = 12
    }
}
