 /*
  * Spawns this corner's balls one at a time and paces them with a single timer. Update counts the
  * timer up while no ball is waiting to leave the launch area. Once the timer passes spawnEvery,
  * Update instantiates the prefab that GetNextRandom chose earlier, and PostCreate zeroes the
  * timer and sets the waiting flags. LeftArea clears waitingForLeave so counting resumes, records
  * the ball as lastObject and shows the ability button for its type. InHole and LastObjectDied can
  * push the timer forward so the next ball comes sooner.
  */
 using UnityEngine;
using System.Collections.Generic;

public class BallCreator : MonoBehaviour
{
	public List<GameObject> ObjectsToCreate;
	public List<Material> NextUnitMaterials;
	
	public float spawnEvery;

	public GameObject currentObject;
	public GameObject lastObject;
	
	public Material noAbility;
	public Material smallAbility;
	public Material mediumAbility;
	public Material largeAbiilty;
	
	public Material smallAbilityPressed;
	public Material mediumAbilityPressed;
	public Material largeAbiiltyPressed;

	private SquidFlick squidFlick;
	
	public CornerManager cornerManager;
	
	public int team { get { return cornerManager.Team; } }
	
	public AbilityActivation AbilityActivator { get { return cornerManager.abilityActivator; } }
	
	public FingerAbility fingerAbility;
	public AIScript aiScript
	{
		get { return cornerManager.aiScript; }
	}
	
	public BallMoverNew ballMoverNew { get { return cornerManager.ballMoverNew; } }
	
	public SphereCollider LaunchTriggerForBalls { get { return cornerManager.launchCollider; } }
	
	public BoxCollider GameField { get { return cornerManager.gameField; } }
	
	/// <summary>
	/// Reads 1 while timer is zero, which is the state PostCreate leaves until the new ball leaves
	/// the area. For example, timer 1.5 with spawnEvery 3 gives 0.5.
	/// </summary>
	public float NormalizedRespawnTime { get { return (timer == 0) ? 1.0f : timer/spawnEvery; } }
	
	private float timer;
	
	public bool waitingForStoppedOrAbility = false;
	public bool waitingForLeave = false;
	
	GameObject nextUnitType;
	NextBallGenerator nextBallGenerator;
	public GameObject flickHelper;
	
	int leftSinceAbilityActivated;
	List<int> previousBallTypes = new List<int>();
	
	SplitInGoalHelper splitInGoalHelper = new SplitInGoalHelper();
	
	// Use this for initialization
	void Start ()
	{
		squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
		
		nextBallGenerator = new NextBallGenerator();
		
		// Chooses the first prefab before any spawn, because Update instantiates nextUnitType
		// directly.
		GetNextRandom();
		
		// The corner-specific tilt is applied only on levels with non-zero gravity; otherwise the
		// existing rotation is kept.
		if (squidFlick.LevelGravity.magnitude != 0)
		{
			if (cornerManager.CornerTeam == squidFlick.BottomLeftTeam)
			{
				transform.localRotation = Quaternion.Euler(-20.0f, 70.0f, 90.0f);
			}
			else if (cornerManager.CornerTeam == squidFlick.BottomRightTeam)
			{
				transform.localRotation = Quaternion.Euler(-20.0f, 20.0f, -90.0f);
			}
			else if (cornerManager.CornerTeam == squidFlick.TopLeftTeam)
			{
				transform.localRotation = Quaternion.Euler(-20.0f, 20.0f, 90);
			}
			else if (cornerManager.CornerTeam == squidFlick.TopRightTeam)
			{
				transform.localRotation = Quaternion.Euler(-20.0f, 70.0f, -90.0f);
			}	
		}
		
		// Starting at spawnEvery makes the first ball appear after one frame of counting instead
		// of after a full interval.
		timer = spawnEvery;
	}
	
	public void SetSpawnEvery(float time)
	{
		spawnEvery = time;
		// Resetting the timer here has the same effect as in Start: the next spawn follows almost
		// at once.
		timer = spawnEvery;
	}
	
	void GetNextRandom()
	{
		int ballIndex = nextBallGenerator.NextBall;
		
		nextUnitType = ObjectsToCreate[ballIndex];
		previousBallTypes.Add(ballIndex);
	}
	
	public void StoppedOrAbilityFired()
	{
		waitingForStoppedOrAbility = false;
	}
	
	public void InHole(BallInfo ball)
	{
		// Tells the helper that this ball scored and learns whether both halves of a split are now
		// in.
		bool bothInHole = splitInGoalHelper.InHole(ball.gameObject);
		
		// Only the launched ball, or a completed split pair, changes the ability button and the
		// timer.
		if (ball.gameObject != lastObject && !bothInHole)
			return;
		
		AbilityActivator.Disabled = true;
		AbilityActivator.renderer.material = noAbility;
		
		if (ball.gameObject == currentObject || splitInGoalHelper.AreBothInHole())
		{
			int numTeams = squidFlick.GetNumTeams();
			// Example: spawnEvery 3, timer 0.4 and timePlus 1 give timer 2.4, so the next ball
			// comes about 0.6 s later. This keeps at least timePlus seconds of counting. With one
			// team timePlus is 0, and since timer never goes negative the timer jumps straight to
			// spawnEvery.
			int timePlus = ((numTeams == 1) ? 0 : 1);
			if (timer < timePlus)
			{
				timer = spawnEvery - (timePlus - timer);
			}
			else
			{
				timer = spawnEvery;
			}
		}
	}
	
