using BrimeRio.Managers;
using Microsoft.Xna.Framework.Extension;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio
{
    public class Animator
    {
        private Texture2DGif Anim;
        // ObjectName and the Max - Delay - StartPos - Loop//
        private int Max;
        private int StartPos;
        private bool Repeat;

        public string Name;

        // Timer//
        private Timer Tim;

        private int Id;

        public Animator(string Am, float Delay, int Mx, int Start, bool Loop, bool Auto)
        {
            Anim = ContentController.Gifs[Am];
            Max = Mx;
            Name = Am;
            Repeat = Loop;
            StartPos = Start;
            Id = StartPos;
            if(Auto)
                Tim = Timer.Create(-1, Delay, NextFrame);
        }

        public void NextFrame()
        {
            if (Id < Max)
            {
                Id++;
            }
            else
            {
                if(Repeat)
                    Id = 0;
                else if (Tim != null)
                    Tim.Stop();
                
            }
        }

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
            return Anim[Id];
        }
    }
}
