/*
 * Holds one participant's identity, position, win/loss tallies and avatar, and turns keyboard
 * input into bounded movement. Move reads WASD on each call and shifts Pos by a fixed step. Draws
 * rebuilds the collision rectangle from Pos and paints a bordered avatar. The Print methods play a
 * randomly chosen result sound and spawn a one-shot, camera-space particle emitter at the player's
 * position through ParticleManager.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using BrimeRio.UI;
using BrimeRio.Managers;
using BrimeRio.Entities.Destroyable;

namespace BrimeRio.Entities
{
    public class Player
    {
        public ulong ID;
        public Texture2D Avatar;
        public Texture2D Wallet;
        public Vector2 Pos;
        public Vector2 LastPos;
        public float Angle;
        public float SPEED;
        public bool IsPlayer = false;
        public bool IsReady;
        public Ping PingUI;
        public Image AvatarUI;
        public bool HasIdle;
        public float TotalWins;
        public float TotalLoss;
        public bool CanMove;
        public EBase LastCollided;
        public Color ColorPly;
        public Color AvatarCol;
        public Rectangle Collision;
        public Hashtable PlayerData;
        Random RNG = new Random();
        /// <summary>
        /// The movement bound is copied from Global_Core.MAPLIMIT at construction, 10 units inside
        /// it, so a later change to the map limit does not reach an existing player.
        /// </summary>
        float LIMIT;
        /// <summary>
        /// The steam id argument becomes ID and CanMove starts false, which leaves Move processing
        /// input from the first frame.
        /// </summary>
        public Player(ulong SteamID, Texture2D Tx)
        {
            ID = SteamID;
            Avatar = Tx;
            SPEED = 7f;
            Pos = new Vector2(0, 0);
            AvatarCol = Color.White;
            ColorPly = new Color(1,171,254);
            LIMIT = Global_Core.MAPLIMIT - 10;
            Collision = new Rectangle();
            CanMove = false;
            LastCollided = null;
            PlayerData = new Hashtable();
        }

        public void Move()
        {
            // Input is handled only while CanMove is false, and it is read as written here.
            if (!CanMove)
            {
                // W wins over S and A wins over D, so opposing keys never cancel out. Movement is
                // a fixed SPEED per call with no frame-time scaling, and a diagonal moves SPEED on
                // both axes, about 9.9 units per call at the default 7.
                if (Keyboard.GetState().IsKeyDown(Keys.W))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.A))
                    {
                        // Each axis is checked before it steps, so a player can end up to one step
                        // past the bound: X at LIMIT - 1 moving right lands at LIMIT + 6, and
                        // after that no further right moves are taken.
                        if (Pos.X > -LIMIT)
                            Pos.X -= SPEED;
                        if (Pos.Y > -LIMIT)
                            Pos.Y -= SPEED;
                    }
                    else if (Keyboard.GetState().IsKeyDown(Keys.D))
                    {
                        if (Pos.X < LIMIT)
                            Pos.X += SPEED;
                        if (Pos.Y > -LIMIT)
                            Pos.Y -= SPEED;
                    }
                    else
                        if (Pos.Y > -LIMIT)
                            Pos.Y -= SPEED;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.S))
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.A))
                    {
                        if (Pos.X > -LIMIT)
                            Pos.X -= SPEED;
                        if (Pos.Y < LIMIT)
                            Pos.Y += SPEED;
                    }
                    else if (Keyboard.GetState().IsKeyDown(Keys.D))
                    {
                        if (Pos.X < LIMIT)
                            Pos.X += SPEED;
                        if (Pos.Y < LIMIT)
                            Pos.Y += SPEED;
                    }
                    else
                        if (Pos.Y < LIMIT)
                            Pos.Y += SPEED;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.A))
                {
                    if (Pos.X > -LIMIT)
                        Pos.X -= SPEED;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.D))
                {
                    if (Pos.X < LIMIT)
                        Pos.X += SPEED;
                }
            }
        }

        public void Draws(SpriteBatch batch)
        {
            // Collision is only updated here, so it holds an empty rectangle until the first draw
            // and then trails Pos by one frame. It is a 64x64 square centred on Pos.
            Collision = new Rectangle((int)Pos.X - 32, (int)Pos.Y - 32, 64, 64);
            // A 70x70 tinted square behind the 64x64 avatar leaves a 3-pixel border in ColorPly on
            // each side.
            batch.Draw(GameCore.Core.guiMgr.ShapeRectangle, new Rectangle((int)Pos.X - 35, (int)Pos.Y - 35, 70, 70), ColorPly);
            if(Avatar != null)
                batch.Draw(Avatar, Collision, AvatarCol);
        }

        public void PrintWin(bool CanEarn)
        {
            // Next(1, 3) returns 1 or 2, so one of two win sounds is picked.
            string snd = "local_exo_won" + RNG.Next(1, 3);
            // The sound and particles play either way, and only the win count depends on CanEarn.
            if (CanEarn)
                TotalWins += 1;
            GameCore.Core.sndMgr.PlaySound(snd, false, 0.5f, true);
            ParticleManager.AddEmiter("", null, ContentController.Particles["win_particle"], Pos, 20, true, true, "");
        }

        public void PrintChatFail(string Fail)
        {
            // Reuses the win particle with 10 particles instead of 20 and passes the fail text
            // through as the emitter's Special string.
            ParticleManager.AddEmiter("", null, ContentController.Particles["win_particle"], Pos, 10, true, true, Fail);
        }

        public void PrintLoss(bool IsChat)
        {
            // Next(2, 4) returns 2 or 3.
            string snd = "local_lose" + RNG.Next(2, 4);
            GameCore.Core.sndMgr.PlaySound(snd, false, 0.5f, true);
            TotalLoss += 1;
            if(!IsChat)
                ParticleManager.AddEmiter("", null, ContentController.Particles["loss_particle"], Pos, 20, true, true, "");
        }
    }
}
