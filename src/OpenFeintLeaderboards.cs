using UnityEngine;

/// <summary>
/// Holds the OpenFeint leaderboard IDs, with separate tables for the HD and non-HD builds.
/// </summary>
public static class OpenFeintLeaderboards
{
    static OpenFeintLeaderboards()
    {
        // HD is on unless changed at run time; achievements read this flag too.
        HDVersion = true;
    }
    
    public static bool HDVersion
    {
        get;
        set;
    }
    
    /// <summary>
    /// Submits a score to the OpenFeint leaderboard for the given type.
    /// </summary>
    /// <param name='type'>
    /// Type. the type of leaderboard to submit
    /// </param>
    /// <param name='score'>
    /// Score. The score to submit
    /// </param>
    /// <returns>
    /// <c>true</c> if sucessfully submit score for leaderboard type.
    /// </returns>
    public static bool SubmitHighscore(LeaderboardType type, int score)
    {
        // if this isnt the OpenFeint version of the game, skip it.
        if(PlatformInfo.GetPlatformType() != PlatformType.OpenFeint)
        {
            return false;
        }

        // IDs are used only in this build's service.
        long? leaderboardID = GetOpenFeintLeaderboardID(type);
        
        // we dont have a leaderboard ID for this enum
        if(leaderboardID.HasValue == false) { return false; }
        
        // The int score is widened to the long OpenFeint expects.
        OpenFeint.SubmitHighScore(score, (long)leaderboardID);
        
        return true;
    }
    
    public static bool ShowLeaderboard(LeaderboardType type)
    {
        // if this isnt the OpenFeint version of the game, skip it.
        if(PlatformInfo.GetPlatformType() != PlatformType.OpenFeint)
        {
            return false;
        }

        long? leaderboardID = GetOpenFeintLeaderboardID(type);
        
        // we don't have a leaderboard ID for this enum
        if(leaderboardID.HasValue == false) { return false; }
        
        // Opens the OpenFeint dashboard on this leaderboard.
        OpenFeint.LaunchDashboardWithLeaderboardID((long)leaderboardID);
        
        return true;        
    }
    
    /// <summary>
    /// Helper function that returns the OpenFeint leader ID from the leaderboard type
    /// </summary>
    /// <returns>
    /// The OpenFeint Leaderboard ID [nullable].  If no OpenFeint ID is found for the 
    /// corresponding LendarboardType, a null will be returned.
    /// </returns>
    /// <param name='type'>
    /// Leaderboard type.
    /// </param>
    private static long? GetOpenFeintLeaderboardID(LeaderboardType type)
    {
        // Each table maps all 24 level types; a new level needs an ID in both.
        if(HDVersion)
        {
            switch(type)
            {
                case LeaderboardType.ClassicLevel1:
                    return 627774;
                case LeaderboardType.ClassicLevel2:
                    return 627784;
                case LeaderboardType.ClassicLevel3:
                    return 627794;
                case LeaderboardType.ClassicLevel4:
                    return 627804;
                case LeaderboardType.ClassicLevel5:
                    return 627814;
                case LeaderboardType.ClassicLevel6:
                    return 627824;
                case LeaderboardType.ClassicLevel7:
                    return 627834;
                case LeaderboardType.ClassicLevel8:
                    return 627844;
                case LeaderboardType.ClassicLevel9:
                    return 627854;
                case LeaderboardType.ClassicLevel10:
                    return 627864;
                case LeaderboardType.ClassicLevel11:
                    return 627874;
                case LeaderboardType.ClassicLevel12:
                    return 627884;
                case LeaderboardType.TeamsLevel1:
                    return 640374;
                case LeaderboardType.TeamsLevel2:
                    return 640384;
                case LeaderboardType.TeamsLevel3:
                    return 640394;
                case LeaderboardType.TeamsLevel4:
                    return 640404;
                case LeaderboardType.TeamsLevel5:
                    return 640414;
                case LeaderboardType.TeamsLevel6:
                    return 640424;
                case LeaderboardType.ChallengeLevel1:
                    return 640434;
                case LeaderboardType.ChallengeLevel2:
                    return 640444;
                case LeaderboardType.ChallengeLevel3:
                    return 640454;
                case LeaderboardType.ChallengeLevel4:
                    return 640464;
                case LeaderboardType.ChallengeLevel5:
                    return 640474;
                case LeaderboardType.ChallengeLevel6:
                    return 640484;                
            }
        }
        else //id aren't HD
        {
            switch(type)
            {
                case LeaderboardType.ClassicLevel1:
                    return 621814;
                case LeaderboardType.ClassicLevel2:
                    return 621824;
                case LeaderboardType.ClassicLevel3:
                    return 621834;
                case LeaderboardType.ClassicLevel4:
                    return 621844;
                case LeaderboardType.ClassicLevel5:
                    return 621854;
                case LeaderboardType.ClassicLevel6:
                    return 621864;
                case LeaderboardType.ClassicLevel7:
                    return 621874;
                case LeaderboardType.ClassicLevel8:
                    return 621904;
                case LeaderboardType.ClassicLevel9:
                    return 621914;
                case LeaderboardType.ClassicLevel10:
                    return 621934;
                case LeaderboardType.ClassicLevel11:
                    return 621944;
                case LeaderboardType.ClassicLevel12:
                    return 621954;
                case LeaderboardType.TeamsLevel1:
                    return 640224;
                case LeaderboardType.TeamsLevel2:
                    return 640234;
                case LeaderboardType.TeamsLevel3:
                    return 640244;
                case LeaderboardType.TeamsLevel4:
                    return 640254;
                case LeaderboardType.TeamsLevel5:
                    return 640264;
                case LeaderboardType.TeamsLevel6:
                    return 640334;
                case LeaderboardType.ChallengeLevel1:
                    return 640274;
                case LeaderboardType.ChallengeLevel2:
                    return 640284;
                case LeaderboardType.ChallengeLevel3:
                    return 640294;
                case LeaderboardType.ChallengeLevel4:
                    return 640304;
                case LeaderboardType.ChallengeLevel5:
                    return 640314;
                case LeaderboardType.ChallengeLevel6:
                    return 640324;    
            }
        }
        
        // didn't find a corresponding OpenFeint id for the LeaderboardType enum
        return null;
    }
}