	public void LastObjectDied(GameObject ball)
	{
		if (AbilityActivator != null)
			AbilityActivator.CharacterDied(ball);
		
		int numTeams = squidFlick.GetNumTeams();
		// In single-team play, the death of the current ball shortens the wait the same way InHole
		// does, with a fixed one-second minimum.
		if (ball.gameObject == currentObject && numTeams == 1)
		{
			int timePlus = 1;
			if (timer < timePlus)
			{
				timer = spawnEvery - (timePlus - timer);
			}
			else
			{
				timer = spawnEvery;
			}
		}
	}
	
	public void MovedNewObject()
	{
		if (lastObject != null)
		{
			BallInfo ball = lastObject.GetComponent<BallInfo>();
			if (ball != null)
			{
				ball.nextObjectMoving = true;
			}
		}
	}
	
	public void LeftArea(bool died)
	{
		if (flickHelper != null && flickHelper.GetComponent<FingerFlickScript>() != null)
			flickHelper.GetComponent<FingerFlickScript>().LeftArea();
		
		if (AbilityActivator != null)
			AbilityActivator.LeftArea();
		
		if (aiScript != null && aiScript.gameObject.active)
			aiScript.LeftArea(currentObject);
		
		// Lets Update resume counting toward the next spawn.
		waitingForLeave = false;
		
		if (currentObject != null && currentObject.rigidbody != null)
			currentObject.rigidbody.useGravity = true;
		
		// The ball that just left becomes lastObject, which InHole and MovedNewObject check.
		lastObject = currentObject;
		splitInGoalHelper.Reset();
		
		// A ball that died still updates lastObject and the split helper, but it does not count
		// toward the hint or show the ability button.
		if (died)
			return;
		
		leftSinceAbilityActivated++;
		// On the fifth leave since the last ability use, the finger hint is shown, but only while
		// the AI object is inactive.
		if (leftSinceAbilityActivated >= 5 && !aiScript.gameObject.active)
		{
			fingerAbility.Show(0.01f);
			leftSinceAbilityActivated = 0;
		}
		
		ShowAbilityButton();
	}
	
	void ShowAbilityButton()
	{
		if (AbilityActivator == null || currentObject == null)
			return;
		
		BallInfo ball = currentObject.GetComponent<BallInfo>();
		if (ball != null)
		{
			// Ball types other than these three keep the previous materials, yet the button is
			// still enabled.
			switch(ball.ballType)
			{
				case BallType.SmallGuy:
					AbilityActivator.GetComponent<Renderer>().material = smallAbility;
					AbilityActivator.ability = smallAbility;
					AbilityActivator.pressed = smallAbilityPressed;
					break;
				case BallType.MediumGuy:
					AbilityActivator.GetComponent<Renderer>().material = mediumAbility;
					AbilityActivator.ability = mediumAbility;
					AbilityActivator.pressed = mediumAbilityPressed;
					break;
				case BallType.LargeGuy:
					AbilityActivator.GetComponent<Renderer>().material = largeAbiilty;
					AbilityActivator.ability = largeAbiilty;
					AbilityActivator.pressed = largeAbiiltyPressed;
					break;
			}
			
			AbilityActivator.gameObject.active = true;
			AbilityActivator.Disabled = false;
			
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (squidFlick == null || !squidFlick.GameTrulyStarted())
		{
			return;
		}
		
		if (ObjectsToCreate == null || waitingForLeave)
			return;
				
		if (timer > spawnEvery)
		{
			// The -90 degree X turn is applied on top of this creator's rotation, which Start may
			// have tilted for the corner.
			GameObject clone = (GameObject)Instantiate(nextUnitType, transform.position, transform.rotation * Quaternion.Euler(-90, 0, 0));
			
			float range = 0.1f;
			Vector3 angularVelocity = new Vector3(Random.Range(-range, range), Random.Range(-range, range), Random.Range(-range, range));
			// Zero angular drag keeps the small random spin, up to 0.1 on each axis, from fading.
			clone.rigidbody.angularDrag = 0;
			clone.rigidbody.angularVelocity = angularVelocity;
			
			AbilityActivator.NextBallSpawned();
			
			if (aiScript != null && aiScript.enabled)
				aiScript.NewSquidSpawned(clone);
			
			BallInfo ballInfo = clone.GetComponent<BallInfo>();
			if (ballInfo != null)
			{
				ballInfo.InArea = true;
				squidFlick.AddBall(ballInfo);
				ballInfo.cornerID = cornerManager.cornerID;
			}
			
			if (currentObject != null)
			{
				BallInfo ball = currentObject.GetComponent<BallInfo>();
				if (ball != null)
				{
					// The outgoing current ball gets the game reference before currentObject is
					// replaced.
					ball.squidFlick = squidFlick;
				}
			}
			
			
			currentObject = clone;
			PostCreate(clone);
			
			// The next prefab is picked right after spawning, so it is ready for the following
			// interval.
			GetNextRandom();
		}
		else
		{
			timer += Time.deltaTime;
		}
	}
	
	public void PostCreate(GameObject obj)
	{
		if (ballMoverNew != null)
			ballMoverNew.currentSquid = obj;
		
		obj.rigidbody.centerOfMass = Vector3.zero;
		
		BallInfo ball = obj.GetComponent<BallInfo>();
		if (ball != null)
		{
			ball.Team = team;
			ball.BallCreator = this;
		}
		
		// A zero timer plus waitingForLeave holds spawning until LeftArea clears the flag.
		timer = 0;
		
		// StoppedOrAbilityFired clears this flag.
		waitingForStoppedOrAbility = true;
		waitingForLeave = true;
	}

	internal void AbilityActivated()
	{
		// Restarts the leave count that LeftArea uses to decide when to show the finger hint.
		leftSinceAbilityActivated = 0;
	}

	internal void SplitOccurred(List<GameObject> newBalls)
	{
		// Records the split halves so that InHole can wait until both have scored.
		splitInGoalHelper.SplitOccurred(newBalls);		
	}
}
