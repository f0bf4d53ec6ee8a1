/*
 * Opens the leaderboard for the SquidFlick object's LeaderboardType when tapped or clicked, and
 * does nothing if the tagged object has no SquidFlick component.
 */
using UnityEngine;

public class Leaderboardbutton : MonoBehaviour
{
	private void FingerBegin(Touch evt) 
	{
		OnClick();
	}
	
	public void OnClick () 
	{
		GameObject squidGo = GameObject.FindGameObjectWithTag("SquidFlick");
		SquidFlick squidFlick = squidGo.GetComponent<SquidFlick>();
		
		if(squidFlick == null)
		{
			return;
		}
		
		Leaderboards.ShowLeaderboard(squidFlick.LeaderboardType);
	}
}
