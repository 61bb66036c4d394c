/*
 * A GamePackets subtype that holds one ulong in a private field, read and written through STEAM_ID
 * with no checks.
 */
namespace BrimeRio.Networking.Packets
{

    public class PlayerDisconnect : GamePackets
    {
        private ulong ID;

        public ulong STEAM_ID
        {
            get { return ID; }
            set { ID = value; }
        }
    }
   
}
