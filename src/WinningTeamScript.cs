/*
 * Drives the end-of-game display from SquidFlick every frame. The frame, image and text show and
 * hide together, the win or loss banner is picked by IsSinglePlayerLoss, and the team image gets a
 * material. On a win it also checks whether the level-unlock display should show an unlock.
 */
using UnityEngine;

public class WinningTeamScript : MonoBehaviour
{	
	public GameObject WinningTeamImage;
	public GameObject WinningTeamText;
	public GameObject LevelUnlock;
	public GameObject TeamWinImage;
	public GameObject TeamLostImage;
	public GameObject endFrame;
	
	SquidFlick squidFlick;
	
	void Start ()
	{
		GameObject squid = GameObject.FindGameObjectWithTag("SquidFlick");
		squidFlick = squid.GetComponent<SquidFlick>();
	}
	
	void Update ()
	{
		bool show = squidFlick.ShowEndGame;
		
		WinningTeamImage.renderer.enabled = show;
		WinningTeamText.renderer.enabled = show;
		endFrame.renderer.enabled = show;
		
		bool loss = squidFlick.IsSinglePlayerLoss();
		if(loss) {
			// Only the banner matching the outcome is updated; the other keeps whatever state it
			// had.
			TeamLostImage.renderer.enabled = show;
		} else {
			TeamWinImage.renderer.enabled = show;
		}
		
		if(show)
		{
			if(loss) {
				// On a single-player loss the image uses the first player team's material,
				// otherwise the winning team's.
				WinningTeamImage.renderer.material = squidFlick.TeamWinMaterials[squidFlick.PlayerTeams()[0]];
			} else {
				WinningTeamImage.renderer.material = squidFlick.TeamWinMaterials[squidFlick.winningTeam];
			}
		}
		
		if(!loss) {
			UpdateLevelUnlock();
		}
	}

	void UpdateLevelUnlock()
	{
		// Looks up the games-played count for the mode in the mode's level list; the first index
		// holding that value goes to InGameLevelUnlock. Example: list 3, 5, 8 and count 5 gives
		// index 1, and no match unlocks nothing.
		int count = GameCounts.GetGamesPlayed(squidFlick.PerLevelInfo.GameMode);
		
		bool show = squidFlick.ShowEndGame;
		if(!show)
		{
			return;
		}

		LevelsData data = squidFlick.LevelsData.GetComponent<LevelsData>();
		System.Collections.Generic.List<int> list = data.GetListFromMode(squidFlick.PerLevelInfo.GameMode);
		
		for(int i=0; i<list.Count; ++i)
		{
			int next = list[i];
			if(next == count)
			{
				// Runs on every frame while the end screen is up, not only once.
				LevelUnlock.GetComponent<ObjectClicked>().InGameLevelUnlock(i);
				break;
			}

		}
		
	}
}
