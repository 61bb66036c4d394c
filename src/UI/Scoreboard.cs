/*
 * Draws a row of five avatar slots along the bottom edge of the screen and, when one is hovered, a
 * small panel above it with that player's wins and losses. SpawnScoreboard must run before Think,
 * Render or HideScoreboard, since it builds the full-screen background canvas, the slot images and
 * one avatar per player. Think tracks which avatar the mouse is over and highlights its slot, and
 * Render draws the stats panel for that avatar before drawing the background tree.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BrimeRio.Managers;
using BrimeRio.Steam;

namespace BrimeRio.UI
{
    public class Scoreboard : Base
    {
        public Image[] Avatars;
        /// <summary>
        /// Fixed at five slots, and Avatars is sized to match, so SpawnScoreboard expects at most
        /// five players. A sixth would index past the array.
        /// </summary>
        public Image[] AvatarHolders = new Image[5];
        public Image HoveredAvatar;
        public Image HoveredHolder;
        public Texture2D ScoreTexture;
        public Canvas Background;
        Color UICOLOR = Color.White;

        Color Col_Win1;
        Color Col_Win2;
        Color Col_Win3;

        public Scoreboard()
            : base(null)
        {
            
        }

        /// <summary>
        /// Builds a new full-screen background canvas and an empty avatar array each time, so the
        /// old images are not reused.
        /// </summary>
        public void ClearScoreboard()
        {
            Background = new Canvas();
            Background.SetPos(0, 0);
            Background.SetSize(Global_Core.ScrW(), Global_Core.ScrH());
            Avatars = new Image[5];
            ScoreTexture = ContentController.Textures["score_part"];
            HoveredAvatar = null;
            Col_Win1 = new Color(255, 180, 0);
            Col_Win2 = new Color(90, 90, 90);
            Col_Win3 = new Color(205, 127, 50);
        }

        /// <summary>
        /// The argument is passed straight through as visibility, so true shows the board and false
        /// hides it and forgets the hover.
        /// </summary>
        public void HideScoreboard(bool Visible)
        {
            Background.SetVisible(Visible);
            if (!Visible)
            {
                HoveredAvatar = null;
                HoveredHolder = null;
            }
        }

        public void SpawnScoreboard()
        {
            ClearScoreboard();
            for (int i = 0; i < AvatarHolders.Length; i++)
            {
                Image Img = new Image(Background);
                Img.SetTexture("avatar_holder");
                Img.SetSize(32, 32);
                // Slots are 32 pixels wide, spaced every 34 pixels and start 3 pixels from the
                // left edge, so slot 2 sits at x = 71.
                Img.SetPos((i * 34) + 3, Global_Core.ScrH() - 34);
                Img.SetColor(Color.Black);
                AvatarHolders[i] = Img;
            }

            // A player's index in PlayerManager.Players decides its slot.
            for (int i = 0; i < PlayerManager.Players.Count; i++)
            {
                AddPlayerAtPos(PlayerManager.Players[i].ID, i);
            }
        }

        protected override void Think(float delta)
        {
            if (Background.IsVisible())
            {
                // The scan stops at the first hovered avatar. When none is hovered, it stops at
                // the first check that finds the previous hover has ended, resets that slot to
                // black and clears both references.
                for (int i = 0; i < Avatars.Length; i++)
                {
                    if (Avatars[i] != null)
                    {
                        if (Avatars[i].HasMouseEntered())
                        {
                            HoveredAvatar = Avatars[i];
                            HoveredHolder = AvatarHolders[i];
                            HoveredHolder.SetColor(new Color(255, 200, 0));
                            
                            
                            if (PlayerManager.GetPlayer(HoveredAvatar.SteamID) != null)
                            {
                                float TotalWins = PlayerManager.GetPlayer(HoveredAvatar.SteamID).TotalWins;
                                float TotalLoss = PlayerManager.GetPlayer(HoveredAvatar.SteamID).TotalLoss;
                            }
                            break;
                        }
                        else if (HoveredAvatar != null && !HoveredAvatar.HasMouseEntered())
                        {
                            HoveredHolder.SetColor(Color.Black);
                            HoveredAvatar = null;
                            HoveredHolder = null;
                            break;
                        }
                    }
                }
            }
        }

        public override void Render(SpriteBatch batch)
        {
            if (HoveredAvatar != null)
            {
                // The panel sits 5 pixels above the hovered avatar, left-aligned with it, and the
                // two text lines are drawn inside its top edge.
                batch.Draw(ScoreTexture, new Rectangle(HoveredAvatar.GetX(), HoveredAvatar.GetY() - ScoreTexture.Height - 5, ScoreTexture.Width, ScoreTexture.Height), UICOLOR);
                if (PlayerManager.GetPlayer(HoveredAvatar.SteamID) != null)
                {
                    batch.DrawString(ContentController.Fonts["ButtonFont_s"], "W : " + PlayerManager.GetPlayer(HoveredAvatar.SteamID).TotalWins, new Vector2(HoveredAvatar.GetX() + 5, HoveredAvatar.GetY() - ScoreTexture.Height - 1), Color.Green);
                    batch.DrawString(ContentController.Fonts["ButtonFont_s"], "L : " + PlayerManager.GetPlayer(HoveredAvatar.SteamID).TotalLoss, new Vector2(HoveredAvatar.GetX() + 5, HoveredAvatar.GetY() - ScoreTexture.Height + 9), Color.Red);
                }
            }
            // The background tree is drawn after the panel in the same batch.
            Background.RecursiveDraw(batch);
            base.Render(batch);
        }

        public void RemovePlayer(ulong ID)
        {
            for (int i = 0; i < Avatars.Length; i++)
            {
                // Only the first matching avatar is removed, and its array slot keeps the
                // reference.
                if (Avatars[i] != null && Avatars[i].SteamID == ID)
                {
                    Avatars[i].Remove();
                    break;
                }
            }
        }

        private void AddPlayerAtPos(ulong ID, int pos)
        {
            Texture2D Avatar = CreateAvatars.GetAvatar(ID);
            Image AvatarImage = new Image(Background);
            AvatarImage.SetSize(28, 28);
            AvatarImage.SteamID = ID;
            if (Avatar != null)
                AvatarImage.SetTexture2D(Avatar);
            // The 28x28 avatar is offset 2 pixels right and down from its 32x32 slot so it sits
            // centred inside it: slot 2's avatar is at x = 73.
            AvatarImage.SetPos((pos * 34) + 5, Global_Core.ScrH() - 32);
            
            Avatars[pos] = AvatarImage;
        }
    }
}
