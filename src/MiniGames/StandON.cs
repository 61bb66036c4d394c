/*
 * Runs a touch-the-colour round in which the host spawns four tinted crates, one near each corner
 * of the play area, and the title names one colour. A player reported to the host as colliding
 * with the named crate wins unless they already have a WinState entry. Shutdown calls ApplyWinning
 * with false for every player and clears all entities.
 */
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
    [MinigameList(ID = "StandOn", Name = "Touch the ", Author = "By GarvoTo")]
    public class StandON : BaseMinigame
    {
        private string ID_CORRECT;
        private List<Vector2> CratePositions = new List<Vector2>();
        private List<Color> CrateColors = new List<Color>();

        public override void StartMinigame(string M, string Ti, string Aut, string F)
        {
            int H = Global_Core.ScrGameH();
            int W = Global_Core.ScrGameW();
            string WhichColor = "";

            TeleportCenter();
            // Index i pairs a position with a colour and becomes entity rt_i, so these four lines
            // fix which colour sits in which corner, each inset 20 units from the W and H bounds.
            CratePositions.Add(new Vector2(W - 20, H - 20)); CrateColors.Add(new Color(1f, 0f, 0f));// Red
            CratePositions.Add(new Vector2(-W + 20, -H + 20)); CrateColors.Add(new Color(0f, 1f, 0f));// Green
            CratePositions.Add(new Vector2(-W + 20, H - 20)); CrateColors.Add(new Color(0f, 0f, 1f));// Blue
            CratePositions.Add(new Vector2(W - 20, -H + 20)); CrateColors.Add(new Color(1, .6f, 0));// Orange

            // Picks 0 to 3; e.g. 2 makes ID_CORRECT "rt_2", the blue crate at (-W + 20, H - 20),
            // and the title names Blue.
            int WhichLook = Global_Core.Global_Random.Next(0, 4);
            ID_CORRECT = "rt_" + WhichLook;

            switch (WhichLook)
            {
                case 0:
                    WhichColor = "Red";
                    break;
                case 1:
                    WhichColor = "Green";
                    break;
                case 2:
                    WhichColor = "Blue";
                    break;
                case 3:
                    WhichColor = "Orange";
                    break;
            }

            MinigameManager.Clk.StartClock(1, 2, 2);
            base.StartMinigame(M, Ti + WhichColor +" Crate", Aut, "Intro");
            if (Global_Core.IsHosting)
            {
                for (int i = 0; i < 4; i++)
                {
                    SpawnEntitie pkt = new SpawnEntitie();
                    pkt.ID = "rt_" + i;
                    pkt.Texture = "fade_menu";
                    pkt.Life = 1000;
                    pkt.SX = 64;
                    // Color stores 0 to 255 bytes, so dividing by 255 gives back the 0 to 1
                    // channel values; orange's green 0.6 is stored as 153 and sent as 0.6.
                    pkt.R = CrateColors[i].R / 255f;
                    pkt.G = CrateColors[i].G / 255f;
                    pkt.B = CrateColors[i].B / 255f;
                    pkt.SY = 64;
                    pkt.VX = 0;
                    pkt.VY = 0;
                    pkt.X = CratePositions[i].X;
                    pkt.Y = CratePositions[i].Y;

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

                    // Only the named crate matters; touching another crate leaves the player
                    // undecided.
                    if (collision.Ent_ID == ID_CORRECT)
                    {
                        if (!ply_who.PlayerData.ContainsKey("WinState"))
                        {
                            ApplyWinning(ply_who, true);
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
