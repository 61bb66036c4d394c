/*
 * Tells that the player with this ID has left; it serialises to 8 bytes.
 */
namespace BrimeRio.Networking.Packets
{
    public class PlayerLeave : GamePackets
    {
        public ulong ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private ulong _ID;

        public PlayerLeave()
            : base()
        {
        }
    }
}
