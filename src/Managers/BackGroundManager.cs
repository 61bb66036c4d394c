/*
 * Animates and draws the background. A day and a night image cross-fade, three cloud layers drift
 * back and forth, and promo images scroll across the screen when not in game. INIT must run first
 * and after ContentController has loaded, because it pulls textures from the GUI dictionary. It
 * then seeds the clouds and promo names, sets HasInit, and starts a timer that calls SpawnStuff.
 * Update advances everything by fixed steps per call rather than by elapsed time. Draw renders the
 * result. Both skip the background work until HasInit is set, and all state is static and shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.Managers
{
    public static class BackGroundManager
    {
        /// <summary>
        /// CloudBG is a mutable struct, so Update copies each element out, changes it, and stores
        /// it back at the same index. Without that write-back the change would be lost.
        /// </summary>
        public struct CloudBG
        {
            public Texture2D Cloud;

            /// <summary>
            /// X and Y are the draw position and Spd is the pixels moved per Update call. For
            /// clouds, Forward true means X decreases.
            /// </summary>
            public float X, Y, Spd;

            public bool Forward;

            public CloudBG(Texture2D Texture, float StartX, float Speed, float StartY, bool GoesForward)
            {
                Cloud = Texture;
                X = StartX;
                Y = StartY;
                Spd = Speed;
                Forward = GoesForward;
            }
        }

        static List<CloudBG> Clouds = new List<CloudBG>();

        static List<CloudBG> Promos= new List<CloudBG>();

        static List<string> PromoNames = new List<string>();

        static Random Rand = new Random();

        static Texture2D BG, BGNight, Cloud1, Cloud2, Cloud3;

        static Timer SpawnTimer;

        /// <summary>
        /// TIME grows by 0.1 per Update. Once it exceeds 80, after about 801 calls, it resets and
        /// IsNight flips, which starts the cross-fade.
        /// </summary>
        public static float TIME = 0;
        public static float DayAlpha = 0;
        public static float NightAlpha = 0;
        public static bool IsNight = false;
        public static bool HasTransit = false;
        public static bool HasInit = false;

        public static void INIT()
        {
            BG  = ContentController.GUI["bg_day_v1"];
            BGNight = ContentController.GUI["bg_night_v1"];

            Cloud1 = ContentController.GUI["cloud_gen_1"];
            Cloud2 = ContentController.GUI["cloud_gen_2"];
            Cloud3 = ContentController.GUI["cloud_gen_3"];

            // A start X of -Width + ScrW lines the cloud's right edge up with the screen's right
            // edge. For example, a 2000-wide cloud on a 1280 screen starts at -720.
            Clouds.Add(new CloudBG(Cloud1, -Cloud1.Width + Global_Core.ScrW(), 0.1f, 0, false));
            Clouds.Add(new CloudBG(Cloud2, -Cloud2.Width + Global_Core.ScrW(), 0.3f, 0, false));
            // The third cloud starts at 0 with Forward true, so it first moves left while the
            // other two first move right.
            Clouds.Add(new CloudBG(Cloud3, 0, 0.2f, 0, true));

            PromoNames.Add("add");
            PromoNames.Add("promo_10");
            PromoNames.Add("promo_20");
            PromoNames.Add("promo_25");
            PromoNames.Add("promo_50");
            PromoNames.Add("promo_66");
            PromoNames.Add("promo_75");
            PromoNames.Add("promo_80");
            PromoNames.Add("Gabd");
            PromoNames.Add("logoTF");
            PromoNames.Add("loHL");
            PromoNames.Add("Pt2Lo");
            HasInit = true;
            HasTransit = false;
            // SpawnStuff keeps adding new promos each time the timer fires. Update recycles them
            // once they leave the screen rather than removing them.
            SpawnTimer = Timer.Create(10, 2, SpawnStuff);
        }

        public static void SpawnStuff()
        {
            // Random.Next has an exclusive upper bound, so speed is 2 to 5 and Y is 100 to 499.
            // The promo starts at X = -94 and its texture is looked up by a random name in the
            // Steam dictionary.
            Promos.Add(new CloudBG(ContentController.Steam[PromoNames[Rand.Next(PromoNames.Count)]], -94, Rand.Next(2, 6), Rand.Next(100, 500), false));
        }

        /// <summary>
        /// Each call moves 0.005 of opacity from day to night, so a full fade takes about 200
        /// calls. Once DayAlpha is no longer positive, both values snap to exactly 0 and 1.
        /// StartDay mirrors this in the other direction.
        /// </summary>
        public static void StartNight()
        {
            if (DayAlpha > 0)
            {
                DayAlpha -= 0.005f;
                NightAlpha += 0.005f;
            }
            else
            {
                NightAlpha = 1;
                DayAlpha = 0;
            }
        }

        public static void StartDay()
        {
            if (NightAlpha > 0)
            {
                NightAlpha -= 0.005f;
                DayAlpha += 0.005f;
            }
            else
            {
                NightAlpha = 0;
                DayAlpha = 1;
            }
        }

        public static void Update()
        {
            Global_Core.Rot += 0.005f;

            // The remainder keeps the shared rotation angle within 0 to 2π. This runs even before
            // INIT.
            Global_Core.Rot %= MathHelper.TwoPi;

            if (HasInit)
            {
                TIME += 0.1f;

                if (TIME > 80)
                {
                    TIME = 0;
                    IsNight = !IsNight;
                }

                if (IsNight)
                {
                    StartNight();
                }
                else
                {
                    StartDay();
                }

                for (int i = 0; i < Clouds.Count; i++)
                {
                    var C = Clouds[i];

                    if (C.Forward)
                        C.X -= C.Spd;
                    else
                        C.X += C.Spd;

                    // Every cloud is tested against Cloud1's width. The first test reduces to X >
                    // 0, so a cloud moving right turns at 0. A cloud moving left turns once X
                    // drops below ScrW - Cloud1.Width.
                    if (C.X + Cloud1.Width > Cloud1.Width && !C.Forward)
                    {
                        C.Forward = true;
                    }
                    else if (C.X < -Cloud1.Width + Global_Core.ScrW() && C.Forward)
                    {
                        C.Forward = false;
                    }

                    Clouds[i] = C;
                }

                // Promos only move outside of a game, so they freeze in place during play.
                if (!Global_Core.INGAME)
                {
                    for (int i = 0; i < Promos.Count; i++)
                    {
                        var C = Promos[i];
                        if (C.X < Global_Core.ScrW() + 100)
                        {
                            C.X += C.Spd;
                        }
                        else
                        {
                            // A recycled promo restarts at its old texture's width minus the
                            // screen width. For example, width 200 on a 1280 screen gives -1080.
                            // Its Y, speed and texture are then rerolled.
                            C.X = C.Cloud.Width - Global_Core.ScrW();
                            C.Y = Rand.Next(100, 500);
                            C.Spd = Rand.Next(2, 6);
                            C.Cloud = ContentController.Steam[PromoNames[Rand.Next(PromoNames.Count)]];
                        }
                        Promos[i] = C;
                    }
                }
            }
        }

        public static void Draw(SpriteBatch batch)
        {
            // Additive blending makes the two background layers sum. Their alphas, DayAlpha and
            // NightAlpha, always move by the same step, so the sum stays about constant during a
            // fade.
            batch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            if (HasInit)
            {
                batch.Draw(BG, new Rectangle(0, 0, Global_Core.ScrW(), Global_Core.ScrH()), new Color(255, 255, 255, DayAlpha));
                batch.Draw(BGNight, new Rectangle(0, 0, Global_Core.ScrW(), Global_Core.ScrH()), new Color(255, 255, 255, NightAlpha));

                for (int i = 0; i < Clouds.Count; i++)
                {
                    // Clouds are drawn at native size with Y fixed at 0, so CloudBG.Y is not used
                    // for them.
                    batch.Draw(Clouds[i].Cloud, new Rectangle((int)Clouds[i].X, 0, Clouds[i].Cloud.Width, Clouds[i].Cloud.Height), Color.White);
                }

                if (!Global_Core.INGAME)
                {
                    for (int i = 0; i < Promos.Count; i++)
                    {
                        // Promos are drawn at native size at half alpha and only while not in
                        // game.
                        batch.Draw(Promos[i].Cloud, new Rectangle((int)Promos[i].X, (int)Promos[i].Y, Promos[i].Cloud.Width, Promos[i].Cloud.Height), new Color(1,1,1,0.5f));
                    }
                }

            }
            batch.End();
        }
    }
}
