/*
 * Tutorial screen that loads the MainMenu scene on a tap, first showing every LoadingScreen-tagged
 * object. Taps within half a second of Start are ignored.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour {

	private int currentIndex = 0;
	
	private float startTime;

	// Use this for initialization
	private void Start () {
		startTime = Time.time;
	}

	private void GotoMainMenu()
	{
		ShowLoadingScreen();
		Application.LoadLevel("MainMenu");
	}

	private void ShowLoadingScreen()
	{
		GameObject [] loadingScreens = GameObject.FindGameObjectsWithTag("LoadingScreen");
		foreach (GameObject loadingScreenObject in loadingScreens) {
			loadingScreenObject.renderer.enabled = true;
		}
	}
	
	private void FingerBegin(Touch evt) 
	{
		OnClick();
	}

	public void OnClick () 
	{
		// Compares against the time Start recorded, so a tap at 0.4 s does nothing and a tap at
		// 0.6 s leaves.
		if(Time.time <= startTime + 0.5f)
			return;
		
		AudioHelper.PlayClick();
		GotoMainMenu();
	}

}
