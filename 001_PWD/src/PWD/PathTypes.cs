/*
 * Each member is one bit, so values combine; for example, Ground | Air = 3.
 */
namespace PWD
{
    public enum PathTypes
    {
        None            = 0,
        Ground          = 1 << 0,
        Air             = 1 << 1,
        GroundAgro      = 1 << 2,
        Underground     = 1 << 3,
        BuildLock       = 1 << 4,
        BuildFlyTower   = 1 << 5,
        Support         = 1 << 6,
        Both            = Ground | Air
    }
}
