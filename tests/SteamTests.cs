using Steamworks;
using UnityEngine;
using Xunit;

// SteamManager against the Steam stand-in: start-up without Steam, stats and achievements (job 6),
// leaderboard uploads (job 7).
[Collection("Game")]
public class SteamTests
{
    public SteamTests()
    {
        Host.Reset();
        SteamAPI.Reset();
    }

    // The game's own start of the manager: an object with SteamManager, awoken at once.
    static SteamManager StartManager()
    {
        return new GameObject("SteamManager").AddComponent<SteamManager>();
    }

    [Fact]
    public void AwakeWithSteamNotRunningLogsAndLeavesManagerUninitialized()
    {
        StartManager();

        Assert.False(SteamManager.Initialized);
        Assert.Contains(Host.Log, line => line.StartsWith("Error: ") && line.Contains("SteamAPI_Init() failed"));
        Assert.False(Host.QuitRequested);

        // The game goes on: frames run and its stat and achievement calls do nothing.
        Host.Run(30f, 0.5f);
        SteamManager.SetStat(SteamManager.NameStats.STAT_ENEMIESKILLED, 2);
        SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_SENSEI);
        Host.Frame();
        Assert.Empty(SteamUserStats.StoredStats);
        Assert.Empty(SteamUserStats.StoredAchievements);
    }

    [Fact]
    public void StatsAccumulateAndAchievementsAreStored()
    {
        SteamAPI.running = true;
        StartManager();
        Assert.True(SteamManager.Initialized);

        SteamManager.SetStat(SteamManager.NameStats.STAT_ENEMIESKILLED, 2);
        SteamManager.SetStat(SteamManager.NameStats.STAT_ENEMIESKILLED, 3);
        SteamManager.UnlockAchievement(SteamManager.NameAchievements.ACH_SENSEI);

        Assert.Equal(5, SteamUserStats.StoredStats["STAT_ENEMIESKILLED"]);
        Assert.Contains("ACH_SENSEI", SteamUserStats.StoredAchievements);
        Assert.DoesNotContain("ACH_PACIFIST", SteamUserStats.StoredAchievements);
    }

    [Fact]
    public void CoroutineUploadsStatToItsBoard()
    {
        SteamAPI.running = true;
        SteamUserStats.CreateLeaderboard("LEAD_SOLIDERKILLED");
        StartManager();
        // The first turn (at the start) found the soldier stat at zero and uploaded nothing.
        Host.Frame();
        Assert.Empty(SteamUserStats.LeaderboardScores);

        // Six boards, one every 10 seconds: the soldier board's next turn is a minute after the start.
        SteamManager.SetStat(SteamManager.NameStats.STAT_SOLIDERKILLED, 5);
        Host.Run(55f, 0.5f);
        Assert.Empty(SteamUserStats.LeaderboardScores);
        Host.Run(10f, 0.5f);
        Assert.Equal(5, SteamUserStats.LeaderboardScores["LEAD_SOLIDERKILLED"]);
        Assert.Single(SteamUserStats.LeaderboardScores);
    }

    [Fact]
    public void BoardMissingOnSteamDoesNotStopLaterUploads()
    {
        SteamAPI.running = true;
        SteamUserStats.CreateLeaderboard("LEAD_ARCHERKILLED");
        StartManager();
        SteamManager.SetStat(SteamManager.NameStats.STAT_ARCHERKILLED, 3);
        Host.Run(15f, 0.5f);
        Assert.Equal(3, SteamUserStats.LeaderboardScores["LEAD_ARCHERKILLED"]);

        // The soldier board's turn (a minute in) finds no board; the archer board's turn after it still uploads.
        SteamManager.SetStat(SteamManager.NameStats.STAT_SOLIDERKILLED, 5);
        SteamManager.SetStat(SteamManager.NameStats.STAT_ARCHERKILLED, 4);
        Host.Run(60f, 0.5f);
        Assert.Equal(7, SteamUserStats.LeaderboardScores["LEAD_ARCHERKILLED"]);
        Assert.Single(SteamUserStats.LeaderboardScores);
    }
}
