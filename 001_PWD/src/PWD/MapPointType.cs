/*
 * Kinds of map point, from story and text points to mines, PvE variants and league mines.
 */
namespace PWD
{
    public enum MapPointType
    {
        Story,
        Text,
        Mine,
        Bonus,
        Endless,
        // Cannot restart on started battle but after battle finished restart succeedes.
        ReplayablePve,
        RaidPve,
        FriendPve,
        LeagueMine
    }
}
