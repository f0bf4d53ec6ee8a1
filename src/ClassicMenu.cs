/*
 * Menu scene controller that resets the time scale, records whether this is the first game, and
 * plays the background animation after a delay. On a first game the animation starts two seconds
 * in; otherwise playAnimTime is already past, so the animation plays and the background is hidden
 * on the first Update.
 */
using UnityEngine;

public class ClassicMenu : MonoBehaviour
{
	public LevelsData LevelsData;

	private float playAnimTime;
	private bool firstTime;
	private bool animPlayed;

	void Start()
	{
		Time.timeScale = 1.0f;
		SetupStartGameFirstGame ();
		StopiPhoneRotation ();
		
		GameObject.FindGameObjectWithTag("Background").renderer.enabled = true;
		
		if (firstTime)
		{
			playAnimTime = Time.time + 2.0f;
		}
		else
		{
			playAnimTime = Time.time - 5.0f;
		}
		
		
		bool openfeint = PlatformInfo.GetPlatformType() == PlatformType.OpenFeint;
		
		Object[] objs = FindObjectsOfType(typeof(ObjectClicked));
		foreach (ObjectClicked obj in objs)
		{
			// Clickable objects get a 0.5 s pause time on the OpenFeint platform and 0.1 s
			// otherwise.
			obj.SetPauseTime(openfeint ? 0.5f : 0.1f);
		}
	}
	
	void Update()
	{
		if (Time.time > playAnimTime && !animPlayed)
		{
			GameObject.FindGameObjectWithTag("Background").animation.Play();
			animPlayed = true;
		}

		if (Time.time > playAnimTime + 1.0f)
		{
			GameObject.FindGameObjectWithTag("Background").renderer.enabled = false;
		}
	}
	
	static void StopiPhoneRotation()
	{
	}
	/// <summary>
	/// A StartLoad flag of 1 is consumed once, so only that launch counts as a first game.
	/// </summary>
	void SetupStartGameFirstGame()
	{
		if (PlayerPrefs.GetInt(PlayerPrefStrings.StartLoad) == 1)
		{
			PlayerPrefs.SetInt(PlayerPrefStrings.StartLoad, 0);
			PlayerPrefs.SetInt(PlayerPrefStrings.FirstGame, 1);
			firstTime = true;
		}
		else
		{
			PlayerPrefs.SetInt(PlayerPrefStrings.FirstGame, 0);
			firstTime = false;
		}
	}
	
}
