/*
 * Only the values 1 and 3 are named, so the default value 0 matches no state.
 */
namespace PWD
{
    public enum MineState
    {
        Mining = 1,
        PvpTarget = 3
    }
}
