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
        LeagueMineCostCut = 12,
        CabinChamber_Lv1 = 13,
        CabinChamber_Lv2 = 14,
        CabinChamber_Lv3 = 15,
        CabinDorm_Lv1 = 16,
        CabinDorm_Lv2 = 17,
        CabinDorm_Lv3 = 18,
        CabinFactory_Lv1 = 19,
        CabinFactory_Lv2 = 20,
        CabinFactory_Lv3 = 21,
        CabinFlankGun_Lv1 = 22,
        CabinFlankGun_Lv2 = 23,
        CabinFlankGun_Lv3 = 24,
        CabinMiniBarn_Lv1 = 25,
        CabinMiniBarn_Lv2 = 26,
        CabinMiniBarn_Lv3 = 27,
        CabinReactor_Lv1 = 28,
        CabinReactor_Lv2 = 29,
        CabinReactor_Lv3 = 30,
        CabinShieldCore_Lv1 = 31,
        CabinShieldCore_Lv2 = 32,
        CabinShieldCore_Lv3 = 33,
        CabinShield_Lv1 = 34,
        CabinShield_Lv2 = 35,
        CabinShield_Lv3 = 36,
        CabinSuperTurret_Lv1 = 37,
        CabinSuperTurret_Lv2 = 38,
        CabinSuperTurret_Lv3 = 39,
        CabinTeleport_Lv1 = 40,
        CabinTeleport_Lv2 = 41,
        CabinTeleport_Lv3 = 42,
        CabinTurret_Lv1 = 43,
        CabinTurret_Lv2 = 44,
        CabinTurret_Lv3 = 45,
        ShipCockpit_Lv1 = 46,
        ShipCockpit_Lv2 = 47,
        ShipCockpit_Lv3 = 48,
        ShipMotor_Lv1 = 49,
        ShipMotor_Lv2 = 50,
        ShipMotor_Lv3 = 51,
        ShipTimeLoop_Lv1 = 52,
        ShipTimeLoop_Lv2 = 53,
        ShipTimeLoop_Lv3 = 54,
        MakkaDamageBonus = 55
    }
}
