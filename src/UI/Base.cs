/*
 * Base class for every GUI element. It keeps position, size, visibility, focus and a parent/child
 * tree, and that tree drives drawing and removal. Positions are relative to the parent unless
 * snapping is turned off, and RecursiveDraw walks the tree so that later children paint over
 * earlier ones. BaseThink runs each frame to advance a timed slide and to raise mouse enter and
 * leave from the cursor position, then calls the subclass Think. Remove tears down a whole subtree
 * and unregisters it from the GUI manager.
 */
using BrimeRio.Gamestate.FSM;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using BrimeRio.Managers;
using System.IO;
using System.Linq;
using System.Diagnostics;
using Lidgren.Network;

namespace BrimeRio.UI
{
    public delegate void MouseEnter(Base sender);
    public delegate void MouseLeave(Base sender);
    public delegate void Paint(Base sender, SpriteBatch batch);

    public abstract class Base
    {
        /// <summary>
        /// Raised before the matching virtual hook and before the hover flag changes.
        /// </summary>
        public event MouseEnter MouseEnter;
        public event MouseLeave MouseLeave;
        /// <summary>
        /// While any handler is attached, it draws in place of Render for this element.
        /// </summary>
        public event Paint Paint;

        protected GameCore G { get { return GameCore.Core; } }
        private int _X;
        private int _Y;
        private int _W;
        private int _H;
        /// <summary>
        /// Cleared by Remove and read through IsValid.
        /// </summary>
        protected bool _Valid;

        private bool _Focus;
        private bool _MouseEntered;
        private Base _Parent;
        private bool _Visible = true;
        private bool _SizeToParent = false;
        private bool _SnapToParent = true;
        private List<Base> _Children = new List<Base>();
        private object _ObjectData;
        public object ObjectData
        { 
            get => _ObjectData;
            set => _ObjectData = value; 
        }

        /// <summary>
        /// Initilization is virtual and runs from this constructor, before any derived constructor
        /// body.
        /// </summary>
        public Base(Base Parent = null)
        {
            _Valid = true;
            Initilization(Parent);
        }
        /// <summary>
        /// With no parent, the element is hung under the GUI root and not passed to AddElement;
        /// with a parent, it is attached and also registered with the manager.
        /// </summary>
        public virtual void Initilization(Base Parent = null)
        {
             if (Parent == null)
             {
                 SetParent(G.guiMgr.Root);
             }
             else
             {
                 if (Parent != null)
                     SetParent(Parent);
                 G.guiMgr.AddElement(this);
             }
        }

        public void SetPos(int X, int Y)
        {
            _X = X;
            _Y = Y;
        }

        public void SetSize(int Width, int Height)
        {
            _W = Width;
            _H = Height;
        }

        /// <summary>
        /// Slide state: start and end position and size, the duration in seconds, and a stopwatch
        /// that is non-null only while a slide runs.
        /// </summary>
        Vector2 SliderEndPos;
        Vector2 SliderStartPos;
        Vector2 SlideEndSize;
        Vector2 SlideStartSize;
        double SliderEndTime;
        Stopwatch SliderTime;

        /// <summary>
        /// Время в секундах
        /// </summary>
        public void SetSlide(Vector2 SlideStartPos, Vector2 SlideEndPos, Vector2 StartSize, Vector2 EndSize, double Time)
        {
            SliderStartPos = SlideStartPos;
            SliderEndPos = SlideEndPos;
            SliderEndTime = Time;
            SlideStartSize = StartSize;
            SlideEndSize = EndSize;

            SliderTime = new Stopwatch();
            SliderTime.Start();

            // The element jumps to the start position at once; size is animated only when both the
            // start and end sizes are non-zero.
            SetPos((int)SliderStartPos.X, (int)SliderStartPos.Y);

            if (SlideEndSize != Vector2.Zero && SlideStartSize != Vector2.Zero)
                SetSize((int)SlideStartSize.X, (int)SlideStartSize.Y);
                
        }

        /// <summary>
        /// Sets both sides of the link so drawing and removal can walk the tree in either
        /// direction.
        /// </summary>
        public void SetParent(Base element)
        {
            _Parent = element;
            element.AddChild(this);
        }

        public void RemoveParent()
        {
            _Parent.RemoveChild(this);
            _Parent = null;
        }

        public void SetVisible(bool Visible)
        {
            _Visible = Visible;
        }

