/*
 * Service commands for the client, such as fetching the log or forcing a profile reset.
 */
namespace PWD
{
    public enum ServiceMessageType
    {
        GetLog, ForceResetProfile, ConfirmGameSession, PerformCommit, UpdateFriendsInfo, ResetLastUpdatedTime, ForceActivateOffer
    }
}
