/*
 * Maps each achievement kind to a platform handler: UnlockAchievement asks PlatformInfo which
 * service the build uses and forwards the request to OpenFeintAchievements or KongregateStats,
 * returning their result.
 */
using UnityEngine;

public enum AchievementType
{
    None,
    FlickBuddy,
    FlickingSolo,
    FlickBuddies,
    Threesome,
    AwesomeFoursome,
    FlickFest,
    MeetTheFlickers,
    FingerFlickingGood,
    FlickOff,
    BaneDrain
}

/// <summary>
/// Sends achievement unlocks to the service picked for this build.
/// </summary>
public static class Achievements
{
    public static bool UnlockAchievement(AchievementType type)
    {
        switch(PlatformInfo.GetPlatformType())
        {
            case PlatformType.OpenFeint:
                return OpenFeintAchievements.UnlockAchievement(type);
            case PlatformType.Kongregate:
                return KongregateStats.UnlockAchievement(type);
        }

        // Any other platform, such as None, reports no unlock.
        return false;
    }
}
