/*
 * Draws a ping icon tinted by the last reported latency, starting red until a value arrives.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Managers;

namespace BrimeRio.UI
{
    public class Ping : Base
    {
        Color PingColor;
        Texture2D Icon;
        public Ping(Base Parent = null) : base(Parent)
        {
            Icon = ContentController.Textures["ping_icon"];
            PingColor = Color.Red;
        }
        /// <summary>
        /// Values above 180 give red, 81 to 180 give orange, and 0 to 80 give green. A negative
        /// value leaves the previous colour unchanged.
        /// </summary>
        public void RecievePing(int PingTime)
        {
            if (PingTime > 180)
            {
                PingColor = Color.Red;
            }
            else if (PingTime <= 180 && PingTime > 80)
            {
                PingColor = Color.Orange;
            }
            else if (PingTime <= 80 && PingTime >= 0)
            {
                PingColor = Color.Green;
            }
        }
        public override void Render(SpriteBatch batch)
        {
            batch.Draw(Icon, new Rectangle(AbsX(), AbsY(), Icon.Width, Icon.Height), PingColor);
        }

    }
}
