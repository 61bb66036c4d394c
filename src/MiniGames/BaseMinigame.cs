/*
 * Supplies the shared lifecycle for minigames: a host-side win/lose record, group teleports and
 * freezes, the sliding title banner and end-of-game music. StartMinigame stores the title, author
 * and font, and on the host clears each player's WinState entry. It then calls SpawnTitle to slide
 * the banner in; 2 seconds later MoveTitle slides it out, and 3 seconds after that DeleteTitle
 * removes it. Subclasses report results through ApplyWinning, which records WinState once per
 * player and broadcasts it. Update calls CheckPlayingPlayers, which shortens the clock once every
 * player has a result. Network sends run only when Global_Core.IsHosting is true, while the sounds
 * play on whichever peer calls the method.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using BrimeRio.Managers;
using BrimeRio.Networking;
using BrimeRio.Networking.Packets;
using BrimeRio.Settings;
using BrimeRio.Steam;
using BrimeRio.Entities;
using BrimeRio.UI;
namespace BrimeRio.MiniGames
{
    /// <summary>
    /// Attribute placed on minigame classes to carry their ID, Name and Author text as named
    /// properties.
    /// </summary>
    public class MinigameList : System.Attribute
    {
        public String ID;
        public String Name;
        public String Author;
        public MinigameList() { }
    }
    public class BaseMinigame
    {
        public Label Title;
        public Label Creator;
        public String Tit;
        public String Auth;
        public String ID;
        public bool DidPlayerWin = false;
        public Player LocalPlayer;
        /// <summary>
        /// Font asset name for the title; the creator label uses the same name with a "_s" suffix.
        /// </summary>
        private String Font;
        /// <summary>
        /// Set once CheckPlayingPlayers has cut the clock, so the clock is shortened at most once
        /// per round; it is reset only in StartMinigame on the host.
        /// </summary>
        private bool HasTicked = false;
        public BaseMinigame() { }

        public virtual void StartMinigame(String I, String Ti, String Aut, String F = "Intro")
        {
            Tit = Ti;
            Auth = Aut;
            ID = I;
            Font = F;
            LocalPlayer = PlayerManager.GetPlayer(SteamStart.SteamID);

            if(Global_Core.IsHosting)
            {
                HasTicked = false;
                foreach(Player ply in PlayerManager.Players)
                {
                    // Removing WinState lets ApplyWinning accept a new result for each player this
                    // round, since it ignores players that already have one.
                    ply.PlayerData.Remove("WinState");
                }
            }

                // Stops the looping track that TransitSound starts after the previous round's
                // result music.
                GameCore.Core.sndMgr.StopSounds("exp_loop_1");
            SpawnTitle();
        }
        public virtual void TeleportCenter()
        {
            if (Global_Core.IsHosting)
            {
                for (int i = 0; i < PlayerManager.Players.Count; i++)
                {
                    if (PlayerManager.Players[i] != null)
                    {
                        // One teleport packet per player is sent to every connection; all target
                        // (0, 0), so players end up stacked at the centre.
                        PlayerMove Packetmov = new PlayerMove();
                        Packetmov.ID = PlayerManager.Players[i].ID;
                        Packetmov.X = 0;
                        Packetmov.Y = 0;
                        Packetmov.IsTeleport = true;
                        Global_Core.GameServer.SendAllPacket(Packetmov);
                    }
                }
            }
            GameCore.Core.sndMgr.PlaySound("teleport" + Global_Core.Global_Random.Next(1,3), false, true);
        }

        public virtual void TeleportAll()
        {
            if (Global_Core.IsHosting)
            {
                for (int i = 0; i < PlayerManager.Players.Count; i++)
                {
                    if (PlayerManager.Players[i] != null)
                    {
                        PlayerMove Packetmov = new PlayerMove();
                        Packetmov.ID = PlayerManager.Players[i].ID;
                        // Players are spread 80 units apart along Y = 150: index 0 at X = -110,
                        // index 1 at -30, index 2 at 50. Null slots still advance i, so their
                        // positions stay empty.
                        Packetmov.X = (i * 80) - 110;
                        Packetmov.Y = 150;
                        Packetmov.IsTeleport = true;
                        Global_Core.GameServer.SendAllPacket(Packetmov);
                    }
                }
            }
            GameCore.Core.sndMgr.PlaySound("teleport" + Global_Core.Global_Random.Next(1,3), false, true);
        }

        public virtual void FreezeAll(Boolean Freeze)
        {
            if (Global_Core.IsHosting)
            {
                for (int i = 0; i < PlayerManager.Players.Count; i++)
                {
                    if (PlayerManager.Players[i] != null)
                    {
                        PlayerFreeze Pac = new PlayerFreeze();
                        Pac.ID = PlayerManager.Players[i].ID;
                        Pac.IsFrozen = Freeze;
                        Global_Core.GameServer.SendAllPacket(Pac);
                    }
                }
            }
            GameCore.Core.sndMgr.PlaySound("freeze", false,0.2f, true);
        }
        public virtual void ApplyWinning(Player ply, bool HasWon,bool IsChat = false)
        {

            if (!Global_Core.IsHosting)
                return;

            if (ply == null)
                return;


            // A player's first result is final, and later calls return here. As a result, a loss
            // recorded during play is not overwritten by the win a subclass's Shutdown hands out.
            if (ply.PlayerData.ContainsKey("WinState"))
                return;



            ply.PlayerData["WinState"] = HasWon;

            PlayerDt Winpkt = new PlayerDt();
            Winpkt.Won = HasWon;
            Winpkt.STEAM_ID = ply.ID;
            Winpkt.IsChat = IsChat;
            Global_Core.GameServer.SendAllPacket(Winpkt);

            // DidPlayerWin holds the result of the most recent recorded call, and SpawnLast reads
            // it to choose win or lose music.
            if (HasWon)
                DidPlayerWin = true;
            else
                DidPlayerWin = false;

          // OnGameWon runs for every recorded result, win or loss.
          OnGameWon();

        }
        public void CheckPlayingPlayers()
        {
            if (!Global_Core.IsHosting)
                return;
 

            if (HasTicked)
                return;

            // Null slots are skipped, so only present players need a WinState for the round to
            // count as done.
            bool AreDone = true;
            for (int i = 0; i < PlayerManager.Players.Count; i++)
            {
                if (PlayerManager.Players[i] != null)
                {
                    if (!PlayerManager.Players[i].PlayerData.ContainsKey("WinState"))
                    {
                        AreDone = false;
                    }
                }
            }

            if (AreDone)
                if (MinigameManager.Clk.GetTime() > 5)
                {
                    MinigameManager.Clk.SetTime(5);
                    HasTicked = true;
                }
        }

        public virtual void Update()
        {
            CheckPlayingPlayers();
        }

        private void TransitSound()
        {
            GameCore.Core.sndMgr.PlaySound("exp_loop_1", true, 0.7f, true);
        }
        public void SpawnLast()
        {
            // rn.Next(1,4) yields 1 to 3, choosing one of three numbered tracks.
            Random rn = new Random();
            String Mus = "";
            if(!DidPlayerWin)
            { 
           Mus = "exp_game_lose_" + rn.Next(1,4);
            }
            else
            {
             Mus ="exp_game_win_" + rn.Next(1,4);
            }
            GameCore.Core.sndMgr.PlaySound(Mus ,false, 0.7f, true);
            // When the result track's length has elapsed, TransitSound starts the looping track
            // that StartMinigame later stops.
            Timer.Simple(GameCore.Core.sndMgr.GetTime(Mus), TransitSound);
        }
        public virtual void SpawnTitle()
        {
            Title = new UI.Label();
            Title.SetFont(Font, false);
            Title.SetColor(Color.Black);
            Title.SetText(Tit);
            Title.SizeToContents();
            // Centres the title horizontally: on a 1280-wide screen, a 400-wide title sits at X =
            // 440.
            Title.SetPos((Global_Core.ScrW() - Title.GetWidth())/ 2, 10);
            // The title slides in from 300 pixels past the right edge to that centred position.
            Title.SetSlide(new Vector2(Global_Core.ScrW() + 300, 10), new Vector2((Global_Core.ScrW() - Title.GetWidth())/ 2, 10), Vector2.Zero, Vector2.Zero, 0.5);

            Creator = new UI.Label();
            Creator.SetFont(Font + "_s", false);
            Creator.SetColor(Color.Black);
            Creator.SetText(Auth);
            Creator.SizeToContents();
            // The creator line enters from X = -600 on the opposite side, 80 pixels down.
            Creator.SetSlide(new Vector2(-600, 80), new Vector2((Global_Core.ScrW() - Creator.GetWidth()) / 2, 80), Vector2.Zero, Vector2.Zero, 0.5);

            Timer.Simple(2, MoveTitle);
        }

        public virtual void MoveTitle()
        {
            // Reverses the entry slides, sending the title off to the right and the creator off to
            // the left.
            if (Title != null)
            Title.SetSlide(new Vector2((Global_Core.ScrW() - Title.GetWidth()) / 2, 10), new Vector2(Global_Core.ScrW() + 300, 10), Vector2.Zero, Vector2.Zero , 0.5);

            if (Creator != null)
            Creator.SetSlide(new Vector2((Global_Core.ScrW() - Creator.GetWidth()) / 2, 80), new Vector2(-600, 80), Vector2.Zero, Vector2.Zero, 0.5);

            Timer.Simple(3, DeleteTitle);
        }

        public virtual void DeleteTitle()
        {
            if (Title != null)
            Title.Remove();

            if(Creator != null)
            Creator.Remove();
        }

        public virtual void Draw(SpriteBatch batch) { }

        public virtual void OnGameWon() { }
        public virtual void OnPacket(BasePacket pkt) { }

        public virtual void Shutdown() { }
    }
}
