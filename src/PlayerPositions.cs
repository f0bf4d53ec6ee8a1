using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Remembers which corners people play across a restart: Save keeps them in PlayerPrefs, Setup joins
/// them again when the level starts and forgets them, and Clear forgets them.
/// </summary>
public class PlayerPositions {
	public static void SetupPlayerPositions() {
		SquidFlick squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
		for(int i = 0; i < 4; i++) {
			if(PlayerPrefs.GetInt(PlayerPrefStrings.PlayerPositionsPrefix + i, 0) == 1 && squidFlick.Corners[i] != null) {
				squidFlick.Corners[i].AddPlayer();
			}
		}
		ClearPlayerPosition();
	}
	
	public static void SavePlayerPositions() {
		SquidFlick squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
		List<int> playerCorners = squidFlick.PlayerCorners();
		for(int i = 0; i < 4; i++) {
			PlayerPrefs.SetInt(PlayerPrefStrings.PlayerPositionsPrefix + i, playerCorners.Contains(i) ? 1 : 0);
		}
	}
	
	public static void ClearPlayerPosition() {
		for(int i = 0; i < 4; i++) {
			PlayerPrefs.SetInt(PlayerPrefStrings.PlayerPositionsPrefix + i, 0);
		}
	}
}
