/*
 * Draws a fixed-height window of chat lines with Up, Down and Newest buttons to scroll through
 * older ones. Lines keeps every message. ScrollOffset is the index of the first drawn line,
 * ShownLines is how many rows are drawn, and NewestOffset is the offset that shows the latest
 * lines. Spawn must run before AddChat, ClearChat or ShowScrollButtons, since those touch the
 * buttons. SetFont must run before Render.
 */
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
        public string Text;
        public Color Color;
        public ChatTxt(string T , Color C)
        {
            Text = T;
            Color = C;
        }
    }

    public class Chat : Base
    {

        SpriteFont _Font;

        List<ChatTxt> Lines = new List<ChatTxt>();

        /// <summary>
        /// This is the number of visible rows. AddChat reads it, and Spawn uses it for the Down
        /// button's y position, so set it before both.
        /// </summary>
        int _Max = 3;


        /// <summary>
        /// Counts lines pushed out of view by new messages, so it equals ScrollOffset whenever the
        /// newest lines are shown.
        /// </summary>
        int NewestOffset = 0;
        /// <summary>
        /// Ensures that the Up button is revealed only on the first overflow.
        /// </summary>
        bool ScrollShown = false;

        int ScrollOffset = 0;
        int ShownLines = 0;
        /// <summary>
        /// Becomes true once more than _Max lines have been added, enabling the buttons' scrolling.
        /// </summary>
        bool CanScroll = false;


        Button Up;
        Button Down;
        Button Newest;


        public Chat( Base Parent = null) : base(Parent)
        {

        }
        public void Spawn()
        {
            Down = new Button(this);
            // The buttons sit 36 units right of the chat width. With the default _Max of 3, Down
            // is at y 26, between Up at 0 and Newest at 52.
            Down.SetPos(GetWidth() + 36 , 26 * (_Max-2));
            Down.SetImage("Button_Ssmall_down", Color.White);
            Down.SetSize(36, 36);
            Down.MouseEnter += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_down", Color.Red);
            Down.MouseLeave += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_down", Color.White);
            Down.Pressed += (Button sender , MouseButtons button) =>
            {
                sender.SetImage("Button_Ssmall_down", Color.Green);
                if (CanScroll)
                {
                    // Down advances only while a line remains below the window. With 5 lines and 3
                    // shown, offset 1 moves to 2, and at 2 the check 5 < 5 fails.
                    if (ScrollOffset + ShownLines < Lines.Count())
                    {
                        ScrollOffset++;
                    }
                    ShowScrollButtons();
                }
            };
            Down.Released += (Button sender, MouseButtons button) => sender.SetImage("Button_Ssmall_down", Color.White);


            Newest = new Button(this);
            Newest.SetPos(GetWidth() + 36, 52);
            Newest.SetImage("Button_Ssmall_middle", Color.White);
            Newest.SetSize(36, 36);
            Newest.MouseEnter += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_middle", Color.Red);
            Newest.MouseLeave += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_middle", Color.White);
            Newest.Pressed += (Button sender, MouseButtons button) =>
            {
                sender.SetImage("Button_Ssmall_middle", Color.Green);
                ScrollToNewest();
            };
            Newest.Released += (Button sender, MouseButtons button) => sender.SetImage("Button_Ssmall_middle", Color.White);

            Up = new Button(this);
            Up.SetPos(GetWidth() + 36, 0 );
            Up.SetImage("Button_Ssmall_up", Color.White);
            Up.SetSize(36, 36);
            Up.MouseEnter += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_up", Color.Red);
            Up.MouseLeave += (Base sender) => ((Button)sender).SetImage("Button_Ssmall_up", Color.White);
            Up.Pressed += (Button sender, MouseButtons button) =>
            {
                sender.SetImage("Button_Ssmall_up", Color.Green);
                if (CanScroll)
                {
                    if(ScrollOffset > 0)
                    {
                        ScrollOffset--;
                    }
                    ShowScrollButtons();
                }
            };
            Up.Released += (Button sender, MouseButtons button) => sender.SetImage("Button_Ssmall_up", Color.White);
            // All three buttons stay hidden until the chat overflows.
            Down.SetVisible(false);
            Up.SetVisible(false);
            Newest.SetVisible(false);
        }
        public void SetFont(string Font)
        {
            // Loads the SpriteFont asset named by Font from the Fonts folder.
            _Font = G.Content.Load<SpriteFont>("Fonts/" + Font);
        }
        public SpriteFont GetFont()
        {
            return _Font;
        }
        public void ScrollToNewest()
        {
            if (CanScroll)
            {
                ScrollOffset = NewestOffset;
                ShowScrollButtons();
            }
        }
        public void SetMaxChat(int Mx)
        {
            _Max = Mx;
        }
        /// <summary>
        /// Up is shown when lines exist above the window. Down and Newest are shown when lines
        /// exist below it.
        /// </summary>
        public void ShowScrollButtons()
        {
            if (ScrollOffset > 0)
            {
                Up.SetVisible(true);
            }
            else
            {
                Up.SetVisible(false);
            }
            if (ScrollOffset + ShownLines < Lines.Count())
            {
                Down.SetVisible(true);
                Newest.SetVisible(true);
            }
            else
            {
                Newest.SetVisible(false);
                Down.SetVisible(false);
            }
        }
        /// <summary>
        /// Returns the first 50 characters; strings shorter than 50 are returned unchanged.
        /// </summary>
        string Shorten(string Chat)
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
        /// <summary>
        /// Until _Max lines exist, each new line adds a drawn row. After that, ScrollOffset and
        /// NewestOffset both advance by one. With _Max 3, a fourth line sets both to 1, and
        /// Lines[1..3] are drawn. A reader who has scrolled up therefore sees the window shift down
        /// one line.
        /// </summary>
        public void AddChat(string Text , Color C)
        {
            if (Lines.Count() < _Max)
            {
                ShownLines++;
            }
            else
            {
                CanScroll = true;
                ScrollOffset++;
                NewestOffset++;
            }

            Lines.Add(new ChatTxt(Shorten(Text) , C));

            // On the first overflow, only Up is shown, because the view is already at the newest
            // line.
            if(CanScroll && !ScrollShown)
            {
                ScrollShown = true;
                Down.SetVisible(false);
                Up.SetVisible(true);
                Newest.SetVisible(false);
            }
        }
        /// <summary>
        /// Resetting every counter before ShowScrollButtons makes it hide all three buttons, since
        /// the offset is 0 and no line lies below.
        /// </summary>
        public void ClearChat()
        {
            ScrollShown = false;
            ScrollOffset = 0;
            ShownLines = 0;
            NewestOffset = 0;
            CanScroll = false;
            Lines.Clear();
            ShowScrollButtons();
        }
        public override void Render(SpriteBatch batch)
        {
            for( int i = 0; i < ShownLines; i++)
            {
                // Rows are drawn 23 units apart, from Lines[ScrollOffset] through
                // Lines[ScrollOffset + ShownLines - 1].
                batch.DrawString(_Font, Lines[i+ScrollOffset].Text , new Vector2(AbsX(), AbsY() + (23 * i)) , Lines[i+ScrollOffset].Color);
            }
        }
    }
}
