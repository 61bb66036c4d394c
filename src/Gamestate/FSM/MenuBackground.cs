/*
 * Runs the main menu screen as a state. Activation builds the sprite batch, UI canvas and textures
 * and queues startup announcements; Think advances the background; Render draws glows, the logo,
 * debug info and the canvas. SpawnLogo adds a sliding logo, and one second later SpawnParticles
 * adds two fire emitters and a version label to the same canvas. Deactivation removes particles,
 * sounds and canvas children and disposes the batch, so Render is only valid between OnActivate
 * and OnDeactivate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BrimeRio.UI;
using BrimeRio.Managers;
using BrimeRio.Entities.Particles;
using BrimeRio.Steam;

namespace BrimeRio.Gamestate.FSM
{
    public class MenuBackground : IState, IRenderable
    {
        Texture2D Bomb;
        Texture2D THoly;
        Texture2D BLur;
        Texture2D Avatar;
        Texture2D THoly_V;
        Texture2D BG;
        private GameCore G
        {
            get { return GameCore.Core; }
        }
        public SpriteBatch batch { get; private set; }
        private Canvas hs;
        public Image Logos;

        public Canvas Background
        {
            get
            {
                return hs;
            }
            set
            {

                hs = value;
            }
        }
        public void OnActivate()
        {
            batch = new SpriteBatch(G.GraphicsDevice);
            Background = new Canvas();
            Background.SetPos(0, 0);
            Background.SetSize(Global_Core.ScrW(), Global_Core.ScrH());
            Bomb = ContentController.Textures["LOGOGAME_PT1"];
            THoly = ContentController.Textures["holy"];
            BLur = ContentController.Textures["blur"];
            THoly_V = ContentController.Textures["holy_inv"];
            BG = ContentController.GUI["bg_day_v1"];
            Avatar = CreateAvatars.GetAvatar(SteamStart.SteamID);
            // The background manager is initialised once across activations, while the batch and
            // canvas above are rebuilt every time.
            if (!BackGroundManager.HasInit) BackGroundManager.INIT();
            // Releases the temporary content manager and nulls it, so a later activation does not
            // unload or dispose it again.
            if (Global_Core.Temp_content != null)
            {
                Global_Core.Temp_content.Unload();
                Global_Core.Temp_content.Dispose();
                Global_Core.Temp_content = null;
            }
          
            // Announcements are only queued when not returning from a game. INGAME is then cleared
            // so the next activation counts as a fresh menu visit.
            if (Global_Core.SteamConnected && !Global_Core.INGAME)
            {
                AnnouncerManager.AddAnnnouncement("Connected to Steam!", "accept");
                AnnouncerManager.AddAnnnouncement("Special Game For reaching [color:#FF0000]400[/color] Subs!", "box");
                AnnouncerManager.AddAnnnouncement("Thanks Everyone =D", "box");
                AnnouncerManager.AddAnnnouncement(MiniGames.MinigameManager.MinigameList.Count + " Total Minigames Found!", "bomb");
            }
            else if (!Global_Core.INGAME)
            {
                AnnouncerManager.AddAnnnouncement("Failed to Connect Steam!", "exclamation");
                AnnouncerManager.AddAnnnouncement("Generated a Fake SteamID", "exclamation");
                AnnouncerManager.AddAnnnouncement(MiniGames.MinigameManager.MinigameList.Count + " Total Minigames Found!", "bomb");
            }
            if (Global_Core.INGAME) Global_Core.INGAME = false;
        }
        public void SpawnParticles()
        {
            // Both emitters sit at the same point, X = (ScrW + 74) / 2, which gives 677 on a 1280
            // wide screen. They differ only in colour and upward velocity.
            ParticleManager.AddEmiter("emiter_fire_1", new Particle.Settings(
            20,
            10,
            Color.Red,
            2,
            new Vector2(4.0f, -20.0f),
            10,
            20,
            false,
            BlendState.Additive), ContentController.Particles["fire_particle"], new Vector2((Global_Core.ScrW() + 74) / 2, 44f), 1.0f, false, false, "");
            ParticleManager.AddEmiter("emiter_fire_1", new Particle.Settings(
            20,
            10,
            Color.Orange,
            2,
            new Vector2(4.0f, -22.0f),
            10,
            20,
            false,
            BlendState.Additive), ContentController.Particles["fire_particle"], new Vector2((Global_Core.ScrW() + 74) / 2, 44f), 1.0f, false, false, "");
            Label VVERSION = new Label(Background);
            VVERSION.SetFont("ButtonFont");
            VVERSION.SetColor(Color.Black);
            VVERSION.SetText("V " + Global_Core.VERSION);
            VVERSION.SizeToContents();
            VVERSION.SetPos((Global_Core.ScrW() - VVERSION.GetWidth()) / 2 + 7, 200);

        }
        public void SpawnLogo()
        {
            // The logo is added only when the canvas is empty. Because the version label also
            // lands on the canvas, repeat calls do nothing until OnDeactivate clears it.
            if (!(Background.GetChildren().Count > 0))
            {
                Image Logo = new Image(Background);
                Logo.SetTexture("LOGOGAME_PT2");
                Logo.SetSize(916, 238);
                Logo.SetBangSound("ui_bang2");
                // The slide ends at X = (ScrW - 458) / 2 and Y 80, so on a 1280 wide screen it
                // settles at X 411 after starting at Y -200.
                Logo.SetSlide(new Vector2((Global_Core.ScrW() - Logo.GetWidth()) / 2, -200f), new Vector2((Global_Core.ScrW() - (916 / 2)) / 2, 80f), new Vector2(1374, 357), new Vector2(458, 119), 0.6f);
                Timer.Simple(1f, SpawnParticles);
            }
        }
        public void OnDeactivate()
        {
            ParticleManager.DeleteAll();
            G.sndMgr.StopAll();
            Background.Clear();
            batch.Dispose();
        }
        public void Think(float delta)
        {
            BackGroundManager.Update();
        }


        public void Render(RenderStage stage)
        {
            if (stage == RenderStage.PREWORLD)
            {
                BackGroundManager.Draw(batch);
                // The glow and ray textures use additive blending in their own Begin/End pair,
                // before a second default batch draws the rest.
                batch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                // The origin at the texture centre maps that centre onto the rectangle's X and Y
                // and makes it the rotation pivot; with ScrH 720 that point is (465, 150).
                batch.Draw(BLur,
                    new Rectangle(Global_Core.ScrH() / 2 + 105, 150, BLur.Width + 200, BLur.Height + 200), null,
                   new Color(1f, 0.2f, 0f, 0.5f), 0f,
                   new Vector2(BLur.Width / 2, BLur.Height / 2),
                   SpriteEffects.None, 0);
                batch.Draw(BLur,
                    new Rectangle(Global_Core.ScrH() / 2 + 105, 150, BLur.Width * 2 + 200, BLur.Height * 2 + 200), null,
                   new Color(1f, 0.5f, 0f, 0.5f), 0f,
                   new Vector2(BLur.Width / 2, BLur.Height / 2),
                   SpriteEffects.None, 0);
                // The two ray layers turn in opposite directions by the shared Global_Core.Rot
                // angle, and the second is 50 pixels larger in each dimension.
                batch.Draw(THoly,
                   new Rectangle(Global_Core.ScrH() / 2 + 105, 150, THoly.Width + 200, THoly.Height + 200), null,
                   new Color(1f, 0.7f, 0f, 0.5f), -Global_Core.Rot,
                   new Vector2(THoly.Width / 2, THoly.Height / 2),
                   SpriteEffects.None, 0);
                batch.Draw(THoly,
                    new Rectangle(Global_Core.ScrH() / 2 + 105, 150, THoly.Width + 250, THoly.Height + 250), null,
                    new Color(1f, 0.7f, 0f, 0.5f), Global_Core.Rot,
                    new Vector2(THoly.Width / 2, THoly.Height / 2),
                    SpriteEffects.None, 0);
                
                batch.End();
                batch.Begin();
                if (G.stateMgr.Get<Options>().ShowDebug)
                {
                    batch.Draw(G.guiMgr.ShapeRectangle, new Rectangle(0, Global_Core.ScrH() - 36, 36, 38), new Color(1, 171, 254));
                    if (Avatar != null) batch.Draw(Avatar, new Rectangle(2, Global_Core.ScrH() - 34, 32, 32), Color.White);
                    batch.DrawString(ContentController.Fonts["ButtonFont_s"], "ID : " + SteamStart.SteamID, new Vector2(40, Global_Core.ScrH() - 11), Color.Black);
                    batch.DrawString(ContentController.Fonts["ButtonFont_s"], "Name : " + SteamStart.PlayerName, new Vector2(40, Global_Core.ScrH() - 22), Color.Black);
                    batch.DrawString(ContentController.Fonts["ButtonFont_s"], "Seed : " + Global_Core.SEED, new Vector2(40, Global_Core.ScrH() - 33), Color.Red);
                }
                else if (!Global_Core.SteamConnected)
                {
                    batch.DrawString(ContentController.Fonts["ButtonFont_s"], "Not Connected to Steam!", new Vector2(40, Global_Core.ScrH() - 9), Color.Red);
                }
                // The logo is centred horizontally and raised 170 pixels above the vertical
                // centre, so a 200 pixel tall logo on a 720 high screen sits at Y 90.
                batch.Draw(Bomb,
                   new Rectangle((Global_Core.ScrW() - Bomb.Width) / 2, (Global_Core.ScrH() - Bomb.Height) / 2 - 170, Bomb.Width, Bomb.Height),
                   Color.White);
                // The canvas is drawn last so the sliding logo and version label sit over the
                // static logo.
                Background.RecursiveDraw(batch);
                batch.End();
                
            }
        }
    }
}
