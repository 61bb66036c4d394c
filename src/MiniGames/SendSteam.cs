/*
 * Minigame in which each player must send one randomly chosen word as a chat message.
 * StartMinigame picks the word, appends it to the title so it appears in the banner, and starts
 * the clock. While Clk.CanLosse is true, the host compares each SteamMessage packet with the word,
 * ignoring case, and records a win or loss for its sender. At Shutdown, every player still without
 * a result gets a loss.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BrimeRio.Managers;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Settings;
using BrimeRio.Networking.Packets;
using BrimeRio.Steam;

namespace BrimeRio.MiniGames
{
    [MinigameList(ID = "SndMessage", Name = "Send The Message ", Author = "By GarvoTo")]
    public class SendSteam : BaseMinigame
    {
        List<string> Messages = new List<String>();
        String SndMessage;

        public override void StartMinigame(String M, string Ti, String Aut, string F)
        {
            Messages.Add("yoloswag");
            Messages.Add("cheese");
            Messages.Add("cookies");
            Messages.Add("nomnomnom");
            Messages.Add("noob");
            Messages.Add("reviscool");
            Messages.Add("melons");
            Messages.Add("pootis");
            Messages.Add("hahaha");
            Messages.Add("paratata");
            Messages.Add("impossibru");
            Messages.Add("supercalifragilistic");
            Messages.Add("gaben");
            Messages.Add("brenlow");
            // Next(Count) returns 0 to Count - 1, so with 14 entries any index from 0 to 13 can be
            // picked. Lowering the word here and the incoming text below makes the match
            // case-insensitive.
            SndMessage = Messages[Global_Core.Global_Random.Next(Messages.Count)].ToLower();
            base.StartMinigame(M, Ti + SndMessage, Aut, "Intro");
            MinigameManager.Clk.StartClock(1, 5, 2);
        }

        public override void Update()
        {
            
        }
        public override void OnPacket(Networking.BasePacket pkt)
        {

            if (MinigameManager.Clk.CanLosse && Global_Core.IsHosting)
            {
                    if (pkt is SteamMessage)
                    {
                        // Only a player's first message counts, since ApplyWinning ignores later
                        // results; a wrong first message is a final loss.
                        if ((pkt as SteamMessage).Message.ToLower() == SndMessage)
                        {
                            base.ApplyWinning(PlayerManager.GetPlayer((pkt as SteamMessage).STEAM_ID), true, false);
                        }
                        else
                        {
                            base.ApplyWinning(PlayerManager.GetPlayer((pkt as SteamMessage).STEAM_ID), false, false);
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
            foreach (Entities.Player pl in PlayerManager.Players)
                base.ApplyWinning(pl, false, false);
        }
    }
}
