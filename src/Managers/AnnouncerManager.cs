/*
 * Queues on-screen announcements and shows them one at a time, where the head of Announcements is
 * the one being shown. Adding to an idle queue starts the new item at once. LoadNextAnnouncement
 * drops the head and starts the next one, and Draw renders the current one inside its own sprite
 * batch pass.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrimeRio.Managers
{
    public static class AnnouncerManager
    {
        public static List<Announce> Announcements = new List<Announce>();
        public static Announce Current;

        public static void AddAnnnouncement(string Message, string Icon, float Time = 2f)
        {
            Announcements.Add(new Announce(Message, Icon, Time));
            // Only an idle queue starts playback here. Later items wait until LoadNextAnnouncement
            // advances to them.
            if (Current == null)
            {
                Current = Announcements[0];
                Current.DoAnnounce();
            }
        }

        public static void LoadNextAnnouncement()
        {
            // Must only be called while at least one announcement is queued, since RemoveAt(0) on
            // an empty list throws. Current is not cleared when the queue empties, so Draw also
            // checks Count.
            Announcements.RemoveAt(0);
            if (Announcements.Count > 0)
            {
                Current = Announcements[0];
                Current.DoAnnounce();
            }
        }

        public static void Draw(SpriteBatch batch)
        {
            if (Current != null && Announcements.Count > 0)
            {
                batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                Current.Render(batch);
                batch.End();
            }
        }
    }
}
