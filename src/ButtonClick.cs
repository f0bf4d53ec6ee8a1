/*
 * Menu button that plays a click, shows every LoadingScreen-tagged renderer, then loads
 * LevelToLoad; a touch start does the same as a click.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour
{
	public string LevelToLoad;
	
	void FingerBegin (Touch evt)
	{
		OnClick ();
	}
	
	public void OnClick()
	{
		AudioHelper.PlayClick ();
		
		ShowLoadingScreen ();
		
		Application.LoadLevel (LevelToLoad);
	}

	void ShowLoadingScreen()
	{
		GameObject[] loadingScreen = GameObject.FindGameObjectsWithTag("LoadingScreen");
		
		foreach (GameObject rend in loadingScreen)
		{
			rend.renderer.enabled = true;
		}
	}
}
