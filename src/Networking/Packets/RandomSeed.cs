/*
 * A GamePackets subtype that holds one int in a private field, read and written through SEED with
 * no checks.
 */
namespace BrimeRio.Networking.Packets
{
 
    public class RandomSeed : GamePackets
    {
        private int SEED_N;

        public int SEED
        {
            get { return SEED_N; }
            set { SEED_N = value; }
        }
    }
 
}
