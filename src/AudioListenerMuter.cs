using UnityEngine;

/// <summary>
/// Keeps the global listener pause in step with the mute preference. It is rechecked every frame,
/// so toggling mute applies without a scene reload.
/// </summary>
public class AudioListenerMuter : MonoBehaviour {
	// Use this for initialization
    void Start()
    {
        bool isMuted = AudioHelper.IsMuted();
        AudioListener.pause = isMuted;
    }
	
	// Update is called once per frame
	void Update () {
        bool isMuted = AudioHelper.IsMuted();
        AudioListener.pause = isMuted;
	}
}
