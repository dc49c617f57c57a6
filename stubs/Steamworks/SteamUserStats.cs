// Stand-in for the Steam client API (Steamworks): SteamUserStats, the user's stats, achievements and leaderboard scores, kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        // Set values are local until StoreStats stores them; GetStat reads the local ones.
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        static readonly HashSet<string> achievements = new HashSet<string>();
        static readonly Dictionary<string, int> storedStats = new Dictionary<string, int>();
        static readonly HashSet<string> storedAchievements = new HashSet<string>();
        // The boards that exist (index + 1 is the handle) and the user's score on each.
        static readonly List<string> boards = new List<string>();
        static readonly Dictionary<string, int> scores = new Dictionary<string, int>();

        // Host side (no part of Steam's API): read what the game stored; create a board, as the
        // game's maker does on Steam's site.
        public static IReadOnlyDictionary<string, int> StoredStats => storedStats;
        public static IReadOnlyCollection<string> StoredAchievements => storedAchievements;
        public static IReadOnlyDictionary<string, int> LeaderboardScores => scores;

        public static void CreateLeaderboard(string name)
        {
            if (!boards.Contains(name))
                boards.Add(name);
        }

        internal static void Clear()
        {
            stats.Clear();
            achievements.Clear();
            storedStats.Clear();
            storedAchievements.Clear();
            boards.Clear();
            scores.Clear();
        }

        static bool On => SteamAPI.initialized;

        // The local values already match the stored ones.
        public static bool RequestCurrentStats()
        {
            return On;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!On)
                return false;
            stats.Clear();
            storedStats.Clear();
            if (bAchievementsToo)
            {
                achievements.Clear();
                storedAchievements.Clear();
            }
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            if (!On)
                return false;
            stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!On)
                return false;
            stats[pchName] = nData;
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!On)
                return false;
            achievements.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            if (!On)
                return false;
            foreach (var kv in stats)
                storedStats[kv.Key] = kv.Value;
            storedAchievements.UnionWith(achievements);
            return true;
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            if (!On)
                return default;
            int i = boards.IndexOf(pchLeaderboardName);
            return SteamAPI.Finish(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)(i + 1)),
                m_bLeaderboardFound = (byte)(i >= 0 ? 1 : 0),
            });
        }

        // With KeepBest a score lower than the one on the board leaves the board as it is.
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            if (!On)
                return default;
            ulong i = hSteamLeaderboard.m_SteamLeaderboard;
            bool found = i >= 1 && i <= (ulong)boards.Count;
            if (found)
            {
                string name = boards[(int)i - 1];
                bool keepOld = eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest
                    && scores.TryGetValue(name, out int old) && old >= nScore;
                if (!keepOld)
                    scores[name] = nScore;
            }
            return SteamAPI.Finish(new LeaderboardScoreUploaded_t { m_bSuccess = (byte)(found ? 1 : 0) });
        }
    }
}
