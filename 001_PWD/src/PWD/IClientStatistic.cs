/*
 * Read-only client facts: player id, test flags, online state, IP address and two unsigned
 * message-fetch counters.
 */
namespace PWD
{
  public interface IClientStatistic
  {
    uint PlayerId { get; }

    bool IsTest { get; }

    bool UseTestKontagent { get; }

    bool Online { get; }

    string IpAddress { get; }

    uint FetchMessagesRequestCount { get; }

    uint FetchMessagesHostUnreachableCount { get; }
  }
}
