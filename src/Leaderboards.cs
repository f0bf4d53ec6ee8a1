/*
 * Names each per-level leaderboard across Classic (12 levels), Teams and Challenge (6 each), and
 * routes submits and views to the build's service via PlatformInfo. Scores go to
 * OpenFeintLeaderboards or KongregateStats. Showing a board works only on OpenFeint, and any other
 * platform returns false.
 */
using UnityEngine;

public enum LeaderboardType
{
    /// <summary>
    /// None maps to no board on either service, so submits with it return false.
    /// </summary>
    None,
    ClassicLevel1,
    ClassicLevel2,
    ClassicLevel3,
    ClassicLevel4,
    ClassicLevel5,
    ClassicLevel6,
    ClassicLevel7,
    ClassicLevel8,
    ClassicLevel9,
    ClassicLevel10,
    ClassicLevel11,
    ClassicLevel12,
    TeamsLevel1,
    TeamsLevel2,
    TeamsLevel3,
    TeamsLevel4,
    TeamsLevel5,
    TeamsLevel6,
    ChallengeLevel1,
    ChallengeLevel2,
    ChallengeLevel3,
    ChallengeLevel4,
    ChallengeLevel5,
    ChallengeLevel6
}

public static class Leaderboards
{
    /// <summary>
    /// Submit a score to the corresponding leaderboard
    /// </summary>
    /// <returns>
    /// <c>true</c> if succeeded, <c>false</c> if failed, or no corresponding leaderboard exists.
    /// </returns>
    /// <param name='type'>
    /// Type.
    /// </param>
    /// <param name='score'>
    /// Score.
    /// </param>
    public static bool SubmitHighscore(LeaderboardType type, int score)
    {
        switch(PlatformInfo.GetPlatformType())
        {   
            case PlatformType.OpenFeint:
                return OpenFeintLeaderboards.SubmitHighscore(type, score);
            case PlatformType.Kongregate:
                return KongregateStats.SubmitHighscore(type, score);
        }
        
        return false;
    }
    
    public static bool ShowLeaderboard(LeaderboardType type)
    {
        switch (PlatformInfo.GetPlatformType())
        {
            case PlatformType.OpenFeint:
                return OpenFeintLeaderboards.ShowLeaderboard(type);
        
            case PlatformType.Kongregate:
                // Kongregate has no board view here, so it falls through to false.
                break;
        }
        
        return false;
    }

}
