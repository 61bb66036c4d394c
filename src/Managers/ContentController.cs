/*
 * Loads every asset in a fixed set of content folders into static dictionaries keyed by file name,
 * which the rest of the game reads by name. For example, BackGroundManager pulls textures from GUI
 * and Steam. PreLoadContent fills all twelve dictionaries through LoadListContent and then sets
 * HasLoaded. Until it runs, the dictionaries are null and any lookup fails. Unload empties the
 * same dictionary instances in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Extension;
using static BrimeRio.GameCore;

namespace BrimeRio.Managers
{
    public static class ContentController
    {
        public static Dictionary<String, Texture2D> Textures;
        public static Dictionary<String, Texture2D> Particles;
        public static Dictionary<String, Texture2D> GUI;
        public static Dictionary<String, Texture2D> Steam;
        public static Dictionary<String, Texture2D> Icons;
        public static Dictionary<String, Texture2D> Entities;
        public static Dictionary<String, SpriteFont> Fonts;
        public static Dictionary<String, SoundEffect> Sounds;
        public static Dictionary<String, SoundEffect> MinigameSounds;
        public static Dictionary<String, Song> Music;
        public static Dictionary<String, Effect> Shaders;
        public static Dictionary<String, Texture2DGif> Gifs;
        public static bool HasLoaded = false;

        /// <summary>
        /// Lists files directly inside RootDirectory/contentFolder and loads each one as
        /// contentFolder/name without its extension. The indexer assignment means two files with
        /// the same base name collapse into one key, the later one winning. An empty folder gives
        /// an empty dictionary. A missing folder throws.
        /// </summary>
        public static Dictionary<String, T> LoadListContent<T>(this ContentManager contentManager, string contentFolder)
        {
            DirectoryInfo dir = new DirectoryInfo(contentManager.RootDirectory + "/" + contentFolder);
            if (!dir.Exists)
                throw new DirectoryNotFoundException();
            Dictionary<string, T> result = new Dictionary<string, T>();
            // GetFiles without a SearchOption only looks at the top directory, so subfolders are
            // skipped here.
            FileInfo[] files = dir.GetFiles("*.*");

            foreach (FileInfo file in files)
            {
                string key = Path.GetFileNameWithoutExtension(file.Name);
                result[key] = contentManager.Load<T>(contentFolder + "/" + key);
            }
            return result;
        }

        public static void Unload()
        {
            Textures.Clear();
            Fonts.Clear();
            Music.Clear();
            Sounds.Clear();
            MinigameSounds.Clear();
            Shaders.Clear();
            Particles.Clear();
            GUI.Clear();
            Steam.Clear();
            Icons.Clear();
            Gifs.Clear();
            Entities.Clear();
        }

        public static void PreLoadContent()
        {
            // Because only the top directory is read, "Materials" and its subfolders such as
            // "Materials/GUI" are loaded by separate calls without overlap.
            Textures = Core.Content.LoadListContent<Texture2D>("Materials");
            Fonts = Core.Content.LoadListContent<SpriteFont>("Fonts");
            Music = Core.Content.LoadListContent<Song>("Music");
            Sounds = Core.Content.LoadListContent<SoundEffect>("Sound");
            MinigameSounds = Core.Content.LoadListContent<SoundEffect>("Sound/MiniGame");
            Shaders = Core.Content.LoadListContent<Effect>("Shaders");

            Particles = Core.Content.LoadListContent<Texture2D>("Materials/Particles");
            GUI = Core.Content.LoadListContent<Texture2D>("Materials/GUI");
            Steam = Core.Content.LoadListContent<Texture2D>("Materials/Steam");
            Icons = Core.Content.LoadListContent<Texture2D>("Materials/Icons");
            Gifs = Core.Content.LoadListContent<Texture2DGif>("Materials/Gifs");
            Entities = Core.Content.LoadListContent<Texture2D>("Materials/Entities");
            HasLoaded = true;
        }
    }
}
