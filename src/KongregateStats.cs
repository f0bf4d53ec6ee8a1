using UnityEngine;

/// <summary>
/// KongregateStats reports achievements and level scores as Kongregate stats, looked up by name.
/// </summary>
public static class KongregateStats
{
    // unlock an achievement for a player.
    public static bool UnlockAchievement(AchievementType type)
    {
        string kongregateStat = GetKongregateStatName(type);
        
        // Achievement types with no stat name are not sent.
        if (kongregateStat == null) { return false; }
        
        // An unlocked achievement is sent as a stat value of 1.
        Kongregate.SubmitStat(kongregateStat, 1);
        return true;
    }
    
    /// <summary>
    /// Submit a score/Statistic to Kongregate id'ed by a LeaderboardType to the enum
    /// </summary>
    /// <returns>
    /// <c>true</c> if succeeded, <c>false</c> if failed, or no corresponding LeaderboardType exists.
    /// </returns>
    /// <param name='type'>
    /// Leaderboard type.
    /// </param>
    /// <param name='score'>
    /// Score.
    /// </param>
    public static bool SubmitHighscore(LeaderboardType type, int score)
    {
        string kongregateStat = GetKongregateStatName(type);
        
        if (kongregateStat == null) { return false; }
        
        // The score goes unchanged as the stat value.
        Kongregate.SubmitStat(kongregateStat, score);
        
        return true;
    }
    
    /// <summary>
    /// Helper function that returns a Kongregate StatName given a LeaderboardType
    /// </summary>
    /// <returns>
    /// The kongregate stat name, or <c>null</c>, if type doesn't correspond to a Kongregate leaderboard name.
    /// </returns>
    /// <param name='type'>
    /// Leaderboard type.
    /// </param>
    private static string GetKongregateStatName(LeaderboardType type)
    {
        // Every stat name equals its enum member name; a new leaderboard member needs a case here
        // as well.
        switch(type)
        {
            case LeaderboardType.ClassicLevel1:
                return "ClassicLevel1";
            case LeaderboardType.ClassicLevel2:
                return "ClassicLevel2";
            case LeaderboardType.ClassicLevel3:
                return "ClassicLevel3";
            case LeaderboardType.ClassicLevel4:
                return "ClassicLevel4";
            case LeaderboardType.ClassicLevel5:
                return "ClassicLevel5";
            case LeaderboardType.ClassicLevel6:
                return "ClassicLevel6";
            case LeaderboardType.ClassicLevel7:
                return "ClassicLevel7";
            case LeaderboardType.ClassicLevel8:
                return "ClassicLevel8";
            case LeaderboardType.ClassicLevel9:
                return "ClassicLevel9";
            case LeaderboardType.ClassicLevel10:
                return "ClassicLevel10";
            case LeaderboardType.ClassicLevel11:
                return "ClassicLevel11";
            case LeaderboardType.ClassicLevel12:
                return "ClassicLevel12";
            case LeaderboardType.TeamsLevel1:
                return "TeamsLevel1";
            case LeaderboardType.TeamsLevel2:
                return "TeamsLevel2";
            case LeaderboardType.TeamsLevel3:
                return "TeamsLevel3";
            case LeaderboardType.TeamsLevel4:
                return "TeamsLevel4";
            case LeaderboardType.TeamsLevel5:
                return "TeamsLevel5";
            case LeaderboardType.TeamsLevel6:
                return "TeamsLevel6";
            case LeaderboardType.ChallengeLevel1:
                return "ChallengeLevel1";
            case LeaderboardType.ChallengeLevel2:
                return "ChallengeLevel2";
            case LeaderboardType.ChallengeLevel3:
                return "ChallengeLevel3";
            case LeaderboardType.ChallengeLevel4:
                return "ChallengeLevel4";
            case LeaderboardType.ChallengeLevel5:
                return "ChallengeLevel5";
            case LeaderboardType.ChallengeLevel6:
                return "ChallengeLevel6";              
        }
        
        // None, and any type not listed, has no stat.
        return null;
    }
    
    /// <summary>
    /// Helper function that returns the name of a kongregate achievement from a given AchievementType
    /// </summary>
    /// <returns>
    /// The kongregate stat name, or null, if type doesn't correspond to a Kongregate achievement name.
    /// </returns>
    /// <param name='type'>
    /// Achievement Type.
    /// </param>
    private static string GetKongregateStatName(AchievementType type)
    {
        // FlickingSolo, FlickBuddies, Threesome and AwesomeFoursome are not listed, so they are
        // never sent to Kongregate.
        switch(type)
        {
            case AchievementType.FlickBuddy:
                return "FlickBuddy";
            case AchievementType.FlickFest:
                return "FlickFest";
            case AchievementType.MeetTheFlickers:
                return "MeetTheFlickers";
            case AchievementType.FingerFlickingGood:
                return "FingerFlickingGood";
            case AchievementType.FlickOff:
                return "FlickOff";
            case AchievementType.BaneDrain:
                return "BaneDrain";
        }
        
        return null;
    }
}
