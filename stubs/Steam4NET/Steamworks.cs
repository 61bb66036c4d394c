/*
 * Stand-in for the Steam4NET Steamworks wrapper: loading and interface lookup. It plays this
 * machine's Steam client. With no user signed in (STEAM_USER_ID unset) every interface request
 * answers null; with STEAM_USER_ID (and STEAM_USER_NAME) set, one local client object answers
 * every interface for that user. Chat comes from standard input (see Callbacks.cs).
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Steam4NET
{
    public static class Steamworks
    {
        /// <summary>
        /// Loads the Steam client. The stand-in is always present.
        /// </summary>
        public static bool Load()
        {
            return true;
        }

        /// <summary>
        /// The requested interface of the signed-in user, or null when no user is signed in.
        /// </summary>
        public static T CreateInterface<T>(string version) where T : class
        {
            return LocalSteamClient.SignedIn as T;
        }

        /// <summary>
        /// Views an interface handle (from a GetISteam* or GetIClient* call) as the requested type.
        /// </summary>
        public static T CastInterface<T>(object handle) where T : class
        {
            return handle as T;
        }
    }

    /// <summary>
    /// The signed-in user's client: one object serving every interface.
    /// </summary>
    internal sealed class LocalSteamClient : ISteamClient008, IClientEngine, ISteamUser013, ISteamFriends002,
        ISteamFriends009, ISteamUtils005, IClientFriends, IClientApps, IClientGameServer, ISteamGameServer009
    {
        /// <summary>
        /// The friend every chat line typed on standard input is sent to.
        /// </summary>
        public const ulong ChatFriendID = 76561197960265729;

        public static readonly LocalSteamClient SignedIn = FromEnvironment();

        private readonly ulong userID;
        private readonly string userName;
        private readonly List<string> chatLines = new List<string>();
        private int lastPipe = 0;

        private LocalSteamClient(ulong userID, string userName)
        {
            this.userID = userID;
            this.userName = userName;
        }

        private static LocalSteamClient FromEnvironment()
        {
            ulong id;
            if (!ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_USER_ID"), out id) || id == 0)
            {
                return null;
            }

            string name = Environment.GetEnvironmentVariable("STEAM_USER_NAME");
            if (string.IsNullOrWhiteSpace(name))
            {
                name = id.ToString();
            }
            return new LocalSteamClient(id, name);
        }

        /// <summary>
        /// Stores a chat line the user sent and returns the message for callback 805.
        /// </summary>
        public FriendChatMsg_t AddChatLine(string text)
        {
            lock (chatLines)
            {
                chatLines.Add(text);
                FriendChatMsg_t msg = new FriendChatMsg_t();
                msg.m_ulSender = userID;
                msg.m_ulReceiver = ChatFriendID;
                msg.m_iChatID = (uint)(chatLines.Count - 1);
                return msg;
            }
        }

        // ISteamClient008

        public int CreateSteamPipe()
        {
            lastPipe++;
            return lastPipe;
        }

        public bool ReleaseSteamPipe(int pipe)
        {
            return true;
        }

        public int ConnectToGlobalUser(int pipe)
        {
            return 1;
        }

        public void ReleaseUser(int pipe, int user)
        {
        }

        public object GetISteamUser(int user, int pipe, string version)
        {
            return this;
        }

        public object GetISteamFriends(int user, int pipe, string version)
        {
            return this;
        }

        public object GetISteamGameServer(int user, int pipe, string version)
        {
            return this;
        }

        // IClientEngine

        public object GetIClientFriends(int user, int pipe, string version)
        {
            return this;
        }

        public object GetIClientGameServer(int user, int pipe, string version)
        {
            return this;
        }

        // ISteamUser013

        public CSteamID GetSteamID()
        {
            return new CSteamID(userID);
        }

        // ISteamFriends002

        public string GetFriendPersonaName(CSteamID friend)
        {
            return friend == userID ? userName : "[unknown]";
        }

        public int GetChatMessage(CSteamID friend, int chatID, byte[] data, int dataSize, ref EChatEntryType chatEntryType)
        {
            string text;
            lock (chatLines)
            {
                if (chatID < 0 || chatID >= chatLines.Count)
                {
                    return 0;
                }
                text = chatLines[chatID];
            }

            chatEntryType = EChatEntryType.k_EChatEntryTypeChatMsg;
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            int count = Math.Min(bytes.Length, Math.Min(dataSize, data.Length));
            Array.Copy(bytes, data, count);
            return count;
        }

        // ISteamFriends009

        public int GetMediumFriendAvatar(CSteamID friend)
        {
            return 0;
        }

        // ISteamUtils005

        public bool GetImageRGBA(int image, byte[] dest, int destSize)
        {
            return false;
        }
    }
}
