/*
 * Runs the title-screen state. OnActivate turns on the menu background state, creates a sprite
 * batch, builds the main buttons, spawns the logo and starts a repeating timer that lowers a fade
 * alpha. Render uses that alpha to draw a full-screen texture before the GUI layer. Each screen of
 * buttons slides in and recolours on hover and press. "Play Multiplayer!" clears the GUI root and
 * builds the connect panel, whose Back button removes its four widgets and rebuilds the main menu.
 * OnActivate must run before Render, because it creates the batch and loads the texture that
 * Render uses; OnDeactivate clears the GUI and disposes the batch.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Managers;
using BrimeRio.Gamestate.FSM;
using BrimeRio.UI;

namespace BrimeRio.Gamestate
{
    public class MainMenu : IState, IRenderable
    {
        #region State Events

        /// <summary>
        /// Reads the GameCore.Core singleton on every access instead of caching it.
        /// </summary>
        private GameCore G { get { return GameCore.Core; } }

        SpriteBatch spriteBatch;
        public SpriteBatch batch { get { return spriteBatch; } private set { this.spriteBatch = value; } }

        /// <summary>
        /// Called once MainMenu becomes active
        /// </summary>
        public void OnActivate()
        {

            // The background state must be active before SpawnLogo is called on it further down.
            G.stateMgr.Activate<MenuBackground>();
            // Render uses this batch, and OnDeactivate disposes it, so each activation creates a
            // new one.
            this.batch = new SpriteBatch(G.GraphicsDevice);
            // Nothing in this class reads this value again after it is created.
            gameTime = new GameTime();
            this.PrintMenu();
            G.stateMgr.Get<MenuBackground>().SpawnLogo();
            // AddFade stops this timer itself once the alpha drops below zero.
            this.Tim = Timer.Create(-1, 0.01f, AddFade);

            this.FadText = ContentController.Textures["fade_menu"];
            // Fading is never cleared here, so the overlay keeps drawing after the fade ends, at
            // an alpha that has gone below zero.
            this.Fading = true;
        }

        /// <summary>
        /// Overlay alpha: 1 means fully covered and 0 means fully clear; AddFade lowers it.
        /// </summary>
        public float Fad = 1f;

        public GameTime gameTime;
        private Timer Tim;

        private Texture2D FadText;
        public bool Fading;

        public void AddFade()
        {
            // Trace: 1 minus 0.06 per tick gives 0.04 after 16 ticks and about -0.02 after 17, so
            // the 18th tick takes the else branch. XNA's float Color constructor clamps -0.02 to
            // zero, so the overlay ends fully transparent.
            if (Fad >= 0)
                Fad -= 0.06f;
            else
            {
                this.Tim.Stop();
            }
        }

        private TextEntry IpEntry;
        private Label ConnectLabel;

        public void ConnectToServer()
        {


            // The address is stored in the client lobby state before the transition, so that state
            // already has it when it becomes active.
            G.stateMgr.Get<LobbyMenuClient>().HostIP = this.IpEntry._Text;

            // The address is saved to the options so the next connect panel can prefill it.
            G.stateMgr.Get<Options>().LastServerPlayed = this.IpEntry._Text;
            G.stateMgr.Get<Options>().Save();

            G.stateMgr.FSMTransist<LobbyMenuClient>();

        }

        public void PrintConnect()
        {
            // Centring uses (ScrW - width) / 2 + 6; for example, with a 1280-pixel screen and a
            // 425-pixel label, x is 427 + 6 = 433. The label slides up from y 1000 to y 370.
            ConnectLabel = new Label(null);
            ConnectLabel.SetFont("ButtonFont");
            ConnectLabel.SetColor(Color.Black);
            ConnectLabel.SetText("-= Connect to a Server! =-");
            ConnectLabel.SizeToContents();
            ConnectLabel.SetSlide(new Vector2((Global_Core.ScrW() - ConnectLabel.GetWidth()) / 2 + 6, 1000), new Vector2((Global_Core.ScrW() - ConnectLabel.GetWidth()) / 2 + 6, 370), Vector2.Zero, Vector2.Zero, 0.6f);

            this.IpEntry = new TextEntry(null);
            this.IpEntry.SetSize(425, 40);
            this.IpEntry.SetBangSound("button1");
            this.IpEntry._Col = Color.Black;
            this.IpEntry.SetSlide(new Vector2((Global_Core.ScrW() - 425) / 2, 1000), new Vector2((Global_Core.ScrW() - 425) / 2, 400), Vector2.Zero, Vector2.Zero, 0.6f);
            this.IpEntry.SetFont("ButtonFont");
            // The entry is prefilled with the last address saved by ConnectToServer.
            this.IpEntry.SetText(G.stateMgr.Get<Options>().LastServerPlayed);
            this.IpEntry.SetTexture(ContentController.GUI["Button_White"]);
            this.IpEntry.EnterText += delegate
            {
                // The text is lowercased and written back before the check. Only an empty string
                // is rejected; any other text goes to ConnectToServer.
                this.IpEntry._Text = this.IpEntry._Text.ToLower();
                if (this.IpEntry._Text != "")
                {
                    ConnectToServer();
                }
                else
                {
                    // The longer error text changes the label width, so the label is resized and
                    // re-centred. After one second, ResetConnectLabel restores the prompt.
                    ConnectLabel.SetText("-= Invalid IP Adress =-");
                    ConnectLabel.SetColor(Color.Red);
                    ConnectLabel.SizeToContents();
                    ConnectLabel.SetPos((Global_Core.ScrW() - ConnectLabel.GetWidth()) / 2 + 6, 370);
                    Timer.Simple(1f, ResetConnectLabel);
                }
            };

            //-- Host Button
            Button BHost = new Button(null);
            // Host slides in from x -425, just off the left edge, instead of from below like the
            // other widgets.
            BHost.SetImage("Button_White", Color.Black);
            BHost.SetSize(425, 40);
            BHost.SetBangSound("button3");
            BHost.SetSlide(new Vector2(-425f, 450), new Vector2((Global_Core.ScrW() - 425) / 2, 450), Vector2.Zero, Vector2.Zero, 0.6f);
            BHost.SetLabel("Host!", "ButtonFont", Color.Black);
            BHost.MouseEnter += delegate(Base sender)
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            BHost.MouseLeave += delegate(Base sender) { ((Button)sender).SetImage("Button_White", Color.Black); };
            BHost.Pressed += delegate(Button sender, MouseButtons button) { sender.SetImage("Button_White", Color.Green); };
            BHost.Released += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White", Color.Red);
                // Host goes straight to the lobby host state and does not use the address entry.
                G.stateMgr.FSMTransist<LobbyMenuHost>();
            };


            Button ExtB = new Button(null);
            ExtB.SetImage("Button_White", Color.Black);
            ExtB.SetSize(425, 40);
            ExtB.SetBangSound("button1");
            ExtB.SetSlide(new Vector2((Global_Core.ScrW() - 425) / 2, 1000), new Vector2((Global_Core.ScrW() - 425) / 2, 550), Vector2.Zero, Vector2.Zero, 0.7f);
            ExtB.SetLabel("Back", "ButtonFont", Color.Black);
            ExtB.MouseEnter += delegate(Base sender)
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            ExtB.MouseLeave += delegate(Base sender) { ((Button)sender).SetImage("Button_White", Color.Black); };
            ExtB.Pressed += delegate(Button sender, MouseButtons button) { sender.SetImage("Button_White", Color.Green); };
            ExtB.Released += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White", Color.Red);
                // Back removes only the four connect widgets before PrintMenu adds new buttons,
                // rather than clearing the whole GUI root.
                BHost.Remove();
                ExtB.Remove();
                IpEntry.Remove();
                ConnectLabel.Remove();
                this.PrintMenu();
            };
        }

        public void ResetConnectLabel()
        {
            // This undoes the error state: it restores the text and colour, then re-centres for
            // the new width at the same y of 370.
            ConnectLabel.SetText("-= Connect to a Server! =-");
            ConnectLabel.SetColor(Color.Black);
            ConnectLabel.SizeToContents();
            ConnectLabel.SetPos((Global_Core.ScrW() - ConnectLabel.GetWidth()) / 2 + 6, 370);
        }

        public void PrintOptions()
        {
            // The root is cleared first, so the options menu appears without the main buttons.
            // This uses Activate, not FSMTransist.
            G.guiMgr.Root.Clear();
            G.stateMgr.Activate<OptionsMenu>();
        }

        public void PrintMenu()
        {
            var playButton = new Button(null);
            playButton.SetImage("Button_White", Color.Black);
            playButton.SetSize(425, 40);
            playButton.SetBangSound("button1");
            playButton.SetSlide(new Vector2((Global_Core.ScrW() - 425) / 2, 1000), new Vector2((Global_Core.ScrW() - 425) / 2, 350), Vector2.Zero, Vector2.Zero, 0.6f);
            playButton.SetLabel("Play Multiplayer!", "ButtonFont", Color.Black);
            playButton.MouseEnter += delegate(Base sender)
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            playButton.MouseLeave += delegate(Base sender) { ((Button)sender).SetImage("Button_White", Color.Black); };
            playButton.Pressed += delegate(Button sender, MouseButtons button) { sender.SetImage("Button_White", Color.Green); };
            playButton.Released += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White", Color.Red);
                // The main buttons are cleared before the connect panel is built, so the two sets
                // never overlap.
                G.guiMgr.Root.Clear();
                PrintConnect();
            };
            var optionsButton = new Button(null);
            // Options and Credits are half-width (212) and share one row at y 400. For a
            // 1280-pixel screen, Options spans 427–639 and Credits starts at 640, so the pair
            // fills the 427–852 span of the full-width buttons.
            optionsButton.SetImage("Button_White_small", Color.Black);
            optionsButton.SetSize(212, 40);
            optionsButton.SetBangSound("button2");
            optionsButton.SetSlide(new Vector2(-425f, 400), new Vector2((Global_Core.ScrW() - 425) / 2, 400), Vector2.Zero, Vector2.Zero, 0.8f);
            optionsButton.SetLabel("Options", "ButtonFont", Color.Black);
            optionsButton.MouseEnter += delegate(Base sender)
            {
                ((Button)sender).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            optionsButton.MouseLeave += delegate(Base sender) { ((Button)sender).SetImage("Button_White_small", Color.Black); };
            optionsButton.Pressed += delegate(Button sender, MouseButtons button) { sender.SetImage("Button_White_small", Color.Green); };
            optionsButton.Released += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Red);
                PrintOptions();
            };

            var creditsButton = new Button(null);
            creditsButton.SetImage("Button_White_small", Color.Black);
            creditsButton.SetSize(212, 40);
            // Credits slides in from off the right edge, mirroring Options from the left. It sets
            // no bang sound, unlike the other buttons.
            creditsButton.SetSlide(new Vector2(Global_Core.ScrW() + 425, 400), new Vector2(Global_Core.ScrW() / 2, 400), Vector2.Zero, Vector2.Zero, 0.8f);
            creditsButton.SetLabel("Credits", "ButtonFont", Color.Black);
            creditsButton.MouseEnter += delegate(Base sender)
            {
                ((Button)sender).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            creditsButton.MouseLeave += delegate(Base sender) { ((Button)sender).SetImage("Button_White_small", Color.Black); };
            // Unlike the other buttons, Credits changes state on Pressed. Released only recolours
            // it.
            creditsButton.Pressed += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Green);
                G.stateMgr.FSMTransist<CreditMenu>();
            };
            creditsButton.Released += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Red);
            };

            var exitButton = new Button(null);
            exitButton.SetImage("Button_White", Color.Black);
            exitButton.SetSize(425, 40);
            exitButton.SetBangSound("button3");
            exitButton.SetSlide(new Vector2((Global_Core.ScrW() - 425) / 2, 1000), new Vector2((Global_Core.ScrW() - 425) / 2, 500), Vector2.Zero, Vector2.Zero, 0.9f);
            exitButton.SetLabel("Exit", "ButtonFont", Color.Black);
            exitButton.MouseEnter += delegate(Base sender)
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            exitButton.MouseLeave += delegate(Base sender) { ((Button)sender).SetImage("Button_White", Color.Black); };
            exitButton.Pressed += delegate(Button sender, MouseButtons button) { sender.SetImage("Button_White", Color.Green); };
            exitButton.Released += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White", Color.Red);
                // Exit ends the game from the main menu.
                G.Exit();
            };
        }

        /// <summary>
        /// Called to update the gamestate.
        /// </summary>
        /// <param name="delta">sec elapsed since last frame</param>
        public void Think(float delta)
        {

        }

        /// <summary>
        /// Called once each frame, draws the fade overlay
        /// </summary>
        public void Render(RenderStage stage)
        {
            // The overlay is drawn only in the PREGUI stage, so the GUI widgets draw on top of the
            // fade.
            if (Fading && stage == RenderStage.PREGUI)
            {
                // NonPremultiplied blending makes the alpha in the tint colour scale the texture's
                // opacity directly.
                batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                batch.Draw(FadText, new Rectangle(0, 0, Global_Core.ScrW(), Global_Core.ScrH()), new Color(1f, 1f, 1f, Fad));
                batch.End();
            }
        }

        /// <summary>
        /// Called before the gamestate is deactivated. (Change states, Shutdown)
        /// </summary>
        public void OnDeactivate()
        {
            // Clearing the root removes whichever button set is showing; the batch is disposed
            // here because OnActivate will create a new one.
            G.guiMgr.Root.Clear();
            this.batch.Dispose();
        }

        #endregion
    }
}
