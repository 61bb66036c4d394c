/*
 * Connects to the local Steam client through Steam4NET, obtains the user, friends, utility and
 * game-server interfaces, and records the local player's id and persona name. If any step after
 * loading fails, the catch falls back to a random offline name and a random id and marks Steam as
 * disconnected. A chat-message callback forwards the local player's own messages to the game
 * server during one minigame. Shutdown releases the user and pipe and stops the callback dispatch
 * thread.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Steam4NET;

namespace BrimeRio.Steam
{
    public static class SteamStart
    {
        public static IClientEngine clientEngine = null;
        public static ISteamClient008 steamClient = null;
        public static ISteamFriends002 steamFriends = null;
        public static ISteamFriends009 steamFriends2 = null;
        public static IClientFriends clientFriends = null;
        public static ISteamUser013 steamUser = null;
        public static ISteamUtils005 steamUtils = null;
        public static EFriendFlags FLAG;
        public static IClientApps ClientApps;
        public static IClientGameServer GameServer = null;
        public static ISteamGameServer009 steamGameServer = null;

        public static FriendChatMsg_t chatMsg;
        public static Callback<FriendChatMsg_t> chatCallback = null;

        public static ulong SteamID = 0;
        public static int pipe = 0;
        public static int user = 0;

        public static string PlayerName;

        static Random rnd = new Random();

        public static void StartInit()
        {
            // When the library fails to load, nothing here is set: SteamConnected keeps its prior
            // value and PlayerName stays null.
            if (Steamworks.Load())
            {
                try
                {
                    steamClient = Steamworks.CreateInterface<ISteamClient008>("SteamClient008");
                    clientEngine = Steamworks.CreateInterface<IClientEngine>("CLIENTENGINE_INTERFACE_VERSION002");

                    // Any pipe or user left over from an earlier call is released before new ones
                    // are made, so StartInit can be run again.
                    if (pipe != 0)
                    {
                        steamClient.ReleaseSteamPipe(pipe);
                    }
                    pipe = steamClient.CreateSteamPipe();

                    if (user != 0)
                    {
                        steamClient.ReleaseUser(pipe, user);
                    }
                    user = steamClient.ConnectToGlobalUser(pipe);

                    steamUser = Steamworks.CastInterface<ISteamUser013>(steamClient.GetISteamUser(user, pipe, "SteamUser013"));
                    steamFriends = Steamworks.CastInterface<ISteamFriends002>(steamClient.GetISteamFriends(user, pipe, "SteamFriends002"));
                    steamFriends2 = Steamworks.CastInterface<ISteamFriends009>(steamClient.GetISteamFriends(user, pipe, "SteamFriends009"));
                    steamGameServer = Steamworks.CastInterface<ISteamGameServer009>(steamClient.GetISteamGameServer(user, pipe, "SteamGameServer009"));
                    clientFriends = Steamworks.CastInterface<IClientFriends>(clientEngine.GetIClientFriends(user, pipe, "CLIENTFRIENDS_INTERFACE_VERSION001"));
                    GameServer = Steamworks.CastInterface<IClientGameServer>(clientEngine.GetIClientGameServer(user, pipe, "CLIENTGAMESERVER_INTERFACE_VERSION001"));
                    steamUtils = Steamworks.CastInterface<ISteamUtils005>(steamClient.GetISteamUser(user, pipe, "SteamUtils005"));
                    // The callback is registered before the dispatch thread starts, so no incoming
                    // chat event is missed.
                    chatCallback = new Callback<FriendChatMsg_t>(RecieveMsg, 805);
                    ClientApps = Steamworks.CastInterface<IClientApps>(steamClient.GetISteamUser(user, pipe, "IClientApps"));
                    SteamID = steamUser.GetSteamID();
                    FLAG = EFriendFlags.k_EFriendFlagImmediate;
                    PlayerName = steamFriends.GetFriendPersonaName(SteamID);
                    
                    CallbackDispatcher.SpawnDispatchThread(pipe);

                    // This flag is set only once every interface call above has succeeded.
                    Global_Core.SteamConnected = true;
                }
                catch
                {
                    PlayerName = Global_Core.OfflineNames[rnd.Next(Global_Core.OfflineNames.Count)];
                    // The fallback id falls in [1, 1000000000) and is not checked against other
                    // players.
                    SteamID = (ulong)rnd.Next(1, 1000000000);
                    Global_Core.SteamConnected = false;
                }
            }
        }

        public static void RecieveMsg(FriendChatMsg_t msg)
        {
            // Message text longer than the 4096-byte buffer is cut off.
            byte[] chatBytes = new byte[4096];
            EChatEntryType chatType = EChatEntryType.k_EChatEntryTypeChatMsg;

            CSteamID ReceiverID = new CSteamID(msg.m_ulReceiver);
            CSteamID SenderID = new CSteamID(msg.m_ulSender);
            string Sender = steamFriends.GetFriendPersonaName(SenderID);

            int chatSize = steamFriends.GetChatMessage(msg.m_ulReceiver, (int)msg.m_iChatID, chatBytes, chatBytes.Length, ref chatType);
            // Typing notifications raise the same callback and carry no text, so they are dropped.
            if (chatType == EChatEntryType.k_EChatEntryTypeTyping)
                return;
            // The text is decoded as UTF-8, stripped of null characters and lower-cased before it
            // is compared or sent.
            string ReceivedMessage = Encoding.UTF8.GetString(chatBytes, 0, chatSize).Replace("\0", "").ToLower();
            

            // Only messages the local user sent are forwarded, and only while the current
            // minigame's ID is "SndMessage". They go as reliable ordered packets so the server
            // sees them in the order they were typed.
            if (SenderID == SteamID && ReceivedMessage != "")
            {
                if (MiniGames.MinigameManager.CurrentMiniGame != null)
                {
                    if (MiniGames.MinigameManager.CurrentMiniGame.ID == "SndMessage")
                    {
                        Networking.Packets.SteamMessage Message = new Networking.Packets.SteamMessage();
                        Message.STEAM_ID = SenderID;
                        Message.Message = ReceivedMessage;
                        Global_Core.GameClient.SendPacket(Message, Lidgren.Network.NetDeliveryMethod.ReliableOrdered);
                    }
                }
            }
        }

        public static void Shutdown()
        {
            // Nothing is released unless StartInit got as far as creating the client. The dispatch
            // thread is stopped before its pipe is released.
            if (steamClient != null)
            {
                if (user != 0)
                    steamClient.ReleaseUser(pipe, user);

                if (pipe != 0)
                {
                    CallbackDispatcher.StopDispatchThread(pipe);
                    steamClient.ReleaseSteamPipe(pipe);
                }
            }
        }
    }
}
