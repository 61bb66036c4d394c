using BrimeRio.Gamestate;
using BrimeRio.Gamestate.FSM;
using BrimeRio.Managers;
using BrimeRio.MiniGames;
using Xunit;

namespace BrimeRio.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        private readonly GameFixture F;

        public MenuTests(GameFixture fixture)
        {
            F = fixture;
            F.Do(() => GameCore.Core.stateMgr.FSMTransist<MainMenu>());
        }

        [Fact]
        public void StartLoadsTheContentAndShowsTheMainMenu()
        {
            F.Run(1.5);
            F.Do(() =>
            {
                Assert.True(ContentController.HasLoaded);
                Assert.Equal(new[] { "Play Multiplayer!", "Options", "Credits", "Exit" }, F.Texts().FindAll(t => t != null && !t.StartsWith("V ")));
                MenuBackground background = GameCore.Core.stateMgr.Get<MenuBackground>();
                Assert.Equal(2, background.Background.GetChildren().Count);
                Assert.Equal(9, MinigameManager.MinigameList.Count);
            });
        }
    }
}
