/*
 * Runs an options screen as a state whose interface is built only from event-wired buttons, with
 * no per-frame logic or drawing of its own. Each Show method clears the GUI root and builds one
 * page. The main page opens the graphics and sound pages, and their Close buttons rebuild the main
 * page. The main page's Close leaves this state for MainMenu. Graphics toggles are written to the
 * Options state and saved, and volume steppers change the sound manager's volumes and save them.
 * OnActivate must run before OnDeactivate, because it creates the SpriteBatch that OnDeactivate
 * disposes.
 */
#region Using Directives


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

using Steam4NET;

using BrimeRio;
using BrimeRio.Managers;
using BrimeRio.UI;
using BrimeRio.Gamestate;
using BrimeRio.Entities;
using BrimeRio.Networking;

#endregion

namespace BrimeRio.Gamestate.FSM
{
    /// <summary>
    /// Implements IState for activation, deactivation and ticking, and IRenderable for the render
    /// stages. The whole menu lives in button event handlers registered by the three Show methods.
    /// </summary>
    public class OptionsMenu : IState, IRenderable
    {

        /// <summary>
        /// Loaded from the font cache on every activation; nothing in this file draws with it.
        /// </summary>
        public SpriteFont Vol;
        /// <summary>
        /// Kept as a field so the stepper lambdas can rewrite the music volume text after each
        /// change. Each ShowSoundMenu call replaces it, and the lambdas read the field when they
        /// run rather than when they were created.
        /// </summary>
        Button INFO1;
        Button INFO2;
        #region Properties

        /// <summary>
        /// Reads GameCore.Core on every access instead of caching it, so it always reflects the
        /// current core instance.
        /// </summary>
        GameCore G { get { return GameCore.Core; } }

        /// <summary>
        /// Created in OnActivate and disposed in OnDeactivate; only this class can assign it.
        /// </summary>
        public SpriteBatch batch { get; private set; }

        #endregion

        #region Event Handling

        public void OnActivate()
        {
            Vol = ContentController.Fonts["ButtonFont"];
            // Must be created here because OnDeactivate calls Dispose on it unconditionally.
            // Deactivating without a prior activation would hit a null reference.
            batch = new SpriteBatch(G.GraphicsDevice);
            // Every activation starts on the main page, whatever page was showing when the state
            // was last left.
            ShowMainOptionMenu();
        }


