/*
 * GUI element that draws one string in a chosen font and colour inside its bounds, optionally
 * centred horizontally, vertically or both. The font comes from the shared font table, from the
 * temporary content manager, or from the game's content loader under the Fonts folder. Nothing is
 * drawn until both the font and the text are set. SizeToContents fits the bounds to the measured
 * text.
 */
using BrimeRio;
using BrimeRio.Managers;
using BrimeRio.Gamestate.FSM;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace BrimeRio.UI
{
    // Render centres on CenterH and CenterV; the other members place nothing of their own
    [System.Flags]
    public enum Alignment
    {
        Left = 0,
        CenterH = 1,
        CenterV = 2,
        Bottom = 4,
        CenterX = CenterH,
        BottomLeft = Bottom | Left,
        /// <summary>
        /// CENTER and CenterMiddle are the same value, 3, so either name sets both centring flags.
        /// </summary>
        CENTER = CenterH | CenterV,
        CenterMiddle = CenterH | CenterV
    }

    public class Label : Base
    {
        private string _Text;
        private SpriteFont _Font;
        private Color _color = Color.White;
        private Alignment _Align = Alignment.Left;

        public Label(Base Parent = null)
            : base(Parent)
        {
        }

        public void SetText(string Text)
        {
            _Text = Text;
        }

        /// <summary>
        /// Loads through the game's content manager rather than from the font table.
        /// </summary>
        public void SetText(string Text, string Font)
        {
            _Text = Text;
            _Font = G.Content.Load<SpriteFont>("Fonts/" + Font);
        }

        /// <summary>
        /// TemP picks the temporary content manager, loading from the Fonts folder; otherwise the
        /// name must be a key in ContentController.Fonts.
        /// </summary>
        public void SetFont(string Font, bool TemP = false)
        {
            if(TemP)
            _Font = Global_Core.Temp_content.Load<SpriteFont>("Fonts/" + Font);
            else
            _Font = ContentController.Fonts[Font];
        }

        public void SetColor(Color color)
        {
            _color = color;
        }

        public void SetAlign(Alignment Align)
        {
            _Align = Align;
        }

        public string GetText()
        {
            return _Text;
        }

        public SpriteFont GetFont()
        {
            return _Font;
        }

        public Color GetColor()
        {
            return _color;
        }
        public Alignment GetAlign()
        {
            return _Align;
        }

        public override void Render(SpriteBatch batch)
        {
            if (_Font != null && _Text != null)
            {
                Vector2 size = _Font.MeasureString(_Text);
                int X = AbsX();
                int Y = AbsY();

                // Centring uses integer halves: a width of 200 and a text width of 80 give X =
                // AbsX + 100 - 40, which is 60 pixels in.
                if (_Align.HasFlag(Alignment.CenterH))
                    X = AbsX() + GetWidth() / 2 - (int)size.X / 2;

                if (_Align.HasFlag(Alignment.CenterV))
                    Y = AbsY() + GetHeight() / 2 - ((int)size.Y / 2);

                // Text is drawn at its natural size and is not clipped to the bounds.
                batch.DrawString(
                    _Font, _Text,
                    new Vector2(X, Y),
                    _color);
            }
        }

        public override void SizeToContents()
        {
            if (_Font != null && _Text != null)
            {
                // Measured sizes are truncated to whole pixels.
                SetSize((int)_Font.MeasureString(_Text).X, (int)_Font.MeasureString(_Text).Y);
            }
        }

    }
}
