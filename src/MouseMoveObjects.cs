/*
 * Lets a desktop mouse drag a ball inside its launch area and then flick it. A press clicks
 * AddUser and PauseButton objects and grabs a qualifying ball, holding it kinematic. Each frame
 * the ball moves toward the cursor within the launch areas and field. Releasing, or dragging out
 * of bounds, throws it with a force built from the last frame's movement.
 */
using UnityEngine;
using System;

public class MouseMoveObjects : MonoBehaviour
{
	private Transform chicken;
	public SphereCollider LaunchArea;
    public SphereCollider LaunchArea2;
	public BoxCollider MainField;
	public float MaxSpeed;
	
	private Vector3 offSet;
	private Vector3 lastMove;

	void Update()
	{
        if (Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.OSXEditor &&
            Application.platform != RuntimePlatform.WindowsPlayer &&
            Application.platform != RuntimePlatform.OSXPlayer &&
            Application.platform != RuntimePlatform.OSXWebPlayer &&
            Application.platform != RuntimePlatform.WindowsWebPlayer)
        {
            return;
        }

		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit[] hits;
			hits = Physics.RaycastAll(ray, Mathf.Infinity);
			foreach (RaycastHit tempHit in hits)
			{
                AddUser addUser = tempHit.collider.GetComponent<AddUser>();
                if (addUser != null)
                {
                    addUser.OnClick();
                }

                PauseButton pauseButton = tempHit.collider.gameObject.GetComponent<PauseButton>();
                if (pauseButton != null)
                {
                    pauseButton.OnClick();
                }


                
				BallInfo ballInfo = tempHit.collider.GetComponent<BallInfo>();
				// Only balls flagged in both the launch area and the main area can be grabbed; if
				// several qualify, the last hit wins.
				if (ballInfo == null || !ballInfo.IsInArea || !ballInfo.InMainArea)
					continue;
				
				{
					chicken = tempHit.transform;
					// offSet keeps the ball from snapping its centre to the cursor.
					offSet = chicken.position - ray.origin;

					if (chicken.rigidbody)
                    {
						// Kept kinematic while held so physics does not fight the direct position
						// changes.
						chicken.rigidbody.isKinematic = true;
                    }
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (!ReleaseChicken())
            {
				return;
            }
		}

		if (chicken)
		{
			Vector3 beginPos = chicken.position;
			Vector3 move = new Vector3(ray.origin.x + offSet.x, chicken.position.y, ray.origin.z + offSet.z);
			
			Vector3 dest1 = LaunchArea.transform.position;
            Vector3 dest2 = LaunchArea2.transform.position;
			float dist = (dest1 - move).magnitude;
            float dist2 = (dest2 - move).magnitude;
            dist = Mathf.Min(dist, dist2);
			
			// The nearer of the two launch centres is tested against LaunchArea's radius.
			bool inArea = (dist < LaunchArea.radius);
			
			bool inBounds = MainField.bounds.Contains(move);

            if (inArea && inBounds)
            {
                BallInfo ballInfo = chicken.collider.GetComponent<BallInfo>();
                if (ballInfo != null)
                {
                    // The drag step is capped at 0.1 / deltaTime per frame.
                    const float MaxDragStep = 0.1f;
                    Vector3 delta = move - chicken.position;
                    // Example at deltaTime 0.02: the limit is 5 units, so a 10-unit delta is
                    // shortened to 5 along its direction.
                    if (delta.magnitude * Time.deltaTime > MaxDragStep)
                    {
                        delta.Normalize();
                        delta *= MaxDragStep/Time.deltaTime;
                    }

                    chicken.position += delta;
                }
                else
                {
                    chicken.position = move;
                }
            }
            else
            {
				// Dragging out of the area or the field throws the ball at once with the last
				// frame's movement.
				ReleaseChicken();
                return;
            }

			Vector3 endPos = chicken.position;
			Vector3 moveDelta = endPos - beginPos;
			// Only the real per-frame displacement is kept, and ReleaseChicken turns it into the
			// throw force.
			lastMove = moveDelta;
		}
	}
	
	private bool ReleaseChicken()
	{
		if (chicken != null && chicken.rigidbody)
		{
			chicken.rigidbody.isKinematic = false;
			chicken.rigidbody.velocity = Vector3.zero;

			BallInfo ballInfo = chicken.collider.GetComponent<BallInfo>();
			if (ballInfo == null || !ballInfo.IsInArea || !ballInfo.InMainArea)
			{
				chicken = null;
				return false;
			}

			float mass = chicken.rigidbody.mass;
			float tempDelta = Time.deltaTime;
			// Example: mass 1, deltaTime 0.02 and lastMove.x 0.1 give speedMult 1500 and an x
			// force of 150, which is then capped so force divided by mass is at most MaxSpeed.
			float speedMult = 1.0f * 30 * mass / tempDelta;
			Vector3 addTemp = new Vector3(lastMove.x * speedMult, 0, lastMove.z * speedMult);
			if (addTemp.magnitude/mass > MaxSpeed)
			{
				addTemp.Normalize();
				addTemp *= MaxSpeed*mass;
			}
			chicken.rigidbody.AddForce(addTemp);
		}
		
		chicken = null;
		return true;
	}
}
