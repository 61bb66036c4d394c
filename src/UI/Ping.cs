using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Managers;

namespace BrimeRio.UI
{
    public class Ping : Base
    {
        Color Colo;
        Texture2D Temp;
        public Ping(Base Parent = null) : base(Parent)
        {
            Temp = ContentController.Textures["ping_icon"];
            Colo = Color.Red;
        }
        public void RecievePing(int Pig)
        {
            if (Pig > 180)
            {
                Colo = Color.Red;
            }
            else if (Pig <= 180 && Pig > 80)
            {
                Colo = Color.Orange;
            }
            else if (Pig <= 80 && Pig >= 0)
            {
                Colo = Color.Green;
            }
        }
        public override void Render(SpriteBatch batch)
        {
            batch.Draw(Temp, new Rectangle(AbsX(), AbsY(), Temp.Width, Temp.Height), Colo);
        }

    }
}
