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

        private GameCore G { get { return GameCore.Core; } }

        SpriteBatch spriteBatch;
        public SpriteBatch batch { get { return spriteBatch; } private set { this.spriteBatch = value; } }

        /// <summary>
        /// Called once MainMenu becomes active
        /// </summary>
        public void OnActivate()
        {

            G.stateMgr.Activate<MenuBackground>();
            this.batch = new SpriteBatch(G.GraphicsDevice);
            gameTime = new GameTime();
            this.PrintMenu();
            G.stateMgr.Get<MenuBackground>().SpawnLogo();
            this.Tim = Timer.Create(-1, 0.01f, AddFade);

            this.FadText = ContentController.Textures["fade_menu"];
            this.Fading = true;
        }

        public float Fad = 1f;

        public Microsoft.Xna.Framework.GameTime gameTime;
        private Timer Tim;

        private Texture2D FadText;
        public bool Fading;

        public void AddFade()
        {
            if (Fad >= 0)
                Fad -= 0.06f;
            else
            {
                this.Tim.Stop();
            }
        }

        private TextEntry IpTxt;
        private Label VER;

        public void ConnectToServer()
        {


            G.stateMgr.Get<LobbyMenuClient>().HostIP = this.IpTxt._Text;

            G.stateMgr.Get<Options>().LastServerPlayed = this.IpTxt._Text;
            G.stateMgr.Get<Options>().Save();

            G.stateMgr.FSMTransist<LobbyMenuClient>();

        }

        public void PrintConnect()
        {
            VER = new Label(null);
            VER.SetFont("ButtonFont");
            VER.SetColor(Color.Black);
            VER.SetText("-= Connect to a Server! =-");
            VER.SizeToContents();
            VER.SetSlide(new Vector2((Global_Core.ScrW() - VER.GetWidth()) / 2 + 6, 1000), new Vector2((Global_Core.ScrW() - VER.GetWidth()) / 2 + 6, 370), Vector2.Zero, Vector2.Zero, 0.6f);

            this.IpTxt = new TextEntry(null);
            this.IpTxt.SetSize(425, 40);
            this.IpTxt.SetBangSound("button1");
            this.IpTxt._Col = Color.Black;
            this.IpTxt.SetSlide(new Vector2((Global_Core.ScrW() - 425) / 2, 1000), new Vector2((Global_Core.ScrW() - 425) / 2, 400), Vector2.Zero, Vector2.Zero, 0.6f);
            this.IpTxt.SetFont("ButtonFont");
            this.IpTxt.SetText(G.stateMgr.Get<Options>().LastServerPlayed);
            this.IpTxt.SetTexture(ContentController.GUI["Button_White"]);
            this.IpTxt.EnterText += delegate
            {
                this.IpTxt._Text = this.IpTxt._Text.ToLower();
                if (this.IpTxt._Text != "")
                {
                    ConnectToServer();
                }
                else
                {
                    VER.SetText("-= Invalid IP Adress =-");
                    VER.SetColor(Color.Red);
                    VER.SizeToContents();
                    VER.SetPos((Global_Core.ScrW() - VER.GetWidth()) / 2 + 6, 370);
                    Timer.Simple(1f, Clera);
                }
            };

            //-- Host Button
            Button BHost = new Button(null);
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
                BHost.Remove();
                ExtB.Remove();
                IpTxt.Remove();
                VER.Remove();
                this.PrintMenu();
            };
        }

        public void Clera()
        {
            VER.SetText("-= Connect to a Server! =-");
            VER.SetColor(Color.Black);
            VER.SizeToContents();
            VER.SetPos((Global_Core.ScrW() - VER.GetWidth()) / 2 + 6, 370);
        }

        public void PrintOptions()
        {
            G.guiMgr.Root.Clear();
            G.stateMgr.Activate<OptionsMenu>();
        }

        public void PrintMenu()
        {
            var exitButton = new Button(null);
            exitButton.SetImage("Button_White", Color.Black);
            exitButton.SetSize(425, 40);
            exitButton.SetBangSound("button1");
            exitButton.SetSlide(new Vector2((Global_Core.ScrW() - 425) / 2, 1000), new Vector2((Global_Core.ScrW() - 425) / 2, 350), Vector2.Zero, Vector2.Zero, 0.6f);
            exitButton.SetLabel("Play Multiplayer!", "ButtonFont", Color.Black);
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
                G.guiMgr.Root.Clear();
                PrintConnect();
            };
            var MulB = new Button(null);
            MulB.SetImage("Button_White_small", Color.Black);
            MulB.SetSize(212, 40);
            MulB.SetBangSound("button2");
            MulB.SetSlide(new Vector2(-425f, 400), new Vector2((Global_Core.ScrW() - 425) / 2, 400), Vector2.Zero, Vector2.Zero, 0.8f);
            MulB.SetLabel("Options", "ButtonFont", Color.Black);
            MulB.MouseEnter += delegate(Base sender)
            {
                ((Button)sender).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            MulB.MouseLeave += delegate(Base sender) { ((Button)sender).SetImage("Button_White_small", Color.Black); };
            MulB.Pressed += delegate(Button sender, MouseButtons button) { sender.SetImage("Button_White_small", Color.Green); };
            MulB.Released += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Red);
                PrintOptions();
            };

            var ExtB = new Button(null);
            ExtB.SetImage("Button_White_small", Color.Black);
            ExtB.SetSize(212, 40);
            ExtB.SetSlide(new Vector2(Global_Core.ScrW() + 425, 400), new Vector2(Global_Core.ScrW() / 2, 400), Vector2.Zero, Vector2.Zero, 0.8f);
            ExtB.SetLabel("Credits", "ButtonFont", Color.Black);
            ExtB.MouseEnter += delegate(Base sender)
            {
                ((Button)sender).SetImage("Button_White_small", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            ExtB.MouseLeave += delegate(Base sender) { ((Button)sender).SetImage("Button_White_small", Color.Black); };
            ExtB.Pressed += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Green);
                G.stateMgr.FSMTransist<CreditMenu>();
            };
            ExtB.Released += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White_small", Color.Red);
            };

            var exitButton2 = new Button(null);
            exitButton2.SetImage("Button_White", Color.Black);
            exitButton2.SetSize(425, 40);
            exitButton2.SetBangSound("button3");
            exitButton2.SetSlide(new Vector2((Global_Core.ScrW() - 425) / 2, 1000), new Vector2((Global_Core.ScrW() - 425) / 2, 500), Vector2.Zero, Vector2.Zero, 0.9f);
            exitButton2.SetLabel("Exit", "ButtonFont", Color.Black);
            exitButton2.MouseEnter += delegate(Base sender)
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            exitButton2.MouseLeave += delegate(Base sender) { ((Button)sender).SetImage("Button_White", Color.Black); };
            exitButton2.Pressed += delegate(Button sender, MouseButtons button) { sender.SetImage("Button_White", Color.Green); };
            exitButton2.Released += delegate(Button sender, MouseButtons button)
            {
                sender.SetImage("Button_White", Color.Red);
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
            if (Fading && stage == RenderStage.PREGUI)
            {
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
            G.guiMgr.Root.Clear();
            this.batch.Dispose();
        }

        #endregion
    }
}
