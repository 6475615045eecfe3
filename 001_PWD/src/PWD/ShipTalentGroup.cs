/*
 * Ship talent groups with fixed values: team, battle and global map.
 */
namespace PWD
{
    public enum ShipTalentGroup {
        Team = 0,
        Battle = 1,
        GlobalMap = 2,
        CabinChamber = 3,
        CabinDorm = 4,
        CabinFactory = 5,
        CabinFlankGun = 6,
        CabinMiniBarn = 7,
        CabinReactor = 8,
        CabinShieldCore = 9,
        CabinShield = 10,
        CabinSuperTurret = 11,
        CabinTeleport = 12,
        CabinTurret = 13,
        ShipCockpit = 14
    }
}
