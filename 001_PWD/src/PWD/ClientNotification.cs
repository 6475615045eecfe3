/*
 * Enumerates notification kinds by implicit value, so LevelUp is 0 and ReportLeagueBattleEnd is
 * 17; inserting a member shifts the number of every later one.
 */
namespace PWD
{
  public enum ClientNotification
  {
    LevelUp,
    UpdatePlayingFriends,
    ReportInvitedFriends,
    SetFacebookId,
    UpdateSharedCards,
    UpdatePushData,
    UpdateClientInfo,
    SetSocialId,
    RequestOpponentOnPoint,
    MineStateOutOfDate,
    ReadMineLostMessage,
    SessionResultProcessed,
    UpdatePointData,
    ReportPvpEnd,
    FinishFriendHelp,
    CancelFriendHelp,
    RequestLeagueGroup,
    ReportLeagueBattleEnd,
  }
}
