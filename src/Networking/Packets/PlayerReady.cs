/*
 * Carries a player's ID and their new ready state, an 8-byte ulong and a 1-byte bool.
 */
namespace BrimeRio.Networking.Packets
{
    public class PlayerReady : GamePackets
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

        public PlayerReady()
            : base()
        {
        }


    }
}
