/*
 * Minigame in which any movement packet reaching the host while Clk.CanLosse is true counts as a
 * loss for that player. The font argument is replaced by Intro. Shutdown hands a win to every
 * player, which ApplyWinning ignores for anyone who already lost.
 */
using System;
using Microsoft.Xna.Framework;
using BrimeRio.Managers;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Settings;
using BrimeRio.Networking.Packets;
using BrimeRio.Steam;

namespace BrimeRio.MiniGames
{
    [MinigameList(ID = "Dontmove", Name = "Don't Move!", Author = "By GarvoTo")]
    public class DontMove : BaseMinigame
    {

        public override void StartMinigame(String M, string Ti, String Aut, string F)
        {
            base.StartMinigame(M, Ti, Aut, "Intro");
            MinigameManager.Clk.StartClock(1, 3, 2);
        }

        public override void Update()
        {
            
        }
        public override void OnPacket(Networking.BasePacket pkt)
        {
            if (Global_Core.IsHosting &&  MinigameManager.Clk.CanLosse)
            {
                if (pkt is PlayerMove)
                    base.ApplyWinning(PlayerManager.GetPlayer((pkt as PlayerMove).ID), false, false);
                
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
        }

        public override void Shutdown()
        {
            foreach (Entities.Player pl in PlayerManager.Players)
                base.ApplyWinning(pl, true, false);
        }
    }
}
