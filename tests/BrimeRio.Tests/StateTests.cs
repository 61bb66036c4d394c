/*
 * Drives state-machine moves through the shared game fixture: one asked for while a state
 * activates, one asked for when hosting fails on a taken port. Each test checks which menu ends up
 * showing and that it still works.
 */
using BrimeRio.Gamestate.FSM;
using BrimeRio.Managers;
using Xunit;

namespace BrimeRio.Tests
{
    [Collection("Game")]
    public class StateTests
    {
        private readonly GameFixture F;

        public StateTests(GameFixture fixture)
        {
            F = fixture;
            // Each test starts from the main menu, whatever state the previous test left behind.
            F.MainMenu();
        }

        [Fact]
        public void MoveAskedForInsideActivateWins()
        {
            F.Do(() =>
            {
                // An unresolvable host makes the client fail while it activates.
                GameCore.Core.stateMgr.Get<LobbyMenuClient>().HostIP = "nohost.invalid";
                GameCore.Core.stateMgr.FSMTransist<LobbyMenuClient>();
                // The move back to the main menu, asked for during activation, must win over the
                // lobby.
                Assert.Equal(new[] { "Play Multiplayer!", "Options", "Credits", "Exit" }, F.Texts());
                Assert.Contains(AnnouncerManager.Announcements, a => a.Message == "[color:#FF0000]Disconnected[/color] : Server Not Found!");
            });
        }

        [Fact]
        public void MoveAskedForByTheServerThreadLeavesAWorkingMenu()
        {
            // Another copy on this machine holds the port
            Server other = new Server();
            other.Start();
            try
            {
                F.Click("Play Multiplayer!");
                // Hosting fails on the taken port, so the test waits for the main menu to return
                // before using it.
                F.Click("Host!");
                F.RunUntil(() => F.FindButton("Play Multiplayer!") != null);
                F.Click("Options");
                F.Do(() => Assert.Contains("Graphic Options", F.Texts()));
            }
            finally
            {
                // Stopping the other server frees the port for later tests.
                other.Stop();
            }
        }
    }
}
