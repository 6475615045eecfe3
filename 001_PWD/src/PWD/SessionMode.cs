/*
 * Battle session modes, from regular and endless play to PvP, raid, league and zone event.
 */
namespace PWD
{
    public enum SessionMode
    {
        Regular,
        Endless,
        PvpSetup,
        PvpAttack,
        Raid,
        Replayable,
        PvpLeague,
        ZoneEvent
    }
}
