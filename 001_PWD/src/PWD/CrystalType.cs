/*
 * Crystal kinds: prime crystals at levels 0 to 3, plus gray dust.
 */
namespace PWD
{
    public enum CrystalType
    {
        PrimeCrystalsLevel0,
        PrimeCrystalsLevel1,
        PrimeCrystalsLevel2,
        PrimeCrystalsLevel3,
        GrayDust
    }
}
