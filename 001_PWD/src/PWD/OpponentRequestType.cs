/*
 * Reasons for an opponent request: unlock a zone, change the opponent or change the mine.
 */

namespace PWD
{
    public enum OpponentRequestType
    {
        UnlockZone,
        ChangeOpponent,
        ChangeMine
    }
}
