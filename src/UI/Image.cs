/*
 * GUI element that draws a texture, or a source rectangle of one, stretched into its bounds with a
 * tint and an optional rotation. The texture comes either by key from the GUI content table or as
 * a ready Texture2D. Both setters reset the source rectangle to the whole texture, so SetRectangle
 * must be called after them to crop.
 */
using BrimeRio.Managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace BrimeRio.UI
{
    public class Image : Base
    {
        private Texture2D _Image;
        private Rectangle _Source;
        private float Rotation = 0.0f;
        private Color _color = Color.White;
        public bool HasMouse = false;
        public ulong SteamID;
        public string Texture { get; set; }

        public Image(Base Parent = null)
            : base(Parent)
        {
        }

        /// <summary>
        /// Throws if the key is not in ContentController.GUI; the key is kept in Texture.
        /// </summary>
        public void SetTexture(string Image)
        {
            Texture = Image;
            _Image = ContentController.GUI[Image];
            _Source = new Rectangle(0, 0, _Image.Width, _Image.Height);
        }


        /// <summary>
        /// Reads the texture's size at once, so the texture must be non-null.
        /// </summary>
        public void SetTexture2D(Texture2D Text)
        {
            _Image = Text;
            _Source = new Rectangle(0, 0, _Image.Width, _Image.Height);
        }

        public void SetRectangle(Rectangle Source)
        {
            _Source = Source;
        }

        public void SetColor(Color color)
        {
            _color = color;
        }

        public Color GetColor()
        {
            return _color;
        }

        public Rectangle GetRectangle()
        {
            return _Source;
        }

        public Texture2D GetTexture()
        {
            return _Image;
        }

        public float GetRotation()
        {
            return Rotation;
        }

        public void SetRotation(float Rot)
        {
            // Wraps the angle into one turn and keeps its sign: 7 gives about 0.717, and -1 stays
            // -1.
            Rotation = Rot % MathHelper.TwoPi;
        }

        public override void Render(SpriteBatch batch)
        {
            if (_Image != null)
            {
                // With no rotation, the origin is the top-left corner, so the image fills the
                // element's bounds exactly.
                if (Rotation == 0f)
                {
                    batch.Draw(
                    _Image,
                    new Rectangle(AbsX(), AbsY(), GetWidth(), GetHeight()),
                    _Source,
                    _color,
                    Rotation,
                    Vector2.Zero,
                    SpriteEffects.None,
                    1);
                }
                else
                {
                    // The origin is the centre of the source rectangle, and the destination
                    // position is where that centre is placed, so a rotated image is centred on
                    // (AbsX, AbsY) rather than starting there.
                    batch.Draw(
                    _Image,
                    new Rectangle(AbsX(), AbsY(), GetWidth(), GetHeight()),
                    _Source,
                    _color,
                    Rotation,
                    new Vector2(_Source.Width / 2, _Source.Height / 2),
                    SpriteEffects.None,
                    1);
                }
            }
        }

        /// <summary>
        /// Uses the full texture size, not the source rectangle.
        /// </summary>
        public override void SizeToContents()
        {
            if (_Image != null)
                SetSize(_Image.Width, _Image.Height);
        }

    }
}
