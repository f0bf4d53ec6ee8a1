/*
 * Shows the 3, 2, 1 and start images for this corner and plays the matching sounds as the shared
 * intro time changes. Corners run by the AI skip it, leaving the renderer as it was.
 */
using UnityEngine;
using System.Collections.Generic;

public class Countdown : MonoBehaviour
{
	SquidFlick squidFlick;
	public List<Material> Materials;
	public CornerManager cornerManager;
	int lastFrameTime;
	
	// Use this for initialization
	void Start ()
	{
		squidFlick = GameObject.FindGameObjectWithTag ("SquidFlick").GetComponent<SquidFlick> ();
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (cornerManager.aiScript.gameObject.active)
		{
			return;
		}

		Material material = null;
		int time = -1;

		// Materials holds 1, 2, 3 at indices 0 to 2 and the start image at 3.
		switch (squidFlick.IntroSequenceTime) {
		case "3":
			material = Materials [2];
			time = 3;
			break;
		case "2":
			material = Materials [1];
			time = 2;
			break;
		case "1":
			material = Materials [0];
			time = 1;
			break;
		default:
			// The start image shows for one second after startGameTime and is moved to y -150.
			if (squidFlick.startGameTime != null &&
			    Time.time < squidFlick.startGameTime + 1.0f)
			{
				material = Materials [3];
				transform.position = new Vector3 (transform.position.x, -150.0f, transform.position.z);
				time = 0;
			}
		
			break;
		}
	
		// A sound plays only on the frame the value changes, so each step sounds once; -1 means
		// nothing is shown.
		if (time != lastFrameTime)
		{
			if (time == 3)
			{
				squidFlick.PlayCountdown3 ();
			}
			else if (time == 2 || time == 1)
			{
				squidFlick.PlayCountdown21 ();
			}
			else if (time == 0)
			{
				squidFlick.PlayCountdownStart ();
			}
		}
		
		lastFrameTime = time;
		
		if (material != null)
		{
			renderer.enabled = true;
			renderer.material = material;
		}
		else
		{
			renderer.enabled = false;
		}
	}
}
