/*
 * Two aiming kinds, Default and Direct, in a plain enum without flags.
 */
namespace PWD
{
    public enum AimingTypes
    {
        Default,
        Direct
    }
}