        public void AddChild(Base element)
        {
            _Children.Add(element);
        }

        public void RemoveChild(Base element)
        {
            _Children.Remove(element);
        }

        /// <summary>
        /// Children are drawn in list order, so moving to the end draws this element last, above
        /// its siblings.
        /// </summary>
        public void MoveToTop()
        {
            if (_Parent == null)
                return;
            _Parent.GetChildren().Remove(this);
            _Parent.GetChildren().Add(this);
        }
        /// <summary>
        /// Inserting at index 0 draws this element first, under its siblings.
        /// </summary>
        public void MoveToBottom()
        {
            if (_Parent == null)
                return;
            _Parent.GetChildren().Remove(this);
            _Parent.GetChildren().Insert(0, this);
        }

        /// <summary>
        /// Sums offsets up the chain while snapping is on: a parent at 100 and a child _X of 20
        /// give 120. With snapping off, _X is a screen position.
        /// </summary>
        public int AbsX()
        {
            if (_Parent != null && _SnapToParent)
                return _Parent.AbsX() + _X;
            else
                return _X;
        }

        public int AbsY()
        {
            if (_Parent != null && _SnapToParent)
                return _Parent.AbsY() + _Y;
            else
                return _Y;
        }

        public int GetX()
        {
            return _X;
        }

        public int GetY()
        {
            return _Y;
        }

        /// <summary>
        /// With SizeToParent, _W is a difference from the parent's stored width: a parent _W of 300
        /// and a _W of -20 give 280. The parent's own SizeToParent is not applied here.
        /// </summary>
        public int GetWidth()
        {
            if (_SizeToParent && _Parent != null)
                return _Parent._W + _W;
            return _W;
        }

        public int GetHeight()
        {
            if (_SizeToParent && _Parent != null)
                return _Parent._H + _H;
            return _H;
        }

        /// <summary>
        /// True when the cursor has entered this visible element or any hovered child; a subclass
        /// can override BlockMouse to return false so that only its children count.
        /// </summary>
        public bool MouseHovered()
        {
            if (!HasMouseEntered())
                return false;

            if (!IsVisible())
                return false;

            foreach (Base child in _Children)
                if (child.MouseHovered())
                    return true;

            return BlockMouse();
        }

        protected virtual bool BlockMouse()
        {
            return true;
        }

        public Base GetParent()
        {
            return _Parent;
        }

        public List<Base> GetChildren()
        {
            return _Children;
        }

        public void GainFocus()
        {
            _Focus = true;
        }

        public void LoseFocus()
        {
            _Focus = false;
        }

        /// <summary>
        /// Centring adds to the current offset: in a 400-wide parent, _X 0 with _W 100 becomes 150.
        /// Without a parent, the screen size is used.
        /// </summary>
        public void Center(bool X = false, bool Y = false)
        {
            int ParentW = Global_Core.ScrW();
            int ParentH = Global_Core.ScrH();

            if (_Parent != null)
            {
                ParentW = _Parent.GetWidth();
                ParentH = _Parent.GetHeight();
            }

            if (X)
                _X = _X + ((ParentW / 2) - (_W / 2));

            if (Y)
                _Y = _Y + ((ParentH / 2) - (_H / 2));
        }

        public bool HasMouseEntered()
        {
            return _MouseEntered;
        }

        public bool HasFocus()
        {
            return _Focus;
        }

        public bool IsValid()
        {
            return _Valid;
        }

        public bool IsVisible()
        {
            // Only the direct parent's own flag is checked; RecursiveDraw stops at any hidden
            // element, so the children of a hidden element are never reached.
            if (_Parent != null && !_Parent._Visible)
                return false;

            return _Visible;
        }

        public virtual void KeyPress(Keys key)
        {
        }
        public virtual void KeyRelease(Keys key)
        {
        }
        public virtual void MousePress(MouseButtons Button)
        {
        }

        public virtual void MouseRelease(MouseButtons Button)
        {
        }

        public virtual void Render(SpriteBatch batch)
        {
        }

        public virtual void SizeToContents()
        {
        }

        public void RecursiveDraw(SpriteBatch batch)
        {
            if (!IsVisible())
                return;

            // A Paint handler, when present, draws instead of Render; children are drawn
            // afterwards either way.
            if (!CallPaintOverride(batch))
                Render(batch);

            for (int i = 0; i < _Children.Count; i++)
                _Children[i].RecursiveDraw(batch);
        }

