/*
 * Lists connection states, from Connecting and Connected to failures such as ProtocolError or
 * Banned.
 */
namespace PWD
{
  public enum ClientConnectionStatus
  {
    Connecting,
    Connected,
    VersionMismatch,
    LowerVersion,
    NoServerConnection,
    ProtocolError,
    Reconnecting,
    ServerMaintenance,
    Banned
  }
}
