/*
 * Wraps a Lidgren client peer as a typed packet connection. Connect starts the peer and begins
 * connecting. Update must then be called regularly to drain incoming messages into the base
 * connection's handler.
 */
using System;
using Lidgren.Network;

namespace BrimeRio.Networking
{
    public class Client<T>:Connection<T> where T : BasePacket
    {
        NetClient ClientPeer;

        public static Client<T> Connect(string ip, int port, Managers.PacketController<T> mgrPacket, string ConfigName = "SteamWare")
        {
            // Peers only connect when they share this application identifier. Lidgren reads the
            // timeout and ping interval in seconds.
            NetPeerConfiguration config = new NetPeerConfiguration(ConfigName) { ConnectionTimeout = 10, PingInterval = 1 };
            NetClient client = new NetClient(config);
            client.Start();

            // Connect returns before the connection is made; the outcome arrives later as a
            // StatusChanged message in Update.
            NetConnection connection = client.Connect(ip, port);

            return new Client<T>(client,connection)
            {
                pMgr = mgrPacket
            };
        }

        public Client(NetClient cl, NetConnection cn):base(cn,cl)
        {
            ClientPeer = cl;
        }

        public void Update()
        {
            NetIncomingMessage msg;

            while ((msg = ClientPeer.ReadMessage()) != null)
            {
                switch (msg.MessageType)
                {
                    case NetIncomingMessageType.VerboseDebugMessage:
                    case NetIncomingMessageType.DebugMessage:
                    case NetIncomingMessageType.WarningMessage:
                    case NetIncomingMessageType.ErrorMessage:
                        Console.WriteLine(msg.ReadString());
                        break;

                    case NetIncomingMessageType.Data:
                        HandleMessage(msg);
                        break;

                    case NetIncomingMessageType.StatusChanged:
                        HandleMessage(msg);
                        break;

                    default:
                        Console.WriteLine("Unhandled type: " + msg.MessageType);
                        break;
                }

                // Every message is recycled once handled, so HandleMessage must not keep a
                // reference to it.
                ClientPeer.Recycle(msg);
            }
        }
    }
}
