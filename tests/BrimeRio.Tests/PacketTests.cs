/*
 * Round-trips packets through a fresh packet controller in each test: GenerateData turns a packet
 * into bytes and GeneratePacket turns them back. No game runs here, so these tests stay outside
 * the "Game" collection.
 */
using System.Reflection;
using BrimeRio.Managers;
using BrimeRio.Networking;
using BrimeRio.Networking.Packets;
using Xunit;

namespace BrimeRio.Tests
{
    public class PacketTests
    {
        private static PacketController<GamePackets> NewController()
        {
            // Makes Assembly.GetEntryAssembly return the game's assembly instead of the test
            // runner's while the controller is built.
            Assembly.SetEntryAssembly(typeof(GameCore).Assembly);
            return new PacketController<GamePackets>();
        }

        [Fact]
        public void LobbyJoinPacketSurvivesTheRoundTrip()
        {
            PacketController<GamePackets> packets = NewController();

            BasePacket back = packets.GeneratePacket(packets.GenerateData(new PlayerJoin() { ID = 76561198000000001, Ready = true }));

            PlayerJoin join = Assert.IsType<PlayerJoin>(back);
            // A 64-bit ID above the 32-bit range must come back whole.
            Assert.Equal(76561198000000001UL, join.ID);
            Assert.True(join.Ready);
        }

        [Fact]
        public void ChatAndMinigamePacketsKeepTheirText()
        {
            PacketController<GamePackets> packets = NewController();

            ChatPackage chat = Assert.IsType<ChatPackage>(packets.GeneratePacket(packets.GenerateData(new ChatPackage() { Chat = "Dave : hi", ID = 7, R = 1, G = 2, B = 3 })));
            MinigamePack game = Assert.IsType<MinigamePack>(packets.GeneratePacket(packets.GenerateData(new MinigamePack() { ID_MINIGAME = "DoMath" })));

            Assert.Equal("Dave : hi", chat.Chat);
            Assert.Equal(7UL, chat.ID);
            Assert.Equal("DoMath", game.ID_MINIGAME);
        }

        [Fact]
        public void UnknownHeaderGivesNoPacket()
        {
            // A buffer whose leading byte names no packet yields null rather than throwing.
            Assert.Null(NewController().GeneratePacket(new byte[] { 255, 1, 2 }));
        }
    }
}
