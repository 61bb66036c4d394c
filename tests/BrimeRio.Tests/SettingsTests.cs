/*
 * Checks that settings persist: one test saves Options for a player and reads them back in a new
 * instance, and the other uses SettingsFile on a temporary ini file to test unreadable values, key
 * case and populating.
 */
using System;
using System.IO;
using BrimeRio.Gamestate.FSM;
using BrimeRio.Settings;
using BrimeRio.Steam;
using Xunit;

namespace BrimeRio.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void OptionsComeBackAtTheNextStartOfTheSamePlayer()
        {
            // The saved file is read back below by a relative path, so the working directory is
            // pinned to the test output folder.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            ulong player = SteamStart.SteamID;
            // A random player id gives a file name unlikely to exist from earlier runs, so the
            // values read back come from this Save.
            SteamStart.SteamID = (ulong)new Random().Next(1, 1000000000);
            try
            {
                Options first = new Options();
                first.OnActivate();
                first.ShowFps = false;
                first.CameraMod = false;
                first.VolumeMusic = 7;
                first.LastServerPlayed = "otherhost";
                first.Lang = "fr";
                first.Save();

                Options next = new Options();
                next.OnActivate();

                Assert.False(next.ShowFps);
                Assert.False(next.CameraMod);
                // ShowDebug and VolumeEffects are never set, so the test expects their defaults,
                // true and 40.
                Assert.True(next.ShowDebug);
                Assert.Equal(7, next.VolumeMusic);
                Assert.Equal(40, next.VolumeEffects);
                Assert.Equal("otherhost", next.LastServerPlayed);
                Assert.Equal("fr", next.Lang);
                string saved = File.ReadAllText("Settings/FCSteamWare_Settings_" + SteamStart.SteamID + ".ini");
                Assert.Contains("[Language]", saved);
                Assert.Contains("Lang=fr", saved);
            }
            finally
            {
                SteamStart.SteamID = player;
            }
        }

        [Fact]
        public void UnreadableValueGivesTheDefaultAndPopulatesOnlyWhenAsked()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            File.WriteAllLines(path, new[] { "; comment", "[Options]", "Vol_Music = loud", "ShowFps=False" });

            SettingsFile plain = new SettingsFile(path);
            // "loud" can't be parsed as an int, so the given default 100 comes back.
            Assert.Equal(100, plain.ReadInt("Options", "Vol_Music", 100));
            // Lower-case section and key still find ShowFps=False, so lookup ignores case.
            Assert.False(plain.ReadBoolean("options", "showfps", true));
            plain.Save();
            // Without populate, a read that fell back to its default leaves the stored text
            // unchanged on save.
            Assert.Contains("Vol_Music=loud", File.ReadAllText(path));

            SettingsFile populating = new SettingsFile(path);
            // With populate on, each read that falls back writes its default: the unreadable
            // Vol_Music becomes 100 and the missing Last_Server is added.
            populating.SetPopulate(true);
            Assert.Equal(100, populating.ReadInt("Options", "Vol_Music", 100));
            Assert.Equal("localhost", populating.ReadString("Server", "Last_Server", "localhost"));
            populating.Save();
            string saved = File.ReadAllText(path);
            Assert.Contains("Vol_Music=100", saved);
            Assert.Contains("Last_Server=localhost", saved);
            File.Delete(path);
        }
    }
}
