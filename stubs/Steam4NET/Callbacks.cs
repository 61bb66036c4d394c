/*
 * Stand-in for the Steam4NET Steamworks wrapper: callbacks and their dispatch thread. When a user
 * is signed in, the dispatch thread reads standard input; each line is a chat message the user
 * sends to a friend, handed to the registered Callback<FriendChatMsg_t> handlers for id 805.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Steam4NET
{
    /// <summary>
    /// A handler registered for one Steam callback id.
    /// </summary>
    public class Callback<T> where T : struct
    {
        private static readonly List<Callback<T>> registered = new List<Callback<T>>();

        private readonly Action<T> handler;
        private readonly int id;

        public Callback(Action<T> handler, int id)
        {
            this.handler = handler;
            this.id = id;
            lock (registered)
            {
                registered.Add(this);
            }
        }

        /// <summary>
        /// Runs every handler registered for the id.
        /// </summary>
        internal static void Dispatch(int id, T param)
        {
            List<Callback<T>> targets;
            lock (registered)
            {
                targets = registered.FindAll(c => c.id == id);
            }

            foreach (Callback<T> target in targets)
            {
                target.handler(param);
            }
        }
    }

    public static class CallbackDispatcher
    {
        public const int FriendChatMsgID = 805;

        private static readonly object sync = new object();
        private static Thread thread = null;
        private static volatile bool running = false;

        /// <summary>
        /// Starts delivering callbacks: standard-input lines become chat messages of the signed-in user.
        /// </summary>
        public static void SpawnDispatchThread(int pipe)
        {
            if (LocalSteamClient.SignedIn == null)
            {
                return;
            }

            lock (sync)
            {
                running = true;
                if (thread == null)
                {
                    thread = new Thread(ReadChat);
                    thread.IsBackground = true;
                    thread.Name = "Steam4NET dispatch";
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// Stops delivering callbacks. Lines read afterwards are dropped.
        /// </summary>
        public static void StopDispatchThread(int pipe)
        {
            running = false;
        }

        private static void ReadChat()
        {
            while (true)
            {
                string line;
                try
                {
                    line = Console.In.ReadLine();
                }
                catch (Exception)
                {
                    line = null;
                }

                if (line == null)
                {
                    break;
                }
                if (!running)
                {
                    continue;
                }

                FriendChatMsg_t msg = LocalSteamClient.SignedIn.AddChatLine(line);
                try
                {
                    Callback<FriendChatMsg_t>.Dispatch(FriendChatMsgID, msg);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Steam4NET: chat callback failed: " + e.Message);
                }
            }

            lock (sync)
            {
                thread = null;
            }
        }
    }
}
