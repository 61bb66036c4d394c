/*
 * Runs a pick-a-trophy round in which three trophies are spawned side by side and the title names
 * one, at random either as the one to get or as the one not to get. The host judges collisions
 * with trophy entities and skips a player who already has a WinState entry. Shutdown calls
 * ApplyWinning with false for every player and clears all entities.
 */
using System;
using System.Collections.Generic;
using BrimeRio.Entities;
using BrimeRio.Entities.Destroyable;
using BrimeRio.Managers;
using BrimeRio.Networking.Packets;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Lidgren.Network;
using BrimeRio.Networking;

namespace BrimeRio.MiniGames
{
    [MinigameList(ID = "GetThe" , Name="Get The ", Author="By GarvoTo")]
    public class GetThe : BaseMinigame
    {
        private string ID_CORRECT;
        private List<string> Trophies = new List<string>();

        /// <summary>
        /// True asks players to touch the named trophy; false shows the "Don't" title and inverts
        /// the result.
        /// </summary>
        private bool FoT; // Fake or True ? true

        public override void StartMinigame(string M, string Ti, string Aut, string F)
        {
            string WhichTrophy = "";

            TeleportCenter();
            // Order matters: trophy wt_i is textured from Trophies[i], so index 0 is gold, 1
            // silver and 2 bronze, matching the names chosen in the switch below.
            Trophies.Add("ck_gold");
            Trophies.Add("ck_silver");
            Trophies.Add("ck_bronze");

            // Next(0, 2) returns 0 or 1, giving each mode an even chance.
            if (Global_Core.Global_Random.Next(0, 2) == 0)
            {
                FoT = false;
            }
            else
            {
                FoT = true;
            }

            // Picks 0 to 2; e.g. 1 makes ID_CORRECT "wt_1", the silver trophy, and the title names
            // Silver.
            int WhichLook = Global_Core.Global_Random.Next(0, 3);
            ID_CORRECT = "wt_" + WhichLook;

            switch (WhichLook)
            {
                case 0:
                    WhichTrophy = "Gold";
                    break;
                case 1:
                    WhichTrophy = "Silver";
                    break;
                case 2:
                    WhichTrophy = "Bronze";
                    break;
            }


            MinigameManager.Clk.StartClock(1, 3, 2);
            if(FoT)
                base.StartMinigame(M, Ti + WhichTrophy + " Trophy"   , Aut, "Intro");
            else
                base.StartMinigame(M, "Don't " + Ti + WhichTrophy + " Trophy", Aut, "Intro");

            if (Global_Core.IsHosting)
            {
                for (int i = 0; i < 3; i++)
                {
                    SpawnEntitie pkt = new SpawnEntitie();
                    pkt.ID = "wt_" + i;
                    pkt.Texture = Trophies[i];
                    pkt.Life = 1000;
                    pkt.SX = 62;
                    pkt.SY = 76;
                    pkt.R = 1;
                    pkt.G = 1;
                    pkt.B = 1;
                    pkt.VX = 0;
                    pkt.VY = 0;
                    // Places the trophies at X -240, 0 and 240, each 90 units in from the
                    // -ScrGameH edge.
                    pkt.X = i * 240 - 240;
                    pkt.Y = -Global_Core.ScrGameH() + 90;

                    Global_Core.GameServer.SendAllPacket(pkt, NetDeliveryMethod.ReliableOrdered);
                }
            }
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnPacket(BasePacket pkt)
        {
            if (MinigameManager.Clk.CanLosse && Global_Core.IsHosting)
            {
                if (pkt is CollidedWith)
                {
                    CollidedWith collision = (pkt as CollidedWith);
                    Player ply_who = PlayerManager.GetPlayer(collision.Ply_ID);

                    // Collisions with anything but a wt_ entity are ignored.
                    if (collision.Ent_ID.Contains("wt_"))
                    {
                        if (!ply_who.PlayerData.ContainsKey("WinState"))
                        {
                            // Touching the named trophy yields FoT and any other yields its
                            // opposite, so in a "Don't" round the named trophy loses and either
                            // other one wins.
                            if (collision.Ent_ID == ID_CORRECT)
                                ApplyWinning(ply_who, FoT);
                            else
                                ApplyWinning(ply_who, !FoT);
                        }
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
                ApplyWinning(P, false);
            }
            EntitiesManager.ClearAll();
        }
    }
}
