/*
 * Opens the Website address when tapped or clicked, ignoring null or empty values.
 */
using UnityEngine;

public class LinkClicked : MonoBehaviour
{
	public string Website;

	void FingerBegin(Touch evt)
	{
		OnClick();
	}

	public void OnClick()
	{
		if (string.IsNullOrEmpty(Website))
		{
			return;
		}
		
		Application.OpenURL(Website);
	}
}