        public void ShowSoundMenu()
        {
            // Clearing first removes the previous page's widgets so pages never stack. The new
            // buttons below are created after the clear.
            G.guiMgr.Root.Clear();
            INFO1 = new Button();
            // Centers a 425-wide element using integer division. For a screen width of 1280 this
            // gives (1280 - 425) / 2 = 427, so the label spans x 427 to 852. The value rows and
            // the Close button use the same formula.
            INFO1.SetPos((Global_Core.ScrW() - 425) / 2, 350);
            INFO1.SetImage("Button_White", Color.Black);
            INFO1.SetSize(425, 40); INFO1.SetLabel("Music Volume : " + G.sndMgr.MusicVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle);
            Button btnDown = new Button();
            // Places the minus button left of the label. At width 1280 this is (1280 - 505) / 2 =
            // 387, and with width 36 it ends at 423, a 4-pixel gap before the label at 427. The y
            // of 352 with height 36 centers it inside the 40-high row at 350.
            btnDown.SetPos((Global_Core.ScrW() - 505) / 2, 352);
            btnDown.SetImage("Button_Ssmall", Color.Black);
            btnDown.SetSize(36, 36);
            btnDown.SetLabel("-", "ButtonFont", Color.Red, Alignment.CenterMiddle);
            btnDown.MouseEnter += (sender) => ((Button)sender).SetImage("Button_Ssmall", Color.Red);
            btnDown.MouseLeave += (sender) => ((Button)sender).SetImage("Button_Ssmall", Color.Black);
            // Steps the music volume down by one, never below 0, then saves and applies the change
            // at once. Settings are saved and the label is redrawn even when the volume is already
            // 0 and nothing changed.
            btnDown.PressingIt += (sender) => { if (G.sndMgr.MusicVolume > 0) G.sndMgr.MusicVolume--; G.sndMgr.SaveSoundSettings(); G.sndMgr.UpdateSoundRealtime(); INFO1.SetLabel("Music Volume : " + G.sndMgr.MusicVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle);};
            // Pressed also performs one step, so a click changes the volume immediately. It also
            // tints the button green; Released restores black.
            btnDown.Pressed += (sender, button) => { sender.SetImage("Button_Ssmall", Color.Green); if (G.sndMgr.MusicVolume > 0) G.sndMgr.MusicVolume--; G.sndMgr.SaveSoundSettings(); G.sndMgr.UpdateSoundRealtime(); INFO1.SetLabel("Music Volume : " + G.sndMgr.MusicVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle); };
            btnDown.Released += (sender, button) => sender.SetImage("Button_Ssmall", Color.Black);
            Button btnUp = new Button();
            // Places the plus button right of the label. At width 1280 this is (1280 + 435) / 2 =
            // 857, 5 pixels past the label's right edge at 852.
            btnUp.SetPos((Global_Core.ScrW() + 435) / 2, 352);
            btnUp.SetImage("Button_Ssmall", Color.Black);
            btnUp.SetSize(36, 36);
            btnUp.SetLabel("+", "ButtonFont", Color.Green, Alignment.CenterMiddle);
            btnUp.MouseEnter += (sender) => ((Button)sender).SetImage("Button_Ssmall", Color.Red);
            btnUp.MouseLeave += (sender) => ((Button)sender).SetImage("Button_Ssmall", Color.Black);
            // Mirrors the minus handler with an upper bound of 100. Starting from 99, one step
            // gives 100, and further steps leave it at 100.
            btnUp.PressingIt += (sender) => { if(G.sndMgr.MusicVolume < 100) G.sndMgr.MusicVolume++; G.sndMgr.SaveSoundSettings(); G.sndMgr.UpdateSoundRealtime(); INFO1.SetLabel("Music Volume : " + G.sndMgr.MusicVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle); };
            btnUp.Pressed += (sender, button) => { sender.SetImage("Button_Ssmall", Color.Green); if (G.sndMgr.MusicVolume < 100) G.sndMgr.MusicVolume++; G.sndMgr.SaveSoundSettings(); G.sndMgr.UpdateSoundRealtime(); INFO1.SetLabel("Music Volume : " + G.sndMgr.MusicVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle); };
            btnUp.Released += (sender, button) => sender.SetImage("Button_Ssmall", Color.Black);
            // Second row, 50 pixels below the music row, built the same way for the sound-effects
            // volume.
            INFO2 = new Button();
            INFO2.SetPos((Global_Core.ScrW() - 425) / 2, 400);
            INFO2.SetImage("Button_White", Color.Black);
            INFO2.SetSize(425, 40); INFO2.SetLabel("SoundEffects Volume : " + G.sndMgr.GameVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle);
            // The local variable is reused for a new button. This does not affect the first pair's
            // handlers, because every handler acts on its sender or on the INFO fields, never on
            // the local.
            btnDown = new Button();
            btnDown.SetPos((Global_Core.ScrW() - 505) / 2, 402);
            btnDown.SetImage("Button_Ssmall", Color.Black);
            btnDown.SetSize(36, 36);
            btnDown.SetLabel("-", "ButtonFont", Color.Red, Alignment.CenterMiddle);
            btnDown.MouseEnter += (sender) => ((Button)sender).SetImage("Button_Ssmall", Color.Red);
            btnDown.MouseLeave += (sender) => ((Button)sender).SetImage("Button_Ssmall", Color.Black);
            // Unlike the music handlers, the sound-effects handlers only save the volume and
            // refresh the label; they make no UpdateSoundRealtime call.
            btnDown.PressingIt += (sender) => { if (G.sndMgr.GameVolume > 0) G.sndMgr.GameVolume--; G.sndMgr.SaveSoundSettings(); INFO2.SetLabel("SoundEffects Volume : " + G.sndMgr.GameVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle); };
            btnDown.Pressed += (sender, button) => { if (G.sndMgr.GameVolume > 0) G.sndMgr.GameVolume--; G.sndMgr.SaveSoundSettings(); INFO2.SetLabel("SoundEffects Volume : " + G.sndMgr.GameVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle); sender.SetImage("Button_Ssmall", Color.Green); };
            btnDown.Released += (sender, button) => sender.SetImage("Button_Ssmall", Color.Black);
            btnUp = new Button();
            btnUp.SetPos((Global_Core.ScrW() + 435) / 2, 402);
            btnUp.SetImage("Button_Ssmall", Color.Black);
            btnUp.SetSize(36, 36);
            btnUp.SetLabel("+", "ButtonFont", Color.Green, Alignment.CenterMiddle);
            btnUp.MouseEnter += (sender) => ((Button)sender).SetImage("Button_Ssmall", Color.Red);
            btnUp.MouseLeave += (sender) => ((Button)sender).SetImage("Button_Ssmall", Color.Black);
            btnUp.PressingIt += (sender) => { if (G.sndMgr.GameVolume < 100) G.sndMgr.GameVolume++; G.sndMgr.SaveSoundSettings(); INFO2.SetLabel("SoundEffects Volume : " + G.sndMgr.GameVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle); };
            btnUp.Pressed += (sender, button) => { if (G.sndMgr.GameVolume < 100) G.sndMgr.GameVolume++; G.sndMgr.SaveSoundSettings(); INFO2.SetLabel("SoundEffects Volume : " + G.sndMgr.GameVolume, "ButtonFont", Color.Black, Alignment.CenterMiddle); sender.SetImage("Button_Ssmall", Color.Green); };
            btnUp.Released += (sender, button) => sender.SetImage("Button_Ssmall", Color.Black);
            Button btnClose = new Button();
            btnClose.SetPos((Global_Core.ScrW() - 425) / 2, 500);
            btnClose.SetImage("Button_White", Color.Black);
            btnClose.SetSize(425, 40);
            btnClose.SetLabel("Close", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            btnClose.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                // Hover feedback plays the blip sound at volume 0.15. The same call appears on
                // every full-width button in this class.
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            btnClose.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White", Color.Black);
            btnClose.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Green);
                // Returns to the main page, which clears the root from inside this button's own
                // Pressed handler.
                ShowMainOptionMenu();
            };
            btnClose.Released += (sender, button) => sender.SetImage("Button_White", Color.Black);
        }

