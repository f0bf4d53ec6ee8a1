using UnityEngine;

public enum PlatformType
{
    None,
    OpenFeint,
    Kongregate
}

/// <summary>
/// Picks the score and achievement service for the build.
/// </summary>
public static class PlatformInfo
{
    /// <summary>
    /// The platform type for this build.  This is used to switch between leaderboard services.
    /// </summary>
    /// <returns>
    /// The platform type.
    /// </returns>
    public static PlatformType GetPlatformType()
    {
        // Fixed value; changing it changes where every score and achievement is sent.
        return PlatformType.Kongregate;
    }
}
