/*
 * Single-line text box that takes keyboard input while focused. A mouse press inside the box gives
 * it focus and tints it green; a press elsewhere drops focus and tints it black. Each KeyPress
 * while focused edits the text through SimulateKeyPress. Think repeats the last key once it has
 * been held past 50 Think calls. Render draws the background, then the text clipped to the box.
 * The text is masked with asterisks when IsPassword is set, and shifted left when too wide so its
 * end stays visible.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BrimeRio.Managers;
using Microsoft.Xna.Framework;

namespace BrimeRio.UI
{
    public class TextEntry : Base
    {
        private SpriteFont _Font;
        public Texture2D _Texture;

        public Color _Col = Color.Black;

        /// <summary>
        /// These hold the key to auto-repeat and how many Think calls it has been held; both reset
        /// when the key is released or focus is lost.
        /// </summary>
        private Keys _PrevKey = 0;
        private int _KeyRepeat = 0;

        public bool CanPaste = true;
        private string TextValue = null;
        private Action TextChanged = null;
        private Action EnterPressed = null;
        private bool Password = false;

        public event Action OnTextChange
        {
            add { TextChanged += value; }
            remove { TextChanged -= value; }
        }

        public event Action EnterText
        {
            add { EnterPressed += value; }
            remove { EnterPressed -= value; }
        }

        public string _Text
        {
            get { return TextValue; }
            set { TextValue = value; }
        }

        public bool IsPassword
        {
            get { return Password; }
            set { Password = value; }
        }
        public TextEntry(Base Parent = null)
            : base(Parent)
        {

        }
        public void SetFont(String Font)
        {
            // Font names resolve under the Fonts content folder, so "Intro" loads "Fonts/Intro".
            _Font = G.Content.Load<SpriteFont>("Fonts/" + Font);
        }

        public SpriteFont GetFont()
        {
            return _Font;
        }

        public override void MousePress(MouseButtons Button)
        {
            if (HasMouseEntered())
            {
                GainFocus();
                _Col = Color.Green;
            }
            else
            {
                LoseFocus();
                _Col = Color.Black;
            }
        }
        public override void KeyPress(Keys key)
        {
            if (HasFocus())
            {
                SimulateKeyPress(key);
                _PrevKey = key;
                _KeyRepeat = 0;
            }
        }

        public void AllowPaste(bool P)
        {
            CanPaste = P;
        }

        private void SimulateKeyPress(Keys key)
        {
            string Before = _Text;
            // TranslateChar returns a space for keys it does not map. Such keys are then handled
            // by the explicit checks below or ignored.
            if (TranslateChar(key) != ' ' )
            { 
                _Text += TranslateChar(key);
            }
            if (key == Keys.Space) _Text += ' ';
            if (key == Keys.OemPeriod) _Text += '.';
            if (key == Keys.OemMinus) _Text += '-';

            // Backspace on empty or null text does nothing.
            if (key == Keys.Back && _Text != null && _Text.Length > 0)
            _Text = _Text.Remove(_Text.Length - 1, 1);

            // Ctrl+V (left Control only) replaces the whole text with the clipboard contents
            // rather than inserting them. The lowercase "v" appended above is discarded by this
            // reset.
            if (key == Keys.V && Keyboard.GetState().IsKeyDown(Keys.LeftControl) && CanPaste)
            {
                _Text = "";
                _Text += Clipboard.GetData(ClipboardFormat.TEXT);
            }
            // Comparing before and after means TextChanged fires only for keys that altered the
            // text; a no-op Backspace raises nothing.
            if (_Text != Before && TextChanged != null) TextChanged();

            // Enter raises EnterPressed but adds nothing to the text.
            if (key == Keys.Enter && EnterPressed != null)
                EnterPressed();
        }

        private char TranslateChar(Keys Key)
        {
         
            // Letters map by offset from A. With either Shift held, Keys.C gives 65 + 2 = 'C';
            // otherwise it gives 97 + 2 = 'c'. Caps Lock is not consulted.
            if(Key >= Keys.A && Key <= Keys.Z)
            if(Keyboard.GetState().IsKeyDown(Keys.LeftShift) || Keyboard.GetState().IsKeyDown(Keys.RightShift))
            return (char)(65 + (Key-Keys.A));
            else
            return (char)(97 + (Key-Keys.A));

           // Number-pad and top-row digits both give '0' to '9' by offset from 48.
           if(Key >= Keys.NumPad0 && Key <= Keys.NumPad9)
           return (char)(48 + (Key-Keys.NumPad0));

           if(Key >= Keys.D0 && Key <= Keys.D9)
           return (char)(48 + (Key-Keys.D0));
           return ' ';
        }

        public void SetTexture(Texture2D Txt)
        {
            _Texture = Txt;
        }

        public void SetText(String Tx)
        {
            _Text = Tx;
        }

        protected override void Think(float Delta)
        {

            if (!HasFocus())
            {
                _PrevKey = 0;
                _KeyRepeat = 0;
            }
            else if (_PrevKey != 0)
                if (Keyboard.GetState().IsKeyUp(_PrevKey))
                {
                    _PrevKey = 0;
                    _KeyRepeat = 0;
                }
                else
                {
                    // Holding a key adds one per Think call until the count passes 50. After
                    // KeyPress resets it to 0, calls 1 to 51 only count, and from the 52nd call
                    // on, each call types the key again.
                    if (_KeyRepeat <= 50)
                        _KeyRepeat++;
                    else
                        SimulateKeyPress(_PrevKey);
                }

        }

        public override void Render(SpriteBatch batch)
        {
            Rectangle Bounds = new Rectangle(AbsX(), AbsY(), GetWidth(), GetHeight());


            batch.Draw(_Texture, Bounds, _Col);


            if (_Text != null && _Font != null)
            {
                string Shown = Password ? new String('*', _Text.Length) : _Text;
                Vector2 TextSize = _Font.MeasureString(Shown);

                // The usable area is 97% of the box, so a 200-wide box allows 194 pixels of text.
                float MaxTextWidth = GetWidth() - GetWidth() * 0.03f;
                float MaxTextHeight = GetHeight() - GetHeight() * 0.03f;


                try
                {

                    batch.GraphicsDevice.ScissorRectangle = new Rectangle(AbsX(),AbsY(),GetWidth(), GetHeight());
                    batch.GraphicsDevice.RasterizerState = new RasterizerState() { ScissorTestEnable = true };

                    // Overflowing text is shifted left by its excess so its end stays in view, and
                    // the scissor rectangle hides the start that falls outside the box.
                    if (TextSize.X > MaxTextWidth)
                        batch.DrawString(_Font, Shown, new Vector2((AbsX() + 6) - (TextSize.X - MaxTextWidth) + 2, AbsY() + (MaxTextHeight - TextSize.Y) / 2), Color.Black);
                    else
                        batch.DrawString(_Font, Shown, new Vector2(AbsX() + 6, AbsY() + (MaxTextHeight - TextSize.Y) / 2), Color.Black);
                }catch
                {
                }
                finally
                {
                    // Restores full-screen clipping and a default rasterizer state even if drawing
                    // failed.
                    batch.GraphicsDevice.ScissorRectangle = new Rectangle(0, 0, Global_Core.ScrW(), Global_Core.ScrH());
                    batch.GraphicsDevice.RasterizerState = new RasterizerState();
                }

                }
            }
        }
}
