using UnityEngine;

/// <summary>
/// Per-scene settings read by other scripts for gravity, teams, AI, leaderboard and win score.
/// </summary>
public class PerLevelInfo : MonoBehaviour {
	
	//the gravity which should be applied when in this level
	public Vector3 LevelGravity;
	public CornerTeam BottomLeftTeam, TopLeftTeam, TopRightTeam, BottomRightTeam;
	public int AIDifficulty;
	
	public LeaderboardType LeaderboardType;
	
	public GameMode GameMode;
	
	public int MinScoreToWin;
}
