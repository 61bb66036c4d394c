/*
 * Reports a player's ping by ID. Ms is a byte, so only values from 0 to 255 fit.
 */
namespace BrimeRio.Networking.Packets
{
    public class PingPacket : GamePackets
    {
        public ulong ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private ulong _ID;

        public byte Ms
        {
            get { return _MS; }
            set { _MS = value; }
        }

        private byte _MS;

        public PingPacket()
            : base()
        {
        }
    }
}
