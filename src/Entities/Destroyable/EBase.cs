/*
 * Defines a destroyable map entity with health, position, size and tint, and a crate that uses it
 * unchanged. Each Update rebuilds the entity's collision rectangle from Pos and Size. On the
 * hosting side, Update also reports a player's touch as a CollidedWith packet sent through the
 * game client. Draw renders the texture into that same rectangle, so Update must run before Draw
 * for the entity to appear where it belongs.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BrimeRio;
using BrimeRio.Entities;
using BrimeRio.Managers;
using BrimeRio.Networking;
using BrimeRio.Networking.Packets;

namespace BrimeRio.Entities.Destroyable
{
    public class EBase
    {
        public Texture2D Texture;
        public string ID;
        public Color Tint;
        public float LIFE;
        public Vector2 Pos;
        public Vector2 Size;
        public Rectangle COLLISION;
        public bool ISDEAD;
        public bool BouncedX,BounceY;
        public float VelX;
        public float VelY;

        public virtual void GiveLife(float Lf)
        {
            LIFE += Lf;
        }
        /// <summary>
        /// Life is only lowered while it is above zero, and the dead flag is set whenever life ends
        /// at or below zero. LIFE 5 with Lf 8 ends at -3 and dead, and a call on an entity already
        /// at 0 marks it dead even with Lf 0.
        /// </summary>
        public virtual void TakeLife(float Lf)
        {
            if (LIFE > 0)
            {
                LIFE -= Lf;
            }
            if (LIFE <= 0)
            {
                ISDEAD = true;
            }
        }
        public virtual void SetColor(Color C)
        {
            Tint = C;
        }
        public virtual Color GetColor()
        {
            return Tint;
        }
        public virtual void SetPos(Vector2 Po)
        {
            Pos = Po;
        }
        public virtual void SetSize(Vector2 Siz)
        {
            Size = Siz;
        }
        public virtual bool IsDead()
        {
           return ISDEAD;
        }
        public virtual void Update()
        {
            // Set before the touch check, so an entity that was never drawn does not touch the middle of the map
            COLLISION = new Rectangle(((int)Pos.X - (int)Size.X) / 2, ((int)Pos.Y - (int)Size.Y) / 2, (int)Size.X, (int)Size.Y);
            // Only the host checks touches. A player whose LastCollided is already this entity is
            // skipped, so one touch sends one packet rather than one per frame until that field
            // points elsewhere.
            if (Global_Core.IsHosting)
            {
                for (int i = 0; i < PlayerManager.Players.Count; i++)
                {
                    if (PlayerManager.Players[i].LastCollided != this)
                    {
                        if (Util.IsCollision(PlayerManager.Players[i].Collision, COLLISION))
                        {//Ent_ID is the Entity thats colliding with a player with the ID of Ply_ID
                            CollidedWith PackCC = new CollidedWith();
                            PackCC.Ent_ID = ID;
                            PackCC.Ply_ID = PlayerManager.Players[i].ID;
                            PlayerManager.Players[i].LastCollided = this;
                            Global_Core.GameClient.SendPacket(PackCC);
                        }
                    }
                }
            }
        }
        public virtual void Draw(SpriteBatch batch)
        {
            batch.Draw(Texture, COLLISION, Tint);
        }
    }
    public class Crate:EBase
    {
        public Crate(Texture2D Text, string I, float Life, Vector2 P)
        {
            Texture = Text;
            ID = I;
            LIFE = Life;
            Pos = P;
            BouncedX = false;
            BounceY = false;
            ISDEAD = false;
        }
        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
        }
    }
}
