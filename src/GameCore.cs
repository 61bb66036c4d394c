/*
 * Hosts the XNA game loop and publishes itself through the static Core property, so states reach
 * the input, GUI, state, packet and sound controllers through it. The constructor fixes an 800x600
 * backbuffer and creates the state controller. Initialize creates the other controllers and a
 * full-screen root canvas, starts Steam and the minigames, activates Options, and then moves to
 * the load screen. Each frame Update advances input, GUI, states, entities, particles, timers and
 * the FPS counter, and Draw renders in layered stages. UnloadContent tears everything down.
 */
using System;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using BrimeRio.Managers;
using BrimeRio.MiniGames;
using Steam4NET;
using BrimeRio.Steam;
using BrimeRio.Networking;
using BrimeRio.Gamestate;
using Lidgren.Network;

namespace BrimeRio
{
    public class GameCore : Game
    {
        public GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;
        /// <summary>
        /// FpsSeconds accumulates seconds and FpsFrames counts frames, and together they produce CurrFps
        /// about once per second.
        /// </summary>
        public float FpsSeconds = 0;
        public float FpsFrames  = 0;
        public float CurrFps    = 0;

        #region Properties
        /// <summary>
        /// This is assigned in the constructor, so it is usable before Initialize runs.
        /// </summary>
        public static GameCore Core { get; private set; }

        public InputController inputMgr { get; private set; }
        public GuiController guiMgr { get; private set; }
        public StateController stateMgr { get; private set; }
        public PacketController<GamePackets> pkMgr { get; private set; }
        public SoundController sndMgr { get; private set; }
        #endregion

        public GameCore()
        {
            Core = this;

            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // This second manager shares Services but loads and unloads its assets apart from
            // Content.
            Global_Core.Temp_content = new ContentManager(Services);
            Global_Core.Temp_content.RootDirectory = "Content";

            // Only the state controller exists before Initialize, and Update checks each
            // controller for null before using it.
            this.stateMgr = new StateController();

            #region Window Settings
            this.graphics.PreferredBackBufferHeight = 600;
            this.graphics.PreferredBackBufferWidth = 800;

            IsMouseVisible = true;
            #endregion
        }

        // Init game
        protected override void Initialize()
        {
            Global_Core.INIT();

            this.Window.Title = "GarvoTo SteamWare .: Alpha v" + Global_Core.VERSION + " :."; // Set window title

            this.inputMgr = new InputController(); // Create Input Controller
            this.pkMgr = new PacketController<GamePackets>(); // Packet Controller
            this.sndMgr = new SoundController(); // Sound ctrl
            this.guiMgr = new GuiController(GraphicsDevice); // Init gui

            this.guiMgr.Root = new UI.Canvas();
            this.guiMgr.Root.SetPos(0, 0);
            this.guiMgr.Root.SetSize(Global_Core.ScrW(), Global_Core.ScrH());

            #region States
            SteamStart.StartInit();
            MinigameManager.Init();
            // Update and Draw read ShowFps from the Options state on every frame, so it is
            // activated alongside the FSM states rather than through a transition.
            stateMgr.Activate<Gamestate.FSM.Options>();
            this.sndMgr.GetSoundSettings();
            this.stateMgr.FSMTransist<Gamestate.LoadScreen>();
            #endregion

            base.Initialize();
        }

        // Load resources here
        protected override void LoadContent()
        {
			this.spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        // Unload resources here
        protected override void UnloadContent()
        {
            // Steam is shut down first, then the GUI, music, players, animations, particles and
            // cached content are released, and Content is unloaded before it is disposed.
            SteamStart.Shutdown();
            this.guiMgr.Root.Clear();
            MediaPlayer.Stop();
            this.guiMgr.Shutdown();

            PlayerManager.ClearPlayers();
            AnimController.Anims.Clear();
            ParticleManager.DeleteAll();
            ContentController.Unload();

            Content.Unload();
            Content.Dispose();
        }

        // For game logic
        protected override void Update(GameTime gameTime)
        {
            if (this.inputMgr != null) this.inputMgr.Update();
            if (this.guiMgr != null) this.guiMgr.Think((float)gameTime.ElapsedGameTime.TotalSeconds);
            if (this.stateMgr != null) this.stateMgr.Think((float)gameTime.ElapsedGameTime.TotalSeconds);

            EntitiesManager.Update();
            ParticleManager.Update();
            Timer.Update();

            // The counters advance only while ShowFps is on. If it is switched off partway through
            // a second, the partial counts wait until it is turned back on.
            if(stateMgr.Get<Gamestate.FSM.Options>().ShowFps) {
                FpsSeconds += (float)gameTime.ElapsedGameTime.TotalSeconds;
                FpsFrames++;

                // For example, 61 frames over 1.0167 seconds give 61 / 1.0167 ≈ 60. Because the
                // check is strictly greater than 1, a window of exactly one second keeps counting.
                if (FpsSeconds > 1) {
                    CurrFps = (float)Math.Round((FpsFrames / FpsSeconds), 0);
                    FpsFrames = 0;
                    FpsSeconds = 0;
                }
            }
            
            base.Update(gameTime);
        }

        // For drawing
        protected override void Draw(GameTime gameTime)
        {
            // Draw order sets the layering: world stages, then announcer, minigame, GUI, clock,
            // particles and POSTGUI, with the text overlay drawn last on top.
            GraphicsDevice.Clear(Color.Black);
            this.stateMgr.Render(RenderStage.PREWORLD);
            base.Draw(gameTime);
            this.stateMgr.Render(RenderStage.POSTWORLD);

            this.stateMgr.Render(RenderStage.PREGUI);
            AnnouncerManager.Draw(spriteBatch);
            if(MinigameManager.Clk.IsInit) MinigameManager.Draw(spriteBatch);
            if (this.guiMgr != null) this.guiMgr.Render();
            if (MinigameManager.Clk != null) if (MinigameManager.Clk.IsInit) MinigameManager.Clk.Render(spriteBatch);

            ParticleManager.Draw(spriteBatch);
            this.stateMgr.Render(RenderStage.POSTGUI);

            spriteBatch.Begin();
            // The label is right-aligned 3 pixels from the edge and 22 pixels above the bottom. It
            // appears only once fonts are loaded and outside a game.
            if (ContentController.HasLoaded && !Global_Core.INGAME)
            {
                spriteBatch.DrawString(ContentController.Fonts["ButtonFont"], "By GarvoTo :D", new Vector2(Global_Core.ScrW() - ContentController.Fonts["ButtonFont"].MeasureString("By GarvoTo :D").X - 3, Global_Core.ScrH() - 22), Color.Gray);
            }

            if (stateMgr.Get<Gamestate.FSM.Options>().ShowFps && ContentController.HasLoaded)
            {
                // The FPS value is right-aligned in the top corner at y 1, using the same 3-pixel
                // margin.
                spriteBatch.DrawString(ContentController.Fonts["ButtonFont"], CurrFps.ToString(), new Vector2(Global_Core.ScrW() - ContentController.Fonts["ButtonFont"].MeasureString(CurrFps.ToString()).X - 3, 1), Color.Gray);
            }
            spriteBatch.End();
        }
    }
}
