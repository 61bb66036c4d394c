using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BrimeRio.Managers;
using BrimeRio.Steam;

namespace BrimeRio.UI
{
    public class Scoreboard : Base
    {
        public Image[] WinAv;
        public Image[] PlyHolder = new Image[5];
        public Image Curr;
        public Image Holder;
        public Texture2D HolderScr;
        public Canvas Background;
        Color UICOLOR = Color.White;

        Color Col_Win1;
        Color Col_Win2;
        Color Col_Win3;

        public Scoreboard()
            : base(null)
        {
            
        }

        public void ClearScoreboard()
        {
            Background = new Canvas();
            Background.SetPos(0, 0);
            Background.SetSize(Global_Core.ScrW(), Global_Core.ScrH());
            WinAv = new Image[5];
            HolderScr = ContentController.Textures["score_part"];
            Curr = null;
            Col_Win1 = new Color(255, 180, 0);
            Col_Win2 = new Color(90, 90, 90);
            Col_Win3 = new Color(205, 127, 50);
        }

        public void HideScoreboard(bool Hiden)
        {
            Background.SetVisible(Hiden);
            if (!Hiden)
            {
                Curr = null;
                Holder = null;
            }
        }

        public void SpawnScoreboard()
        {
            ClearScoreboard();
            for (int i = 0; i < PlyHolder.Length; i++)
            {
                Image Img = new Image(Background);
                Img.SetTexture("avatar_holder");
                Img.SetSize(32, 32);
                Img.SetPos((i * 34) + 3, Global_Core.ScrH() - 34);
                Img.SetColor(Color.Black);
                PlyHolder[i] = Img;
            }

            for (int i = 0; i < PlayerManager.Players.Count; i++)
            {
                AddPlayerAtPos(PlayerManager.Players[i].ID, i);
            }
        }

        protected override void Think(float delta)
        {
            if (Background.IsVisible())
            {
                for (int i = 0; i < WinAv.Length; i++)
                {
                    if (WinAv[i] != null)
                    {
                        if (WinAv[i].HasMouseEntered())
                        {
                            Curr = WinAv[i];
                            Holder = PlyHolder[i];
                            Holder.SetColor(new Color(255, 200, 0));
                            
                            
                            if (PlayerManager.GetPlayer(Curr.SteamID) != null)
                            {
                                float TotalWins = PlayerManager.GetPlayer(Curr.SteamID).TotalWins;
                                float TotalLoss = PlayerManager.GetPlayer(Curr.SteamID).TotalLoss;
                            }
                            break;
                        }
                        else if (Curr != null && !Curr.HasMouseEntered())
                        {
                            Holder.SetColor(Color.Black);
                            Curr = null;
                            Holder = null;
                            break;
                        }
                    }
                }
            }
        }

        public override void Render(SpriteBatch batch)
        {
            if (Curr != null)
            {
                batch.Draw(HolderScr, new Rectangle(Curr.GetX(), Curr.GetY() - HolderScr.Height - 5, HolderScr.Width, HolderScr.Height), UICOLOR);
                if (PlayerManager.GetPlayer(Curr.SteamID) != null)
                {
                    batch.DrawString(ContentController.Fonts["ButtonFont_s"], "W : " + PlayerManager.GetPlayer(Curr.SteamID).TotalWins, new Vector2(Curr.GetX() + 5, Curr.GetY() - HolderScr.Height - 1), Color.Green);
                    batch.DrawString(ContentController.Fonts["ButtonFont_s"], "L : " + PlayerManager.GetPlayer(Curr.SteamID).TotalLoss, new Vector2(Curr.GetX() + 5, Curr.GetY() - HolderScr.Height + 9), Color.Red);
                }
            }
            Background.RecursiveDraw(batch);
            base.Render(batch);
        }

        public void RemovePlayer(ulong ID)
        {
            for (int i = 0; i < WinAv.Length; i++)
            {
                if (WinAv[i] != null && WinAv[i].SteamID == ID)
                {
                    WinAv[i].Remove();
                    break;
                }
            }
        }

        private void AddPlayerAtPos(ulong ID, int pos)
        {
            Texture2D Avatar = CreateAvatars.GetAvatar(ID);
            Image IAvatar = new Image(Background);
            IAvatar.SetSize(28, 28);
            IAvatar.SteamID = ID;
            if (Avatar != null)
                IAvatar.SetTexture2D(Avatar);
            IAvatar.SetPos((pos * 34) + 5, Global_Core.ScrH() - 32);
            
            WinAv[pos] = IAvatar;
        }
    }
}
