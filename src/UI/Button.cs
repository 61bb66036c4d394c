/*
 * A clickable Panel that can create one child Image and one child Label, and reuse them on later
 * calls. A press on the button raises Pressed, sets the _Press flag and opens the URL if one is
 * set. A release raises Released only if the press began on the button. Think clears the flag when
 * the mouse leaves, and counts frames while the left button is held to drive hold-to-repeat.
 * Remove drops every event subscriber.
 */
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using BrimeRio.Managers;

namespace BrimeRio.UI
{
    public delegate void Press(Button sender, MouseButtons button);
    public delegate void Release(Button sender, MouseButtons button);
    public delegate void Pressing(Base sender);

    public class Button : Panel
    {
        public event Press Pressed;
        public event Release Released;
        public event Pressing PressingIt;

        private string _URL = "";

        public bool IsDisabled = false;

        /// <summary>
        /// HoldTicks counts Think calls while the left button is held over the button; with HoldTicksMax 20,
        /// PressingIt first fires on the 21st call and then on every call after, until the button
        /// is released or the mouse leaves.
        /// </summary>
        private int HoldTicks = 0;
        private int HoldTicksMax = 20;

        Image _Image;
        bool _Press;
        Label _Label;

        public Button(Base Parent = null)
            : base(Parent)
        {
        }

        public void SetURL(string url)
        {
            _URL = url;
        }

        public void SetImage(string Image, Color color)
        {
            SetImage(Image, color, Rectangle.Empty);
        }

        public void SetImage(string Image, Color color, Rectangle Source)
        {
            // The Image child is made only once; later calls retexture and recolour the same
            // child.
            if (_Image == null)
                _Image = new Image(this);

            _Image.SetTexture(Image);
            // Rectangle.Empty means no source rectangle is set, so an earlier source rectangle on
            // a reused image stays in place.
            if (Source != Rectangle.Empty)
                _Image.SetRectangle(Source);

            _Image.SetColor(color);
            _Image.SizeToParent(true);

            // The disabled check runs after the colour is applied, so IsDisabled must already be
            // true when this is called for DarkGray to win.
            if(IsDisabled)
                _Image.SetColor(Color.DarkGray);
        }

        public void SetLabel(string Text, string Font, Color color, Alignment align = Alignment.Bottom | Alignment.CenterX)
        {
            if (_Label == null)
            {
                _Label = new Label(this);
            }

            _Label.SetAlign(align);
            _Label.SetText(Text, Font);
            _Label.SetColor(color);
            _Label.SizeToParent(true);

            // As with the image, DarkGray replaces the given colour only if the button is already
            // disabled.
            if(IsDisabled)
                _Label.SetColor(Color.DarkGray);
        }

        public Label GetLabel()
        {
            return _Label;
        }

        public Image GetImage()
        {
            return _Image;
        }

        public override void MousePress(Managers.MouseButtons Button)
        {
            if (HasMouseEntered() && !IsDisabled)
            {
                if (Pressed != null)
                {
                    Pressed(this, Button);
                }

                _Press = true;

                // An empty string means no link; any other value is handed to Process.Start on
                // every accepted press.
                if (_URL != "")
                {
                    Process.Start(new ProcessStartInfo(_URL) { UseShellExecute = true });
                }
            }
        }

        public override void MouseRelease(Managers.MouseButtons Button)
        {
            // A release counts only if the mouse is still over the button and the press started
            // here while enabled.
            if (HasMouseEntered() && _Press && !IsDisabled)
            {
                // With no Released subscriber, MakeMouseEnter runs instead.
                if (Released != null)
                    Released(this, Button);
                else
                    MakeMouseEnter();

                _Press = false;
            }
        }

        public void SetCooldown(int D)
        {
            HoldTicksMax = D;
        }

        public int GetCooldown()
        {
            return HoldTicksMax;
        }

        protected override void Think(float Delta)
        {
            // Moving off the button cancels a pending press, so a release after coming back raises
            // no Released.
            if (!HasMouseEntered() && _Press)
                _Press = false;

            // Reads the left mouse button state directly, so hold-to-repeat ignores the button
            // passed to the press handlers.
            if (HasMouseEntered() && Mouse.GetState().LeftButton == ButtonState.Pressed)
            {
                HoldTicks++;
                if (HoldTicks > HoldTicksMax)
                {
                    if (PressingIt != null)
                    {
                        PressingIt(this);
                    }
                }
            }
            else { if(HoldTicks != 0) HoldTicks = 0; }
        }

        public override void Remove()
        {
            base.Remove();
            // Clearing the events after base removal lets the removed button stop holding
            // references to its handlers.
            Pressed = null;
            PressingIt = null;
            Released = null;
        }

        public override void Render(SpriteBatch batch)
        {
            // A disabled button sets its own panel colour to Gray on every frame it is rendered.
            if (IsDisabled)
                SetColor(Color.Gray);

             // The base panel is rendered only when no image has been set.
             if (_Image == null)
                base.Render(batch);
        }

        public override void SizeToContents()
        {
            if (_Label != null)
            {
                // The label text is measured with the label's own font, and the size is truncated
                // to whole pixels.
                SetSize((int)_Label.GetFont().MeasureString(_Label.GetText()).X, (int)_Label.GetFont().MeasureString(_Label.GetText()).Y); 
            }
            else if(_Image != null)
            {
                // With no label, the button takes the full texture size even if a source rectangle
                // was set.
                SetSize(_Image.GetTexture().Width, _Image.GetTexture().Height);
            }
        }
    }
}
