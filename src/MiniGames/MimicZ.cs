/*
 * Plays a memory round: a random list of four to six directions is shown one per second as poses
 * of a large sprite with matching sounds, and players must repeat it with key presses. Players are
 * frozen and teleported at the start, and the host checks each PlayerKeyPress against the list
 * using a per-player Dance_ID position. Shutdown calls ApplyWinning with false for every player
 * and unfreezes them.
 */
using System;
using System.Collections.Generic;
using BrimeRio.Entities;
using BrimeRio.Entities.Particles;
using BrimeRio.Managers;
using BrimeRio.Networking;
using BrimeRio.Networking.Packets;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.MiniGames
{
    [MinigameList(ID = "MimicZ", Name = "Mimic Link!", Author = "By GarvoTo")]
    public class MimicZ : BaseMinigame
    {
        public Texture2D Link;

        /// <summary>
        /// Holds direction indices 0 to 3 into Poses and Sound, which share the order up, right,
        /// down, left.
        /// </summary>
        public List<int> Movement = new List<int>();
        public List<string> Poses = new List<string>();
        public List<string> Sound = new List<string>();

        public int ShownMove = 0;

        public override void StartMinigame(string M, string Ti, string Aut, string F)
        {
            base.StartMinigame(M, Ti, Aut, "Intro");
            MinigameManager.Clk.StartClock(6, 7, 1);
            FreezeAll(true);
            TeleportAll();
            Poses.Add("zlink_up");
            Poses.Add("zlink_rigth");
            Poses.Add("zlink_down");
            Poses.Add("zlink_left");
            Sound.Add("up_mg");
            Sound.Add("right_mg");
            Sound.Add("down_mg");
            Sound.Add("left_mg");
            // Starts on the down pose until the first move is shown.
            Link = ContentController.Entities[Poses[2]];

            // Next(4, 7) gives 4, 5 or 6 moves.
            int Show = Global_Core.Global_Random.Next(4, 7);

            for (int i = 0; i < Show; i++)
            {
                int R = Global_Core.Global_Random.Next(0, 4);
                Movement.Add(R);
            }

            foreach (Player P in PlayerManager.Players)
            {
                P.PlayerData["Dance_ID"] = 0;
            }

            // The first move appears after 2 seconds; ShowAnim then chains itself.
            Timer.Simple(2, ShowAnim);
        }

        public void ShowAnim()
        {
            if (ShownMove < Movement.Count)
            {
                GameCore.Core.sndMgr.PlaySound(Sound[Movement[ShownMove]], false, 1.0f, true);
                // Schedules the next step one second later; once ShownMove reaches the count no
                // more calls are made and the last pose stays.
                Timer.Simple(1, ShowAnim);
                Link = ContentController.Entities[Poses[Movement[ShownMove]]];
                ShownMove++;
            }
        }

        public override void OnPacket(BasePacket pkt)
        {
            if (MinigameManager.Clk.CanLosse && Global_Core.IsHosting)
            {
                if(pkt is PlayerKeyPress)
                {
                    PlayerKeyPress key = (pkt as PlayerKeyPress);
                    Player ply = PlayerManager.GetPlayer(key.ID);

                    if (!ply.PlayerData.ContainsKey("WinState"))
                    {
                        // Dance_ID counts the moves this player has matched. With 5 moves, correct
                        // presses at Dance_ID 0 to 3 advance it with a particle and sound, and a
                        // correct press at 4 wins.
                        if(key.ID_BUTTON == Movement[(int)ply.PlayerData["Dance_ID"]])
                        {
                            if ((int) ply.PlayerData["Dance_ID"] < Movement.Count - 1)
                            {
                                ply.PlayerData["Dance_ID"] = (int)ply.PlayerData["Dance_ID"] + 1;
                                ParticleManager.AddEmiter("", null, ContentController.Particles["emoticon_grin"], ply.Pos, 5, true);
                                GameCore.Core.sndMgr.PlaySound("local_exo_target_hit");
                            }
                            else
                            {
                                ApplyWinning(ply, true);
                            }
                        }
                        else
                        {
                            // A wrong key makes the player lose and restarts their position at 0.
                            ApplyWinning(ply, false);
                            ply.PlayerData["Dance_ID"] = 0;
                        }
                    }
                }
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
            // Draws the current pose at 12 times its size.
            batch.Draw(Link, new Rectangle(-180, -350, Link.Width * 12, Link.Height * 12), Color.White);
        }

        public override void Shutdown()
        {
            foreach (Player P in PlayerManager.Players)
            {
                ApplyWinning(P, false);
            }
            FreezeAll(false);
        }
    }
}
