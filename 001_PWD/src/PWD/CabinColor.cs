/*
 * Cabin colours; ConstantData.GetCabinColor returns only Gray or Green.
 */
namespace PWD
{
    public enum CabinColor
    {
        Gray,
        Green,
        Blue
    }
}
