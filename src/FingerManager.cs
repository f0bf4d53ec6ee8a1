using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends the touch messages: FingerBegin(Touch) to every object under a new touch, FingerMove(Touch)
/// to the same objects while it moves, and FingerEnd or FingerCancel(EndTouchInfo) when it lifts.
/// </summary>
public class FingerManager : MonoBehaviour
{
	private Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

	// Update is called once per frame
	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					Begin(touch);
					break;
				case TouchPhase.Moved:
					Move(touch);
					break;
				case TouchPhase.Ended:
					End(touch, "FingerEnd");
					break;
				case TouchPhase.Canceled:
					End(touch, "FingerCancel");
					break;
			}
		}
	}

	void Begin(Touch touch)
	{
		Finger finger = new Finger();
		finger.touch = touch;
		Ray ray = Camera.main.ScreenPointToRay(touch.position);
		foreach (RaycastHit hit in Physics.RaycastAll(ray, Mathf.Infinity))
		{
			finger.colliders.Add(hit.collider);
			hit.collider.SendMessage("FingerBegin", touch, SendMessageOptions.DontRequireReceiver);
		}
		fingers[touch.fingerId] = finger;
	}

	void Move(Touch touch)
	{
		Finger finger;
		if (!fingers.TryGetValue(touch.fingerId, out finger))
		{
			return;
		}
		finger.touch = touch;
		finger.moved = true;
		Send(finger, "FingerMove", touch);
	}

	void End(Touch touch, string message)
	{
		Finger finger;
		if (!fingers.TryGetValue(touch.fingerId, out finger))
		{
			return;
		}
		fingers.Remove(touch.fingerId);
		Send(finger, message, new EndTouchInfo(touch, finger.moved));
	}

	void Send(Finger finger, string message, object value)
	{
		foreach (Collider collider in finger.colliders)
		{
			// Objects destroyed since the touch began are skipped.
			if (collider != null)
			{
				collider.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
