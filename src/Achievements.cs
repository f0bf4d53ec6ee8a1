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
/// Achievement unlocks go only to OpenFeint, which returns false on any other platform.
/// </summary>
public static class Achievements
{
    public static bool UnlockAchievement(AchievementType type)
    {
        return OpenFeintAchievements.UnlockAchievement(type);
    }
}