        protected virtual void Think(float delta)
        {

        }

        protected virtual void OnMouseEnter()
        {
        }

        protected virtual void OnMouseLeave()
        {
        }

        public void SnapToParent(bool Should)
        {
            _SnapToParent = Should;
        }

        public void SizeToParent(bool Should)
        {
            _SizeToParent = Should;
        }

        /// <summary>
        /// Raises the event first, then the virtual hook, then sets the flag, so handlers still see
        /// the element as not yet entered.
        /// </summary>
        public void MakeMouseEnter()
        {
            if (MouseEnter != null)
                MouseEnter.Invoke(this);
            OnMouseEnter();
            _MouseEntered = true;
        }
        public void SetBangSound(string Path)
        {
            BangSound = Path;
        }

        public void MakeMouseLeave()
        {
            if (MouseLeave != null)
                MouseLeave.Invoke(this);

            OnMouseLeave();
            _MouseEntered = false;
        }

        /// <summary>
        /// Returns true when nothing more should be drawn for this element: either it is hidden or
        /// a Paint handler has already drawn it.
        /// </summary>
        public bool CallPaintOverride(SpriteBatch batch)
        {
            if (!IsVisible())
                return true;

            if (Paint != null)
            {
                Paint.Invoke(this, batch);
                return true;
            }

            return false;
        }

        public void BaseThink(float Delta)
        {
            MouseState mouse = Mouse.GetState();
        if (SliderTime != null)
        {
            // Both values are computed from the elapsed fraction of the slide time: 0.5 s into a 2
            // s slide gives 0.25.
            Vector2 slidePos = Util.VecMid(SliderStartPos, SliderEndPos, (SliderTime.Elapsed.TotalSeconds / SliderEndTime));
            Vector2 slideSize = Util.VecMid(SlideStartSize, SlideEndSize, (SliderTime.Elapsed.TotalSeconds / SliderEndTime));
                // On finishing, the element is snapped exactly to the end values, the stopwatch is
                // dropped so the slide stops, and the bang sound plays if one was set.
                if (SliderTime.Elapsed.TotalSeconds >= SliderEndTime)
                {
                    if (SlideEndSize != Vector2.Zero && SlideStartSize != Vector2.Zero)
                        SetSize((int)SlideEndSize.X, (int)SlideEndSize.Y);
                    SetPos((int)SliderEndPos.X, (int)SliderEndPos.Y);
                    SliderTime = null;
                    if(BangSound != "")
                    G.sndMgr.PlaySound(BangSound, false, false);
                }
                else
                {
                    SetPos((int)slidePos.X, (int)slidePos.Y);
                    if (SlideEndSize != Vector2.Zero && SlideStartSize != Vector2.Zero)
                        SetSize((int)slideSize.X, (int)slideSize.Y);
                    // While a slide runs, the mouse test and Think are skipped for that frame.
                    return;
                }
        }

            // Hover is tracked only while the game window is active, and the bounds are inclusive
            // on all four edges.
            if (G.IsActive)
            {
                bool contains = false;

                if (mouse.X >= AbsX() && mouse.Y >= AbsY())
                    if (mouse.X <= AbsX() + GetWidth() && mouse.Y <= AbsY() + GetHeight())
                    {
                        if (!_MouseEntered)
                            MakeMouseEnter();
                        contains = true;
                    }

                // Leave is raised on the first frame the cursor is outside after having entered.
                if (_MouseEntered)
                    if (contains == false)
                    {
                        MakeMouseLeave();
                    }
            }
            Think(Delta);
        }

        /// <summary>
        /// Name of the effect played when a slide ends; an empty string means none.
        /// </summary>
        string BangSound = "";

        public virtual void Remove()
        {
            _Valid = false;
            G.guiMgr.RemoveElement(this);

            MouseEnter = null;
            MouseLeave = null;
            Paint = null;

            Base child;
            // Iterates over a copy because each child's Remove calls RemoveChild on this element,
            // which would change _Children during the loop.
            Base[] childs = _Children.ToArray();
            for (int i = 0; i < childs.Length; i++)
            {
                child = childs[i];
                child.Remove();
                child.MouseEnter = null;
                child.MouseLeave = null;
                child.Paint = null;
            }

            // Detaches last, so the parent no longer reaches this element when drawing.
            if (_Parent != null)
                _Parent.RemoveChild(this);
        }
    }

}
