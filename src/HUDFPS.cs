using UnityEngine;

/// <summary>
/// Shows the average FPS over each updateInterval and colours it red below 10, yellow below 30,
/// green otherwise.
/// </summary>
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum; 	// FPS accumulated over the interval
	private int frames; 	// Frames drawn over the interval
	private float timeleft; 	// Left time for current interval

	void Start ()
	{
		// Needs a GUIText component; without one the script switches itself off.
		if( !guiText )
		{
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}

	void Update ()
	{
		timeleft -= Time.deltaTime;
		// Adds up per-frame FPS scaled by timeScale, so the shown value is the mean of the frame
		// rates, not frames divided by time. Example: 15 frames at 30 FPS give 450 / 15 = 30.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fpsTemp = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fpsTemp);
            guiText.text = format;

            if (fpsTemp < 10)
                guiText.material.color = Color.red;
            else if (fpsTemp < 30)
                guiText.material.color = Color.yellow;
            else
                guiText.material.color = Color.green;

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
	}
}
