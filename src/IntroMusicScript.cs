/*
 * Keeps one music object alive across scene loads and plays it while unmuted. Once any scene
 * outside the listed menu scenes is loaded, it fades the music out over two seconds and destroys
 * the object.
 */
using UnityEngine;

public class IntroMusicScript : MonoBehaviour
{
	private const float FadeOutTime = 2.0f;

	private float? fadeTime = null;
	private float? startTime = null;

	private static IntroMusicScript instance = null;
	public static IntroMusicScript Instance
	{
		get
		{
			return instance;
		}
	}

    private float startPlayTime = FadeOutTime;
	void Awake()
	{
		// A second copy, such as one from reloading a menu scene, destroys itself so only the
		// first instance plays.
		if (instance != null && instance != this)
		{
			Object.Destroy(gameObject);
			return;
		}
		
		instance = this;
		Object.DontDestroyOnLoad(gameObject);

        if (!AudioHelper.IsMuted())
        {
            startTime = startPlayTime + Time.time;
        }
	}

	// Update is called once per frame
	void Update()
	{
		string sceneName = Application.loadedLevelName;

		if (sceneName != "ClassicMenu" &&
            sceneName != "MainMenu" &&
            sceneName != "SoccerMenu" &&
            sceneName != "PuzzleMenu" &&
            sceneName != "Credits" &&
            sceneName != "Help")
		{
			if (!fadeTime.HasValue)
			{
				// Set once, on real time unaffected by Time.timeScale; returning to a menu
				// afterwards does not cancel the fade.
				fadeTime = FadeOutTime + Time.realtimeSinceStartup;
			}
		}
		
		if (fadeTime.HasValue)
		{
			float fadeAmount = Mathf.Max(fadeTime.Value-Time.realtimeSinceStartup, 0);
			if (audio != null)
			{
				// Example: 0.5 s left of the 2 s fade gives volume 0.25.
				audio.volume = fadeAmount / FadeOutTime;
			}
		}
		
		if (fadeTime.HasValue)
		{
			if (Time.realtimeSinceStartup > fadeTime.Value)
			{
				Object.Destroy(gameObject);
				return;
			}
		}


        if (!AudioHelper.IsMuted())
        {

            if (!startTime.HasValue)
            {
                startTime = startPlayTime + Time.time;
            }
        }


        if (!AudioHelper.IsMuted() && !audio.isPlaying)
        {
            audio.Play();
        }
	}



}
