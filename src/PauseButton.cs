/*
 * A button that asks SquidFlick to toggle pause when tapped. GameOver hides it.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour, IClickable {
	
	SquidFlick squidFlick;
	
	// Use this for initialization
	void Start () {
		squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void FingerBegin(Touch evt) {
		OnClick();
	}
	
	#region IClickable implementation
	public void OnClick () {
		// The pause is not toggled when ShowMenu returns false.
		if(!squidFlick.ShowMenu()) {
			return;
		}
		squidFlick.PlayPause();
	}
	
	
	
	#endregion

	internal void GameOver() {
		renderer.enabled = false;
	}
}
