/*
 * Holds one particle effect's parameters: lifetime and its spread, speed, color, size, aim
 * direction, spread, rotation flag and a blend state. The constructor maps its abbreviated
 * arguments onto the fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.Entities.Particles
{
    public class ParticleSettings
    {
        public int Life;
        public int SPEED;
        public Color Color;
        public int Size;
        public Vector2 Aim;
        public int Spread;
        public int LifeSpread;
        public bool ShouldRotate;
        public BlendState ShouldBlend;

        /// <summary>
        /// Arguments map by position. S becomes SPEED, Ss becomes Size, Sped becomes Spread and
        /// LSpread becomes LifeSpread.
        /// </summary>
        public ParticleSettings(int L, int S, Color C, int Ss, Vector2 Am,int Sped,int LSpread,bool rot, BlendState blend)
        {
            this.Life           = L;
            this.SPEED          = S;
            this.Color          = C;
            this.Size           = Ss;
            this.Aim            = Am;
            this.Spread         = Sped;
            this.ShouldRotate   = rot;
            this.ShouldBlend    = blend;
            this.LifeSpread     = LSpread;
        }
    }
}
