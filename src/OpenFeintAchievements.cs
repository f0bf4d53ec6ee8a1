using UnityEngine;

/// <summary>
/// Maps achievements to OpenFeint IDs; the ID set used depends on the HD flag.
/// </summary>
public static class OpenFeintAchievements
{
    public static bool UnlockAchievement(AchievementType type)
    {
        // Other builds return false without looking up an ID.
        if(PlatformInfo.GetPlatformType() != PlatformType.OpenFeint)
        {
            return false;
        }
        
        // The HD flag picks between two separate ID tables.
        long? achievementID = GetOpenFeintAchievementID(type);
        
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
        // Both tables cover every type except None; a new type needs an ID in each.
        if(OpenFeintLeaderboards.HDVersion)
        {
            switch(type)
            {
                case AchievementType.FlickBuddy:
                    return (long)795462;
                case AchievementType.FlickingSolo:
                    return (long)795482;
                case AchievementType.FlickBuddies:
                    return (long)795492;
                case AchievementType.Threesome:
                    return (long)795542;
                case AchievementType.AwesomeFoursome:
                    return (long)795552;
                case AchievementType.FlickFest:
                    return (long)795712;
                case AchievementType.MeetTheFlickers:
                    return (long)807502;
                case AchievementType.FingerFlickingGood:
                    return (long)807532;
                case AchievementType.FlickOff:
                    return (long)807512;
                case AchievementType.BaneDrain:
                    return (long)807522;
            }
        }
        else //if we aren't HD
        {
            switch(type)
            {
                case AchievementType.FlickBuddy:
                    return (long)784192;
                case AchievementType.FlickingSolo:
                    return (long)786352;
                case AchievementType.FlickBuddies:
                    return (long)786362;
                case AchievementType.Threesome:
                    return (long)786372;
                case AchievementType.AwesomeFoursome:
                    return (long)786382;
                case AchievementType.FlickFest:
                    return (long)786392;
                case AchievementType.MeetTheFlickers:
                    return (long)807462;
                case AchievementType.FingerFlickingGood:
                    return (long)807492;
                case AchievementType.FlickOff:
                    return (long)807472;
                case AchievementType.BaneDrain:
                    return (long)807482;
            }
        }
        
        // None and any unlisted type end here.
        return null;
    }
}
