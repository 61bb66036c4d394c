/*
 * Shortens the local player's name to at most 11 characters; a name of 14 characters returns its
 * first 11, and shorter names come back whole.
 */
namespace BrimeRio.Steam
{
    /// <summary>
    /// Helper methods related to Steam.
    /// </summary>
    public static class SteamUtil
    {
        public static string GetSteamName(ulong ID)
        {
            string name = "";
            if (SteamStart.PlayerName.Length < 11)
            {
                return SteamStart.PlayerName;
            }

            for (int I = 0; I < 11; I++)
            {
                name = name + SteamStart.PlayerName[I];
            }

            return name;
        }
    }
}
