using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.Managers
{
    public static class AnnouncerManager
    {
        public static List<Announce> Announcements = new List<Announce>();
        public static Announce Announc;

        public static void AddAnnnouncement(string Message, string Icon, float Time = 2f)
        {
            Announcements.Add(new Announce(Message, Icon, Time));
            if (Announc == null)
            {
                Announc = Announcements[0];
                Announc.DoAnnounce();
            }
        }

        public static void LoadNextAnnouncement()
        {
            Announcements.RemoveAt(0);
            if (Announcements.Count > 0)
            {
                Announc = Announcements[0];
                Announc.DoAnnounce();
            }
        }

        public static void Draw(SpriteBatch batch)
        {
            if (Announc != null && Announcements.Count > 0)
            {
                batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                Announc.Render(batch);
                batch.End();
            }
        }
    }
}
