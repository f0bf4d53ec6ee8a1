/*
 * Restart button shown with the menu buttons or end screen, but only once the game has truly
 * started. Its position and animation follow SquidFlick every frame, and a visible tap asks
 * SquidFlick to restart.
 */
using UnityEngine;

public class RestartButtonScript : MonoBehaviour
{
	SquidFlick squidFlick;
	
	void Start ()
	{
		GameObject squid = GameObject.FindGameObjectWithTag("SquidFlick");
		squidFlick = squid.GetComponent<SquidFlick>();
	}
	
	void Update ()
	{
		this.renderer.enabled = isVisible();
		
		// Moves to x -87 on the end screen when GetNextLevelID returns -1, and sits at x 0
		// otherwise.
		if(squidFlick.ShowEndGame && squidFlick.GetNextLevelID() == -1) {
			this.transform.position = new Vector3(-87f, this.transform.position.y, this.transform.position.z);
		} else {
			this.transform.position = new Vector3(0f, this.transform.position.y, this.transform.position.z);
		}
		
		if (squidFlick.ShowEndGame && !this.animation.isPlaying)
		{
			this.animation.Play();
		}
	}
	
	bool isVisible()
	{
		return (squidFlick.ShowMenuButtons || squidFlick.ShowEndGame) && squidFlick.GameTrulyStarted();
	}
	
	void FingerBegin(Touch evt) 
	{
		OnClick();
	}
	
	public void OnClick () 
	{
		if(!isVisible())
			return;
		
		AudioHelper.PlayClick();
	
		squidFlick.RestartButtonClicked ();
	}
}
