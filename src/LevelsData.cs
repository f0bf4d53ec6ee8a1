/*
 * Holds per-mode unlock values and materials set in the inspector; GetUnlockLevel looks up a
 * level's value in the list chosen for the game mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsData : MonoBehaviour
{
    public List<Material> Materials;
    public List<int> UnlockLevels;
    public List<int> UnlockLevelSoccer;
    public List<int> UnlockLevelPuzzle;

    public int GetUnlockLevel(GameMode gameMode, int id)
    {
        List<int> levelTables = this.GetListFromMode(gameMode);

        // Out-of-range ids return 0 instead of throwing.
        if (id < 0 || id >= levelTables.Count)
        {
            return 0;
        }

        return levelTables[id];
    }

    public List<int> GetListFromMode(GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Classic:
                return this.UnlockLevels;

            case GameMode.Soccer:
                return this.UnlockLevelSoccer;

            case GameMode.Puzzle:
                return this.UnlockLevelPuzzle;
        }

        // Any other mode falls back to the Classic list.
        return this.UnlockLevels;
    }

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
