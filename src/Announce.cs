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

        private Timer An;
        private Timer En;

        public float XMOB = 0;
        public bool Annou = false;

        public Announce(String Mes , String Ic, float Ti)
        {
            Message = Mes;
            Time = Ti;
            Icon = ContentController.Icons[Ic];
            Txt = ContentController.GUI["avatar_holder"];
            _Font = ContentController.Fonts["ButtonFont"];
            XMOB = -_Font.MeasureString(Mes).X;
    
        }

        public void DoAnnounce()
        {
            An = Timer.Create(-1, 0.01f, new Action(Move));
            Annou = true;
        }
        public void Move()
        {
            if (XMOB < 20)
            {
                XMOB += 7;
            }
            else
            {
                An.Stop();
                Timer.Simple(Time, new Action(Delete));
            }
        }

        public void MoveB()
        {
            if (XMOB > -_Font.MeasureString(Message).X)
            {
                XMOB -= 7;
            }
            else
            {
                En.Stop();
                AnnouncerManager.Announc = null;
                AnnouncerManager.LoadNextAnnouncement();
            }
        }
        public void Delete()
        {
            En = Timer.Create(-1, 0.01f, new Action(MoveB));
        }
        public void Render(SpriteBatch batch)
        {
            if (Annou)
            {
                batch.Draw(Icon,new Rectangle((int)XMOB - 20, 7, 16,16), Color.White);
                Util.DrawColorFormattedText(batch, _Font, new Vector2((int)XMOB, 5), Message);
            }
        }
    }
}
