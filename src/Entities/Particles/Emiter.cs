/*
 * Runs one particle effect: each Update call adds new particles, ages the live ones and drops
 * those whose TTL has fallen below zero, and Draw renders what is left. A continuous emitter adds
 * Quantity particles on every Update, while a one-shot emitter adds them only on its first Update
 * and counts them down as they expire. Once all one-shot particles have expired the emitter sets
 * RemoveMe, which it never acts on itself. Texture, velocity, spin and lifetime are randomized per
 * particle from the shared Settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.Entities.Particles
{
    public class Emiter
    {
        private Vector2 Position;
        private float Quantity;
        private Particle.Settings Settings;
        private bool Once;
        private List<Particle> ParticleList = new List<Particle>();
        private List<Texture2D> TextureList = new List<Texture2D>();
        public string Name;
        public bool IsCamera;
        public bool RemoveMe = false;
        public string Spec;
        /// <summary>
        /// Starts equal to Quantity and is decremented only for one-shot emitters, so a continuous
        /// emitter is flagged for removal only if Quantity was zero or below from the start.
        /// </summary>
        float ParticlesLeft;

        /// <summary>
        /// Gates the single burst of a one-shot emitter so that later Update calls only age
        /// particles.
        /// </summary>
        bool HasBurst = false;
        Random random = new Random();

        public Emiter(Particle.Settings Sett, List<Texture2D> T, Vector2 Pos, float Quant, string Nm, bool once, bool cam, string Special)
        {
            Position = Pos;
            Quantity = Quant;
            TextureList = T;
            Settings = Sett;
            Name = Nm;
            Once = once;
            IsCamera = cam;
            ParticlesLeft = Quantity;
            Spec = Special;
        }
        public void UpdatePos(Vector2 Po)
        {
            Position = Po;
        }
        public void Update()
        {
            if (!Once)
            {
                // Quantity is a float, so a fractional value rounds up: 2.5 runs the loop for i =
                // 0, 1 and 2 and spawns three particles.
                for(int i = 0; i < Quantity; i++)
                {
                    ParticleList.Add(GenerateNewParticle());
                }
            }
            else
            {
                if(!HasBurst)
                {
                    for (int i = 0; i < Quantity; i++)
                    {
                        ParticleList.Add(GenerateNewParticle());
                    }
                    HasBurst = true;
                }
            }
            // The index is stepped back after each RemoveAt so the element that slid into slot i
            // is still visited in the same pass.
            for (int i = 0; i < ParticleList.Count; i++)
            {
                if (ParticleList[i].TTL < 0)
                {
                    // With Quantity 2.5, three expirations take ParticlesLeft from 2.5 down to
                    // -0.5, which still meets the test below.
                    if (Once) ParticlesLeft--;
                    ParticleList.RemoveAt(i);
                    i--;
                    continue;
                }
                ParticleList[i].Update();
            }
            if(ParticlesLeft <= 0)
            {
                RemoveMe = true;
            }
        }

        private Particle GenerateNewParticle()
        {
            // TextureList must hold at least one texture, because Next(0) returns 0 and indexing
            // an empty list throws.
            Texture2D tex = TextureList[random.Next(TextureList.Count)];
            Vector2 pos = Position;
            Vector2 velocity;
            // A zero Aim scatters particles in every direction, with each velocity component
            // uniform in [-1, 1).
            if (Settings.Aim == Vector2.Zero)
                velocity = new Vector2(
                    1 * (float)(random.NextDouble() * 2 - 1),
                    1 * (float)(random.NextDouble() * 2 - 1));
            else
                velocity = new Vector2(
                    Settings.Aim.X + random.Next(Settings.Spread),
                    Settings.Aim.Y + random.Next(Settings.Spread));

            float angle = 0;

            float angularVelocity = 0;

            // Spin, when enabled, is uniform in [-0.1, 0.1) per update, and the starting angle is
            // always 0.
            if (Settings.ShouldRotate)
                angularVelocity = 0.1f * (float)(random.NextDouble() * 2 - 1);

            // The lifetime is Life plus a value in [0, LifeSpread): Life 30 with LifeSpread 10
            // gives 30 to 39.
            int ttl = random.Next(Settings.LifeSpread) + Settings.Life;

            return new Particle(tex, pos, velocity, angle, angularVelocity, Settings.Color, Settings.Size, ttl, Settings.SPEED, Spec);

        }
        public void Draw(SpriteBatch batch)
        {
            for(int i = 0; i < ParticleList.Count; i++)
            {
                // Every particle gets its own Begin/End pair, so the batch passed in must not
                // already be begun. Camera-bound emitters draw in world space through the camera's
                // view matrix, and the rest draw in screen space with the blend state from
                // Settings.
                if(IsCamera)
                    batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointWrap, null, null, null, Global_Core.Cam.BuildViewMatrix());
                else
                    batch.Begin(SpriteSortMode.Deferred, Settings.ShouldBlend);
                ParticleList[i].Draw(batch);
                batch.End();
            }
        }
    }
}
