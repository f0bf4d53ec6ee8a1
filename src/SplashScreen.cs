using UnityEngine;

public class SplashScreen : MonoBehaviour {
	float CloseTime;
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f;
		// Marks the launch path for scripts that read StartLoad.
		PlayerPrefs.SetInt(PlayerPrefStrings.StartLoad, 1);
		
		float time = 0;
		if(PlatformInfo.GetPlatformType() == PlatformType.OpenFeint) {
			time = 1.5f;
		}
		
		// OpenFeint builds hold the splash 1.5 s; others load the menu on the first Update.
		CloseTime = Time.time + time;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time >= CloseTime) {
			Application.LoadLevel("MainMenu");
		}
	}
}
