/*
 * Owns the GUI sprite batch, a shared 1x1 white texture used for tinted solid rectangles, and the
 * list of top-level elements that receive input and per-frame Think calls. The constructor
 * subscribes to the input manager's key and mouse events, so GameCore.Core.inputMgr must exist
 * first. Every handler and Think iterate over a snapshot, so elements may add or remove themselves
 * during dispatch. Rendering goes only through the Root canvas tree.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.UI;
using Microsoft.Xna.Framework;

namespace BrimeRio.Managers
{
    public class GuiController
    {
        List<Base> _Elements;
        SpriteBatch _batch;
        public Texture2D ShapeRectangle;

        public Canvas Root { get; set; }

        public GuiController(GraphicsDevice device)
        {
            _Elements = new List<Base>();
            _batch = new SpriteBatch(device);

            // A white pixel can be stretched to any rectangle and tinted by the draw colour.
            // Player.Draws uses it for its border.
            ShapeRectangle = new Texture2D(device, 1, 1, false, SurfaceFormat.Color);
            ShapeRectangle.SetData<Color>(new[] { Color.White });

            SetupEvents();
        }

        private void SetupEvents()
        {
            GameCore.Core.inputMgr.OnKeyPress += ((key) => 
            {
                // While Freeze is set, all keyboard and mouse events are dropped before they reach
                // any element.
                if (Freeze) return;
                foreach (var element in _Elements.ToArray())
                    if (element != null)
                        element.KeyPress(key);
            });
            GameCore.Core.inputMgr.OnKeyRelease += ((key) =>
            {
                if (Freeze) return;
                foreach (var element in _Elements.ToArray())
                    if (element != null)
                        element.KeyRelease(key);
            });
            GameCore.Core.inputMgr.OnMousePress += ((button =>
            {
                if(Freeze)
                    return;
                // Mouse presses are only passed on while the game window is active, while releases
                // are always passed on.
                if (GameCore.Core.IsActive)
                    foreach (var el in _Elements.ToArray())
                        if (el != null)
                            el.MousePress(button);
            }));
            GameCore.Core.inputMgr.OnMouseRelease += ((button =>
            {
                if (Freeze) return;
                foreach (var el in _Elements.ToArray())
                    if (el != null)
                        el.MouseRelease(button);
            }));
        }

        /// <summary>
        /// Root must be assigned before this or Render is called.
        /// </summary>
        public bool IsHovering()
        {
            return Root.MouseHovered();
        }

        public bool Freeze { get; set; }

        public void AddElement(Base element)
        {
            _Elements.Add(element);
        }

        public void RemoveElement(Base element)
        {
            _Elements.Remove(element);
        }

        public void Render()
        {
            _batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Root.RecursiveDraw(_batch);
            _batch.End();
        }

        public void Think(float delta)
        {
            // Null entries are skipped, and each element's Think runs through BaseThink.
            foreach (var element in _Elements.ToArray())
                if (element != null)
                    element.BaseThink(delta);
        }

        public void Shutdown()
        {
            // The event subscriptions stay in place after this and simply reach an empty list.
            _Elements.Clear();
        }
    }
}
