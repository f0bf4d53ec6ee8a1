// Stand-in for the OpenFeint network (achievements, leaderboards, dashboard): it keeps each call it is
// sent and reports it on the event output; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public static class OpenFeint
{
    /// <summary>Each call, as the line it reported.</summary>
    public static readonly List<string> Calls = new List<string>();

    private static void Record(string call)
    {
        Calls.Add(call);
        Engine.Report("OpenFeint." + call);
    }

    public static void UnlockAchievement(long achievementID) { Record("UnlockAchievement " + achievementID); }

    public static void SubmitHighScore(long score, long leaderboardID) { Record("SubmitHighScore " + score + " " + leaderboardID); }

    public static void LaunchDashboard() { Record("LaunchDashboard"); }

    public static void LaunchDashboardWithLeaderboardID(long leaderboardID) { Record("LaunchDashboardWithLeaderboardID " + leaderboardID); }
}
