// Stand-in for Steamworks.NET and its SteamManager: no Steam client runs here. The persona name is
// this machine's user name, and a stored achievement is printed as "achievement: ID".
using System.Collections.Generic;
using UnityEngine;

public static class SteamManager
{
    public static bool Initialized => true;
}

namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName() => System.Environment.UserName;
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> set = new HashSet<string>(), stored = new HashSet<string>();
        static SteamUserStats() => Engine.Cleared += () => { set.Clear(); stored.Clear(); };

        public static bool SetAchievement(string name) => set.Add(name) || true;

        public static bool StoreStats()
        {
            foreach (var name in set)
                if (stored.Add(name)) Debug.Log("achievement: " + name);
            return true;
        }
    }
}
