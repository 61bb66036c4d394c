/*
 * Holds a colour for a UI element built on Base, opaque blue until SetColor replaces it; GetColor
 * returns it, and Render here draws nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using BrimeRio.Entities;
using BrimeRio.Managers;

namespace BrimeRio.UI
{
    public class Panel : Base
    {
        /// <summary>
        /// Opaque blue: red 0, green 0, blue 255, alpha 255.
        /// </summary>
        private Color _color = new Color(0,0,255,255);

        public Panel(Base Parent = null)
            : base(Parent)
        {
        }

        public void SetColor(Color color)
        {
            _color = color;
        }

        public Color GetColor()
        {
            return _color;
        }

        public override void Render(SpriteBatch batch)
        {
        }
    }
}
