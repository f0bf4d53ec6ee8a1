/*
 * Main menu button whose visibility, position and end-of-game animation follow the tagged
 * SquidFlick object's state every frame; taps are ignored while it is hidden.
 */
using UnityEngine;

public class MainMenuButtonScript : MonoBehaviour
{
	SquidFlick squidFlick;
	
	void Start ()
	{
		GameObject  squid= GameObject.FindGameObjectWithTag("SquidFlick");
		squidFlick = squid.GetComponent<SquidFlick>();
	}
	
	void Update ()
	{
		this.renderer.enabled = isVisible();
		// Sits at x 87 on the end screen when GetNextLevelID returns -1 or before the game has
		// truly started, and at x 128 otherwise.
		if((squidFlick.ShowEndGame && squidFlick.GetNextLevelID() == -1) || !squidFlick.GameTrulyStarted()) {
			this.transform.position = new Vector3(87f, this.transform.position.y, this.transform.position.z);
		} else {
			this.transform.position = new Vector3(128f, this.transform.position.y, this.transform.position.z);
		}
		
		// Replays the animation whenever it stops while the end screen is shown.
		if (squidFlick.ShowEndGame && !this.animation.isPlaying)
		{
			this.animation.Play();
		}
	}
	
	bool isVisible()
	{
		return squidFlick.ShowMenuButtons || squidFlick.ShowEndGame;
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
		
		squidFlick.MainMenuButtonClicked();
	}
}
