/*
 * Static state shared across the game: content, camera, random seed, map size, the network client
 * and server, offline player names, the version string and ping. INIT must run before SEED,
 * VERSION or OfflineNames are used. It sets a fresh seed, clears Global_Random and rebuilds the
 * version text. Screen helpers read the graphics device settings, and CreateMatrix builds a
 * transform around a point.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

using Steam4NET;

using BrimeRio.Steam;
using BrimeRio.Networking.Packets;
using BrimeRio.Networking;

namespace BrimeRio
{
    ///<summary>
    ///Contains values that can be shared in the game, Like the current game map, and the current minigame.
    ///</summary>
    public static class Global_Core
    {
        public static ContentManager Temp_content;

        public static Camera Cam = null;

        //The Seed Generator
        public static Random SeedGen = new Random();
        //The Limit of the map
        public static int MAPLIMIT = 500;
        // The default minigame
        public static string DEFAULT_START_MINIGAME = "Startup";

        //Set some core things which cannot be static
        public static void INIT()
        {
            Global_Random = null;

            // Next excludes its upper bound, so the seed falls between 1 and 999,999,999.
            SEED = SeedGen.Next(1, 1000000000);

            OneIsOffline = false;

            // The names are appended to the list rather than replacing it, so each call to INIT
            // adds them again.
            OfflineNames.Add("Mr.Pie");
            OfflineNames.Add("Dr.John");
            OfflineNames.Add("IndianaCake");
            OfflineNames.Add("Dave");
            OfflineNames.Add("Finn");
            OfflineNames.Add("Jake");
            OfflineNames.Add("James Bund");
            OfflineNames.Add("HighLow");
            OfflineNames.Add("Hello");
            OfflineNames.Add("Champ");
            OfflineNames.Add("Mr.Swag");
            OfflineNames.Add("Boshy");
            OfflineNames.Add("The Guy");
            OfflineNames.Add("Player");

            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = assembly.GetName();
            Version ver = assemblyName.Version;

            // VERSION joins the assembly's major number, a dot, and Util.Left applied to the
            // revision number's digits with 3.
            VERSION = ver.Major + "." + Util.Left(ver.Revision.ToString(),3);
        }

        public static int SEED;

        public static Random Global_Random;

        //Is the game currently in progress
        public static bool INGAME = false;

        public static Networking.Client<GamePackets> GameClient;

        public static bool IsHosting;

        // Server
        public static Server GameServer;

        // The offline non-steam player names
        public static List<string> OfflineNames = new List<string>();
        // If one is offline.
        public static bool OneIsOffline = false;

        public static float ThePing = 0.0f;

        public static bool SteamConnected;

        public static string VERSION;

        public static float Rot;

        // Get the game width
        public static int ScrGameW()
        {
            // The game area spans twice MAPLIMIT on each side, so the default of 500 gives 1000.
            return MAPLIMIT * 2;
        }

        // Get the game height
        public static int ScrGameH()
        {
            return MAPLIMIT * 2;
        }

        // Screen width
        public static int ScrW()
        {
            // These helpers return the preferred back buffer size set on GameCore.Core.graphics.
            return GameCore.Core.graphics.PreferredBackBufferWidth;
        }

        // Screen height
        public static int ScrH()
        {
            return GameCore.Core.graphics.PreferredBackBufferHeight;
        }

        // Create a matrix
        public static Matrix CreateMatrix(float x, float y, float W, float H, float Rot)
        {
            // XNA applies these matrices from left to right: shift by (-x, -y), rotate about Z,
            // scale by W and H, then shift back. Rotation and scaling therefore pivot on (x, y),
            // and that point maps to itself. The identity value is overwritten at once.
            Matrix Translation = Matrix.Identity;

            Translation = Matrix.CreateTranslation(x, y, 0);
            Translation = Matrix.CreateScale(W, H, 1) * Translation;
            Translation = Matrix.CreateRotationZ(Rot) * Translation;
            Translation = Matrix.CreateTranslation(-x, -y, 0) * Translation;

            return Translation;
        }
    }
}
