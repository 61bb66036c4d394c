using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BrimeRio.Managers;

namespace BrimeRio.UI
{
    public struct ChatTxt
    {
        public string Tx;
        public Color Col;
        public ChatTxt(string T , Color C)
        {
            Tx = T;
            Col = C;
        }
    }

    public class Chat : Base
    {

        SpriteFont _Font;

        List<ChatTxt> Chats = new List<ChatTxt>();

        int _Max = 3;


        int Tot = 0;
        bool Onc = false;

        int Mux = 0;
        int Min = 0;
        bool EnabledMux = false;


        Button Up;
        Button Down;
        Button MIddle;


        public Chat( Base Parent = null) : base(Parent)
        {

        }
        public void Spawn()
        {
            Down = new Button(this);
            Down.SetPos(GetWidth() + 36 , 26 * (_Max-2));
            Down.SetImage("Button_Ssmall_down", Color.White);
            Down.SetSize(36, 36);
            Down.MouseEnter += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_down", Color.Red);
            Down.MouseLeave += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_down", Color.White);
            Down.Pressed += (Button sender , MouseButtons button) =>
            {
                sender.SetImage("Button_Ssmall_down", Color.Green);
                if (EnabledMux)
                {
                    if (Mux + Min < Chats.Count())
                    {
                        Mux++;
                    }
                    PressChet();
                }
            };
            Down.Released += (Button sender, MouseButtons button) => sender.SetImage("Button_Ssmall_down", Color.White);


            MIddle = new Button(this);
            MIddle.SetPos(GetWidth() + 36, 52);
            MIddle.SetImage("Button_Ssmall_middle", Color.White);
            MIddle.SetSize(36, 36);
            MIddle.MouseEnter += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_middle", Color.Red);
            MIddle.MouseLeave += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_middle", Color.White);
            MIddle.Pressed += (Button sender, MouseButtons button) =>
            {
                sender.SetImage("Button_Ssmall_middle", Color.Green);
                SetMiddle();
            };
            MIddle.Released += (Button sender, MouseButtons button) => sender.SetImage("Button_Ssmall_middle", Color.White);

            Up = new Button(this);
            Up.SetPos(GetWidth() + 36, 0 );
            Up.SetImage("Button_Ssmall_up", Color.White);
            Up.SetSize(36, 36);
            Up.MouseEnter += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_up", Color.Red);
            Up.MouseLeave += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_up", Color.White);
            Up.Pressed += (Button sender, MouseButtons button) =>
            {
                sender.SetImage("Button_Ssmall_up", Color.Green);
                if (EnabledMux)
                {
                    if(Mux > 0)
                    {
                        Mux--;
                    }
                    PressChet();
                }
            };
            Up.Released += (Button sender, MouseButtons button) => sender.SetImage("Button_Ssmall_up", Color.White);
            Down.SetVisible(false);
            Up.SetVisible(false);
            MIddle.SetVisible(false);
        }
        public void SetFont(string Font)
        {
            _Font = G.Content.Load<SpriteFont>("Fonts/" + Font);
        }
        public SpriteFont GetFont()
        {
            return _Font;
        }
        public void SetMiddle()
        {
            if (EnabledMux)
            {
                Mux = Tot;
                PressChet();
            }
        }
        public void SetMaxChat(int Mx)
        {
            _Max = Mx;
        }
        public void PressChet()
        {
            if (Mux > 0)
            {
                Up.SetVisible(true);
            }
            else
            {
                Up.SetVisible(false);
            }
            if (Mux + Min < Chats.Count())
            {
                Down.SetVisible(true);
                MIddle.SetVisible(true);
            }
            else
            {
                MIddle.SetVisible(false);
                Down.SetVisible(false);
            }
        }
        string FixChat(string Chat)
        {
            string fx = "";
            if (Chat.Length < 50)
            {
                return Chat;
            }
            for(int i = 0; i < 50; i++)
            {
                fx += Chat[i];
            }
            return fx;
        }
        public void AddChat(string Cat , Color C)
        {
            if (Chats.Count() < _Max)
            {
                Min++;
            }
            else
            {
                EnabledMux = true;
                Mux++;
                Tot++;
            }

            Chats.Add(new ChatTxt(FixChat(Cat) , C));

            if(EnabledMux && !Onc)
            {
                Onc = true;
                Down.SetVisible(false);
                Up.SetVisible(true);
                MIddle.SetVisible(false);
            }
        }
        public void ClearChat()
        {
            Onc = false;
            Mux = 0;
            Min = 0;
            Tot = 0;
            EnabledMux = false;
            Chats.Clear();
            PressChet();
        }
        public override void Render(SpriteBatch batch)
        {
            for( int i = 0; i < Min; i++)
            {
                batch.DrawString(_Font, Chats[i+Mux].Tx , new Vector2(AbsX(), AbsY() + (23 * i)) , Chats[i+Mux].Col);
            }
        }
    }
}
