/*
 * Extends the client state so the hosting machine plays as well as serves. It sets IsHosting,
 * schedules recurring ping and seed broadcasts, and starts games after two seconds. PlayerOnPacket
 * relays gameplay packets to every connection and passes each packet to the current minigame.
 * ClockPack and SetTimer drive a server-side countdown that SendTime broadcasts tick by tick.
 * PlayerConn maps each connection to its player ID and is read by every broadcast loop.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BrimeRio.Networking;
using Steam4NET;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Managers;
using Microsoft.Xna.Framework.Input;
using Lidgren.Network;
using BrimeRio.Networking.Packets;
using BrimeRio.UI;
using BrimeRio.MiniGames;
namespace BrimeRio.Gamestate.FSM
{
    // Called when starting as Server.
    public class IngameHost : IngameClient //Inherits IngameClient so it can play too!
    {
        /// <summary>
        /// Countdown seconds left on the host; SendTime sends this value and then decrements it.
        /// </summary>
        public float Time = 0f;
        public Server svrHost;
        /// <summary>
        /// Each connection's player ID; SendSeed, SendTime, StartGames and SendTick all send to its
        /// keys.
        /// </summary>
        public Dictionary<Connection<GamePackets>, UInt64> PlayerConn;
        public Timer TickTimer;
        
        public Timer ClockTimer;
        public Timer SeedTimer;

        public override void OnActivate()
        {
            base.OnActivate();
            // Set after base.OnActivate, which clears it.
            Global_Core.IsHosting = true;
            // Pings go out every second and the seed every three seconds.
            TickTimer = Timer.Create(-1, 1f, SendTick);
            SeedTimer = Timer.Create(-1, 3f, SendSeed);

            // StartGame reaches clients two seconds after activation; each client then starts the
            // default start minigame.
            Timer.Simple(2f, StartGames);

            Global_Core.GameServer = svrHost;
        }
        public void SendSeed() {

            SyncSeed packet = new SyncSeed();
            packet.SEED = Global_Core.SEED;
            foreach (Connection<GamePackets> conn in PlayerConn.Keys)
            {
                conn.SendPacket(packet, NetDeliveryMethod.Unreliable);
            }
        }
        public void PlayerOnPacket(Connection<GamePackets> conn, BasePacket packet)
        {

            if (packet is ClockPack)
            {
                ClockPack c = (packet as ClockPack);
                Time = c.Time;
                // A new ClockPack replaces any running countdown instead of adding a second timer.
                if (ClockTimer != null)
                    ClockTimer.Stop();
                // Ticks every c.Speed seconds, e.g. 0.6 for a three-second total.
                ClockTimer = Timer.Create(-1, c.Speed, SendTime);
            }
            if (packet is SetTimer) {
                // SetTimer only changes the value; the current timer keeps its interval.
                SetTimer c = (packet as SetTimer);
                Time = c.Time;
            }
            // The listed gameplay packets are rebroadcast reliably through svrHost. Clock packets
            // are not in the list, since SendTime sends its own.
            if (packet is PlayerDt || packet is PlayerMove || packet is SyncSeed || packet is EntitieMovement || packet is SpawnEntitie || packet is CollidedWith || packet is PlayerKeyPress || packet is PlayerFreeze || packet is MinigameEnded || packet is MinigameChatFailed || packet is RemoveProj || packet is CreateMissile || packet is MinigamePack || packet is SteamMessage || packet is IsIdle || packet is ProjectData)
            {
                svrHost.SendAllPacket(packet, NetDeliveryMethod.ReliableOrdered);
            }
            if (MinigameManager.CurrentMiniGame != null) MinigameManager.CurrentMiniGame.OnPacket(packet);

        }
        public void SendTime() {
            ClockPack p = new ClockPack();
            // The value is sent before it is decremented, so clients receive 0 as the last tick,
            // which ends the round in Clock.SyncTime. For example, Time 3 sends 3, 2, 1 and 0,
            // then stops.
            p.Time = Time;
            foreach (Connection<GamePackets> conn in PlayerConn.Keys)
            {
                conn.SendPacket(p, NetDeliveryMethod.Unreliable);
            }
            if (Time > 0) {
                Time -= 1;
            } else {
                ClockTimer.Stop();
                Time = 0;
            }
        }
        public void PlayerOnDisconnect(Connection<GamePackets> conn, string Msg)
        {
            PlayerLeave packet = new PlayerLeave();
            // The ID is read before the connection is removed from the map.
            packet.ID = PlayerConn[conn];
           
           PlayerConn.Remove(conn);
            foreach (Connection<GamePackets> peer in PlayerConn.Keys)
            {
                peer.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
            }

            


        }

        public override void Think(float delta)
        {
            base.Think(delta);
            if (svrHost != null) svrHost.Update();

            // Minigame logic is updated only on the host, and only while the clock is initialized.
            if (MinigameManager.Clk.IsInit) MinigameManager.Update();
        }
        public void StartGames() {
            foreach (Connection<GamePackets> conn in PlayerConn.Keys)
            {
                StartGame packet = new StartGame();
                conn.SendPacket(packet,NetDeliveryMethod.ReliableOrdered);
            }

        }
        public void SendTick() {
            foreach (Connection<GamePackets> peer in PlayerConn.Keys)
            {
                // For each player's round trip, one packet goes to every connection, so n players
                // cost n² packets per tick.
                foreach (Connection<GamePackets> conn in PlayerConn.Keys)
                {
                    PingPacket pingPacket = new PingPacket();
                    pingPacket.ID = PlayerConn[peer];
                    // Round-trip seconds become milliseconds clamped to 0–255 to fit a byte: 0.083
                    // s gives 83 and 0.4 s gives 255.
                    pingPacket.Ms = (byte)MathHelper.Clamp(((int)Math.Round(peer.GetAverageRoundtripTime() * 1000, 0)), 0, 255);
                    conn.SendPacket(pingPacket, NetDeliveryMethod.Unreliable);

                }
            }

        }

        public override void Render(RenderStage stage)
        {
            base.Render(stage);
        }

    }

}
