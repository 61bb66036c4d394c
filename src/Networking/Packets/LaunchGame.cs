/*
 * Has no properties, so it carries no fields; the packet type alone signals the launch.
 */
namespace BrimeRio.Networking.Packets
{
    public class LaunchGame : GamePackets
    {
        public LaunchGame()
            : base()
        {
        }
    }
}
