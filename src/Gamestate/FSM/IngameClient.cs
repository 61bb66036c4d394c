/*
 * Runs the in-game state for a connected player. It sets up the camera, clock and scoreboard,
 * sends local input and movement to the host, applies the packets it receives and draws the world.
 * OnActivate subscribes key and scroll handlers, and OnDeactivate removes them again. Each frame
 * Think advances the zoom animation, updates the network client and reports the local player's
 * movement or idleness. GameClient_OnPacket changes the shared player, entity, minigame and clock
 * managers that Render then reads.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Steam4NET;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Networking;
using BrimeRio.Managers;
using BrimeRio.Networking.Packets;
using BrimeRio.MiniGames;
using Lidgren.Network;
using BrimeRio.Steam;
using Microsoft.Xna.Framework.Input;
using BrimeRio.UI;
using System.Linq.Expressions;
using BrimeRio.Entities.Destroyable;
using BrimeRio.Entities.Particles;

namespace BrimeRio.Gamestate.FSM
{
    // Called when starting as client.
    public class IngameClient : IState,IRenderable
    {
        /// <summary>
        /// Shortcut to GameCore.Core.
        /// </summary>
        protected GameCore G { get { return GameCore.Core; } }
        public Client<GamePackets> GameClient;
        public SpriteBatch batch { get; private set; }
        public Texture2D Border;
        public Camera camera { get; private set; }
        private bool HideScore = true;

        public int LocalPlayer;
        private bool zooming = false;
        private float zoomstart = 0f;
        private float zoomA;
        private float zoomB;
        /// <summary>
        /// Static, so it is shared by every instance. The target zoom is two raised to it, and it
        /// is clamped to the range -1 to 0.4.
        /// </summary>
        public static float zoomval;
        /// <summary>
        /// Read once on activation; when true, the camera follows the local player each frame.
        /// </summary>
        private bool FixedCam;

        private Scoreboard Scoreboard;
        
        public virtual void OnActivate()
        {
            batch = new SpriteBatch(G.GraphicsDevice);
            Border = ContentController.Textures["border"];
            // The clock and the host-side code send through Global_Core.GameClient, so it is
            // pointed at this state's client.
            Global_Core.GameClient = GameClient;
            Global_Core.INGAME = true;
            // Cleared here; IngameHost sets it back to true after calling this method.
            Global_Core.IsHosting = false;
            G.inputMgr.OnScrollWheel += inputMgr_OnScrollWheel;
            FixedCam = G.stateMgr.Get<Options>().CameraMod;
            MinigameManager.Clk.InitClock();
            MinigameManager.Clk.IsInit = true;

            camera = new Camera(G.GraphicsDevice);
            // Initial zoom; scroll zooming later replaces it with two raised to zoomval.
            camera.SetZoom(.4f);
            Global_Core.Cam = camera;
            Global_Core.INGAME = true;
            // The local player starts at the camera's position.
            PlayerManager.GetPlayer(SteamStart.SteamID).Pos = camera.GetPos();
            MinigameManager.LocalPlay = PlayerManager.GetPlayer(SteamStart.SteamID);
            MinigameManager.LocalPlay.IsPlayer = true;
            Scoreboard = new Scoreboard();
            Scoreboard.SpawnScoreboard();
            G.inputMgr.OnKeyPress += inputMgr_OnKeyPress;
        }

        private void inputMgr_OnKeyPress(Keys button)
        {

            // Tab toggles the scoreboard, separately from the movement keys below.
            if (button == Keys.Tab)
            {
                HideScore = !HideScore;
                Scoreboard.HideScoreboard(HideScore);
            }
            // W, D, S and A map to button IDs 0, 1, 2 and 3; the host relays each PlayerKeyPress
            // to all connections.
            if (button == Keys.W) {
                PlayerKeyPress packet = new PlayerKeyPress();
                packet.ID = SteamStart.SteamID;
                packet.ID_BUTTON = 0;
                GameClient.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
            } else if (button == Keys.A) {
                PlayerKeyPress packet = new PlayerKeyPress();
                packet.ID = SteamStart.SteamID;
                packet.ID_BUTTON = 3;
                GameClient.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
            } else if (button == Keys.S) {
                PlayerKeyPress packet = new PlayerKeyPress();
                packet.ID = SteamStart.SteamID;
                packet.ID_BUTTON = 2;
                GameClient.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
            } else if (button == Keys.D) {
                PlayerKeyPress packet = new PlayerKeyPress();
                packet.ID = SteamStart.SteamID;
                packet.ID_BUTTON = 1;
                // Global_Core.GameClient is the client assigned from GameClient in OnActivate.
                Global_Core.GameClient.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
            }
        }

        private void inputMgr_OnScrollWheel(float delta)
        {
            // The option is read live here, so zooming follows the current Options setting.
            if (G.stateMgr.Get<Options>().CameraMod)
            {
                zooming = true;
                // The animation is timed by the wall clock rather than by Think's delta.
                zoomstart = (float)DateTime.Now.TimeOfDay.TotalSeconds;
                zoomA = camera.GetZoom();
                // Subtracting the negated delta adds the wheel delta truncated to an int. For
                // example, zoomval 0 with delta 1 becomes 1, is clamped to 0.4, and gives zoomB =
                // 2^0.4 ≈ 1.32; delta -1 gives -1 and zoomB 0.5.
                zoomval -= -(int)delta;
                zoomval = MathHelper.Clamp(zoomval, 0f - 1f, .4f);
                zoomB = (float)Math.Pow(2, zoomval);
            }
        }

        public virtual void OnDeactivate()
        {
            // Handlers added in OnActivate are removed so that a later activation does not
            // subscribe them twice.
            G.inputMgr.OnKeyPress -= inputMgr_OnKeyPress;
            G.inputMgr.OnScrollWheel -= inputMgr_OnScrollWheel;
            Scoreboard.ClearScoreboard();
            Scoreboard.Remove();
            G.guiMgr.Root.Clear();
            // Clearing IsInit stops IngameHost.Think from calling MinigameManager.Update after
            // deactivation.
            MinigameManager.Clk.IsInit = false;
            MinigameManager.Clk.ShutDownClk();
            MinigameManager.EndMinigame();
            batch.Dispose();
        }

        public virtual void Think(float delta)
        {

            if (zooming)
            {
                    // a runs from 0 to 1 over 0.45 s. Once it reaches 1 it is pinned there, so the
                    // last step lands exactly on zoomB and the animation stops.
                    var cyclestate = (float)DateTime.Now.TimeOfDay.TotalSeconds - zoomstart;
                    float a = cyclestate / 0.45f;
                    if ( a >= 1 ) {
                    zooming = false;

                    a = 1;
                    }
                    
                    camera.SetZoom(MathHelper.SmoothStep(zoomA, zoomB, a));
            }
            BackGroundManager.Update();
            if (GameClient != null) GameClient.Update();
            
            if (PlayerManager.LocalPlayer != null)
            {
                PlayerManager.LocalPlayer.Move();
                // The camera takes the player's position after this frame's move.
                if (FixedCam) camera.SetPos(PlayerManager.LocalPlayer.Pos.X, PlayerManager.LocalPlayer.Pos.Y);
                // The position is compared with last frame's. Any change sends a PlayerMove and
                // clears the idle flag; standing still sends IsIdle only once, until the player
                // moves again.
                if (PlayerManager.LocalPlayer.Pos != PlayerManager.LocalPlayer.LastPos)
                {
                    PlayerMove packet = new PlayerMove();
                    packet.ID = SteamStart.SteamID;
                    packet.X = PlayerManager.LocalPlayer.Pos.X;
                    packet.Y = PlayerManager.LocalPlayer.Pos.Y;
                    packet.IsTeleport = false;
                    GameClient.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
                    if (PlayerManager.LocalPlayer.HasIdle)
                    {
                        PlayerManager.LocalPlayer.HasIdle = false;
                    }
                }
                else
                {
                    if (!PlayerManager.LocalPlayer.HasIdle)
                    {
                        IsIdle packet = new IsIdle();
                        packet.ID = SteamStart.SteamID;
                        GameClient.SendPacket(packet, NetDeliveryMethod.ReliableOrdered);
                        PlayerManager.LocalPlayer.HasIdle = true;
                    }
                }
                // This must run after the comparison above, so the next frame compares against
                // this one.
                PlayerManager.LocalPlayer.LastPos = PlayerManager.LocalPlayer.Pos;
            }
        }

        /// <summary>
        /// The checks are separate ifs rather than else-ifs, so each packet is tested against every
        /// type.
        /// </summary>
        public void GameClient_OnPacket(BasePacket obj)
        {
            if (obj is PingPacket)
            {
                PingPacket p = (obj as PingPacket);

                // Ping packets arrive for every player; only the one about this player updates the
                // displayed ping.
                if (p.ID == SteamStart.SteamID)
                {
                    Global_Core.ThePing = p.Ms;
                }
            }
          
            if (obj is MinigamePack)
            {
                MinigamePack packet = (obj as MinigamePack);
                MinigameManager.ActivateGamemode(packet.ID_MINIGAME);
            }

            if (obj is MinigameEnded)
            {
                MinigameManager.EndMinigame();
            }
           
            if (obj is EntitieMovement)
            {
                EntitieMovement packet = (obj as EntitieMovement);
                EntitiesManager.SetPos(new Vector2(packet.X, packet.Y), packet.ID);
            }
            if (obj is SpawnEntitie)
            {
                SpawnEntitie packet = (obj as SpawnEntitie);
                // This handler always builds a Crate with bouncing cleared, using the packet's
                // texture key, life, position, velocity and tint; the second vector comes from SX
                // and SY.
                EntitiesManager.CreateEntitie(new Crate(ContentController.Entities[packet.Texture], packet.ID, packet.Life, new Vector2(packet.X, packet.Y))
                    { BouncedX = false, BounceY = false,VelX = packet.VX, Tint = new Color(packet.R, packet.G, packet.B), VelY = packet.VY }, new Vector2(packet.SX, packet.SY));
            }
            if (obj is PlayerFreeze)
            {
                PlayerFreeze packet = (obj as PlayerFreeze);
                // The frozen flag is written directly into CanMove.
                PlayerManager.GetPlayer(packet.ID).CanMove = packet.IsFrozen;


            }
            if (obj is MinigameChatFailed)
            {
                MinigameChatFailed packet = (obj as MinigameChatFailed);
                PlayerManager.GetPlayer(packet.ID).PrintChatFail(packet.Said.ToString());
            }

            if (obj is MinigameGameRule)
            {
                if (MinigameManager.CurrentMiniGame != null) MinigameManager.CurrentMiniGame.OnGameWon();
            }
            if (obj is PlayerDt)
            {
                PlayerDt packet = (obj as PlayerDt);
                Entities.Player Ply = PlayerManager.GetPlayer(packet.STEAM_ID);

                // Winners turn green and print a win notice, whose flag is false only for the
                // default start minigame. Losers fade to translucent red with a faded avatar.
                if (packet.Won)
                {
                    Ply.ColorPly = Color.Green;
                    
                    if (MinigameManager.CurrentMiniGame != null) { 
                    if (MinigameManager.CurrentMiniGame.ID != Global_Core.DEFAULT_START_MINIGAME) Ply.PrintWin(true);else Ply.PrintWin(false);
                    }
                }
                else
                {
                    Ply.ColorPly = new Color(1f,0f,0f,0.2f);
                    Ply.AvatarCol = new Color ( 1f, 1f, 1f, 0.2f);
                    
                    Ply.PrintLoss(packet.IsChat);
                  
                }

            }
            if (obj is StartGame)
            {
                MinigameManager.ActivateGamemode(Global_Core.DEFAULT_START_MINIGAME);
            }
            if (obj is ClockPack)
            {
                ClockPack cl = (obj as ClockPack);
                MinigameManager.Clk.SyncTime(cl.Time);
            }
        
            if (obj is PlayerLeave)
            {
                PlayerLeave pl = (obj as PlayerLeave);
                // The particle and the announcement read the player, so they must come before
                // DeletePlayer.
                ParticleManager.AddEmiter("", null, ContentController.Particles["user_delete"],PlayerManager.GetPlayer(pl.ID).Pos, 20f, true, true, "");
                AnnouncerManager.AddAnnnouncement(pl.ID + " Has [color:#FF0000]Disconnected[/color]!", "exclamation",10);
                PlayerManager.DeletePlayer(pl.ID);
               Scoreboard.RemovePlayer(pl.ID);
                
            }
            if (obj is SyncSeed)
            {
                SyncSeed SD = (obj as SyncSeed);
                // The host sends SyncSeed every three seconds, and each one restarts Global_Random
                // from the shared seed.
                Global_Core.Global_Random = new Random(SD.SEED);
                Global_Core.SEED = SD.SEED;

            }
            if (obj is PlayerMove)
            {
                PlayerMove pm = (obj as PlayerMove);
                // Echoes of this player's own moves are ignored because Think already moved it,
                // unless the host teleported it.
                if (!(pm.ID == SteamStart.SteamID) || pm.IsTeleport) PlayerManager.MovePlayer(pm.ID, new Vector2(pm.X, pm.Y));
                if (pm.IsTeleport) ParticleManager.AddEmiter("", null, ContentController.Particles["asterisk_yellow"], PlayerManager.GetPlayer(pm.ID).Pos, 20f, true, true, "");
            }

        }
        public void GameClient_OnDisconnect(string reason)
        {
            // Any disconnect shows the reason and returns to the main menu.
            AnnouncerManager.AddAnnnouncement("[color:#FF0000]Disconnected[/color] : " + reason, "exclamation", 2);
            G.stateMgr.FSMTransist<MainMenu>();

        }

        public virtual void Render(RenderStage stage)
        {
            // Everything is drawn in the PREGUI stage; other stages draw nothing here.
            if (stage == RenderStage.PREGUI)
            {
                BackGroundManager.Draw(batch);
                batch.Begin();
                batch.DrawString(ContentController.Fonts["ButtonFont"], "Ping : " + Global_Core.ThePing, new Vector2(5, 27), Color.Black);
                if ( G.stateMgr.Get<Options>().ShowDebug ) batch.DrawString(ContentController.Fonts["ButtonFont"], "(Debug) SteamID : " + SteamStart.SteamID, new Vector2(5, 47), Color.Black);
                batch.End();

                // The world pass uses the camera's view matrix and point sampling. In Immediate
                // mode sprites draw in call order, so players end up above entities, and entities
                // above the border.
                batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointWrap, null, null, null, camera.BuildViewMatrix());
                // The border extends 32 units past the map limit on each side; e.g. MAPLIMIT 1000
                // gives a square starting at -1032 with side 2064.
                batch.Draw(Border, new Rectangle(-Global_Core.MAPLIMIT - 32, -Global_Core.MAPLIMIT - 32, Global_Core.MAPLIMIT * 2 + 64, Global_Core.MAPLIMIT * 2 + 64), Color.Black);

                EntitiesManager.Draw(batch);
                PlayerManager.DrawPlayers(batch);
                batch.End();
            }
        }
    }
}
