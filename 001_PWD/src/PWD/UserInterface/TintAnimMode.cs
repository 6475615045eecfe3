/*
 * Tint animation modes numbered 0 to 4, with Move as the default.
 */
namespace PWD.UserInterface
{
    public enum TintAnimMode
    {
        Move,
        ScaleDown,
        ScaleUp,
        FromAlpha,
        Instant
    }
}
