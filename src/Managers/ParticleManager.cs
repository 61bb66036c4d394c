/*
 * Keeps one shared list of particle emitters that callers add by name, reposition, remove, and
 * drive each frame through Update and Draw. An emitter whose RemoveMe flag is set is dropped
 * during Update, removing every emitter with its name. Instant emitters are given numbered names
 * from a counter instead of the name passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Entities.Particles;

namespace BrimeRio.Managers
{
    public static class ParticleManager
    {
        public static List<Emiter> Emiters = new List<Emiter>();

        /// <summary>
        /// Used by both AddEmiter overloads whenever a null Settings is passed.
        /// </summary>
        public static Particle.Settings DefaultSettings = new Particle.Settings(20, 1, Color.White, 1, Vector2.Zero, 100, 30, false, BlendState.NonPremultiplied);

        private static List<Texture2D> Tt = new List<Texture2D>();

        // Instant emitters are named by this count, so no two share a name
        private static int Instants = 0;

        public static void AddEmiter(string Nam, Particle.Settings Set, List<Texture2D> T, Vector2 Pos, float Quantity, bool Instant, bool IsCamera, string Spec)
        {
            if (Set == null) { Set = DefaultSettings; }
            // An instant emitter ignores Nam and is named "0", "1", "2" and so on in creation
            // order, so it cannot be found later by the caller's name.
            if (!Instant) { Emiters.Add(new Emiter(Set, T, Pos, Quantity, Nam, Instant, IsCamera, Spec)); } else { Emiters.Add(new Emiter(Set, T, Pos, Quantity, (Instants++).ToString(), Instant, IsCamera, Spec)); }
        }

        public static void AddEmiter(string Nam, Particle.Settings Set, Texture2D T, Vector2 Pos, float Quantity, bool Instant, bool IsCamera = true, string Spec = "")
        {
            if (Set == null) { Set = DefaultSettings; }
            // Replacing the list before adding means a list given to an earlier emitter by this
            // overload is not changed by this call.
            Tt = new List<Texture2D>();
            Tt.Add(T);
            if (!Instant) { Emiters.Add(new Emiter(Set, Tt, Pos, Quantity, Nam, Instant, IsCamera, Spec)); } else { Emiters.Add(new Emiter(Set, Tt, Pos, Quantity, (Instants++).ToString(), Instant, IsCamera, Spec)); }
        }

        public static void DeleteAll()
        {
            Emiters.Clear();
        }

        public static void PosEmiter(string Part, Vector2 Pos)
        {
            for (int a = 0; a < Emiters.Count(); a++)
            {
                // Every emitter with a matching name is moved, not just the first one.
                if (Emiters[a].Name == Part) { Emiters[a].UpdatePos(Pos); }
            }
        }

        public static void RemoveEmiter(string Part)
        {
            for (int a = 0; a < Emiters.Count(); a++)
            {
                // Stepping back rechecks the slot that the removal shifted the next emitter into,
                // so adjacent matches at 2 and 3 are both removed.
                if (Emiters[a].Name == Part) { Emiters.RemoveAt(a); a--; }
            }
        }

        public static void Draw(SpriteBatch batch)
        {
            for (int a = 0; a < Emiters.Count(); a++)
            {
                if (Emiters[a] != null) Emiters[a].Draw(batch);
            }
        }

        public static void Update()
        {
            for (int a = 0; a < Emiters.Count(); a++)
            {
                if (Emiters[a] != null)
                {
                    // Removal goes by name, so other emitters sharing this name are removed along
                    // with it.
                    if (!Emiters[a].RemoveMe) { Emiters[a].Update(); } else { RemoveEmiter(Emiters[a].Name); }
                }
            }
        }
    }
}
