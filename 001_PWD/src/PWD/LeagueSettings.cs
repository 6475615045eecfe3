/*
 * Holds a league's mine base level, which PvpConfig returns as that league's default bonus.
 */
using static Spark;

namespace PWD
{
    public class LeagueSettings
    {
        [Member(1)] 
        public int MineBaseLevel;
    }
}
