/*
 * Converts between XNA colours and hexadecimal text, as extension methods on Color and on string.
 * ToHex always writes all four channels in alpha, red, green, blue order. ToColor accepts either
 * that 8-digit form or a 6-digit form with no alpha.
 */
using System;
using System.Linq;
using System.Globalization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio
{
    public static class Colors
    {
        /// <summary>
        /// Returns the Hex string of the color input
        /// </summary>
        /// <param name="color">The color to translate</param>
        /// <param name="includeHash">Wether or not to include a '#' character before the value</param>
        /// <returns>String representation of the color in Hexadecimal (Hex)</returns>
        public static string ToHex(this Color color, bool includeHash)
        {
            // "X2" gives two uppercase digits per channel, so opaque red becomes FFFF0000, or
            // #FFFF0000 with the hash.
            var values = new string[] { color.A.ToString("X2"), color.R.ToString("X2"), color.G.ToString("X2"), color.B.ToString("X2") };

            return (includeHash ? "#" : string.Empty) + string.Join(string.Empty, values);
        }

        /// <summary>
        /// Returns the color from the Hex string
        /// </summary>
        /// <param name="hexString">The Hex string representation of the Color</param>
        /// <returns>A color representation of the Hex string presented</returns>
        /// <exception cref="InvalidOperationException">Throws this exception when the Hexstring is invalid</exception>
        public static Color ToColor(this string hexString)
        {
            // Only one leading '#' is removed.
            if (hexString.StartsWith("#")) hexString = hexString.Substring(1);

            // The text is parsed before its length is checked, so text that is not hexadecimal
            // throws FormatException from uint.Parse, not the InvalidOperationException below.
            var hexValue = uint.Parse(hexString, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

            // Starting from White gives a 6-digit colour an alpha of 255.
            var returnValue = Color.White;

            if (hexString.Length == 8)
            {
                // For #80FF0000 the shifts give alpha 128, red 255, green 0 and blue 0; each byte
                // cast keeps only the low 8 bits.
                returnValue.A = (byte)(hexValue >> 24);
                returnValue.R = (byte)(hexValue >> 16);
                returnValue.G = (byte)(hexValue >> 8);
                returnValue.B = (byte)(hexValue);
            }
            else if (hexString.Length == 6)
            {
                returnValue.R = (byte)(hexValue >> 16);
                returnValue.G = (byte)(hexValue >> 8);
                returnValue.B = (byte)(hexValue);
            }
            else
            {
                throw new InvalidOperationException("Invald hex representation of an ARGB or RGB color value.");
            }

            return returnValue;
        }
    }
}
