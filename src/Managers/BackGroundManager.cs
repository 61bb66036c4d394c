using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.Managers
{
    public static class BackGroundManager
    {
        public struct CloudBG
        {
            public Texture2D Cloud;

            public float X, Y, Spd;

            public bool Forward;

            public CloudBG(Texture2D Cld, float Xx, float Speed, float Yy, bool F)
            {
                Cloud = Cld;
                X = Xx;
                Y = Yy;
                Spd = Speed;
                Forward = F;
            }
        }

        static List<CloudBG> CldBg = new List<CloudBG>();

        static List<CloudBG> StmImages= new List<CloudBG>();

        static List<string> Imgs = new List<string>();

        static Random Rand = new Random();

        static Texture2D BG, BGN, TBg1, TBg2, TBg3;

        static Timer Tim;

        public static float TIME = 0;
        public static float Alpha1 = 0;
        public static float Alpha2 = 0;
        public static bool Chck = false;
        public static bool HasTransit = false;
        public static bool HasInit = false;

        public static void INIT()
        {
            BG  = ContentController.GUI["bg_day_v1"];
            BGN = ContentController.GUI["bg_night_v1"];

            TBg1 = ContentController.GUI["cloud_gen_1"];
            TBg2 = ContentController.GUI["cloud_gen_2"];
            TBg3 = ContentController.GUI["cloud_gen_3"];

            CldBg.Add(new CloudBG(TBg1, -TBg1.Width + Global_Core.ScrW(), 0.1f, 0, false));
            CldBg.Add(new CloudBG(TBg2, -TBg2.Width + Global_Core.ScrW(), 0.3f, 0, false));
            CldBg.Add(new CloudBG(TBg3, 0, 0.2f, 0, true));

            Imgs.Add("add");
            Imgs.Add("promo_10");
            Imgs.Add("promo_20");
            Imgs.Add("promo_25");
            Imgs.Add("promo_50");
            Imgs.Add("promo_66");
            Imgs.Add("promo_75");
            Imgs.Add("promo_80");
            Imgs.Add("Gabd");
            Imgs.Add("logoTF");
            Imgs.Add("loHL");
            Imgs.Add("Pt2Lo");
            HasInit = true;
            HasTransit = false;
            Tim = Timer.Create(10, 2, SpawnStuff);
        }

        public static void SpawnStuff()
        {
            StmImages.Add(new CloudBG(ContentController.Steam[Imgs[Rand.Next(Imgs.Count)]], -94, Rand.Next(2, 6), Rand.Next(100, 500), false));
        }

        public static void StartNight()
        {
            if (Alpha1 > 0)
            {
                Alpha1 -= 0.005f;
                Alpha2 += 0.005f;
            }
            else
            {
                Alpha2 = 1;
                Alpha1 = 0;
            }
        }

        public static void StartDay()
        {
            if (Alpha2 > 0)
            {
                Alpha2 -= 0.005f;
                Alpha1 += 0.005f;
            }
            else
            {
                Alpha2 = 0;
                Alpha1 = 1;
            }
        }

        public static void Update()
        {
            Global_Core.Rot += 0.005f;

            float TWOPI = (float)Math.PI * 2;
            Global_Core.Rot %= TWOPI;

            if (HasInit)
            {
                TIME += 0.1f;

                if (TIME > 80)
                {
                    TIME = 0;
                    Chck = !Chck;
                }

                if (Chck)
                {
                    StartNight();
                }
                else
                {
                    StartDay();
                }

                for (int i = 0; i < CldBg.Count; i++)
                {
                    var C = CldBg[i];

                    if (C.Forward)
                        C.X -= C.Spd;
                    else
                        C.X += C.Spd;

                    if (C.X + TBg1.Width > TBg1.Width && !C.Forward)
                    {
                        C.Forward = true;
                    }
                    else if (C.X < -TBg1.Width + Global_Core.ScrW() && C.Forward)
                    {
                        C.Forward = false;
                    }

                    CldBg[i] = C;
                }

                if (!Global_Core.INGAME)
                {
                    for (int i = 0; i < StmImages.Count; i++)
                    {
                        var C = StmImages[i];
                        if (C.X < Global_Core.ScrW() + 100)
                        {
                            C.X += C.Spd;
                        }
                        else
                        {
                            C.X = C.Cloud.Width - Global_Core.ScrW();
                            C.Y = Rand.Next(100, 500);
                            C.Spd = Rand.Next(2, 6);
                            C.Cloud = ContentController.Steam[Imgs[Rand.Next(Imgs.Count)]];
                        }
                        StmImages[i] = C;
                    }
                }
            }
        }

        public static void Draw(SpriteBatch batch)
        {
            batch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
            if (HasInit)
            {
                batch.Draw(BG, new Rectangle(0, 0, Global_Core.ScrW(), Global_Core.ScrH()), new Color(255, 255, 255, (float)Alpha1));
                batch.Draw(BGN, new Rectangle(0, 0, Global_Core.ScrW(), Global_Core.ScrH()), new Color(255, 255, 255, (float)Alpha2));

                for (int i = 0; i < CldBg.Count; i++)
                {
                    batch.Draw(CldBg[i].Cloud, new Rectangle((int)CldBg[i].X, 0, CldBg[i].Cloud.Width, CldBg[i].Cloud.Height), Color.White);
                }

                if (!Global_Core.INGAME)
                {
                    for (int i = 0; i < StmImages.Count; i++)
                    {
                        batch.Draw(StmImages[i].Cloud, new Rectangle((int)StmImages[i].X, (int)StmImages[i].Y, StmImages[i].Cloud.Width, StmImages[i].Cloud.Height), new Color(1,1,1,0.5f));
                    }
                }

            }
            batch.End();
        }
    }
}
