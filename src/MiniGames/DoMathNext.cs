/*
 * Shows the first three terms of a random arithmetic sequence as the round title and asks for the
 * next one. Answers arrive through a slide-in text box as ChatPackage messages, which the host
 * checks against Answer, marking senders as winners or losers and sending a MinigameChatFailed on
 * a wrong one. Shutdown removes the box and calls ApplyWinning with false for every player.
 */
using BrimeRio.Entities;
using BrimeRio.Managers;
using BrimeRio.Networking.Packets;
using BrimeRio.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Lidgren.Network;
using BrimeRio.Networking;

namespace BrimeRio.MiniGames
{
    [MinigameList(ID = "DoMathNext", Name = "", Author = "By GarvoTo")]
    public class DoMathNext : BaseMinigame
    {
        private TextEntry lbl;

        private string Sequence;
        private int Step;
        private int Answer;
        /// <summary>
        /// Starts at 0, so the three terms built in StartMinigame are Step, 2×Step and 3×Step.
        /// </summary>
        private int Term = 0;

        public override void StartMinigame(string M, string Ti, string Aut, string F)
        {
            lbl = new TextEntry();
            lbl.SetSize(425, 40);
            lbl.SetSlide(new Vector2((Global_Core.ScrW() - 425) / 2, 1000), new Vector2((Global_Core.ScrW() - 425) / 2, 500),
                Vector2.Zero, Vector2.Zero, 0.6f);
            lbl.SetFont("ButtonFont");
            lbl.SetTexture(ContentController.GUI["Button_White"]);
            lbl.AllowPaste(false);
            // Only digits-only text is sent; after sending, the box is cleared and removed, giving
            // each player one answer.
            lbl.EnterText += () =>
            {
                if (Util.IsDigitsOnly(lbl._Text))
                {
                    ChatPackage pkt = new ChatPackage();
                    pkt.Chat = lbl._Text;
                    pkt.ID = LocalPlayer.ID;
                    if (Global_Core.GameClient != null && lbl._Text != "")
                        Global_Core.GameClient.SendPacket(pkt, NetDeliveryMethod.ReliableOrdered);
                    lbl.SetText("");
                    lbl.Remove();
                }
            };
            // Step is 1 to 19. With Step 7 the loop builds "7 , 14 , 21 , " and the title then
            // ends with "..?".
            Step = Global_Core.Global_Random.Next(1, 20);
            for (int i = 0; i < 3; i++)
            {
                Term = Term + (Step);
                Sequence += Term + " , ";
            }

            Sequence += "..?";

            // The term after three steps is 4×Step, so 28 for Step 7.
            Answer = Term + Step;

            base.StartMinigame(M, Sequence, Aut, "MathFont");
            MinigameManager.Clk.StartClock(1, 4, 2);
        }

        public override void Update()
        {
        }

        public override void OnPacket(BasePacket pkt)
        {
            if (MinigameManager.Clk.CanLosse && Global_Core.IsHosting)
            {
                if (pkt is ChatPackage)
                {
                    int Said;
                    // A failed parse leaves Said at 0, which always counts as wrong because the
                    // answer is at least 4.
                    if (int.TryParse((pkt as ChatPackage).Chat, out Said) && Said == Answer)
                    {
                        ApplyWinning(PlayerManager.GetPlayer((pkt as ChatPackage).ID), true);
                    }
                    else
                    {
                        ApplyWinning(PlayerManager.GetPlayer((pkt as ChatPackage).ID), false, true);
                        MinigameChatFailed pkt2 = new MinigameChatFailed();
                        pkt2.ID = (pkt as ChatPackage).ID;
                        pkt2.Said = Said;
                        Global_Core.GameClient.SendPacket(pkt2, NetDeliveryMethod.ReliableOrdered);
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
            if (lbl != null)
                lbl.Remove();
            foreach (Player P in PlayerManager.Players)
            {
                ApplyWinning(P, false);
            }
        }
    }
}
