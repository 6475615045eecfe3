/*
 * Tint shapes: Circle 0 is the default, then Square and Filled.
 */
namespace PWD.UserInterface
{
    public enum TintType
    {
        Circle,
        Square,
        Filled
    }
}
