/*
 * Plays short sound effects and streamed music for the game, loading effects on first use and
 * keeping each played instance so it can be stopped by name. Effects are cached in Sounds and
 * looked up by the Name each one gets on loading. Every PlaySound variant creates an instance,
 * plays it, prunes finished instances and then records the new one in SoundInstances. Volumes are
 * held as whole percentages and divided by 100 when applied. They are read from and written back
 * to the Options game state through GetSoundSettings and SaveSoundSettings.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Gamestate.FSM;

namespace BrimeRio.Managers
{
    public class SoundController
    {
        private GameCore G { get { return GameCore.Core; } }

        /// <summary>
        /// Cache of loaded effects, searched linearly by Name; PlaySound only loads a name that
        /// GetSound cannot already find, so each name normally appears once.
        /// </summary>
        public List<SoundEffect> Sounds = new List<SoundEffect>();
        /// <summary>
        /// Maps each live instance to the effect name it was made from, which lets StopSounds find
        /// instances by name; entries leave only through RemoveStopped.
        /// </summary>
        public Dictionary<SoundEffectInstance, string> SoundInstances = new Dictionary<SoundEffectInstance, string>();
        private SoundEffect Temp;

        /// <summary>
        /// Percent values: 75 becomes a player volume of 0.75.
        /// </summary>
        public int MusicVolume = 0;
        public int GameVolume = 0;

        public void SaveSoundSettings()
        {
            G.stateMgr.Get<Options>().VolumeEffects = GameVolume;
            G.stateMgr.Get<Options>().VolumeMusic = MusicVolume;
            G.stateMgr.Get<Options>().Save();
        }

        /// <summary>
        /// Only touches the player while a song is playing, so a volume slider can be applied live
        /// without starting anything.
        /// </summary>
        public void UpdateSoundRealtime()
        {
            if (MediaPlayer.State == MediaState.Playing)
                MediaPlayer.Volume = MusicVolume / 100f;
        }

        public void GetSoundSettings() 
        {
            GameVolume = G.stateMgr.Get<Options>().VolumeEffects;
            MusicVolume = G.stateMgr.Get<Options>().VolumeMusic;
        }

        /// <summary>
        /// Throws if the name is not a key in ContentController.Music; the volume is set after Play
        /// so the song takes the current setting.
        /// </summary>
        public void PlaySoundMP3(string Sound, bool Loop)
        {
            Song Content = ContentController.Music[Sound];
            MediaPlayer.Play(Content);
            MediaPlayer.IsRepeating = Loop;
            MediaPlayer.Volume = MusicVolume / 100f;
        }

        /// <summary>
        /// Volume is used as given, on a 0 to 1 scale, and is not scaled by GameVolume; a new
        /// emitter and listener are built on each call with only their positions set, and Apply3D
        /// runs before Play.
        /// </summary>
        public SoundEffectInstance PlaySoundAtLocation(string Name, float Volume, Vector3 Origin, Vector3 PlyPos)
        {
            AudioEmitter emitter = new AudioEmitter();
            AudioListener listener = new AudioListener();
            emitter.Position = Origin;
            listener.Position = PlyPos;
            SoundEffectInstance instance = GetSound(Name).CreateInstance();
            instance.Volume = Volume;
            instance.Apply3D(listener, emitter);
            instance.Play();
            RemoveStopped();
            SoundInstances.Add(instance, Name);
            return instance;
        }

        public float GetMP3Time(string Sound)
        {
            Song Content = ContentController.Music[Sound];
            return (float)Content.Duration.TotalSeconds;
        }

        public void AddSound(string Sound, bool IsMinigame)
        {
            SoundEffect Content;
            if (!IsMinigame)
                Content = ContentController.Sounds[Sound];
            else
                Content = ContentController.MinigameSounds[Sound];
            // The key becomes the effect's Name, which is what GetSound matches on later.
            Content.Name = Sound;
            Sounds.Add(Content);
        }
        /// <summary>
        /// Loads the effect on first request from the ordinary or the minigame table; with
        /// GameVolume 40 the instance plays at 0.4.
        /// </summary>
        public SoundEffectInstance PlaySound(string Name, bool loop = false, bool IsMinigame = false)
        {
            if(GetSound(Name) == null)
            {
                AddSound(Name, IsMinigame);
            }
            SoundEffectInstance instance = GetSound(Name).CreateInstance();
            instance.Volume = GameVolume / 100f;
            instance.IsLooped = loop;
            instance.Play();
            // Runs after Play, while the new instance is not yet in the dictionary, so only
            // earlier instances that have ended are disposed here.
            RemoveStopped();
            SoundInstances.Add(instance, Name);
            return instance;
        }

        /// <summary>
        /// Same steps as the overload above, but Volume is used directly rather than taken from
        /// GameVolume.
        /// </summary>
        public SoundEffectInstance PlaySound(string Name, bool loop, float Volume, bool IsMinigame = false)
        {
            if (GetSound(Name) == null)
            {
                AddSound(Name, IsMinigame);
            }
            SoundEffectInstance instance = GetSound(Name).CreateInstance();
            instance.Volume = Volume;
            instance.IsLooped = loop;
            instance.Play();
            RemoveStopped();
            SoundInstances.Add(instance, Name);
            return instance;
        }

        // Lets go of the instances that have played to their end
        private void RemoveStopped()
        {
            // ToList copies the matches first so entries can be removed from the dictionary during
            // the loop.
            foreach (var si in SoundInstances.Keys.Where(s => s.State == SoundState.Stopped).ToList())
            {
                SoundInstances.Remove(si);
                si.Dispose();
            }
        }

        public float GetTime(string Name)
        {
            return (float)GetSound(Name).Duration.TotalSeconds;
        }

        public void StopSounds(string Name)
        {
            // Stopped instances stay in the dictionary until the next play call prunes them.
            foreach (var si in SoundInstances.Keys)
                if (SoundInstances[si] == Name)
                    si.Stop();
        }

        public void StopAll()
        {
            foreach (var si in SoundInstances.Keys)
                si.Stop();
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Removes only the first matching entry; instances already made from that effect stay in
        /// SoundInstances.
        /// </summary>
        public void RemoveSound(string name)
        {
            for (int i = 0; i < Sounds.Count; ++i)
            {
                Temp = Sounds[i];
                if (Temp.Name == name)
                {
                    Sounds.RemoveAt(i);
                    Temp = null;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null when no cached effect has this name, which PlaySound takes as the cue to
        /// load it.
        /// </summary>
        public SoundEffect GetSound(string name)
        {
            for (int i = 0; i < Sounds.Count; ++i)
            {
                Temp = Sounds[i];
                if (Temp.Name == name)
                {
                    Temp = null;
                    return Sounds[i];
                }
            }
            return null;
        }

    }
}
