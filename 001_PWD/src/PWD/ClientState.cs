/*
 * Lists client states in implicit order; the Startup members run from StartupTimeSync at 3 to
 * StartupMessageFetch at 9.
 */
namespace PWD
{
  public enum ClientState
  {
    None,
    Authentication,
    Working,
    StartupTimeSync,
    StartupDataSync,
    StartupWaitForProfileInit,
    StartupProfileCommit,
    StartupConflictResolution,
    StartupPvpDataFetch,
    StartupMessageFetch,
    SessionInvalid,
    PrepareRestart,
    VersionMismatch,
    PendingToUpdate,
    ServerMaintenance
  }
}
