/*
 * Numbering starts at 1, so this enum's default value 0 is not any named state.
 */
namespace PWD
{
    public enum LeagueMineState
    {
        None        = 1,  // From initial state until player press "play" 
        WaitingInfo = 2,  // Cannot start run without server info
        InRun       = 3,  // Player plays
        NotInRun    = 4,  // After run ends
        New         = 5,
    }
}
