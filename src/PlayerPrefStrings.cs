/*
 * Shared PlayerPrefs key names. Prefixes are joined with an index or level name, such as
 * PlayerPositionsPrefix + 2 or LeaderboardPrefix + a level name.
 */
using UnityEngine;

public class PlayerPrefStrings : MonoBehaviour {
	public static string FirstGame = "FirstGame";
	public static string StartLoad = "StartLoad";
	
	public static string PlayerPositionsPrefix = "PlayerPositions_";
	
	public static string LeaderboardPrefix = "Leaderboard_";
	
	public static string ClassicGamesPlayed = "GamesPlayed";
	public static string SoccerGamesPlayed = "SoccerGamesPlayed";
	public static string PuzzleGamesPlayed = "PuzzleGamesPlayed";
	
	public static string MuteButton = "MuteButtonPlayerPref";
	
	public static string OpenFeintClicked = "OpenFeintClicked";
	
	public static string ActivatedAbilityTimes  = "ActivatedAbilityTimes";
}