        public void ShowGraphicMenu()
        {
            G.guiMgr.Root.Clear();
            Button btnFps = new Button();
            btnFps.SetPos((Global_Core.ScrW() - 425) / 2, 300);
            btnFps.SetImage("Button_White", Color.Black);
            btnFps.SetSize(425, 40);
            // The label is chosen from the saved Options value when the page is built, so
            // reopening the page shows the current state.
            if (!G.stateMgr.Get<Options>().ShowFps) btnFps.SetLabel("Show FPS - Disabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            else btnFps.SetLabel("Show FPS - Enabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            btnFps.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            btnFps.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White", Color.Black);
            btnFps.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Green);
                // Flips the flag on the Options state fetched from the state manager, then saves
                // it. The label below is picked from the value read back after the save.
                G.stateMgr.Get<Options>().ShowFps = !G.stateMgr.Get<Options>().ShowFps;
                G.stateMgr.Get<Options>().Save();
                // Refers to the captured btnFps local, while the other two toggles use sender;
                // both point at the same button here.
                if (!G.stateMgr.Get<Options>().ShowFps)  btnFps.SetLabel("Show FPS - Disabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
                else btnFps.SetLabel("Show FPS - Enabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            };
            btnFps.Released += (sender, button) => sender.SetImage("Button_White", Color.Black);
            Button btnCamm = new Button();
            btnCamm.SetPos((Global_Core.ScrW() - 425) / 2, 350);
            btnCamm.SetImage("Button_White", Color.Black);
            btnCamm.SetSize(425, 40);
            if (!G.stateMgr.Get<Options>().CameraMod) btnCamm.SetLabel("FixedCamera - Disabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            else btnCamm.SetLabel("FixedCamera - Enabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            btnCamm.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            btnCamm.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White", Color.Black);
            btnCamm.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Green);
                // Same toggle-save-relabel sequence as the FPS button, applied to the CameraMod
                // flag.
                G.stateMgr.Get<Options>().CameraMod = !G.stateMgr.Get<Options>().CameraMod;
                G.stateMgr.Get<Options>().Save();
                if (!G.stateMgr.Get<Options>().CameraMod) sender.SetLabel("FixedCamera - Disabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
                else sender.SetLabel("FixedCamera - Enabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            };
            btnCamm.Released += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Black);
            };
            Button btnShowDebug = new Button();
            btnShowDebug.SetPos((Global_Core.ScrW() - 425) / 2, 400);
            btnShowDebug.SetImage("Button_White", Color.Black);
            btnShowDebug.SetSize(425, 40);
            if (!G.stateMgr.Get<Options>().ShowDebug) btnShowDebug.SetLabel("Debug - Disabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            else btnShowDebug.SetLabel("Debug - Enabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            btnShowDebug.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            btnShowDebug.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White", Color.Black);
            btnShowDebug.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Green);
                // Same sequence for the ShowDebug flag. Each press persists immediately, so
                // closing the page needs no extra save step.
                G.stateMgr.Get<Options>().ShowDebug = !G.stateMgr.Get<Options>().ShowDebug;
                G.stateMgr.Get<Options>().Save();
                if (!G.stateMgr.Get<Options>().ShowDebug) sender.SetLabel("Debug - Disabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
                else sender.SetLabel("Debug - Enabled", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            };
            btnShowDebug.Released += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Black);
            };
            Button btnClose = new Button();
            btnClose.SetPos((Global_Core.ScrW() - 425) / 2, 500);
            btnClose.SetImage("Button_White", Color.Black);
            btnClose.SetSize(425, 40);
            btnClose.SetLabel("Close", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            btnClose.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            btnClose.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White", Color.Black);
            btnClose.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Green);
                // Leaves the graphics page for the main page without touching the Options state,
                // which each toggle has already saved.
                ShowMainOptionMenu();
            };
            btnClose.Released += (sender, button) => sender.SetImage("Button_White", Color.Black);
        }

