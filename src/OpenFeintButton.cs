/*
 * A button that, on PlatformType.OpenFeint, records a click in PlayerPrefs and launches the
 * dashboard. Elsewhere it shows BuyNowMaterial and opens a fixed URL.
 */
using UnityEngine;

public class OpenFeintButton : MonoBehaviour {

	public bool isEnabled;
	
	public Material BuyNowMaterial;
	
	// Use this for initialization
	void Start () {
		isEnabled = true;
		if(PlatformInfo.GetPlatformType() != PlatformType.OpenFeint) {
			renderer.material = BuyNowMaterial;
		}
	}
	
	void FingerBegin(Touch evt) {
		if(!isEnabled) {
			return;
		}
		OnClick();
	}
	
	public void OnClick() {
		if(!renderer.enabled) {
			return;
		}
		
		if(PlatformInfo.GetPlatformType() == PlatformType.OpenFeint) {
			// ReloadGame reads this flag on the next app pause and skips one reload.
			PlayerPrefs.SetInt(PlayerPrefStrings.OpenFeintClicked, 1);
			OpenFeint.LaunchDashboard();
		}
		else {
			Application.OpenURL("http://itunes.apple.com/app/flick-buddies/id405424038?mt=8");
		}
	}
}
