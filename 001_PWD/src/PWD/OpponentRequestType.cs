/*
 * Reasons for an opponent request: unlock a zone, change the opponent or change the mine.
 */
using LitJson;

namespace PWD
{
    public enum OpponentRequestType
    {
        UnlockZone,
        ChangeOpponent,
        ChangeMine
    }
}
