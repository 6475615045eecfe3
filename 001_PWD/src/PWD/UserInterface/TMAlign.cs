/*
 * Five alignment modes numbered 0 to 4, with Top as the default.
 */
namespace PWD.UserInterface
{
    public enum TMAlign
    {
        Top,
        HalfTop,
        Bottom,
        HalfBottom,
        Center
    }
}
