using BrimeRio.Gamestate.FSM;
using BrimeRio.Managers;
using BrimeRio.Steam;
using Xunit;

namespace BrimeRio.Tests
{
    [Collection("Game")]
    public class LobbyTests
    {
        private readonly GameFixture F;

        public LobbyTests(GameFixture fixture)
        {
            F = fixture;
            F.MainMenu();
        }

        [Fact]
        public void HostStartsTheServerAndShowsTheLobby()
        {
            F.HostLobby();
            F.Do(() =>
            {
                LobbyMenuHost lobby = GameCore.Core.stateMgr.Get<LobbyMenuHost>();
                Assert.True(lobby.svrHost.IsOpen);
                Assert.Equal(5, lobby.AvatarHolders.Length);
                Assert.Equal(SteamStart.SteamID, PlayerManager.LocalPlayer.ID);
                Assert.NotNull(PlayerManager.LocalPlayer.PingUI);
                Assert.NotNull(F.FindButton("Leave"));
            });
        }
    }
}
