using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.Managers
{
   public static class AnimController
    {
       public static Dictionary<string, Animator> Anims = new Dictionary<string, Animator>();
       static List<string> Animl = new List<string>();

       public static void AddAnim(string Am, float Del, int Mx, int Startpos, bool Loop, bool Auto)
       {
           Anims[Am] = new Animator(Am, Del, Mx, Startpos, Loop, Auto);
           Animl.Add(Am);
       }
       public static  void RemoveAnim(string Am)
       {
           Anims[Am] = null;
           for (int i = 0; i < Animl.Count(); i++)
           {
               if (Animl[i] == Am)
               {
                   Animl.RemoveAt(i);
                   i--;
               }
           }
       }
       public static bool HasAnim(string Am)
       {
           try
           {
               string A = Anims[Am].Name;
               return true;
           }
           catch { return false; }
       }
       public static Texture2D GetTexture(string Am)
       {
           return Anims[Am].Draw();
       }
    }
}
