/*
 * Shows one notice that slides in from beyond the left edge, holds for Time seconds, then slides
 * back out. DoAnnounce starts a repeating timer that steps X right until SlideIn stops it and
 * schedules StartSlideOut. SlideOut steps X left, and once the text is hidden it clears
 * AnnouncerManager.Current and loads the next announcement, so notices play one at a time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrimeRio.Managers;

namespace BrimeRio
{
    public class Announce
    {
        public SpriteFont _Font;
        public Texture2D Icon;
        public Texture2D Txt;

        public float Time;
        public string Message;

        private Timer SlideInTimer;
        private Timer SlideOutTimer;

        public float X = 0;
        public bool IsShowing = false;

        public Announce(String Text , String IconName, float Seconds)
        {
            Message = Text;
            Time = Seconds;
            Icon = ContentController.Icons[IconName];
            Txt = ContentController.GUI["avatar_holder"];
            _Font = ContentController.Fonts["ButtonFont"];
            // X begins at minus the text width, so the message starts just out of view.
            X = -_Font.MeasureString(Text).X;
    
        }

        public void DoAnnounce()
        {
            SlideInTimer = Timer.Create(-1, 0.01f, SlideIn);
            IsShowing = true;
        }
        public void SlideIn()
        {
            if (X < 20)
            {
                // Steps of 7 can pass 20: starting from X = -100, it takes 18 ticks and ends at
                // 26.
                X += 7;
            }
            else
            {
                SlideInTimer.Stop();
                Timer.Simple(Time, StartSlideOut);
            }
        }

        public void SlideOut()
        {
            if (X > -_Font.MeasureString(Message).X)
            {
                X -= 7;
            }
            else
            {
                SlideOutTimer.Stop();
                AnnouncerManager.Current = null;
                AnnouncerManager.LoadNextAnnouncement();
            }
        }
        public void StartSlideOut()
        {
            SlideOutTimer = Timer.Create(-1, 0.01f, SlideOut);
        }
        public void Render(SpriteBatch batch)
        {
            if (IsShowing)
            {
                batch.Draw(Icon,new Rectangle((int)X - 20, 7, 16,16), Color.White);
                Util.DrawColorFormattedText(batch, _Font, new Vector2((int)X, 5), Message);
            }
        }
    }
}
