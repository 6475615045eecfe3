/*
 * Runs the game start, checks that the client is Working with a valid profile, then ticks until
 * the server holds this player's profile.
 */
using Xunit;

namespace PWD.Tests
{
    public class StartTests
    {
        [Fact]
        public void CoreLogsInAndCommitsTheProfileToTheServerStandIn()
        {
            GameStart.Run();

            Assert.Equal(ClientState.Working, Core.Client.State);
            Assert.True(Core.PlayerProfile.IsValid);
            GameStart.Tick(() => GameStart.Server.GetProfile(Core.Client.PlayerId) != null);
        }
    }
}
