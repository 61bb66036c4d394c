/*
 * Tests the lobby over a real connection on localhost, with the game under the fixture as one side
 * and a bare client or server as the other. OtherPlayer is a client that sends PlayerJoin with a
 * chosen ID once connected, records every packet it receives and keeps the disconnect reason. Its
 * Got pumps that client, so each RunUntil predicate that calls it lets packets arrive between
 * checks. Most tests host a lobby and join OtherPlayers; the address tests instead enter an
 * address and, in one case, face a bare Server.
 */
using System;
using System.Collections.Generic;
using BrimeRio.Gamestate.FSM;
using BrimeRio.Managers;
using BrimeRio.Networking;
using BrimeRio.Networking.Packets;
using BrimeRio.Steam;
using BrimeRio.UI;
using Lidgren.Network;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BrimeRio.Tests
{
    /// <summary>
    /// Another player's copy of the game, as far as the network sees it: it joins the lobby with its
    /// Steam ID and keeps what it receives.
    /// </summary>
    public class OtherPlayer
    {
        /// <summary>
        /// The ID sent in PlayerJoin; a test may reuse the host's own Steam ID to provoke a
        /// refusal.
        /// </summary>
        public readonly ulong ID;
        public readonly Client<GamePackets> Client;
        /// <summary>
        /// Filled by the OnPacket handler and searched by Got.
        /// </summary>
        public readonly List<BasePacket> Received = new List<BasePacket>();
        /// <summary>
        /// Stays null until the connection drops; tests wait on it to read why a join was refused.
        /// </summary>
        public string Reason;

        public OtherPlayer(ulong id)
        {
            ID = id;
            // Uses the game's own packet controller, so incoming bytes decode into the same packet
            // types the host sends.
            Client = Client<GamePackets>.Connect("localhost", 31115, GameCore.Core.pkMgr, "SteamWare");
            // The join goes out only after the connection is up, since a packet cannot be sent
            // before then.
            Client.OnConnect += () => Client.SendPacket(new PlayerJoin() { ID = ID });
            Client.OnPacket += packet => Received.Add(packet);
            Client.OnDisconnect += reason => Reason = reason;
        }

        /// <summary>
        /// Joins the hosted lobby and waits until the host has announced it.
        /// </summary>
        public static OtherPlayer Join(GameFixture F, ulong id)
        {
            OtherPlayer other = null;
            F.Do(() => other = new OtherPlayer(id));
            // The host echoes a join back to the joiner, so receiving PlayerJoin with the joiner's
            // own ID shows the host has taken it in.
            F.RunUntil(() => other.Got(p => p is PlayerJoin && ((PlayerJoin)p).ID == id));
            return other;
        }

        public bool Got(Predicate<BasePacket> match)
        {
            // Update runs before the search so that packets and disconnects that arrived since the
            // last call can reach the handlers first.
            Client.Update();
            return Received.Exists(match);
        }
    }

    /// <summary>
    /// xUnit runs the classes of the "Game" collection one at a time.
    /// </summary>
    [Collection("Game")]
    public class LobbyTests
    {
        private readonly GameFixture F;

        public LobbyTests(GameFixture fixture)
        {
            F = fixture;
            F.MainMenu();
        }

        /// <summary>
        /// Looked up on each access, so it always reads the current lobby state.
        /// </summary>
        private LobbyMenuHost Lobby
        {
            get { return GameCore.Core.stateMgr.Get<LobbyMenuHost>(); }
        }

        private OtherPlayer Join(ulong id)
        {
            return OtherPlayer.Join(F, id);
        }

        [Fact]
        public void HostStartsTheServerAndShowsTheLobby()
        {
            F.HostLobby();
            F.Do(() =>
            {
                Assert.True(Lobby.svrHost.IsOpen);
                // Five holders set the limit: the host plus players 2 to 5 fill the lobby, and a
                // sixth is refused later in this class.
                Assert.Equal(5, Lobby.AvatarHolders.Length);
                Assert.Equal(SteamStart.SteamID, PlayerManager.LocalPlayer.ID);
                Assert.NotNull(PlayerManager.LocalPlayer.PingUI);
                Assert.NotNull(F.FindButton("Leave"));
            });
        }

        [Fact]
        public void JoiningPlayersAreListedAndTakenIDsAndFullLobbiesAreTurnedAway()
        {
            F.HostLobby();
            OtherPlayer other = Join(2);
            // Two avatars, host and player 2, and player 2 has received the host's own join under
            // the host's Steam ID.
            F.RunUntil(() => Lobby.Avatars.GetChildren().Count == 2 && other.Got(p => p is PlayerJoin && ((PlayerJoin)p).ID == SteamStart.SteamID));
            F.RunUntil(() => other.Got(p => p is PingPacket && ((PingPacket)p).ID == 2));

            OtherPlayer twin = null;
            // A client claiming the host's own Steam ID must be refused even though the lobby
            // still has room.
            F.Do(() => twin = new OtherPlayer(SteamStart.SteamID));
            F.RunUntil(() => twin.Got(p => false) || twin.Reason != null);
            Assert.Equal("User with this id already is in the lobby!", twin.Reason);

            // The refused twin takes no slot, so players 3, 4 and 5 bring the lobby to five and
            // player 6 is refused as full.
            Join(3);
            Join(4);
            Join(5);
            OtherPlayer sixth = null;
            F.Do(() => sixth = new OtherPlayer(6));
            F.RunUntil(() => sixth.Got(p => false) || sixth.Reason != null);
            Assert.Equal("Lobby is full.", sixth.Reason);
        }

        [Fact]
        public void ChatReachesEveryoneAndScrollsPastSixLines()
        {
            F.HostLobby();
            OtherPlayer other = Join(2);
            // Typed text is sent prefixed with the local player's name and " : ".
            F.Type(Keys.H, Keys.I, Keys.Enter);
            F.RunUntil(() => other.Got(p => p is ChatPackage && ((ChatPackage)p).Chat == "Tester : hi"));

            // Six more lines plus the host's own "hi" make seven chat packets reaching the other
            // player, the count awaited below.
            for (int i = 0; i < 6; i++)
                F.Do(() => other.Client.SendPacket(new ChatPackage() { Chat = "Other : line", ID = 2 }));
            F.RunUntil(() => other.Got(p => p is ChatPackage && ((ChatPackage)p).Chat == "Other : line") && other.Received.FindAll(p => p is ChatPackage).Count == 7);
            F.Run(0.3);
            F.Do(() =>
            {
                // Children of the chat: down, middle, up
                List<Base> scroll = Lobby.TheChat.GetChildren();
                // With seven lines, more than the six the panel shows, the up button appears; one
                // press reaches the oldest line, so up hides while down and middle appear.
                Assert.True(scroll[2].IsVisible());
                ((Button)scroll[2]).MakeMouseEnter();
                ((Button)scroll[2]).MousePress(MouseButtons.LeftButton);
                Assert.False(scroll[2].IsVisible());
                Assert.True(scroll[0].IsVisible() && scroll[1].IsVisible());
            });
            // A line that comes while the player reads back: the middle button still goes to the newest
            F.Do(() => other.Client.SendPacket(new ChatPackage() { Chat = "Other : last", ID = 2 }));
            F.RunUntil(() => other.Got(p => p is ChatPackage && ((ChatPackage)p).Chat == "Other : last"));
            F.Run(0.3);
            F.Do(() =>
            {
                List<Base> scroll = Lobby.TheChat.GetChildren();
                ((Button)scroll[1]).MakeMouseEnter();
                ((Button)scroll[1]).MousePress(MouseButtons.LeftButton);
                // After the middle button the view is at the newest line, so down is hidden again.
                Assert.False(scroll[0].IsVisible());
            });
        }

        [Fact]
        public void ReadyPlayersLaunchAndUnreadyingCancels()
        {
            F.HostLobby();
            OtherPlayer other = Join(2);
            F.Click("Ready!");
            // The host's own ready state is broadcast to the guest under the host's Steam ID.
            F.RunUntil(() => other.Got(p => p is PlayerReady && ((PlayerReady)p).ID == SteamStart.SteamID && ((PlayerReady)p).Ready));
            // The host's holder is index 0 and takes the ready colour once it is ready.
            F.Do(() => Assert.Equal(new Color(1, 171, 254), Lobby.AvatarHolders[0].GetColor()));

            F.Do(() => other.Client.SendPacket(new PlayerReady() { ID = 2, Ready = true }));
            // With both players ready the host announces the countdown in chat; one player
            // unreadying cancels it with a second chat line.
            F.RunUntil(() => other.Got(p => p is ChatPackage && ((ChatPackage)p).Chat == "Starting Game in 3 seconds!"));
            F.Do(() => other.Client.SendPacket(new PlayerReady() { ID = 2, Ready = false }));
            F.RunUntil(() => other.Got(p => p is ChatPackage && ((ChatPackage)p).Chat == "Game Start Canceled!"));

            F.Do(() => other.Client.SendPacket(new PlayerReady() { ID = 2, Ready = true }));
            // Readying again restarts the countdown, so LaunchGame arrives only after it runs out,
            // which the longer limit allows for.
            F.RunUntil(() => other.Got(p => p is LaunchGame), 10);
            F.RunUntil(() => Global_Core.INGAME && Global_Core.IsHosting);
            // Both players of the lobby carry over into the running game.
            F.Do(() => Assert.Equal(2, PlayerManager.Players.Count));
        }

        [Fact]
        public void LeavingPlayersVanishAndTheHostLeavingShutsTheServer()
        {
            F.HostLobby();
            OtherPlayer other = Join(2);
            OtherPlayer third = Join(3);
            F.RunUntil(() => Lobby.Avatars.GetChildren().Count == 3);
            F.Do(() => third.Client.Disconnect());
            // The remaining guest learns of the departure by chat, and the host's avatar list
            // drops from three to two.
            F.RunUntil(() => other.Got(p => p is ChatPackage && ((ChatPackage)p).Chat == "A Player Left the game!"));
            F.RunUntil(() => Lobby.Avatars.GetChildren().Count == 2);

            F.Click("Leave");
            F.RunUntil(() => other.Got(p => false) || other.Reason != null);
            // Leaving as host closes the server, and connected guests get this reason.
            Assert.Equal("Server ShutDown!", other.Reason);
            F.Do(() => Assert.Contains("Play Multiplayer!", F.Texts()));
        }
    
        private void TypeAddress(params Keys[] keys)
        {
            F.Click("Play Multiplayer!");
            // The entry comes prefilled with the last server played, so it is emptied before
            // typing.
            F.Do(() => ((TextEntry)F.Elements().Find(e => e is TextEntry))._Text = "");
            F.Type(keys);
        }

        [Fact]
        public void JoiningByAddressSavesItAndTheHostGoingEndsTheGame()
        {
            // The other copy's server, as far as the network sees it: it echoes each join to everyone
            Server host = new Server();
            // The game, as a guest, waits to see its own join come back; this echo is what gives
            // it one avatar in the client lobby.
            host.OnConnect += conn => conn.OnPacket += packet => { if (packet is PlayerJoin) host.SendAllPacket(packet); };
            host.Start();
            try
            {
                TypeAddress(Keys.L, Keys.O, Keys.C, Keys.A, Keys.L, Keys.H, Keys.O, Keys.S, Keys.T, Keys.Enter);
                // Nothing else drives this bare server, so the predicate pumps it on every check.
                F.RunUntil(() => { host.Update(); return GameCore.Core.stateMgr.Get<LobbyMenuClient>().Avatars.GetChildren().Count == 1 && F.FindButton("Ready!") != null; });
                F.Do(() => Assert.Equal("localhost", GameCore.Core.stateMgr.Get<Options>().LastServerPlayed));

                // A LaunchGame from the server moves the guest into the game without making it a
                // host.
                F.Do(() => host.SendAllPacket(new LaunchGame()));
                F.RunUntil(() => { host.Update(); return Global_Core.INGAME; });
                F.Do(() => Assert.False(Global_Core.IsHosting));
            }
            finally
            {
                // Stopped in finally so a failed assertion cannot leave the server open; stopping
                // also drops the guest, which leads to the announcement checked below.
                host.Stop();
            }
            F.RunUntil(() => F.FindButton("Play Multiplayer!") != null);
            F.Do(() => Assert.Contains(AnnouncerManager.Announcements, a => a.Message == "[color:#FF0000]Disconnected[/color] : Server ShutDown!"));
        }

        [Fact]
        public void EmptyOrDeadAddressesKeepThePlayerOnTheMenu()
        {
            TypeAddress(Keys.Enter);
            // An empty address is rejected on the spot with this message, and the panel returns to
            // its normal header shortly after.
            F.Do(() => Assert.Contains("-= Invalid IP Adress =-", F.Texts()));
            F.RunUntil(() => F.Texts().Contains("-= Connect to a Server! =-"), 3);

            F.Type(Keys.L, Keys.O, Keys.C, Keys.A, Keys.L, Keys.H, Keys.O, Keys.S, Keys.T, Keys.Enter);
            // The connection attempt to localhost fails, sending the player back to the main menu;
            // the long limit allows for the attempt to time out.
            F.RunUntil(() => F.FindButton("Play Multiplayer!") != null, 30);
            F.Do(() => Assert.Contains(AnnouncerManager.Announcements, a => a.Message == "[color:#FF0000]Disconnected[/color] : Server Not Found!"));
        }
    }
}
