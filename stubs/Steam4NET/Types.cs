/*
 * Stand-in for the Steam4NET Steamworks wrapper: the interface, enum and struct types BrimeRio
 * uses, holding only the members it calls. Every interface is served by the one local client
 * object in Steamworks.cs.
 */
namespace Steam4NET
{
    public interface ISteamClient008
    {
        int CreateSteamPipe();
        bool ReleaseSteamPipe(int pipe);
        int ConnectToGlobalUser(int pipe);
        void ReleaseUser(int pipe, int user);
        object GetISteamUser(int user, int pipe, string version);
        object GetISteamFriends(int user, int pipe, string version);
        object GetISteamGameServer(int user, int pipe, string version);
    }

    public interface IClientEngine
    {
        object GetIClientFriends(int user, int pipe, string version);
        object GetIClientGameServer(int user, int pipe, string version);
    }

    public interface ISteamUser013
    {
        CSteamID GetSteamID();
    }

    public interface ISteamFriends002
    {
        string GetFriendPersonaName(CSteamID friend);
        int GetChatMessage(CSteamID friend, int chatID, byte[] data, int dataSize, ref EChatEntryType chatEntryType);
    }

    public interface ISteamFriends009
    {
        int GetMediumFriendAvatar(CSteamID friend);
    }

    public interface ISteamUtils005
    {
        bool GetImageRGBA(int image, byte[] dest, int destSize);
    }

    public interface IClientFriends
    {
    }

    public interface IClientApps
    {
    }

    public interface IClientGameServer
    {
    }

    public interface ISteamGameServer009
    {
    }

    public enum EFriendFlags
    {
        k_EFriendFlagImmediate = 4,
    }

    public enum EChatEntryType
    {
        k_EChatEntryTypeChatMsg = 1,
        k_EChatEntryTypeTyping = 2,
    }

    /// <summary>
    /// Callback 805: a chat message was sent or received.
    /// </summary>
    public struct FriendChatMsg_t
    {
        public ulong m_ulReceiver;
        public ulong m_ulSender;
        public uint m_iChatID;
    }

    /// <summary>
    /// A 64-bit Steam ID. Converts implicitly to and from ulong, so it compares with one.
    /// </summary>
    public struct CSteamID
    {
        private readonly ulong id;

        public CSteamID(ulong id)
        {
            this.id = id;
        }

        public static implicit operator ulong(CSteamID steamID)
        {
            return steamID.id;
        }

        public static implicit operator CSteamID(ulong id)
        {
            return new CSteamID(id);
        }

        public override string ToString()
        {
            return id.ToString();
        }
    }
}
