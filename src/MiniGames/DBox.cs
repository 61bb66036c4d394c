/*
 * Runs a dodge round in which the host spawns three crates, moves them each update and bounces
 * them inside the play area, broadcasting every spawn and position as packets. Players are
 * teleported to the centre and frozen until the round clock first allows losing, when the host
 * unfreezes them once. A collision reported to the host during that phase makes the player lose,
 * and Shutdown calls ApplyWinning with true for every player before removing all entities.
 */
using BrimeRio.Entities.Destroyable;
using BrimeRio.Entities;
using BrimeRio.Managers;
using BrimeRio.Networking.Packets;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Lidgren.Network;
using BrimeRio.Networking;

namespace BrimeRio.MiniGames
{
    [MinigameList(ID = "DodgeBox", Name = "Dodge the Boxes", Author = "By GarvoTo")]
    public class DBox : BaseMinigame
    {
        /// <summary>
        /// Guards the one-time unfreeze in Update; StartMinigame resets it so each round unfreezes
        /// again.
        /// </summary>
        public bool Once = false;

        public override void StartMinigame(string M, string Ti, string Aut, string F)
        {
            TeleportCenter();
            FreezeAll(true);
            Once = false;
            base.StartMinigame(M, Ti, Aut, "Intro");
            MinigameManager.Clk.StartClock(2, 12, 2);
            if (Global_Core.IsHosting)
            {
                // Only the host spawns crates, and clients learn of them from the SpawnEntitie
                // packets. IDs ct_0 to ct_2 are the names Update looks them up by.
                for (int i = 0; i < 3; i++)
                {
                    SpawnEntitie pkt = new SpawnEntitie();
                    pkt.ID = "ct_" + i;
                    pkt.Texture = "woodcrate";
                    pkt.Life = 1000;
                    pkt.SX = 64;
                    pkt.SY = 64;
                    pkt.R = 1;
                    pkt.G = 1;
                    pkt.B = 1;
                    // Random.Next excludes its upper bound, so each speed is 15 to 24 and both
                    // start positive.
                    pkt.VX = Global_Core.Global_Random.Next(15, 25);
                    pkt.VY = Global_Core.Global_Random.Next(15, 25);
                    // Gives X of -140, 0 and 140 for i = 0, 1, 2.
                    pkt.X = i * 140 - 140;
                    pkt.Y = Global_Core.ScrGameH() - 140;

                    Global_Core.GameServer.SendAllPacket(pkt, NetDeliveryMethod.ReliableOrdered);
                }
            }
        }

        public override void Update()
        {
            if (Global_Core.IsHosting && MinigameManager.Clk.CanLosse)
            {
                if (!Once)
                {
                    Once = true;
                    FreezeAll(false);
                }
                // Each step sends the next position rather than setting it here, and flips a
                // velocity when that position passes an edge.
                for (int i = 0; i < 3; i++)
                {
                    EBase ent = EntitiesManager.GetEntitie("ct_" + i);
                    EntitieMovement pkt = new EntitieMovement();
                    pkt.ID = "ct_" + i;
                    pkt.X = ent.Pos.X + ent.VelX;
                    pkt.Y = ent.Pos.Y + ent.VelY;

                    // The flag lets the X velocity flip only once per edge: after passing
                    // +ScrGameW it flips and stays reversed until the crate passes -ScrGameW, so a
                    // crate still beyond the edge on the next step is not flipped back.
                    if (pkt.X > Global_Core.ScrGameW() && !ent.BouncedX)
                    {
                        ent.BouncedX = true;
                        ent.VelX = -ent.VelX;
                    }else if(pkt.X < -Global_Core.ScrGameW() && ent.BouncedX)
                    {
                        ent.BouncedX = false;
                        ent.VelX = -ent.VelX;
                    }

                    // Same scheme vertically with BounceY, bounded by plus and minus ScrGameH.
                    if (pkt.Y > Global_Core.ScrGameH() && !ent.BounceY)
                    {
                        ent.BounceY = true;
                        ent.VelY = -ent.VelY;
                    }else if(pkt.Y < -Global_Core.ScrGameH() && ent.BounceY)
                    {
                        ent.BounceY = false;
                        ent.VelY = -ent.VelY;
                    }

                    Global_Core.GameServer.SendAllPacket(pkt, NetDeliveryMethod.ReliableOrdered);
                }
            }
            base.Update();
        }

        public override void OnPacket(BasePacket pkt)
        {
            if (MinigameManager.Clk.CanLosse && Global_Core.IsHosting)
            {
                // Any collision counts, whatever entity it was with; a player who already has a
                // WinState entry is not charged again.
                if (pkt is CollidedWith)
                {
                    CollidedWith collision = (pkt as CollidedWith);
                    Player ply_who = PlayerManager.GetPlayer(collision.Ply_ID);

                    if (!ply_who.PlayerData.ContainsKey("WinState"))
                    {
                        ApplyWinning(ply_who, false);
                    }
                }
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
        }

        public override void Shutdown()
        {
            foreach (Player P in PlayerManager.Players)
            {
                ApplyWinning(P, true);
            }
            EntitiesManager.ClearAll();
        }
    }
}
