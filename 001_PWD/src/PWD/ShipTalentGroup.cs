/*
 * Ship talent groups with fixed values: team, battle and global map.
 */
namespace PWD
{
    public enum ShipTalentGroup {
        Team = 0,
        Battle = 1,
        GlobalMap = 2
    }
}
