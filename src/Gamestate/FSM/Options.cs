/*
 * Holds the user's options as properties. They are read from a settings file tied to the current
 * Steam ID when the state activates, and written back by Save. OnActivate creates the Settings
 * folder if needed, opens the file, reads each key with a fallback default, and then calls Save
 * right away. Save writes every property, raises UpdateOptions, and then persists the file. Save
 * needs OnActivate to have run first, because config is only assigned there. Think and
 * OnDeactivate do nothing, so the values stay in memory after the state is left.
 */
using BrimeRio.Steam;
using BrimeRio.Settings;
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace BrimeRio.Gamestate.FSM
{
    public class Options : IState
    {
        SettingsFile config;

        public event Action UpdateOptions;
        public bool ShowFps
        {
            get;set;
        }

        public bool ShowDebug
        {
            get; set;
        }

        public bool CameraMod
        {
            get; set;
        }

        public int VolumeMusic
        {
            get; set;
        }

        public int VolumeEffects
        {
            get; set;
        }

        public string Lang
        {
            get; set;
        }

        public string LastServerPlayed
        {
            get; set;
        }

        public void OnActivate()
        {
            if (!Directory.Exists("Settings"))
                Directory.CreateDirectory("Settings");

            // The Steam ID is part of the file name, so each account keeps its own settings file.
            config = new SettingsFile("Settings/FCSteamWare_Settings_" + SteamStart.SteamID + ".ini");
            config.SetPopulate(true);

            Lang = config.ReadString("Language", "Lang", "default");
            ShowFps = config.ReadBoolean("Options", "ShowFps", true);
            ShowDebug = config.ReadBoolean("Options", "ShowDebug", true);
            // The CameraMod property is stored under the key "FixedCamera", not under its own
            // name.
            CameraMod = config.ReadBoolean("Options", "FixedCamera", true);
            VolumeMusic = config.ReadInt("Options", "Vol_Music", 100);
            VolumeEffects = config.ReadInt("Options", "Vol_Effects", 40);
            LastServerPlayed = config.ReadString("Server", "Last_Server", "localhost");

            // Writing straight back means any key that was missing is saved with the default it
            // was just read with.
            Save();
        }

        public void Save()
        {
            config.WriteBoolean("Options", "ShowFps", ShowFps);
            config.WriteBoolean("Options", "ShowDebug", ShowDebug);
            config.WriteBoolean("Options", "FixedCamera", CameraMod);
            config.WriteInt("Options", "Vol_Music", VolumeMusic);
            config.WriteInt("Options", "Vol_Effects", VolumeEffects);
            config.WriteString("Server", "Last_Server", LastServerPlayed);
            config.WriteString("Language", "Lang", Lang);

            // Subscribers are notified before config.Save writes the file to disk.
            if (UpdateOptions != null) UpdateOptions();

            config.Save();
        }

        public void Think(float Delta)
        {

        }

        public void OnDeactivate()
        {

        }
    }
}
