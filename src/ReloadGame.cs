/*
 * On iPhone, pausing the app destroys the intro music object and loads the SplashScreen scene. One
 * pause is skipped after the dashboard button sets its flag.
 */
using System;
using UnityEngine;

public class ReloadGame : MonoBehaviour {
	public ReloadGame () {
	}
	
	void OnApplicationPause(bool paused) {
		if(Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		}
		
		if(paused) {
			if(PlayerPrefs.GetInt(PlayerPrefStrings.OpenFeintClicked, 0) == 1) {
				// Clearing the flag means only the first pause after the click is skipped.
				PlayerPrefs.SetInt(PlayerPrefStrings.OpenFeintClicked, 0);
			    return;
			}
			
			
			
			if(IntroMusicScript.Instance != null && IntroMusicScript.Instance.gameObject!=null) {
				UnityEngine.Object.Destroy(IntroMusicScript.Instance.gameObject);
			}
			
			Application.LoadLevel("SplashScreen");
		}
	}
}
