/*
 * Tracks the active minigame and the list of minigame IDs that can be picked at random. The picked
 * ID is sent as a packet. ActivateGamemode finds the class tagged with an ID by reflection, starts
 * it with the local player and makes it current, after which Update and Draw drive it each frame.
 * EndMinigame shuts the game down but keeps it current; CloseMinigame calls SpawnLast and clears
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using BrimeRio.Gamestate;
using BrimeRio.Entities;
using BrimeRio.Managers;
using BrimeRio.Networking.Packets;
using BrimeRio.UI;
using System.Reflection;

namespace BrimeRio.MiniGames
{
    public static class MinigameManager
    {
        public static BaseMinigame CurrentMiniGame;
        public static Clock Clk;
        public static bool HasInit = false;
        public static Player LocalPlay;
        public static List<string> MinigameList;
        public static void Init()
        {
            Clk = new Clock();
            AddMinigames();
        }
        public static string OLDMINIGAME;
        public static void AddMinigames()
        {
            MinigameList = new List<string>();
            MinigameList.Add("Dontmove");
            MinigameList.Add("Move");
            // The list holds nine IDs, or eight when OneIsOffline leaves out SndMessage.
            if (!Global_Core.OneIsOffline) MinigameList.Add("SndMessage");
            MinigameList.Add("DoMath");
            MinigameList.Add("DoMathNext");
            MinigameList.Add("MimicZ");
            MinigameList.Add("DodgeBox");
            MinigameList.Add("StandOn");
            MinigameList.Add("GetThe");
        }
        public static void ActivateGamemode(string ID)
        {
            string author = "";
            string title = "";
            string id = "";
            Type gameType = typeof(BaseMinigame);
            // Scans every type in every loaded assembly for the MinigameList attribute. Its first
            // three named arguments are read by position as ID, title and author.
            IEnumerable<Type> typesWithMyAttribute = (from type in AppDomain.CurrentDomain.GetAssemblies().ToList().SelectMany(s => s.GetTypes())
                                                      where type.IsDefined(typeof(MinigameList), false) 
                                                      select type);
            foreach (var types in typesWithMyAttribute)
            {
                id = (string)types.GetCustomAttributesData()[0].NamedArguments[0].TypedValue.Value;
                title = (string)types.GetCustomAttributesData()[0].NamedArguments[1].TypedValue.Value;
                author = (string)types.GetCustomAttributesData()[0].NamedArguments[2].TypedValue.Value;
                // If no type matches, gameType stays typeof(BaseMinigame), and id, title and
                // author keep the values read from the last type scanned.
                if (id == ID)
                {
                    gameType = types;
                    break;
                }
            }
            BaseMinigame game = (BaseMinigame)Activator.CreateInstance(gameType);
            // Storing the ID lets GetMinigame avoid picking the same minigame twice in a row.
            OLDMINIGAME = id;
            game.LocalPlayer = LocalPlay;
            game.StartMinigame(id,title,author);
            PlayerManager.UpdateGlobaly(new Color(1, 171, 254));
            // Assigned only after StartMinigame, so Update and Draw never see a game that has not
            // been started.
            CurrentMiniGame = game;
        }
        public static void SendRandomGamemode()
        {
            MinigamePack Pkt = new MinigamePack();
            Pkt.ID_MINIGAME = GetMinigame();
            Global_Core.GameClient.SendPacket(Pkt);
        }
        static string GetMinigame()
        {
            Random R = new Random();
            string A = MinigameList[R.Next(MinigameList.Count)];
            // Redraws while the pick equals the previous minigame. With the nine IDs and 'Move'
            // last played, any of the other eight can come back.
            while (A == OLDMINIGAME)
            {
                A = MinigameList[R.Next(MinigameList.Count)];
                if (A != OLDMINIGAME)
                {
                    break;
                }
            }
            return A;
        }
        public static void SendGameEnded()
        {
            MinigameEnded Pkt = new MinigameEnded();
            Global_Core.GameClient.SendPacket(Pkt);
        }
        public static void CloseMinigame()
        {
            if (CurrentMiniGame != null)
            {
                CurrentMiniGame.SpawnLast();
                CurrentMiniGame = null;
            }
        }
        public static void EndMinigame()
        {
            if (CurrentMiniGame != null)
            {
                CurrentMiniGame.Shutdown();
            }
        }
        public static void Update()
        {
                if (CurrentMiniGame != null)
                {
                    CurrentMiniGame.Update();
                }
        }
        public static void Draw(SpriteBatch batch)
        {
            // Begin and End run every frame even with no minigame, using the camera view matrix
            // and point sampling.
            batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointWrap, null, null, null, Global_Core.Cam.BuildViewMatrix());
            if (CurrentMiniGame != null)
            {
                CurrentMiniGame.Draw(batch);
            }
            batch.End();
        }
    }
}
