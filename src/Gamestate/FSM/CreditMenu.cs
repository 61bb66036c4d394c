/*
 * Runs the credits screen as a state that builds its own sprite batch and four buttons when
 * activated, then draws three centered credit lines each frame in the POSTGUI stage. Every button
 * uses the same image, recolored black at rest, red on hover or release and green while pressed,
 * with a quiet blip when the pointer enters. Releasing Back deactivates this state and hands the
 * state machine to the main menu. The three link buttons only recolor on release and carry their
 * target through SetURL. OnDeactivate clears the GUI root canvas and lets the sprite batch go,
 * and Think does no per-frame work.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Managers;
using BrimeRio.UI;
using Steam4NET;


namespace BrimeRio.Gamestate.FSM
{
    public class CreditMenu : IState, IRenderable
    {
        protected GameCore G { get { return GameCore.Core; } }
        /// <summary>
        /// The batch is rebuilt on every activation and used only by Render.
        /// </summary>
        public SpriteBatch batch { get; private set; }

        public void OnActivate()
        {
            // GameCore.Core must already be set, because G reads the static instance that the
            // GameCore constructor assigns.
            this.batch = new SpriteBatch(G.GraphicsDevice); // Create spritebatch

            #region BACK BUTTON
            Button BACK = new Button(null);
            BACK.SetImage("Button_White_small", Color.Black);
            BACK.SetSize(212, 40);
            BACK.SetBangSound("button3");
            // Integer division centers the 212-wide button: on an 800-wide screen (800 - 212) / 2
            // = 294, so it spans x 294 to 506. The first point is at y 700, below a 600-high
            // backbuffer, and the second is at y 500.
            BACK.SetSlide(new Vector2((Global_Core.ScrW() - 212) / 2, 700), new Vector2((Global_Core.ScrW() - 212) / 2, 500), Vector2.Zero, Vector2.Zero, 0.6f);
            BACK.SetLabel("Back", "ButtonFont", Color.Black, Alignment.CENTER);

            // MouseEnter and MouseLeave hand over an untyped sender, so it is cast to Button,
            // while Pressed and Released already pass a Button.
            BACK.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            BACK.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White_small", Color.Black);
            BACK.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White_small", Color.Green);
            };
            BACK.Released += (sender, button) =>
            {
                sender.SetImage("Button_White_small", Color.Red);
                // This state is deactivated before the main menu transition is requested.
                G.stateMgr.Deactivate<CreditMenu>();
                G.stateMgr.FSMTransist<MainMenu>();
            };
            #endregion

            #region YOUTUBE BUTTON
            Button YOUTUBE = new Button(null);
            YOUTUBE.SetImage("Button_White_small", Color.Black);
            YOUTUBE.SetSize(212, 40);
            YOUTUBE.SetBangSound("button2");
            // With ScrW 800 this gives (800 - 425) / 2 = 187, so the button spans x 187 to 399.
            // The first point at x -225 lies entirely left of the screen.
            YOUTUBE.SetSlide(new Vector2(-225, 450), new Vector2((Global_Core.ScrW() - 425) / 2, 450), Vector2.Zero, Vector2.Zero, 0.6f);
            YOUTUBE.SetLabel("Youtube", "ButtonFont", Color.Black, Alignment.CENTER);
            YOUTUBE.SetURL("https://www.youtube.com/user/examplecreator");

            YOUTUBE.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            YOUTUBE.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White_small", Color.Black);
            YOUTUBE.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White_small", Color.Green);
            };
            YOUTUBE.Released += (sender, button) =>
            {
                sender.SetImage("Button_White_small", Color.Red);
            };
            #endregion

            #region TWITTER BUTTON
            Button TWITTER = new Button(null);
            TWITTER.SetImage("Button_White_small", Color.Black);
            TWITTER.SetSize(212, 40);
            TWITTER.SetBangSound("button2");
            // The end point starts at ScrW / 2 = 400 on an 800-wide screen, one pixel right of the
            // Youtube button's right edge at 399, so the pair sits side by side around the center.
            // The first point starts 212 pixels past the right edge.
            TWITTER.SetSlide(new Vector2(Global_Core.ScrW() + 212, 450), new Vector2(Global_Core.ScrW() / 2, 450), Vector2.Zero, Vector2.Zero, 0.6f);
            TWITTER.SetLabel("Twitter", "ButtonFont", Color.Black, Alignment.CENTER);
            TWITTER.SetURL("https://www.twitter.com/examplecreator");

            TWITTER.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            TWITTER.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White_small", Color.Black);
            TWITTER.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White_small", Color.Green);
            };
            TWITTER.Released += (sender, button) =>
            {
                sender.SetImage("Button_White_small", Color.Red);
            };
            #endregion

            #region WEBSITE BUTTON
            Button WEBSITE = new Button(null);
            WEBSITE.SetImage("Button_White_small", Color.Black);
            WEBSITE.SetSize(212, 40);
            WEBSITE.SetBangSound("button2");
            // This uses the same horizontal centering as Back but ends at y 400, above the pair at
            // y 450, and its first point at y 850 is far below the screen.
            WEBSITE.SetSlide(new Vector2((Global_Core.ScrW() - 212) / 2, 850), new Vector2((Global_Core.ScrW() - 212) / 2, 400), Vector2.Zero, Vector2.Zero, 0.6f);
            WEBSITE.SetLabel("Website", "ButtonFont", Color.Black, Alignment.CENTER);
            WEBSITE.SetURL("https://www.creator.example");

            WEBSITE.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            WEBSITE.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White_small", Color.Black);
            WEBSITE.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White_small", Color.Green);
            };
            WEBSITE.Released += (sender, button) =>
            {
                sender.SetImage("Button_White_small", Color.Red);
            };
            #endregion
        }

        public void OnDeactivate()
        {
            // This clears every element under the shared root canvas, so anything else attached
            // there is removed as well.
            G.guiMgr.Root.Clear();
            this.batch.Dispose();
        }

        public void Think(float delta)
        {

        }

        public void Render(RenderStage stage)
        {
            // Drawing in POSTGUI puts the text above the buttons, because GameCore renders this
            // stage after the GUI.
            if (stage == RenderStage.POSTGUI)
            {
                // The widths are measured again on every frame, and each one centers its line as
                // (ScrW - width) / 2. The lines sit 25 pixels apart at y 300, 325 and 350.
                int width = (int)ContentController.Fonts["ButtonFont"].MeasureString("-= Created By GarvoTo :D =-").X;
                int width1 = (int)ContentController.Fonts["ButtonFont"].MeasureString("-= Logos And Some Textures Belong to Valve =-").X;
                int width2 = (int)ContentController.Fonts["ButtonFont"].MeasureString("-= Music / Effects By Composer A & Composer B =-").X;
                this.batch.Begin();
                    this.batch.DrawString(ContentController.Fonts["ButtonFont"], "-= Created By GarvoTo :D =-", new Vector2((Global_Core.ScrW() - width) / 2, 300), Color.Black);
                    this.batch.DrawString(ContentController.Fonts["ButtonFont"], "-= Logos And Some Textures Belong to Valve =-", new Vector2((Global_Core.ScrW() - width1) / 2, 325), Color.Black);
                    this.batch.DrawString(ContentController.Fonts["ButtonFont"], "-= Music / Effects By Composer A & Composer B =-", new Vector2((Global_Core.ScrW() - width2) / 2, 350), Color.Black);
                this.batch.End();
            }
        }
    }
}
