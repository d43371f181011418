// Stand-in for the Steam service (not Steam's code): achievements are set locally and StoreStats
// keeps what was set in `stored`, where the host can read it.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> set = new HashSet<string>();
        public static readonly HashSet<string> stored = new HashSet<string>();

        public static void SetAchievement(string name) => set.Add(name);
        public static void StoreStats() => stored.UnionWith(set);
    }
}
