/*
 * A single particle: a texture, or a short text, that moves, spins and counts down its life each
 * time Update is called. Update moves the particle by its velocity divided by Speed, turns it by
 * AngularVelocity and lowers TTL by one. Draw renders the texture rotated about its centre and
 * scaled by Size. When Special is not empty, Draw writes that text in red instead. The nested
 * Settings class only bundles spawn parameters.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BrimeRio.Managers;

namespace BrimeRio.Entities.Particles
{
    public class Particle
    {
        public string Special = "";
        public Texture2D Texture
        {
            get { return _Texture; }
            set { _Texture = value; }
        }
        Texture2D _Texture;

        public Vector2 Position
        {
            get { return _Position; }
            set { _Position = value; }
        }
        Vector2 _Position;

        public Vector2 Velocity
        {
            get { return _Velocity; }
            set { _Velocity = value; }
        }
        Vector2 _Velocity;

        public float Angle
        {
            get { return _Angle; }
            set { _Angle = value; }
        }
        float _Angle;

        /// <summary>
        /// Gets or sets the angular velocity (angular speed) of the particle.
        /// </summary>
        public float AngularVelocity
        {
            get { return _AngularVelocity; }
            set { _AngularVelocity = value; }
        }
        float _AngularVelocity;

        public Color Color
        {
            get { return _Color; }
            set { _Color = value; }
        }
        Color _Color;

        public float Size
        {
            get { return _Size; }
            set { _Size = value; }
        }
        float _Size;

        public int TTL
        {
            get { return _TTL; }
            set { _TTL = value; }
        }
        int _TTL;


        public int Speed
        {
            get { return _Speed; }
            set { _Speed = value; }
        }
        int _Speed;

        public Particle(Texture2D texture, Vector2 position,
        Vector2 velocity, float angle, float angularVelocity,
        Color color, float size, int ttl, int Sp, string Spec)
        {
            Texture = texture;
            Position = position;
            Velocity = velocity;
            Angle = angle;
            AngularVelocity = angularVelocity;
            Color = color;
            Size = size;
            TTL = ttl;
            Speed = Sp;
            Special = Spec;

        }

        public void Update()
        {
            // TTL keeps dropping below zero if Update keeps being called; nothing here removes the
            // particle.
            TTL--;
            // Speed divides the velocity, so a velocity of (10, 0) with Speed 5 moves the particle
            // 2 units per update. Float division means Speed 0 gives infinite coordinates instead
            // of an exception.
            Position += Velocity / Speed;
            Angle += AngularVelocity;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Rectangle sourceRectangle = new Rectangle(0, 0, Texture.Width, Texture.Height);
            // Integer division sets the origin, so a 33-pixel-wide texture pivots at x 16.
            Vector2 origin = new Vector2(Texture.Width / 2, Texture.Height / 2);

            // Any non-empty Special is drawn as text in the ButtonFont font, always red, ignoring
            // Texture, Color, Angle and Size.
            if (Special == "")
            {
                spriteBatch.Draw(Texture, Position, sourceRectangle, Color,
                                 Angle, origin, Size, SpriteEffects.None, 0f);
            }
            else
            {
                spriteBatch.DrawString(ContentController.Fonts["ButtonFont"], Special, Position, Color.Red);
            }
        }

        /// <summary>
        /// Holds parameters for spawning particles: life and its spread, speed, colour, size, aim
        /// direction, spread, rotation and blend state.
        /// </summary>
        public class Settings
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
            /// The parameters are not in field order: Sped is stored in Spread and LSpread in
            /// LifeSpread, so callers must pass them in the order of this signature.
            /// </summary>
            public Settings(int L, int S, Color C, int Ss, Vector2 Am, int Sped, int LSpread, bool rot, BlendState blend)
            {
                Life = L;
                SPEED = S;
                Color = C;
                Size = Ss;
                Aim = Am;
                Spread = Sped;
                ShouldRotate = rot;
                ShouldBlend = blend;
                LifeSpread = LSpread;
            }
        }
    }
}
