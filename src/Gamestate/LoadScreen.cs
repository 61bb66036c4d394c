/*
 * Shows a loading screen while content loads on a background thread, then animates into the main
 * menu. Half a second after activation, LoadStart runs ContentController.PreLoadContent on a
 * worker thread. Think polls ContentController.HasLoaded and, once it is set, starts the menu
 * music, swaps the labels and schedules Change two seconds later. Change starts a repeating timer
 * that slides the logo up. When the slide ends, a second repeating timer raises the fade overlay
 * and finally transitions to MainMenu. Render draws the background, the glow layers and the logo,
 * all shifted by LogoOffset.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.UI;
using Microsoft.Xna.Framework;
using System.Threading;
using BrimeRio.Managers;

namespace BrimeRio.Gamestate
{
    /// <summary>
    /// A thread entry point whose only job is to run LoadScreen.LoadStuff off the main thread.
    /// </summary>
    public class Worker
    {
        public void DoWork()
        {
            LoadScreen.LoadStuff();
        }
    }
    public class LoadScreen : IState, IRenderable
    {
        public GameTime gameTime;

        public static Thread workerThread = null;
        public static Worker workerObject = null;

        public static GameCore G { get { return GameCore.Core; } }
        private SpriteBatch spriteBatch;
        public SpriteBatch batch
        {
            get { return spriteBatch; }
            private set { spriteBatch = value; }
        }

        public void OnActivate()
        {
            batch = new SpriteBatch(G.GraphicsDevice);

            gameTime = new GameTime();

            Timer.Simple(0.5f, LoadStart);

            Bomb = Global_Core.Temp_content.Load<Texture2D>("Materials/LOGOGAME_PT1");
            THoly = Global_Core.Temp_content.Load<Texture2D>("Materials/holy");
            BLur = Global_Core.Temp_content.Load<Texture2D>("Materials/blur");
            FadText = Global_Core.Temp_content.Load<Texture2D>("Materials/fade_menu");

            Label label = new Label(null);
            label.SetFont("TitleFont", true);
            label.SetColor(Color.White);
            label.SetText("LOADING STUFF");
            label.SizeToContents();
            label.SetPos((Global_Core.ScrW() - label.GetWidth()) / 2, 0);

            label = new Label(null);
            label.SetFont("TitleFont_s", true);
            label.SetColor(Color.White);
            label.SetText("Please Wait");
            label.SizeToContents();
            label.SetPos((Global_Core.ScrW() - label.GetWidth() + 20) / 2, 390);
        }

        public void LoadStart()
        {
            workerObject = new Worker();
            workerThread = new Thread(workerObject.DoWork);

            // Start the worker thread.
            workerThread.Start();
        }

        public void Think(float delta)
        {
            Global_Core.Rot += 0.005f;

            // The modulo keeps the glow rotation angle within 0 to 2π as it grows by 0.005 each
            // tick.
            Global_Core.Rot = Global_Core.Rot % MathHelper.TwoPi;

            BackGroundManager.Update();

            // Changing makes this block run once, even though HasLoaded stays true on later
            // frames.
            if (ContentController.HasLoaded && !Changing)
            {
                Changing = true;
                Timer.Simple(2f, Change);
                G.sndMgr.PlaySoundMP3("mainmenu_music", true);
                G.guiMgr.Root.Clear();

                Label label = new Label(null);
                label.SetFont("TitleFont", true);
                label.SetColor(Color.White);
                label.SetText("LOADING STUFF");
                label.SizeToContents();
                label.SetPos((Global_Core.ScrW() - label.GetWidth()) / 2, 0);

                label = new Label(null);
                label.SetFont("TitleFont_s", true);
                label.SetColor(Color.White);
                label.SetText("All Loaded !");
                label.SizeToContents();
                label.SetPos((Global_Core.ScrW() - label.GetWidth() + 20) / 2, 390);
            }
        }

        public bool Changing = false;
        public int LogoOffset = 0;
        /// <summary>
        /// Each 0.01 s tick moves the logo up 7 pixels while LogoOffset is above -168, so 0 reaches
        /// -168 after 24 ticks. The next tick clears all timers, including this one, snaps the
        /// offset to -170 and starts the fade timer.
        /// </summary>
        public void SlideLogoUp()
        {
            if (Changing)
            {
                if (LogoOffset > -168)
                {
                    LogoOffset -= 7;
                } else {
                    Timer.Clear();
                    G.sndMgr.PlaySound("ui_bang", false, false);
                    Timer.Create(-1, 0.01f, AddFade);
                    Fading = true;
                    LogoOffset = -170;
                }
            }
        }

        public void Change()
        {
            Timer.Create(-1, 0.01f, SlideLogoUp);
            G.guiMgr.Root.Clear();
        }

        private Texture2D THoly;
        private Texture2D BLur;
        private Texture2D Bomb;
        private Texture2D FadText;

        public float Tt = 0;
        public bool Fading = false;
        public float Fad = 0;
        /// <summary>
        /// Each 0.01 s tick adds 0.03 to Fad while it is at most 1. After 34 steps (about 1.02) the
        /// next tick clears the timers and transitions to MainMenu. Fad is also used as the
        /// overlay's alpha.
        /// </summary>
        public void AddFade()
        {
            if(Fad <= 1f)
            {
                Fad += 0.03f;
            } else {
                Timer.Clear();
                G.stateMgr.FSMTransist<MainMenu>();
            }
        }

        public void Render(RenderStage stage)
        {
            if (stage == RenderStage.PREGUI)
            {
                BackGroundManager.Draw(batch);
                batch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
                // The origin at each texture's centre centres every layer on the same point. The
                // two holy layers turn in opposite directions through Rot and -Rot.
                batch.Draw(BLur, new Rectangle((Global_Core.ScrH() / 2) + 105, 320 + LogoOffset, BLur.Width + 200, BLur.Height + 200), null, new Color(1f, 0.2f, 0f, 0.5f), 0f, new Vector2(BLur.Width/2, BLur.Height/2), SpriteEffects.None, 0f);
                batch.Draw(BLur, new Rectangle((Global_Core.ScrH() / 2) + 105, 320 + LogoOffset, BLur.Width * 2 + 200, BLur.Height * 2 + 200), null, new Color(1f, 0.5f, 0f, 0.5f), 0f, new Vector2(BLur.Width / 2, BLur.Height / 2), SpriteEffects.None, 0f);
                batch.Draw(THoly, new Rectangle((Global_Core.ScrH() / 2) + 105, 320 + LogoOffset, THoly.Width + 200, THoly.Height + 200), null, new Color(1f, 0.7f, 0f, 0.5f), Global_Core.Rot, new Vector2(THoly.Width / 2, THoly.Height / 2), SpriteEffects.None, 0f);
                batch.Draw(THoly, new Rectangle((Global_Core.ScrH() / 2) + 105, 320 + LogoOffset, THoly.Width + 250, THoly.Height + 250), null, new Color(1f, 0.7f, 0f, 0.5f), -Global_Core.Rot, new Vector2(THoly.Width / 2, THoly.Height / 2), SpriteEffects.None, 0f);
                batch.End();

                batch.Begin();
                batch.Draw(Bomb, new Rectangle((Global_Core.ScrW() - Bomb.Width) / 2, (Global_Core.ScrH() - Bomb.Height) / 2 + LogoOffset, Bomb.Width, Bomb.Height), Color.White);
                batch.End();

                if (Fading)
                {
                    batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                    batch.Draw(FadText, new Rectangle(0, 0, Global_Core.ScrW(), Global_Core.ScrH()), null, new Color(1f, 1f, 1f, Fad));
                    batch.End();
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. Think sees that it has finished only through
        /// ContentController.HasLoaded.
        /// </summary>
        public static void LoadStuff()
        {
            ContentController.PreLoadContent();
        }

        public void OnDeactivate()
        {
            G.guiMgr.Root.Clear();
        }
    }
}