        /// <summary>
        /// Builds the entry page: Graphic Options at y 350, Volume Options at y 400 and Close at y
        /// 500. All three are centered 425-wide buttons.
        /// </summary>
        public void ShowMainOptionMenu()
        {
            G.guiMgr.Root.Clear();
            Button btnGraphic = new Button();
            btnGraphic.SetPos((Global_Core.ScrW() - 425) / 2, 350);
            btnGraphic.SetImage("Button_White", Color.Black);
            btnGraphic.SetSize(425, 40);
            btnGraphic.SetLabel("Graphic Options", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            btnGraphic.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            btnGraphic.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White", Color.Black);
            btnGraphic.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Green);
                // Replaces this page with the graphics page; the tint set just above belongs to a
                // button that ShowGraphicMenu clears.
                ShowGraphicMenu();
            };
            btnGraphic.Released += (sender, button) => sender.SetImage("button_hud_hover", Color.Black);
            Button btnVolume = new Button();
            btnVolume.SetPos((Global_Core.ScrW() - 425) / 2, 400);
            btnVolume.SetImage("Button_White", Color.Black);
            btnVolume.SetSize(425, 40);
            btnVolume.SetLabel("Volume Options", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            btnVolume.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            btnVolume.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White", Color.Black);
            btnVolume.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Green);
                // Opens the sound page, which reads the current volumes for its labels when it is
                // built.
                ShowSoundMenu();
            };
            btnVolume.Released += (sender, button) => sender.SetImage("Button_White", Color.Black);
            Button btnClose = new Button();
            btnClose.SetPos((Global_Core.ScrW() - 425) / 2, 500);
            btnClose.SetImage("Button_White", Color.Black);
            btnClose.SetSize(425, 40);
            btnClose.SetLabel("Close", "ButtonFont", Color.Black, Alignment.CenterMiddle);
            btnClose.MouseEnter += (sender) =>
            {
                ((Button)sender).SetImage("Button_White", Color.Red);
                G.sndMgr.PlaySound("blip1", false, 0.15f);
            };
            btnClose.MouseLeave += (sender) => ((Button)sender).SetImage("Button_White", Color.Black);
            btnClose.Pressed += (sender, button) =>
            {
                sender.SetImage("Button_White", Color.Green);
                // Leaves this state through the state manager and then transitions the state
                // machine to MainMenu. Those are the only exit steps in this file.
                G.stateMgr.Deactivate<OptionsMenu>();
                G.stateMgr.FSMTransist<MainMenu>();
            };
            btnClose.Released += (sender, button) => sender.SetImage("Button_White", Color.Black);
        }

        /// <summary>
        /// Intentionally empty: all behaviour runs through button events, so nothing needs
        /// per-frame updates.
        /// </summary>
        public void Think(float Delta)
        {
        }

         /// <summary>
         /// Draws nothing at any stage; the buttons are drawn through the GUI manager's root, and
         /// batch is not used here.
         /// </summary>
         public void Render(RenderStage stage)
        { 
        }

        public void OnDeactivate()
        {
            // Clears the GUI so option buttons do not stay clickable in the next state. Batch is
            // then disposed, and the next OnActivate creates a new one.
            G.guiMgr.Root.Clear();
            batch.Dispose();
        }
        #endregion
    }
}
