/*
 * Wraps one Lidgren connection and its peer, turning incoming messages into events and outgoing
 * packets into network messages. Raw messages go in through HandleMessage, which routes status
 * changes to OnConnect or OnDisconnect and passes data through the packet controller to OnPacket.
 * Sending serialises a packet with the same controller. pMgr starts null and must be assigned
 * before any data arrives or any packet is sent.
 */
using System;
using Lidgren.Network;
using BrimeRio.Managers;

namespace BrimeRio.Networking
{
    public class Connection<T>
        where T : BasePacket
    {
        public event Action<BasePacket> OnPacket;
        public event Action OnConnect;
        public event Action<string> OnDisconnect;

        protected NetConnection conn;
        protected NetPeer peer;

        /// <summary>
        /// Converts packets to byte arrays and back, for both sending and receiving.
        /// </summary>
        public PacketController<T> pMgr { get; set; }

        protected bool bConnected;

        public Connection(NetConnection conn, NetPeer peer)
        {
            this.conn = conn;
            this.peer = peer;
            pMgr = null;
            bConnected = false;
        }
        public float GetAverageRoundtripTime()
        {
            return conn.AverageRoundtripTime;
        }
        public System.Net.IPEndPoint GetEndpoint()
        {
            return conn.RemoteEndPoint;
        }

        /// <summary>
        /// Unsubscribes each handler in turn, leaving all three events with no listeners.
        /// </summary>
        public void ClearEvents()
        {
            if (OnPacket != null)
                foreach (Action<BasePacket> action in OnPacket.GetInvocationList())
                    OnPacket -= action;
            if (OnConnect != null)
                foreach (Action action in OnConnect.GetInvocationList())
                    OnConnect -= action;
            if (OnDisconnect != null)
                foreach (Action<string> action in OnDisconnect.GetInvocationList())
                    OnDisconnect -= action;
        }

        /// <summary>
        /// Lets a caller find which wrapper belongs to the connection an incoming message came
        /// from.
        /// </summary>
        public bool Matches(NetConnection other)
        {
            return conn == other;
        }

        public void HandlePacket(BasePacket pkt)
        {
            if (OnPacket != null)
                OnPacket.Invoke(pkt);
        }

        /// <summary>
        /// Only Connected and Disconnected raise events; for Disconnected, the next value in the
        /// message is read as the reason string.
        /// </summary>
        public void HandleStatus(NetConnectionStatus status, NetIncomingMessage msg)
        {
            switch (status)
            {
                case NetConnectionStatus.Connected:
                    if (OnConnect != null)
                        OnConnect.Invoke();
                    break;

                case NetConnectionStatus.Disconnected:
                    if (OnDisconnect != null)
                        OnDisconnect.Invoke(msg.ReadString());
                    break;
            }
        }

        /// <summary>
        /// Lets a subclass choose the channel as well as the delivery method.
        /// </summary>
        protected void SendPacket(BasePacket pkt, NetDeliveryMethod method, int channel)
        {
            var om = peer.CreateMessage();
            byte[] data = pMgr.GenerateData(pkt);
            om.Write (data, 0, data.Length);
            conn.SendMessage(om, method, channel);
        }

        public void Disconnect(string reason)
        {
            conn.Disconnect(reason);
        }

        public void Disconnect()
        {
            // Sends an empty reason string.
            Disconnect("");
        }

        public void HandleMessage(NetIncomingMessage msg)
        {
            switch (msg.MessageType)
            {
                case NetIncomingMessageType.StatusChanged:
                    // A status-change message starts with the status as one byte, so it is read
                    // before HandleStatus reads anything further.
                    NetConnectionStatus status = (NetConnectionStatus)msg.ReadByte();
                    HandleStatus(status, msg);
                    break;

                case NetIncomingMessageType.Data:
                    // The whole message body is handed to the packet controller to rebuild a
                    // packet.
                    var pkt = pMgr.GeneratePacket(msg.ReadBytes(msg.LengthBytes));
                    HandlePacket(pkt);
                    break;
            }
        }

        /// <summary>
        /// Always sends on channel 0, and the outgoing message is sized to the data up front.
        /// </summary>
        public void SendPacket(BasePacket pkt, NetDeliveryMethod Delivery = NetDeliveryMethod.ReliableOrdered)
        {
            byte[] data = pMgr.GenerateData(pkt);
            NetOutgoingMessage om;
            om = peer.CreateMessage(data.Length);
            om.Write(data);
            conn.SendMessage(om, Delivery, 0);
        }
    }
}
