// Stand-in for the Steam client API (Steamworks): the ids, handles, call-result structs and enum that SteamManager uses.
using System.Text;

namespace Steamworks
{
    public readonly record struct AppId_t(uint m_AppId)
    {
        public static readonly AppId_t Invalid = new AppId_t(0);
    }

    // A handle to a pending or finished asynchronous call; 0 is no call.
    public readonly record struct SteamAPICall_t(ulong m_SteamAPICall);

    // A handle to a leaderboard found by name; 0 is no board.
    public readonly record struct SteamLeaderboard_t(ulong m_SteamLeaderboard);

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest,
    }

    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    public static class SteamClient
    {
        // Kept only; the stand-in has no warnings to send.
        internal static SteamAPIWarningMessageHook_t warningHook;

        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t function)
        {
            warningHook = function;
        }
    }

    // The binary checks: the stand-in is plain managed code, so its layout and version always match.
    public static class Packsize
    {
        public static bool Test() { return true; }
    }

    public static class DllCheck
    {
        public static bool Test() { return true; }
    }
}
