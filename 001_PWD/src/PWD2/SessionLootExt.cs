/*
 * Decides where loot boxes apply: six map point types qualify, from RaidPve to Mine, and every
 * session mode except ZoneEvent qualifies.
 */
using PWD;

namespace PWD2
{
    public static class SessionLootExt
    {        
        public static bool IsLootBoxPoint(MapPointType type)
        {
            return type == MapPointType.RaidPve ||
                   type == MapPointType.Story ||
                   type == MapPointType.Endless ||
                   type == MapPointType.ReplayablePve ||
                   type == MapPointType.LeagueMine ||
                   type == MapPointType.Mine;
        }

        public static bool IsLootBoxSession(SessionMode mode)
        {
            return mode != SessionMode.ZoneEvent;
        }        
    }
}
