/*
 * Runs the host side of a lobby. Activation starts a Server on a background thread, and Think then
 * connects the local client to it once that thread ends. Join, chat, seed and ready packets from
 * connected players are relayed to every registered connection in PlayerConn. When all players are
 * ready, a once-per-tick countdown runs. At its end, SendStart hands the server, the connection
 * map and the client to the IngameHost state, rewires each connection's events to it, and sends
 * LaunchGame.
 */
using BrimeRio.Networking;
using BrimeRio.Networking.Packets;
using BrimeRio.UI;
using BrimeRio.Managers;
using BrimeRio.Steam;

using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Threading;

using Lidgren.Network;

namespace BrimeRio.Gamestate.FSM
{
    public class LobbyMenuHost : LobbyMenuClient
    {
        #region Private Vars
        /// <summary>
        /// The server is created on the worker thread in ServerStart and cleared in OnDeactivate.
        /// </summary>
        public Server svrHost;
        /// <summary>
        /// Holds only connections that sent an accepted PlayerJoin, mapped to their player ID.
        /// Every relay goes to these keys, and the same dictionary instance is later shared with
        /// IngameHost.
        /// </summary>
        Dictionary<Connection<GamePackets>, ulong> PlayerConn;
        /// <summary>
        /// This is the connection whose join ID equals the local SteamID, and it is skipped when
        /// PlayerReady changes are relayed.
        /// </summary>
        public Connection<GamePackets> Hoster;
        /// <summary>
        /// Runs ServerStart, and Think polls IsAlive to know when the server start has finished.
        /// </summary>
        private Thread thread;
        private Timer CountDown;
        private Timer PingTimer;
        /// <summary>
        /// The countdown is reset to 3 whenever it completes or is cancelled.
        /// </summary>
        private int CountdownSeconds = 3;
        /// <summary>
        /// Set when a countdown is created, so that an un-ready change only broadcasts a cancel
        /// message if a countdown had been started.
        /// </summary>
        private bool WasRunning;
        #endregion
        #region Overrides
        public override void OnActivate()
        {
            // A server that is assigned but closed to new connections is reopened; SendStart is
            // what toggles it closed.
            if (svrHost != null && !svrHost.IsOpen)
                svrHost.ToggleOpen();
            this.IsHost = true;
            this.HostIP = "localhost";
            // PingTimer drives SendPing and is stopped in OnDeactivate.
            PingTimer = Timer.Create(-1, 1f, SendPing);
            // The map is created before the server thread starts, because the connection handlers
            // read it.
            PlayerConn = new Dictionary<Connection<GamePackets>, ulong>();
            base.OnActivate();
            thread = new Thread(ServerStart);
            thread.Start();
        }
        /// <summary>
        /// Sweet server Goodness!
        /// </summary>
        public void ServerStart()
        {
            svrHost = new Server();
            svrHost.OnConnect += svrHost_OnConnect;
            // If Start throws, the server is stopped and the state machine moves to MainMenu from
            // this worker thread.
            try
            {
                svrHost.Start();
            }
            catch
            {
                svrHost.Stop("Server ShutDown!");
                G.stateMgr.FSMTransist<MainMenu>();
            }
        }
        /// <summary>
        /// Each new connection gets handlers that capture it, so the per-player methods know which
        /// connection an event came from.
        /// </summary>
        private void svrHost_OnConnect(Connection<GamePackets> conn)
        {
            conn.OnConnect += () => PlayerOnConnect(conn);
            conn.OnDisconnect += (Msg) => PlayerOnDisconnect(conn, Msg);
            conn.OnPacket += (packet) =>
                PlayerOnPacket(conn, packet);
        }
        /// <summary>
        /// Rejects the connection when no slot in Players is null. Otherwise it sends the newcomer
        /// one PlayerJoin per existing player, with that player's ready flag. The connection is not
        /// added to PlayerConn here; that waits for its own PlayerJoin.
        /// </summary>
        private void PlayerOnConnect(Connection<GamePackets> conn)
        {
            bool CanConnect = false;
            for (int i = 0; i < Players.Length; i++)
            {
                if (Players[i] == null)
                {
                    CanConnect = true;
                    break;
                }
            }
            if (!CanConnect)
            {
                conn.Disconnect("Lobby is full.");
                return;
            }
            for (int i = 0; i < Players.Length; i++)
            {
                if (Players[i] != null)
                    conn.SendPacket(new PlayerJoin() { ID = Players[i].ID, Ready=Players[i].IsReady }, NetDeliveryMethod.ReliableOrdered);
            }

        }
        /// <summary>
        /// Only registered connections trigger a broadcast. The entry is removed first, so the
        /// PlayerLeave and the red system chat line go only to the remaining players. Chat ID 0
        /// marks server-generated lines, since PlayerOnPacket rejects 0 as a player ID.
        /// </summary>
        private void PlayerOnDisconnect(Connection<GamePackets> conn, string Msg)
        {
            if (PlayerConn.ContainsKey(conn))
            {
                ChatPackage leftMessage = new ChatPackage();
                leftMessage.Chat = "A Player Left the game!";
                leftMessage.ID = 0;
                leftMessage.R = 255;
                leftMessage.G = 0;
                leftMessage.B = 0;
                PlayerLeave pl = new PlayerLeave() {  ID = PlayerConn[conn] };
                PlayerConn.Remove(conn);
                foreach (var peer in PlayerConn.Keys)
                {
                    peer.SendPacket(pl, NetDeliveryMethod.ReliableOrdered);
                    peer.SendPacket(leftMessage, NetDeliveryMethod.ReliableOrdered);
                }
            }
        }
        /// <summary>
        /// Each packet type is checked by its own if, so one packet is handled by at most the
        /// branch matching its type.
        /// </summary>
        public void PlayerOnPacket(Connection<GamePackets> conn, BasePacket packet)
        {
            if (packet is PlayerJoin)
            {
                PlayerJoin pl = packet as PlayerJoin;
                // A second PlayerJoin from an already registered connection is ignored.
                if (PlayerConn.ContainsKey(conn))
                    return;
                // An ID is refused if it is already mapped to another connection or already
                // present in the Players array.
                if (PlayerConn.ContainsValue(pl.ID))
                {
                    conn.Disconnect("User with this id already is in the lobby!");
                    return;
                }
                for (int i = 0; i < Players.Length; i++)
                {
                    if (Players[i] != null && Players[i].ID == pl.ID)
                    {
                        conn.Disconnect("User with this id already is in the lobby!");
                        return;
                    }
                }
                if (pl.ID == 0)
                {
                    conn.Disconnect("Invalid steam id!");
                    return;
                }
                // The join is registered and then rebroadcast to every registered connection,
                // including the sender.
                PlayerConn.Add(conn, pl.ID);
                if (pl.ID == SteamStart.SteamID)
                    Hoster = conn;
                foreach (var peer in PlayerConn.Keys)
                    peer.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
            }
            // SyncSeed and chat packets are relayed unchanged to every registered connection.
            if(packet is SyncSeed)
            {
                foreach (var peer in PlayerConn.Keys)
                    peer.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
            }
            if (packet is ChatPackage)
            {
                ChatPackage p = packet as ChatPackage;
                foreach (var peer in PlayerConn.Keys)
                    peer.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
            }
            if(packet is PlayerReady)
            {
                PlayerReady p = packet as PlayerReady;
                ulong senderID;
                // A ready change is accepted only from a registered connection whose own ID
                // matches the packet, so one connection cannot toggle another player's state.
                if (!PlayerConn.TryGetValue(conn, out senderID) || senderID != p.ID)
                    return;
                ChatPackage cs = new ChatPackage();
                foreach(var peer in PlayerConn.Keys)
                {
                    // Every registered connection except Hoster receives the ready change.
                    if(peer != Hoster)
                        peer.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
                }


                // The countdown starts only if every non-null player is ready after applying this
                // change. For example, with three players and two ready, a Ready=true from the
                // third starts it. If every slot is null, startCount stays true.
                bool startCount = true;
                for(int i = 0; i < Players.Length; i++)
                {
                    if (Players[i] != null)
                    {
                        if (Players[i].ID == p.ID)
                        {
                            Players[i].IsReady = p.Ready;
                        }
                        if (!Players[i].IsReady)
                            startCount = false;
                    }
                }
                if (startCount)
                {
                    // Any running countdown is stopped before a new one is created, so only one
                    // timer ticks CountdownTick.
                    if (CountDown != null)
                        CountDown.Stop();
                    CountDown = Timer.Create(-1, 1f, CountdownTick);
                    WasRunning = true;
                } else if(WasRunning)
                {
                    CountdownSeconds = 3;
                    cs = new ChatPackage();
                    cs.Chat = "Game Start Canceled!";
                    cs.ID = 0;
                    cs.R = 90;
                    cs.G = 90;
                    cs.B = 90;
                    foreach (var peer in PlayerConn.Keys)
                        peer.SendPacket(cs, NetDeliveryMethod.ReliableOrdered);
                    CountDown.Stop();
                    WasRunning = false;

                }
                UpdatePlayerReady();
            }
        }
        /// <summary>
        /// Starting from 3, the first three ticks announce 3, 2 and 1 seconds. The fourth tick
        /// finds 0, resets the value to 3, stops the timer and calls SendStart.
        /// </summary>
        private void CountdownTick()
        {
            if (CountdownSeconds > 0)
            {
                ChatPackage cs = new ChatPackage();
                cs.Chat = "Starting Game in " + CountdownSeconds + " seconds!";
                cs.ID = 0;
                cs.R = 255;
                cs.G = 155;
                cs.B = 0;
                this.CountdownSeconds--;
                foreach (var peer in PlayerConn.Keys)
                {
                    peer.SendPacket(cs , NetDeliveryMethod.ReliableOrdered);
                }
            }
            else if (CountdownSeconds <= 0)
            {
                CountdownSeconds = 3;
                CountDown.Stop();
                SendStart();


            }
        }
        /// <summary>
        /// Closes the server to new connections and sets IsLaunching, so OnDeactivate leaves the
        /// server running for IngameHost. ClearEvents drops the lobby handlers on each connection
        /// before IngameHost's are attached. Detaching OnConnect at the end stops the lobby from
        /// handling further connections.
        /// </summary>
        public void SendStart()
        {
            if (svrHost != null && svrHost.IsOpen)
                svrHost.ToggleOpen();
            IsLaunching = true;
            IngameHost host = G.stateMgr.Get<IngameHost>();
            host.svrHost = svrHost;
            host.PlayerConn = PlayerConn;
            host.GameClient = GameClient;
            host.GameClient.OnDisconnect += host.GameClient_OnDisconnect;
            host.GameClient.OnPacket += host.GameClient_OnPacket;
            foreach (var conn in host.PlayerConn.Keys)
            {
                conn.ClearEvents();
                conn.OnDisconnect += (Msg) => host.PlayerOnDisconnect(conn, Msg);
                conn.OnPacket += (packet) => host.PlayerOnPacket(conn, packet);
            }
            foreach (var peer in PlayerConn.Keys)
            {
                foreach (var target in PlayerConn.Keys)
                {
                    LaunchGame launch = new LaunchGame();
                    target.SendPacket(launch, NetDeliveryMethod.ReliableOrdered);
                }
            }
            svrHost.OnConnect -= svrHost_OnConnect;
        }

