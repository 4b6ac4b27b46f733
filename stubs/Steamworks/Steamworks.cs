// Stand-in for Steamworks.NET: no Steam client here; achievements are kept in memory for the run.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        /// <summary>The achievements set during the run.</summary>
        public static readonly HashSet<string> Achieved = new HashSet<string>();

        public static bool GetAchievement(string name, out bool achieved) { achieved = Achieved.Contains(name); return true; }
        public static bool SetAchievement(string name) { Achieved.Add(name); return true; }
    }
}
