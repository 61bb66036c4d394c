/*
 * A chat line: the sender's ID, the text, and the colour given as separate red, green and blue
 * bytes. There is no alpha byte, so any transparency is lost in transit.
 */
using BrimeRio.Networking;

namespace BrimeRio.Networking.Packets
{
    /// <summary>
    /// The Chat Message contains the sender, the text and its colour
    /// </summary>
    public class ChatPackage : GamePackets
    {
        public ulong ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private ulong _ID;

        public string Chat
        {
            get { return _Chat; }
            set { _Chat = value; }
        }
        /// <summary>
        /// A null message is sent as an empty string and arrives as one.
        /// </summary>
        private string _Chat;

        /// <summary>
        /// Each colour channel is a single byte, 0 to 255.
        /// </summary>
        public byte R
        {
            get { return _R; }
            set { _R = value; }
        }
        private byte _R;

        public byte G
        {
            get { return _G; }
            set { _G = value; }
        }
        private byte _G;

        public byte B
        {
            get { return _B; }
            set { _B = value; }
        }
        private byte _B;

        public ChatPackage()
            : base()
        {
        }
    }
}