        /// <summary>
        /// Kills the sweet server.
        /// </summary>
        public override void OnDeactivate()
        {
            // The server is stopped only when no launch is in progress, because after SendStart it
            // belongs to IngameHost.
            PingTimer.Stop();
            if (svrHost != null)
            {
                svrHost.OnConnect -= svrHost_OnConnect;
                if(!IsLaunching)
                    svrHost.Stop("Server ShutDown!");
                svrHost = null;
            }
            base.OnDeactivate();
        }
        /// <summary>
        /// For each registered peer, its average round-trip time is converted from seconds to
        /// milliseconds, rounded and clamped to 0..255 to fit a byte. It is then sent unreliably to
        /// every registered connection, so n connections produce n*n packets. For example, 0.0437 s
        /// becomes 44, and 0.3 s becomes 255.
        /// </summary>
        public void SendPing()
        {
            foreach (var peer in PlayerConn.Keys)
            {
                foreach (var target in PlayerConn.Keys)
                {
                    PingPacket pingPacket = new PingPacket();
                    pingPacket.ID = PlayerConn[peer];
                    pingPacket.Ms = (byte)MathHelper.Clamp((int)Math.Round((peer.GetAverageRoundtripTime() * 1000.0f), 0), 0, 255);
                    target.SendPacket(pingPacket, NetDeliveryMethod.Unreliable);
                }
            }
        }
        public override void Think(float delta)
        {
            base.Think(delta);

            // Once the start thread has ended, the menu is shown and the local client connects a
            // single time; clearing thread prevents a repeat.
            if (thread != null && !thread.IsAlive)
            {
                this.ShowMenu();
                this.ConnectToServer();
                thread = null;
            }
            if(svrHost != null)
                svrHost.Update();
        }
        #endregion
    }
}
