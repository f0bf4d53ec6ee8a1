/*
 * Play button that works either as the main play button or as a menu and end-screen play button,
 * chosen by isMainPlay. IsVisible builds two cases from the SquidFlick state, and the main button
 * shows only when the override case is off, so the two never show together. A click unpauses, then
 * starts play through SquidFlick, passing which kind of button was used.
 */
using UnityEngine;

public class PlayButtonScript : MonoBehaviour, IClickable
{
	SquidFlick			squidFlick;
	
	public bool			isMainPlay;
	
	// Use this for initialization
	void Start ()
	{
		GameObject squid = GameObject.FindGameObjectWithTag("SquidFlick");
		this.squidFlick = squid.GetComponent<SquidFlick>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		this.renderer.enabled = this.IsVisible();
		// The main button keeps its placed position and never animates.
		if(isMainPlay) {
			return;
		}
		
		if(!squidFlick.GameTrulyStarted()) {
			// Moves to x -87 before the game has truly started, and to x -128 after.
			this.transform.position = new Vector3(-87f, this.transform.position.y, this.transform.position.z);
		} else {
			this.transform.position = new Vector3(-128f, this.transform.position.y, this.transform.position.z);
		}
		
		if (squidFlick.ShowEndGame && !this.animation.isPlaying)
		{
			this.animation.Play();
		}
	}

	public bool IsVisible()
	{
		// Normal case: the game has not started, at least one team is selected or AI-only debug
		// play is on, and the pause menu is closed.
		bool normalVisible = (!this.squidFlick.gameStarted && 
		       (this.squidFlick.TeamsSelected() > 0 || this.squidFlick.DebugAIOnlyPlaying) && 
		     !this.squidFlick.PauseMenuShown);
		     
		// Override case: menu buttons are shown, or the end screen is up and GetNextLevelID is not
		// -1.
		bool buttonOverride = (this.squidFlick.ShowMenuButtons || 
			(this.squidFlick.ShowEndGame && 
			!(this.squidFlick.GetNextLevelID() == -1)));
			
		if(isMainPlay == true)
			return normalVisible && !buttonOverride;
		
		return buttonOverride;
	}

#region Touch Events

	private void FingerBegin(Touch evt) 
	{
		OnClick();
	}
	
	public void OnClick () 
	{
		if(!IsVisible())
			return;
		
		squidFlick.PlayUnPause();

		squidFlick.StartButtonClicked(isMainPlay);
		
		AudioHelper.PlayClick();
	}
	#endregion
}
