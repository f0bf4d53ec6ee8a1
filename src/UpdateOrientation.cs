using UnityEngine;

public class UpdateOrientation : MonoBehaviour
{
	private DeviceOrientation previousOrientation = DeviceOrientation.Unknown;
	
	void Update () {
		FixOrientation();
	}
		
	void FixOrientation()
	{
		var orientation = Input.deviceOrientation;
		// The camera turns only on a change to a landscape orientation. Other orientations leave
		// it unchanged but are still recorded.
		if (orientation != previousOrientation)
		{
			// Do anything that needs doing only when orientation changes
			if(orientation == DeviceOrientation.LandscapeLeft)
			{
				// Our setting
				Camera.mainCamera.transform.rotation = Quaternion.Euler(90, 180, 0);
			} else if(orientation == DeviceOrientation.LandscapeRight)
			{
				// Default for device
				Camera.mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
			}
			
			previousOrientation = orientation;
		}
	}
	
	
}
