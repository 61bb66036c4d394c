/*
 * Intro round that plays the minigame intro track and runs the clock for a span derived from the
 * track's length. It has no win condition: at Shutdown, the host records a win for every player.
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
    [MinigameList(ID = "Startup", Name = "Starting a new", Author = "SteamBattle Game!")]
    public class Startup : BaseMinigame
    {

        public override void StartMinigame(String M, string Ti, String Aut, string F)
        {
            base.StartMinigame(M, Ti, Aut, "Intro");
            GameCore.Core.sndMgr.PlaySoundMP3("minigame_intro", false);
            // The second clock argument is the intro's length minus 4; for example, a 20-second
            // track gives 16.
            MinigameManager.Clk.StartClock(2, GameCore.Core.sndMgr.GetMP3Time("minigame_intro") - 4 , 2);
        }

        public override void Update()
        {

        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
        }

        public override void Shutdown()
        {
            if (Global_Core.IsHosting)
                foreach (Entities.Player pl in PlayerManager.Players)
                 base.ApplyWinning(pl, true, false);
        }
    }
}
