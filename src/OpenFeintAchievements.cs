/*
 * Unlocks achievements through OpenFeint by turning an AchievementType into a numeric id and
 * passing it to OpenFeint.UnlockAchievement. The id table used depends on
 * OpenFeintLeaderboards.HDVersion, so the same achievement maps to different ids for HD and non-HD
 * builds. Requests on other platforms, or for types without an id, return false before any
 * OpenFeint call.
 */
using UnityEngine;

public static class OpenFeintAchievements
{
    public static bool UnlockAchievement(AchievementType type)
    {
        // Checked here as well as in Achievements, so a direct call on another platform still does
        // nothing.
        if(PlatformInfo.GetPlatformType() != PlatformType.OpenFeint)
        {
            return false;
        }
        
        long? achievementID = GetOpenFeintAchievementID(type);
        
        // None has no id in either table, so it stops here.
        if(achievementID.HasValue == false) { return false; }
        
        OpenFeint.UnlockAchievement((long)achievementID);
        
        return true;
    }
    
    /// <summary>
    /// Helper function that returns the OpenFeint achievement ID for a given AchievementType
    /// </summary>
    /// <returns>
    /// <c>null</c> If no OpenFeint achievement id found for the given AchievementType
    /// </returns>
    /// <param name='type'>
    /// Type.
    /// </param>
    private static long? GetOpenFeintAchievementID(AchievementType type)
    {
        // HDVersion is set true by OpenFeintLeaderboards' static constructor, so the HD table
        // applies unless something sets it false first.
        if(OpenFeintLeaderboards.HDVersion)
        {
            switch(type)
            {
                case AchievementType.FlickBuddy:
                    return 795462;
                case AchievementType.FlickingSolo:
                    return 795482;
                case AchievementType.FlickBuddies:
                    return 795492;
                case AchievementType.Threesome:
                    return 795542;
                case AchievementType.AwesomeFoursome:
                    return 795552;
                case AchievementType.FlickFest:
                    return 795712;
                case AchievementType.MeetTheFlickers:
                    return 807502;
                case AchievementType.FingerFlickingGood:
                    return 807532;
                case AchievementType.FlickOff:
                    return 807512;
                case AchievementType.BaneDrain:
                    return 807522;
            }
        }
        else //if we aren't HD
        {
            switch(type)
            {
                case AchievementType.FlickBuddy:
                    return 784192;
                case AchievementType.FlickingSolo:
                    return 786352;
                case AchievementType.FlickBuddies:
                    return 786362;
                case AchievementType.Threesome:
                    return 786372;
                case AchievementType.AwesomeFoursome:
                    return 786382;
                case AchievementType.FlickFest:
                    return 786392;
                case AchievementType.MeetTheFlickers:
                    return 807462;
                case AchievementType.FingerFlickingGood:
                    return 807492;
                case AchievementType.FlickOff:
                    return 807472;
                case AchievementType.BaneDrain:
                    return 807482;
            }
        }
        
        // Reached only by None or an out-of-range value; every named achievement has an id in both
        // tables.
        return null;
    }
}
