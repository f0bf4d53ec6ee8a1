/*
 * Keeps per-mode game counters in PlayerPrefs, one key per mode chosen by GetKey, which falls back
 * to the Classic key. IncrementGamesWon bumps the mode's counter and then checks whether Classic
 * plus Soccer games reach six to unlock MeetTheFlickers, and GetGamesPlayed reads the same
 * counters. DoCheat inflates all three counters, and IsLastLevel holds each mode's final level
 * number.
 */
using UnityEngine;

public static class GameCounts
{
    public static int GetGamesPlayed(GameMode gameMode)
    {
        return PlayerPrefs.GetInt(GetKey(gameMode), 0);
    }
    
    private static string GetKey(GameMode gameMode)
    {
        switch(gameMode)
        {
            case GameMode.Classic:
                return PlayerPrefStrings.ClassicGamesPlayed;
            case GameMode.Soccer:
                return PlayerPrefStrings.SoccerGamesPlayed;
            case GameMode.Puzzle:
                return PlayerPrefStrings.PuzzleGamesPlayed;
        }
        
        // Reached only for values outside the three named modes, such as a cast int.
        return PlayerPrefStrings.ClassicGamesPlayed;
    }
    
    public static void IncrementGamesWon(GameMode gameMode)
    {
        var gameKey = GetKey(gameMode);
        var gamesPlayed = PlayerPrefs.GetInt(gameKey, 0);
        
        PlayerPrefs.SetInt(gameKey, gamesPlayed + 1);
        
        CheckForMeetTheFlickersAchievement();
    }
    
    private static void CheckForMeetTheFlickersAchievement()
    {
        var classicKey = GetKey(GameMode.Classic);
        var soccerKey = GetKey(GameMode.Soccer);
        
        var classicPlayed = PlayerPrefs.GetInt(classicKey, 0);
        var soccerPlayed = PlayerPrefs.GetInt(soccerKey, 0);
        
        // Puzzle counts are ignored; for example, 4 classic and 2 soccer games make 6 and unlock.
        // The unlock is requested again on every later increment.
        if (classicPlayed + soccerPlayed >= 6)
        {
            Achievements.UnlockAchievement(AchievementType.MeetTheFlickers);
        }
    }
    
    // see if a levelID for a given gamemode is the last
    internal static bool IsLastLevel (GameMode gameMode, int levelID)
    {
        switch (gameMode)
        {
            case GameMode.Classic:
                return levelID == 12;
            case GameMode.Puzzle:
                return levelID == 6;
            case GameMode.Soccer:
                return levelID == 6;
        }
        
        // Unknown modes count any level as the last.
        return true;
    }

    internal static void DoCheat ()
    {
        int includedCheatAmount = 1000000;
        
        int classic = PlayerPrefs.GetInt(PlayerPrefStrings.ClassicGamesPlayed, 0);

        // Only counters under 1000000 are raised, so repeating the cheat after the first raise
        // leaves them unchanged; for example, 5 becomes 1000005.
        if (classic < includedCheatAmount)
            PlayerPrefs.SetInt(PlayerPrefStrings.ClassicGamesPlayed, classic + includedCheatAmount);
        
        int soccer = PlayerPrefs.GetInt(PlayerPrefStrings.SoccerGamesPlayed, 0);
        
        if (soccer < includedCheatAmount)
            PlayerPrefs.SetInt(PlayerPrefStrings.SoccerGamesPlayed, soccer + includedCheatAmount);        
    
        int puzzle = PlayerPrefs.GetInt(PlayerPrefStrings.PuzzleGamesPlayed, 0);
        
        if (puzzle < includedCheatAmount)
            PlayerPrefs.SetInt(PlayerPrefStrings.PuzzleGamesPlayed, puzzle + includedCheatAmount);           
    }
}
