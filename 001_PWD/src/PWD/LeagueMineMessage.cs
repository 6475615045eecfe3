/*
 * Reward outcomes for a league run and the kinds of league mine message; both enums give explicit
 * values starting at 0.
 */

namespace PWD
{
    public enum LeagueRewardState
    {
        None   = 0,
        ToNext = 1,
        DontChange = 2,
        ToPrev = 3,
        Winner = ToNext,
        Opponent = DontChange,
        Inactive = ToPrev,
    }

    public enum LeagueMessageType
    {
        ConfirmLeagueSession   = 0,
        UpdateLeagueMineGroup  = 1,
        EndGroupRun            = 2,
        CheatRequestEndGroupRun  = 3,
        None = -1,
    }
}
