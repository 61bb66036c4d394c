/*
 * Keeps named animators in a dictionary alongside a list of registered names, and fetches textures
 * from an animator by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.Managers
{
   public static class AnimController
    {
       public static Dictionary<string, Animator> Anims = new Dictionary<string, Animator>();
       static List<string> AnimNames = new List<string>();

       public static void AddAnim(string Name, float Delay, int Frames, int Startpos, bool Loop, bool Auto)
       {
           Anims[Name] = new Animator(Name, Delay, Frames, Startpos, Loop, Auto);
           AnimNames.Add(Name);
       }
       /// <summary>
       /// Removal nulls the entry rather than deleting the key, and drops every copy of the name
       /// from the list. i steps back after RemoveAt so the item that shifts into place is still
       /// checked.
       /// </summary>
       public static  void RemoveAnim(string Name)
       {
           Anims[Name] = null;
           for (int i = 0; i < AnimNames.Count(); i++)
           {
               if (AnimNames[i] == Name)
               {
                   AnimNames.RemoveAt(i);
                   i--;
               }
           }
       }
       /// <summary>
       /// Returns false both for unknown names and for removed ones, whose null entry throws when
       /// Name is read.
       /// </summary>
       public static bool HasAnim(string Name)
       {
           try
           {
               string A = Anims[Name].Name;
               return true;
           }
           catch { return false; }
       }
       public static Texture2D GetTexture(string Name)
       {
           return Anims[Name].Draw();
       }
    }
}
