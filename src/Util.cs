/*
 * Gathers small helpers for interpolation, string prefixes, coloured text drawing, rectangle
 * overlap and numeric-looking strings.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Managers;

namespace BrimeRio
{
    public static class Util
    {
        // float Mid : Returns the linear interpolation from a to b by mu
        public static float Mid(float a, float b, double mu)
        {
            // For a 10, b 20 and mu 0.25 this gives 12.5. A mu outside 0 to 1 extrapolates past
            // the ends.
            return (b - a) * (float)mu + a;
        }
        //Returns the point from Vec a to b at mu
        public static Vector2 VecMid(Vector2 StartVec, Vector2 EndVec, double mu)
        {
            return new Vector2(Mid(StartVec.X, EndVec.X, mu), Mid(StartVec.Y, EndVec.Y, mu));
        }
        //String Left : Returns the first H chars of a string /EXMP : [Util.Left("Hello",3)] returns : Hel / [Util.Left("Hello",2)] returns : He
        public static string Left(string Th, int H)
        {
            // Strings shorter than H come back whole, and H of zero or less gives an empty string.
            string Nw = "";
            for (int i = 0; i < Th.Length;i++)
            {
                if (i < H)
                {
                    Nw += Th[i];
                }
                else
                {
                    break;
                }
            }
            return Nw;
        }
        public static void DrawColorFormattedText(SpriteBatch spriteBatch, SpriteFont font, Vector2 position, string text)
        {
            Color DEFCOLOR = Color.Black;
            if (text.Contains("[color:"))
            {
                int Pos = 0;
                // For 'Special [color:#FF0000]400[/color] Subs!' the parts are 'Special ', drawn
                // black, and '#FF0000]400[/color] Subs!'. In the second part the first seven
                // characters become the colour and the next character is skipped. Then '400' is
                // drawn in that colour and ' Subs!' in black.
                foreach (string Part in text.Split(new[] { "[color:" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (Part.StartsWith("#") && Part.Length >= 8)
                    {
                        string STRCOLOR = Part.Substring(0, 7);
                        string STRING = Part.Substring(8);

                        string[] clrSplit = STRING.Split(new[] { "[/color]" }, StringSplitOptions.None);

                        // Each piece starts where the previous one ended, measured with the font
                        // and truncated to whole pixels. Pieces after a second closing tag are not
                        // drawn.
                        spriteBatch.DrawString(font, clrSplit[0], position + new Vector2(Pos, 0f), Colors.ToColor(STRCOLOR));
                        Pos += (int)font.MeasureString(clrSplit[0]).X;

                        if (clrSplit.Length == 2)
                        {
                            spriteBatch.DrawString(font, clrSplit[1], position + new Vector2(Pos, 0f), DEFCOLOR);
                            Pos += (int)font.MeasureString(clrSplit[1]).X;
                        }

                    }
                    else
                    {
                        spriteBatch.DrawString(font, Part, position + new Vector2(Pos, 0f), DEFCOLOR);
                        Pos += (int)font.MeasureString(Part).X;
                    }
                }
            }
            else
            {
                spriteBatch.DrawString(font, text, position, DEFCOLOR);
            }
        }
        //Collision with two Rects : IsCollision(Rect1,Rect2) ->/EXMP : [if(Util.IsCollision(Rect1,Rect2)] RUN FUNCTION
        public static bool IsCollision(Rectangle r2, Rectangle r1)
        {
            // Comparisons are inclusive, so (0,0,10,10) and (10,0,10,10), which only share an
            // edge, count as colliding. Swapping the arguments gives the same result.
            return (r1.X + r1.Width) >= r2.X && (r1.Y + r1.Height) >= r2.Y && r1.X <= r2.X + r2.Width && r1.Y <= r2.Y + r2.Height;
        }
        //Checks if the String only contains numbers, dots or minus signs
        public static bool IsDigitsOnly(string str)
        {
            // An empty string returns true. Dots and minus signs may appear anywhere and any
            // number of times, so '1.-.2' passes.
            foreach (char c in str)
            {
                if ((c == '.') || c == '-')
                    continue;
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }
    }
}
