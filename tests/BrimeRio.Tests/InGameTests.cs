/*
 * Drives a hosted match with one simulated second player and checks what crosses the network and
 * what the host's screen does. Each test starts from the main menu, which the constructor sets up.
 * HostGameWithAnother then hosts a lobby, joins player 2 and readies both sides, and waits until
 * the game runs with this copy as host. Each test then acts on one side, either with packets from
 * the other client or with key and wheel events raised on the host, and waits for the effect on
 * the other side.
 */
using BrimeRio.Gamestate.FSM;
using BrimeRio.Managers;
using BrimeRio.Networking.Packets;
using BrimeRio.Steam;
using BrimeRio.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BrimeRio.Tests
{
    /// <summary>
    /// xUnit runs the classes of the "Game" collection one at a time, so these tests never drive
    /// the game at the same moment as another class.
    /// </summary>
    [Collection("Game")]
    public class InGameTests
    {
        private readonly GameFixture F;

        public InGameTests(GameFixture fixture)
        {
            F = fixture;
            F.MainMenu();
        }

        private OtherPlayer HostGameWithAnother()
        {
            // Set before hosting; the move test later expects the host camera to sit exactly on
            // the local player's position.
            F.Do(() => GameCore.Core.stateMgr.Get<Options>().CameraMod = true);
            F.HostLobby();
            OtherPlayer other = OtherPlayer.Join(F, 2);
            // Player 2 reports ready before the host clicks, so the click leaves everyone ready
            // and the countdown to launch begins.
            F.Do(() => other.Client.SendPacket(new PlayerReady() { ID = 2, Ready = true }));
            F.Click("Ready!");
            F.RunUntil(() => Global_Core.INGAME && Global_Core.IsHosting, 10);
            return other;
        }

        [Fact]
        public void MovesReachEveryoneAndTheCameraTabAndWheelFollowThePlayer()
        {
            OtherPlayer other = HostGameWithAnother();
            F.Do(() => other.Client.SendPacket(new PlayerMove() { ID = 2, X = 100, Y = 50 }));
            F.RunUntil(() => PlayerManager.GetPlayer(2).Pos == new Vector2(100, 50));

            F.Do(() => PlayerManager.LocalPlayer.Pos = new Vector2(30, -20));
            // Moving the local player makes the host send a PlayerMove under its own Steam ID;
            // matching X = 30 is enough to tell this move apart.
            F.RunUntil(() => other.Got(p => p is PlayerMove && ((PlayerMove)p).ID == SteamStart.SteamID && ((PlayerMove)p).X == 30));
            F.Do(() => Assert.Equal(new Vector2(30, -20), GameCore.Core.stateMgr.Get<IngameHost>().camera.GetPos()));

            Scoreboard scores = null;
            F.Do(() => scores = (Scoreboard)F.Elements().Find(e => e is Scoreboard));
            // Tab toggles the scoreboard background: hidden after the first press, shown again
            // after the second.
            F.Raise("OnKeyPress", Keys.Tab);
            F.Do(() => Assert.False(scores.Background.IsVisible()));
            F.Raise("OnKeyPress", Keys.Tab);
            F.Do(() => Assert.True(scores.Background.IsVisible()));

            F.Raise("OnKeyPress", Keys.W);
            // The W key reaches the other player as a PlayerKeyPress with button index 0.
            F.RunUntil(() => other.Got(p => p is PlayerKeyPress && ((PlayerKeyPress)p).ID_BUTTON == 0));

            F.Raise("OnScrollWheel", -1f);
            // One wheel step of -1 brings the host camera's zoom to 0.5.
            F.RunUntil(() => GameCore.Core.stateMgr.Get<IngameHost>().camera.GetZoom() == 0.5f);
        }

        [Fact]
        public void PlayerWhoLeavesVanishesWithAnAnnouncement()
        {
            OtherPlayer other = HostGameWithAnother();
            // The pointer rests on the leaving player's avatar on the scoreboard
            F.Do(() =>
            {
                // Index 1 is the second avatar on the board, that of player 2.
                Image avatar = ((Scoreboard)F.Elements().Find(e => e is Scoreboard)).Avatars[1];
                Mouse.SetPosition(avatar.AbsX() + 10, avatar.AbsY() + 10);
                avatar.MakeMouseEnter();
            });
            F.Do(() => other.Client.Disconnect());
            F.RunUntil(() => PlayerManager.GetPlayer(2) == null);
            // Lets a little more game time pass after the removal so the announcement has been
            // posted.
            F.Run(0.3);
            F.Do(() => Assert.Contains(AnnouncerManager.Announcements, a => a.Message == "2 Has [color:#FF0000]Disconnected[/color]!"));
        }

        [Fact]
        public void PlayerComingAfterTheStartIsTurnedAway()
        {
            HostGameWithAnother();
            OtherPlayer late = null;
            F.Do(() => late = new OtherPlayer(3));
            // The false predicate never matches and only pumps the late client, so the wait ends
            // once a disconnect reason arrives.
            F.RunUntil(() => late.Got(p => false) || late.Reason != null);
            F.Run(0.3);
            F.Do(() => Assert.Equal("Sorry The Server Already Started!", late.Reason));
        }
    }
}
