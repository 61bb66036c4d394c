/*
 * Acts as a parentless root container that registers itself with the GUI controller when
 * initialized and relays key presses, mouse events and per-frame thinking to its children. It
 * never blocks the mouse itself, so clicks fall through to whatever is beneath. Every relay
 * iterates over a snapshot of the children, so a child can remove itself while handling an event.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using BrimeRio.Managers;

namespace BrimeRio.UI
{
    public class Canvas : Base
    {
        public Canvas() : base(null)
        {
        }

        public override void Initilization(Base Parent = null)
        {
            // Registering here puts the canvas in the controller's element list, which is how
            // input and Think calls reach it.
            G.guiMgr.AddElement(this);
        }

        protected override bool BlockMouse()
        {
            return false;
        }

        public override void KeyPress(Keys key)
        {
            foreach (var child in GetChildren().ToArray())
                child.KeyPress(key);
        }

        public override void KeyRelease(Keys key)
        {
            foreach (var child in GetChildren().ToArray())
                child.KeyRelease(key);
        }

        public override void MousePress(MouseButtons Button)
        {
            foreach (var child in GetChildren().ToArray())
                child.MousePress(Button);
        }

        public override void MouseRelease(MouseButtons Button)
        {
            foreach (var child in GetChildren().ToArray())
                child.MouseRelease(Button);
        }

        protected override void Think(float delta)
        {
            foreach (var child in GetChildren().ToArray())
                child.BaseThink(delta);
        }

        public void Clear()
        {
            // Each child's Remove runs first, and the list is cleared afterwards so nothing is
            // left even if Remove does not detach the child.
            foreach (var child in GetChildren().ToArray())
                child.Remove();
            GetChildren().Clear();
        }
    }
}
