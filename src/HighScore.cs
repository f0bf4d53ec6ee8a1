/*
 * Shows the best score for the current scene, starting from the value stored in PlayerPrefs and
 * rising with the visible scores of corners whose AI object is inactive. On GameOver it saves a
 * new best, submits the score and checks an achievement.
 */
using UnityEngine;

public class HighScore : MonoBehaviour
{
	private int previousHighScore;
    private int highScore;
	private SquidFlick squidFlick;

	// Use this for initialization
	void Start()
	{
		squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
		
		highScore = PlayerPrefs.GetInt(PlayerPrefStrings.LeaderboardPrefix + Application.loadedLevelName, 0);
		// Kept as the stored best at load, so GameOver compares against it rather than against the
		// value Update has raised.
		previousHighScore = highScore;
		this.GetComponent<TextMesh>().text = highScore.ToString();
	}

	// Update is called once per frame
	void Update()
	{
        // this is also the score you're showing

        int currentHighScore = this.GetHighestCornerScore(true);
		// The shown value only ever rises during play.
		if (currentHighScore > highScore)
		{
			highScore = currentHighScore;
		}

        // show score
        this.GetComponent<TextMesh>().text = highScore.ToString();
	}

    public void GameOver(LeaderboardType leaderboardType)
	{
        // Uses the settled Score, not the animated visibleScore used for display.
        int highestCornerScore = GetHighestCornerScore(false);
		if (highestCornerScore > previousHighScore)
		{
			PlayerPrefs.SetInt(PlayerPrefStrings.LeaderboardPrefix + Application.loadedLevelName, highestCornerScore);

            squidFlick.ShowNewHighScore(highestCornerScore);
		}

        // Submitted every game, whether or not it beats the stored best.
        Leaderboards.SubmitHighscore(leaderboardType, highestCornerScore);

        if (highestCornerScore >= 20)
        {
            Achievements.UnlockAchievement(AchievementType.FlickFest);
        }
	}

    private int GetHighestCornerScore(bool visibleScore)
    {
        int result = 0;

        foreach (CornerManager cornerManager in squidFlick.Corners)
        {
            if (cornerManager == null)
            {
                continue;
            }

            // Corners whose AI object is active are skipped; if no corner counts, the result is 0.
            if (cornerManager.aiScript.gameObject.active)
            {
                continue;
            }

            int scoreTemp = visibleScore ? cornerManager.scoreScript.visibleScore : cornerManager.scoreScript.Score;

            result = Mathf.Max(scoreTemp, result);
        }

        return result;
    }

}
