/*
 * Plays a GIF from ContentController.Gifs frame by frame, with Frame holding the index that Draw
 * returns. With Auto set, a Timer calls NextFrame every Delay seconds; otherwise NextFrame must be
 * called by hand.
 */
using BrimeRio.Managers;
using Microsoft.Xna.Framework.Extension;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio
{
    public class Animator
    {
        private Texture2DGif Anim;
        // ObjectName and the LastFrame - Delay - StartPos - Loop//
        private int LastFrame;
        private int StartPos;
        private bool Repeat;

        public string Name;

        // Timer//
        private Timer FrameTimer;

        private int Frame;

        public Animator(string Am, float Delay, int Mx, int Start, bool Loop, bool Auto)
        {
            Anim = ContentController.Gifs[Am];
            LastFrame = Mx;
            Name = Am;
            Repeat = Loop;
            StartPos = Start;
            Frame = StartPos;
            // Timer only counts down positive iteration counts, so -1 keeps this timer firing
            // until NextFrame stops it.
            if(Auto)
                FrameTimer = Timer.Create(-1, Delay, NextFrame);
        }

        public void NextFrame()
        {
            if (Frame < LastFrame)
            {
                Frame++;
            }
            else
            {
                // Wrapping restarts at 0, not at StartPos: with Start 3 and Mx 5 the frames run 3,
                // 4, 5, 0, 1. Without Repeat, Frame stays on LastFrame.
                if(Repeat)
                    Frame = 0;
                else if (FrameTimer != null)
                    FrameTimer.Stop();
                
            }
        }

        /// <summary>
        /// Reads any frame by index and leaves the current Frame untouched.
        /// </summary>
        public Texture2D ForceDraw(int Frame)
        {
            return Anim[Frame];
        }

        public int GetWidth()
        {
            return Anim.Width;
        }

        public int GetHeight()
        {
            return Anim.Height;
        }

        public Texture2D Draw()
        {
            return Anim[Frame];
        }
    }
}
