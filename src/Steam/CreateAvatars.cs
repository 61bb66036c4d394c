/*
 * Turns a Steam friend's medium avatar into an XNA texture, falling back to the unknown_avatar
 * texture and setting OneIsOffline when Steam is not connected or returns no image. GetAvatar
 * copies the raw RGBA pixels, reorders them for GDI, wraps them in a Bitmap and hands it to
 * ConvertAvatar, which round-trips it through PNG in memory to load a Texture2D.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using BrimeRio.Managers;
using Microsoft.Xna.Framework.Graphics;
using Steam4NET;

namespace BrimeRio.Steam
{
    public static class CreateAvatars
    {
        public static Texture2D ConvertAvatar(Bitmap Ava, UInt64 STEAMID)
        {
            Texture2D ToRet = null;
            using (MemoryStream s = new MemoryStream())
            {
                Ava.Save(s, ImageFormat.Png);
                // Rewinds so FromStream reads the PNG from its start.
                s.Seek(0, SeekOrigin.Begin);
                ToRet = Texture2D.FromStream(GameCore.Core.GraphicsDevice, s);
                s.Close();
                return ToRet;
            }
        }

        public static Texture2D GetAvatar(UInt64 SteamID)
        {
            if (Global_Core.SteamConnected)
            {
                var pAvatar = SteamStart.steamFriends2.GetMediumFriendAvatar(SteamID);
                GCHandle hAvatar = new GCHandle();
                // A handle of 0 means Steam has no avatar image for this ID.
                if (pAvatar == 0)
                {
                    Global_Core.OneIsOffline = true;
                    return ContentController.Steam["unknown_avatar"];
                }

                const int width = 64;
                const int height = 64;
                // 64 × 64 pixels at 4 bytes each is 16384 bytes.
                var vAvatar = new byte[width * height * 4];
                SteamStart.steamUtils.GetImageRGBA(pAvatar, vAvatar, vAvatar.Length);

                // Swaps the red and blue bytes of each pixel, because Format32bppArgb is laid out
                // B, G, R, A in memory while Steam supplies R, G, B, A.
                for (int j = 0; j < vAvatar.Length; j += 4)
                {
                    var tmp = vAvatar[j];
                    vAvatar[j] = vAvatar[j + 2];
                    vAvatar[j + 2] = tmp;
                }

                // Pinning keeps the array in place while the Bitmap reads it through a raw
                // pointer; the pin is freed only after ConvertAvatar has built the texture.
                hAvatar = GCHandle.Alloc(vAvatar, GCHandleType.Pinned);
                try
                {
                    using (Bitmap bmp = new Bitmap(width, height, 4 * width, PixelFormat.Format32bppArgb,
                            hAvatar.AddrOfPinnedObject()))
                        return ConvertAvatar(bmp, SteamID);
                }
                finally
                {
                    hAvatar.Free();
                }
            }
            Global_Core.OneIsOffline = true;
            return ContentController.Steam["unknown_avatar"];
        }
    }
}
