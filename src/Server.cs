/*
 * Hosts the game on a Lidgren NetServer and routes incoming messages to per-peer Connection
 * objects. Update must be called regularly to drain the message queue. Status changes create,
 * update or drop a connection, data messages go to that peer's HandleMessage, and log messages are
 * written to debug output. New peers are accepted only while IsOpen is true, so closing admission
 * keeps the existing peers playing. SendAllPacket broadcasts one packet to every tracked
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Lidgren.Network;
using Microsoft.Xna.Framework;
using BrimeRio.Networking;
using BrimeRio.Networking.Packets;
using BrimeRio.Managers;
using BrimeRio.Settings;
using BrimeRio.Steam;
using BrimeRio.Entities;

namespace BrimeRio
{
    public class Server
    {
        private NetPeerConfiguration config;
        private NetServer server;

        /// <summary>
        /// Maps each Lidgren connection to its wrapper; only peers accepted while open are added,
        /// and each is removed on Disconnected.
        /// </summary>
        private Dictionary<NetConnection, Connection<GamePackets>> dctConnections;

        private Action<Connection<GamePackets>> ConnectHandlers = null;

        private bool open = false;

        public event Action<Connection<GamePackets>> OnConnect
        {
            add { ConnectHandlers += value; }
            remove { ConnectHandlers -= value; }
        }
        public bool IsOpen
        {
            get { return open; }
            private set { open = value; }
        }

        public Server()
        {
            // Clients must use the same application identifier string for Lidgren to let them
            // connect on port 31115.
            config = new NetPeerConfiguration("SteamWare");
            config.Port = 31115;
            config.EnableUPnP = false;
            config.AcceptIncomingConnections = true;
            // Lidgren measures these in seconds: a peer silent for 10 seconds times out, and pings
            // go out every second.
            config.ConnectionTimeout = 10;
            config.PingInterval = 1;

            server = new NetServer(config);
            dctConnections = new Dictionary<NetConnection, Connection<GamePackets>>();
        }

        public void ToggleOpen()
        {
            // This only controls whether new peers are admitted; the socket keeps running either
            // way.
            IsOpen = !IsOpen;
        }

        public void Start()
        {
            IsOpen = true;
            server.Start();
        }

        public void Stop(string message = "Server ShutDown!")
        {
            IsOpen = false;
            server.Shutdown(message);
        }

        public void Update()
        {
            NetIncomingMessage msgIn;

            while ((msgIn = server.ReadMessage()) != null)
            {
                switch (msgIn.MessageType)
                {
                    case NetIncomingMessageType.DebugMessage: { Debug.WriteLine(msgIn.ReadString()); break; }
                    case NetIncomingMessageType.ErrorMessage: { Debug.WriteLine(msgIn.ReadString()); break; }
                    case NetIncomingMessageType.WarningMessage: { Debug.WriteLine(msgIn.ReadString()); break; }
                    case NetIncomingMessageType.VerboseDebugMessage: { Debug.WriteLine(msgIn.ReadString()); break; }
                    case NetIncomingMessageType.StatusChanged:
                        {
                            // The first byte of a StatusChanged message holds the new connection
                            // status.
                            NetConnectionStatus Status = (NetConnectionStatus)msgIn.ReadByte();

                            if (Status == NetConnectionStatus.Connected)
                            {
                                if (IsOpen)
                                {
                                    Connection<GamePackets> conn = new Connection<GamePackets>(msgIn.SenderConnection, server);
                                    // The connection gets the shared packet manager before any
                                    // OnConnect handler sees it.
                                    conn.pMgr = GameCore.Core.pkMgr; 
                                    dctConnections.Add(msgIn.SenderConnection, conn);
                                    if (ConnectHandlers != null) ConnectHandlers(conn);
                                }
                                else
                                {
                                    // Peers connecting while closed are refused with this reason
                                    // and never get a Connection entry.
                                    msgIn.SenderConnection.Deny("Sorry The Server Already Started!");
                                }
                            }
                            // This runs after the add above, so a newly accepted peer's wrapper
                            // also receives its Connected status.
                            if (dctConnections.ContainsKey(msgIn.SenderConnection))
                                dctConnections[msgIn.SenderConnection].HandleStatus(Status, msgIn);

                            // Removal comes after HandleStatus so the wrapper still sees its own
                            // Disconnected status.
                            if (Status == NetConnectionStatus.Disconnected)
                                dctConnections.Remove(msgIn.SenderConnection);

                            break;
                        }
                    case NetIncomingMessageType.Data:
                        {
                            if (dctConnections.ContainsKey(msgIn.SenderConnection))
                                dctConnections[msgIn.SenderConnection].HandleMessage(msgIn);
                            break;
                        }
                    default:
                        {
                            Debug.WriteLine("Unhandled type " + msgIn.MessageType);
                            break;
                        }
                }
                // Returns the message to Lidgren's pool; it must not be read after this.
                server.Recycle(msgIn);
            }
        }

        public void SendAllPacket(BasePacket pkt, NetDeliveryMethod Delivery = NetDeliveryMethod.ReliableOrdered)
        {
            // Defaults to reliable ordered delivery, so each peer receives these packets in send
            // order.
            foreach (Connection<GamePackets> conn in dctConnections.Values)
                conn.SendPacket(pkt, Delivery);
        }
    }
}
