// Stand-in for the Steam client (Steamworks.NET and its SteamManager): stats answer once a
// SteamManager is live; unlocked achievements are kept in memory, and each set and store prints.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static readonly HashSet<string> unlocked = new HashSet<string>();

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = unlocked.Contains(name);
            return SteamManager.Initialized;
        }

        public static bool SetAchievement(string name)
        {
            if (!SteamManager.Initialized) return false;
            unlocked.Add(name);
            Console.WriteLine("steam: achievement " + name);
            return true;
        }

        public static bool StoreStats()
        {
            if (SteamManager.Initialized) Console.WriteLine("steam: stats stored");
            return SteamManager.Initialized;
        }
    }
}

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => FindObjectOfType<SteamManager>() != null;
}
