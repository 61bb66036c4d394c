/*
 * Announces a player by ID together with their ready flag; once serialised, the ulong takes 8
 * bytes and the bool 1.
 */
using Lidgren.Network;

namespace BrimeRio.Networking.Packets
{
    public class PlayerJoin : GamePackets
    {
        public ulong ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private ulong _ID;

        public bool Ready
        {
            get { return _Ready; }
            set { _Ready = value; }
        }
        private bool _Ready;

        public PlayerJoin()
            : base()
        {
        }
    }
}
