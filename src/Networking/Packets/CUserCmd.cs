/*
 * Game packet that carries a KeysDown byte array.
 */
using Microsoft.Xna.Framework;


namespace BrimeRio.Networking.Packets
{
    public class CUserCmd : GamePackets
    {
        byte[] keysDown;

        public byte[] KeysDown { get { return keysDown; } set { keysDown = value; } }
    }
}
