/*
 * Drags the current squid with touch input inside its corner's launch circle and flicks it with
 * physics on release. FingerBegin, FingerMove and FingerEnd or FingerCancel feed StartMove, DoMove
 * and DoEnd, which first check that the game is running and the squid's BallInfo reports it inside
 * both areas. DoMove records each frame's displacement in lastMoves, and ReleaseChicken turns the
 * average of the latest entries into a launch velocity. A drag loop sound follows the finger.
 * TurnOff sets a flag that blocks all of this, and nothing here clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class BallMoverNew : MonoBehaviour
{
	public GameObject currentSquid;
	public CornerManager cornerManager;

	public SphereCollider LaunchArea
	{
		get { return cornerManager.launchCollider; }
	}
	
	public BoxCollider MainField
	{
		get { return cornerManager.gameField; }
	}
	
	public BallCreator BallCreator
	{
		get { return cornerManager.ballCreator; }
	}

	public AbilityActivation abilityActivator
	{
		get { return cornerManager.abilityActivator; }
	}

	/// <summary>
	/// Per-frame displacements of the squid since the last StartMove; only the newest three are
	/// used for the launch velocity.
	/// </summary>
	List<Vector3> lastMoves;
	/// <summary>
	/// Touches that began here, matched by fingerId so that only those fingers can drag.
	/// </summary>
	List<Touch> touches;
	/// <summary>
	/// True between a successful StartMove and the release in ReleaseChicken.
	/// </summary>
	bool moving;
	SquidFlick squidFlick;
	private bool disabled;
	private bool soundDisabled;

	// Use this for initialization
	void Start ()
	{
		lastMoves = new List<Vector3> ();
		touches = new List<Touch> ();

		squidFlick = GameObject.FindGameObjectWithTag ("SquidFlick").GetComponent<SquidFlick> ();

		if (QualityHelper.IsLowQuality ())
		{
			soundDisabled = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (disabled)
			return;

		if (audio != null && !soundDisabled)
		{
			// When the clip is within one frame of its end, the next drag clip is chosen; team is
			// -1 if there is no squid or it has no BallInfo.
			if (audio.time > audio.clip.length - Time.deltaTime)
			{
				int team = -1;
				if (currentSquid != null && currentSquid.GetComponent<BallInfo>() != null)
				{
					team = currentSquid.GetComponent<BallInfo>().Team;
				} 
				audio.clip = squidFlick.GetRandomDrag(team);
			}
			
			// The drag sound plays only while a drag is active and the latest move is longer than
			// 0.1 units, and pauses as soon as either stops.
			if (IsFingerMoving () && !audio.isPlaying && moving)
			{
				AudioHelper.PlayAudio(audio);
			}
			else if (audio.isPlaying && (!IsFingerMoving () || !moving))
			{
				audio.Pause();
			}
		}
	}
	
	bool IsFingerMoving()
	{
		if (lastMoves.Count == 0)
		{
			return false;
		}
		return lastMoves [lastMoves.Count - 1].magnitude > 0.1f;
	}
	
	public void StartMove(Vector3 worldPos)
	{
		if (disabled)
			return;

		if (currentSquid == null)
		{
			return;
		}

		if (!squidFlick.GameRunning)
		{
			return;
		}

		// Snaps the squid under the finger at its own height and clears the move history, but only
		// if it has a rigidbody.
		worldPos = ClampWorldPos(worldPos);

		BallInfo ballInfo = currentSquid.GetComponent<BallInfo>();
		if (ballInfo == null || !ballInfo.IsInArea || !ballInfo.InMainArea)
		{
			return;
		}
		
		BallCreator.MovedNewObject ();
		
		if (currentSquid.transform.rigidbody)
		{
			worldPos.y = currentSquid.transform.position.y;
			currentSquid.transform.position = worldPos;
			lastMoves.Clear ();
		}
		
		squidFlick.PlayAudioTouch (ballInfo.Team);

		if (audio != null && !soundDisabled)
		{
			AudioHelper.PlayAudio(audio);
		}
		
		moving = true;
	}

	/// <summary>
	/// Steps the squid toward the finger, at most MaxSpeed times deltaTime per frame. For example,
	/// MaxSpeed 300 at 0.02 s allows 6 units. A point outside the launch circle or the field bounds
	/// releases the squid at once, using the raw finger delta as its last move.
	/// </summary>
	public void DoMove(Vector3 worldPos)
	{
		if (disabled)
		{
			cornerManager.FlashCross();
			return;
		}

		if (currentSquid == null || !moving)
		{
			return;
		}

		if (!squidFlick.GameRunning)
		{
			return;
		}

		BallInfo ballinfo = currentSquid.GetComponent<BallInfo>();
		if (ballinfo == null || !ballinfo.IsInArea || !ballinfo.InMainArea)
		{
			return;
		}

		worldPos = ClampWorldPos(worldPos);
		
		Vector3 previousPos = currentSquid.transform.position;
		
		Vector3 position = new Vector3 (worldPos.x, currentSquid.transform.position.y, worldPos.z);
		Vector3 targetPos = LaunchArea.transform.position;
		float dist = (targetPos - position).magnitude;

		if (dist < LaunchArea.radius && MainField.bounds.Contains(position))
		{
			float maxSpeed = ballinfo.MaxSpeed;
			Vector3 move = position - currentSquid.transform.position;
			if (move.magnitude > maxSpeed * Time.deltaTime)
			{
				move.Normalize ();
				move *= Time.deltaTime * maxSpeed;
			}				
			move.y = 0.0f;
			currentSquid.transform.position += move;
		}
		else
		{
			lastMoves.Add (worldPos - previousPos);
			ReleaseChicken (true);
			return;
		}


		lastMoves.Add (currentSquid.transform.position - previousPos);
	}

	/// <summary>
	/// Limits x to -475 to 475 (512 minus the 37 border) and z to the camera's orthographic size
	/// less 37 on each side.
	/// </summary>
	private static Vector3 ClampWorldPos(Vector3 worldPos)
	{
		int borderSize = 37;
		float borderMax = 512;
		float borderMaxY = Camera.mainCamera.orthographicSize;
		worldPos.x = Mathf.Clamp(worldPos.x, -borderMax + borderSize, borderMax - borderSize);
		worldPos.z = Mathf.Clamp(worldPos.z, -borderMaxY + borderSize, borderMaxY - borderSize);
		return worldPos;
	}

	void FingerBegin (Touch evt)
	{
		if (disabled)
		{
			cornerManager.FlashCross();
			return;
		}
		
		Vector3 worldPos = Camera.main.ScreenToWorldPoint (new Vector3 (evt.position.x, evt.position.y, 5.0f));
		
		StartMove (worldPos);
		
		// StartMove runs on every touch, but each fingerId is stored only once.
		foreach (Touch t in touches)
		{
			if (t.fingerId == evt.fingerId)
			{
				return;
			}
		}
		touches.Add (evt);
	}
	void FingerMove (Touch evt)
	{
		if (disabled)
			return;

		bool found = false;
		foreach (Touch t in touches)
		{
			if (t.fingerId == evt.fingerId)
			{
				found = true;
			}
		}
		
		if (found)
		{
			Vector3 worldPos = Camera.main.ScreenToWorldPoint (new Vector3 (evt.position.x, evt.position.y, 5.0f));

			DoMove (worldPos);
		}
	}
	
	
	void FingerEnd (EndTouchInfo evt)
	{
		if (disabled)
			return;
		
		FingerEndOrCancel (evt);
	}
	
	void FingerCancel (EndTouchInfo evt)
	{
		if (disabled)
			return;
		
		// The cancelled touch's last position is applied as one more move before the release.
		Vector3 worldPos = Camera.main.ScreenToWorldPoint (new Vector3 (evt.touch.position.x, evt.touch.position.y, 5.0f));
		
		DoMove (worldPos);

		FingerEndOrCancel (evt);
	}


	void FingerEndOrCancel (EndTouchInfo evt)
	{
		if (disabled)
			return;

		DoEnd (evt.moved);

		// Removes from a copy because removing from touches while iterating it would throw.
		List<Touch> touchesCopy = new List<Touch> (touches);

		foreach (Touch t in touchesCopy)
		{
			if (t.fingerId == evt.touch.fingerId)
			{
				touches.Remove (t);
			}
		}
	}

	public void DoEnd(bool moved)
	{
		if (disabled)
			return;

		if (currentSquid == null)
		{
			return;
		}

		if (!squidFlick.GameRunning)
		{
			return;
		}

		BallInfo ballinfo = currentSquid.GetComponent<BallInfo>();
		if (ballinfo == null || !ballinfo.IsInArea || !ballinfo.InMainArea)
		{
			return;
		}
		
		ReleaseChicken (moved);
		
		// A touch that ended without moving is treated as a tap and activates the corner's
		// ability.
		if (!moved)
		{
			abilityActivator.ActivateAbility(true);
		}
	}

	/// <summary>
	/// Clears moving even when the release has no effect. The squid becomes non-kinematic with zero
	/// velocity, and if it has already left an area it keeps that zero velocity and false is
	/// returned.
	/// </summary>
	bool ReleaseChicken (bool moved)
	{
		if (disabled)
			return true;

		if (currentSquid == null)
		{
			return true;
		}

		Transform spawned = currentSquid.transform;
		moving = false;
		
		if (spawned != null && spawned.rigidbody != null && spawned.collider != null)
		{
			if (audio != null && !soundDisabled)
			{
				audio.Stop();
			}

			spawned.rigidbody.isKinematic = false;
			spawned.rigidbody.velocity = Vector3.zero;
			

			BallInfo ball = spawned.collider.GetComponent<BallInfo>();
			if (ball == null || !ball.IsInArea || !ball.InMainArea)
			{
				return false;
			}
			
			float deltaTime = Time.deltaTime;
			float deltaTimeInverse = 1.0f / deltaTime;
			
			Vector3 lastMove = GetLastMove (lastMoves);
			
			// Average displacement divided by the current frame time gives units per second; the
			// vertical part is dropped.
			Vector3 newVelocity = new Vector3(lastMove.x * deltaTimeInverse, 0.0f, lastMove.z * deltaTimeInverse);
			
			float mass = spawned.rigidbody.mass;

			int maxSpeed = 200;
			
			// Speed per unit of mass is capped at 200. For example, 600 at mass 2 gives 300, so it
			// is rescaled to 400.
			if (newVelocity.magnitude / mass> maxSpeed)
			{
				newVelocity.Normalize ();
				newVelocity *= maxSpeed * mass;
			}
			
			spawned.rigidbody.velocity = newVelocity;

			// Flicks faster than 10 make a sound at volume speed/1000, capped at 1.
			if (newVelocity.magnitude > 10.0f)
			{
				PlayAudio(Mathf.Min(newVelocity.magnitude / 1000.0f, 1.0f), ball);
			}			
		}
		
		
		return true;
	}
	
	Vector3 GetLastMove(List<Vector3> lastMoves)
	{
		Vector3 result = Vector3.zero;
		if (lastMoves.Count == 0)
		{
			return result;
		}
		
		// Averages up to the last three moves. The divisor is at least 1 because an empty list
		// returns zero before this point.
		int offset = Mathf.Max (0, lastMoves.Count - 3);
		
		for (int i=offset;i<lastMoves.Count;i++)
		{
			Vector3 lastMove = lastMoves[i];
			result += lastMove;
		}

		return result / (lastMoves.Count - offset);
	}
	

	void PlayAudio(float volume, BallInfo ballInfo)
	{
		if (disabled)
			return;

		squidFlick.PlayAudioFlick (volume, ballInfo.Team);

		ballInfo.PlayAudioFlick ();
	}

	/// <summary>
	/// Permanent for this component; every handler checks disabled first.
	/// </summary>
	internal void TurnOff()
	{
		disabled = true;
	}

}
