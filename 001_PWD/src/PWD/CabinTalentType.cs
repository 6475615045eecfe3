/*
 * Cabin talents, with Undefined meaning no talent. ConstantData.GetCabinTalent maps cabins 0 to 5
 * onto the six members after Undefined, in declared order.
 */
namespace PWD
{
    public enum CabinTalentType
    {
        Undefined,
        IncreaseInventorySize,
        DecreaseChestsCD,
        EssencesX2Chance,
        IncreaseLootQuality,
        DecreaseTowersPrice,
        IncreaseMagicAndTowerChance,
        CabinChamber,
        CabinDorm,
        CabinFactory,
        CabinFlankGun,
        CabinMiniBarn,
        CabinReactor,
        CabinShield,
        CabinShieldCore,
        CabinSuperTurret,
        CabinTeleport,
        CabinTurret
    }
}
