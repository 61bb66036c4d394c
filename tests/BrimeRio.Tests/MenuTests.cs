/*
 * Checks the main menu and its sub-menus by clicking buttons by their label and reading back the
 * shown texts. Changes are verified in several places: the Options state, the settings file
 * written for the current Steam ID, the media player's volume, and the links handed to the system
 * opener. Each test starts from the main menu, which the constructor sets up, and most return
 * there by the menu's own Back or Close buttons.
 */
using System;
using System.IO;
using BrimeRio.Gamestate.FSM;
using BrimeRio.Managers;
using BrimeRio.MiniGames;
using BrimeRio.Steam;
using BrimeRio.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace BrimeRio.Tests
{
    /// <summary>
    /// xUnit runs the classes of the "Game" collection one at a time.
    /// </summary>
    [Collection("Game")]
    public class MenuTests
    {
        private readonly GameFixture F;

        public MenuTests(GameFixture fixture)
        {
            F = fixture;
            F.MainMenu();
        }

        private Options Options
        {
            get { return GameCore.Core.stateMgr.Get<Options>(); }
        }

        private string SettingsText()
        {
            // The settings file name carries the Steam ID, so each Steam account has its own file.
            return File.ReadAllText("Settings/FCSteamWare_Settings_" + SteamStart.SteamID + ".ini");
        }

        [Fact]
        public void StartLoadsTheContentAndShowsTheMainMenu()
        {
            // Both background children must exist before the content and menu are checked.
            F.RunUntil(() => GameCore.Core.stateMgr.Get<MenuBackground>().Background.GetChildren().Count == 2);
            F.Do(() =>
            {
                Assert.True(ContentController.HasLoaded);
                // Each expected count pairs with the content group in the same position of the
                // second array; a change to the loaded content changes one of these numbers.
                Assert.Equal(new[] { 9, 14, 13, 4, 6, 9, 10, 7, 23, 2, 0 }, new[] { ContentController.Textures.Count, ContentController.GUI.Count, ContentController.Steam.Count, ContentController.Icons.Count, ContentController.Particles.Count, ContentController.Entities.Count, ContentController.Fonts.Count, ContentController.Sounds.Count, ContentController.MinigameSounds.Count, ContentController.Music.Count, ContentController.Shaders.Count });
                // This gif has exactly twelve frames: index 11 exists and index 12 throws.
                Assert.NotNull(ContentController.Gifs["GabeN"][11]);
                Assert.Throws<IndexOutOfRangeException>(() => ContentController.Gifs["GabeN"][12]);
                Assert.True(Global_Core.SteamConnected);
                Assert.Equal("Tester", SteamStart.PlayerName);
                Assert.Equal(new[] { "Play Multiplayer!", "Options", "Credits", "Exit" }, F.Texts());
                Assert.Equal(9, MinigameManager.MinigameList.Count);
            });
        }

        [Fact]
        public void PlayMultiplayerShowsTheConnectPanelAndBackLeavesIt()
        {
            F.Click("Play Multiplayer!");
            F.Do(() =>
            {
                Assert.Contains("-= Connect to a Server! =-", F.Texts());
                Assert.NotNull(F.FindButton("Host!"));
                // The address entry is prefilled with the last server played.
                Assert.Equal(Options.LastServerPlayed, ((TextEntry)F.Elements().Find(e => e is TextEntry))._Text);
            });
            int changes = 0;
            F.Do(() => ((TextEntry)F.Elements().Find(e => e is TextEntry)).OnTextChange += () => changes++);
            F.Type(Keys.Back, Keys.OemPeriod, Keys.A);
            // Each of the three keys, Back included, raises OnTextChange once.
            F.Do(() => Assert.Equal(3, changes));
            F.Click("Back");
            F.Do(() => Assert.Equal(new[] { "Play Multiplayer!", "Options", "Credits", "Exit" }, F.Texts()));
        }

        [Fact]
        public void ColouredTextDrawsAnEmptyColouredPart()
        {
            F.Do(() =>
            {
                using (SpriteBatch batch = new SpriteBatch(GameCore.Core.GraphicsDevice))
                {
                    batch.Begin();
                    // Passes as long as drawing a coloured part with no text inside does not
                    // throw.
                    Util.DrawColorFormattedText(batch, ContentController.Fonts["ButtonFont"], Vector2.Zero, "Left [color:#FF0000][/color]");
                    batch.End();
                }
            });
        }

        [Fact]
        public void GraphicOptionsFlipTheirLabelsAndAreSaved()
        {
            F.Click("Options");
            F.Click("Graphic Options");
            F.Do(() =>
            {
                // Forces all three on and rebuilds the menu so the labels read Enabled whatever
                // was saved before.
                Options.ShowFps = true;
                Options.CameraMod = true;
                Options.ShowDebug = true;
                GameCore.Core.stateMgr.Get<OptionsMenu>().ShowGraphicMenu();
            });
            F.Click("Show FPS - Enabled");
            F.Click("FixedCamera - Enabled");
            F.Click("Debug - Enabled");
            F.Do(() =>
            {
                Assert.Contains("Show FPS - Disabled", F.Texts());
                Assert.Contains("FixedCamera - Disabled", F.Texts());
                Assert.Contains("Debug - Disabled", F.Texts());
                Assert.False(Options.ShowFps || Options.CameraMod || Options.ShowDebug);
                // Each click writes the settings file at once, without waiting for the menu to
                // close.
                Assert.Contains("ShowFps=False", SettingsText());
                Assert.Contains("FixedCamera=False", SettingsText());
                Assert.Contains("ShowDebug=False", SettingsText());
            });
            F.Click("Show FPS - Disabled");
            F.Click("FixedCamera - Disabled");
            F.Click("Debug - Disabled");
            F.Click("Close");
            // Two Closes climb from the graphic menu to the options menu and then to the main
            // menu.
            F.Click("Close");
            F.Do(() =>
            {
                Assert.True(Options.ShowFps && Options.CameraMod && Options.ShowDebug);
                Assert.Contains("Play Multiplayer!", F.Texts());
                Assert.Equal(2, GameCore.Core.stateMgr.Get<MenuBackground>().Background.GetChildren().Count);
            });
        }

        [Fact]
        public void VolumeStepsStayWithinBoundsAndReachTheMusicAtOnce()
        {
            // The menu music, as the load screen starts it
            F.Do(() => { GameCore.Core.sndMgr.MusicVolume = 100; GameCore.Core.sndMgr.GameVolume = 0; GameCore.Core.sndMgr.PlaySoundMP3("mainmenu_music", true); });
            F.Click("Options");
            F.Click("Volume Options");
            // At 100 the + step stays at 100, then - gives 99; the media player gets 99 / 100 =
            // 0.99 straight away.
            F.Click("+");
            F.Click("-");
            F.Do(() =>
            {
                Assert.Contains("Music Volume : 99", F.Texts());
                Assert.Equal(99, Options.VolumeMusic);
                Assert.Contains("Vol_Music=99", SettingsText());
                Assert.Equal(0.99f, MediaPlayer.Volume, 3);
                // The second "-" button on screen belongs to the effects volume, which is 0, so
                // pressing it keeps it at 0.
                Button down = (Button)F.Elements().FindAll(e => e is Button && ((Button)e).GetLabel() != null && ((Button)e).GetLabel().GetText() == "-")[1];
                down.MakeMouseEnter();
                down.MousePress(MouseButtons.LeftButton);
                Assert.Contains("SoundEffects Volume : 0", F.Texts());
                Assert.Equal(0, Options.VolumeEffects);
            });
        }

        [Fact]
        public void CreditsOpenTheirLinksAndBackReturns()
        {
            string opened = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string bin = Directory.CreateDirectory(opened + ".bin").FullName;
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + opened + "\n");
            // The script needs execute permission to be run from PATH.
            File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute
                | UnixFileMode.GroupRead | UnixFileMode.GroupExecute | UnixFileMode.OtherRead | UnixFileMode.OtherExecute);
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                F.Click("Credits");
                F.Click("Youtube");
                F.Click("Twitter");
                F.Click("Website");
                // Three link buttons clicked, so three opened links are awaited.
                F.RunUntil(() => File.Exists(opened) && File.ReadAllLines(opened).Length == 3);
                Assert.Contains("https://www.twitter.com/examplecreator", File.ReadAllLines(opened));
            }
            finally
            {
                // PATH is restored even when the wait or assertion fails, so later tests see the
                // usual opener.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            F.Click("Back");
            F.Do(() => Assert.Contains("Play Multiplayer!", F.Texts()));
        }
    }
}
