/*
 * Movement styles for battle targets, including ballistic flight and moving without turning.
 */
namespace PWD
{

    public enum MoveTypes
    {
        None,
        Go,
        Move,
        Ballistic,
        MoveWithoutRotation,
        Nothing = None
    }
}
