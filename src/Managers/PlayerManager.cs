/*
 * Holds the shared player list and finds, moves, recolours and draws players by Steam ID. Lookups
 * and moves act on the first player whose ID matches, so with duplicate IDs later entries are not
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Entities;

namespace BrimeRio.Managers
{
    public static class PlayerManager
    {
        public static List<Player> Players = new List<Player>();
        public static Player LocalPlayer;

        public static void CreatePlayer(Player Ply)
        {
            // Null players are never added by this method.
            if (Ply != null)
            {
                Players.Add(Ply);
            }
        }
        public static void ClearPlayers()
        {
            Players.Clear();
        }
        /// <summary>
        /// Returns null when no player has the given ID.
        /// </summary>
        public static Player GetPlayer(ulong STEAMID)
        {
            for (int i = 0; i < Players.Count(); i++)
            {
                if (Players[i].ID == STEAMID)
                {
                    return Players[i];
                }
            }
            return null;
        }
        public static void UpdateGlobaly(Color C)
        {
            for (int i = 0; i < Players.Count(); i++)
            {
                if (Players[i] != null)
                {
                    Players[i].ColorPly = C;
                    Players[i].AvatarCol = Color.White;
                }
            }
        }
        public static void DrawPlayers(SpriteBatch Btch)
        {
            for (int i = 0; i < Players.Count(); i++)
            {
                if (Players[i] != null)
                    Players[i].Draws(Btch);
            }
        }
        /// <summary>
        /// An ID that matches no player leaves every position unchanged.
        /// </summary>
        public static void MovePlayer(ulong STEAMID, Vector2 Pos)
        {
            for (int i = 0; i < Players.Count(); i++)
            {
                if (Players[i] != null)
                {
                    if (Players[i].ID == STEAMID)
                    {
                        Players[i].Pos = Pos;
                        break;
                    }
                }
            }
        }
        public static void DeletePlayer(ulong stmID)
        {
            // Remove drops the first list entry holding that same player object, so with duplicate
            // IDs one call removes only the first match.
            if (GetPlayer(stmID) != null)
                Players.Remove(GetPlayer(stmID));
        }
    }
}
