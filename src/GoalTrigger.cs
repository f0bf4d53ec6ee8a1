/*
 * Manages one goal in a per-team chain of goals. While visible it forwards every touch to the
 * touching object as an EnterTrigger message, and each frame it adds colliders queued in
 * JustEntered to their ball's enteredGoals. AddPoints spawns a flying score marker and adds a
 * point to each score of the ball's team. It then hides this goal and reveals the same-team goal
 * with the next GoalIndex, wrapping to 0. With disappearOnGoal, the goal also returns by itself
 * after disappearTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoalTrigger : MonoBehaviour
{
	public static class GoalTeams
	{
		public const CornerTeam BOTH = CornerTeam.None;
	}

	private SquidFlick squidFlick;

	public GameObject scoreObject;
	public GameObject goalPointer;
	public CornerTeam GoalTeam;
	public int GoalIndex;
	public bool disappearOnGoal = false;
	public float disappearTime;

	/// <summary>
	/// Null when no return is pending; otherwise the Time.time at which CheckForReappear shows the
	/// goal again.
	/// </summary>
	private float? reappearTime = null;

	public List<Collider> Colliders = new List<Collider>();
	public List<Collider> JustEntered = new List<Collider>();
	public List<Material> TeamColours = new List<Material>();
	public List<Material> TeamGoalColours = new List<Material>();

	/// <summary>
	/// Stays -1 until the pointer is first shown; the pointer hides 5 seconds after this time.
	/// </summary>
	private float showPointerTime = -1;
	private bool firstTimeShown = true;

	// Use this for initialization
	void Start()
	{
		squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();

		if (goalPointer != null)
		{
			goalPointer.renderer.enabled = false;
		}

		if (GoalTeam != CornerTeam.None)
		{
			// TeamGoalColours is indexed one below the team value; goals for both teams keep their
			// own material.
			renderer.material = TeamGoalColours[(int)(GoalTeam - 1)];
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Hidden goals have trigger colliders that balls pass through, and this check stops those
		// passes from counting.
		if (!renderer.enabled)
		{
			return;
		}

        GameObject obj = other.gameObject;
        obj.SendMessage("EnterTrigger", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	void OnCollisionEnter(Collision collision)
	{
		if (!renderer.enabled)
		{
			return;
		}
		
		Collider other = collision.collider;

		GameObject obj = other.gameObject;
		obj.SendMessage("EnterTrigger", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	void OnCollisionExit(Collision collision)
	{
	}

	// Update is called once per frame
	void Update()
	{
        // Goal 0 shows its pointer here once play starts; other goals get theirs from ShowGoal.
        if (squidFlick.GameTrulyStarted() &&
            this.showPointerTime == -1 &&
            GoalIndex == 0)
        {
            this.ShowPointer();
        }

        this.CheckForHidePointer();

		if (squidFlick.winningTeam != -1)
		{
			return;
		}
		RemoveDead();
		
		foreach (Collider tempObj in JustEntered)
		{
			if (tempObj == null)
				continue;
			
			BallInfo ballInfo = tempObj.GetComponent<BallInfo>();
			if (ballInfo == null)
				continue;
			if (ballInfo.enteredGoals.Contains(this))
				continue;
		
			ballInfo.enteredGoals.Add(this);
		}
		// Cleared each frame, so each entry queued before this point is handled once.
		JustEntered.Clear();

        CheckForReappear();
	}

    private void CheckForHidePointer()
    {
        if (this.showPointerTime != -1)
        {
            const float goalPointerTime = 5;

            if (Time.time > (this.showPointerTime + goalPointerTime) &&
                (this.goalPointer != null))
            {
                this.goalPointer.renderer.enabled = false;
            }
        }
    }

    private void CheckForReappear()
    {
        if (!this.reappearTime.HasValue ||
            this.reappearTime > Time.time)
        {
            return;
        }

        // Overlapping balls are killed before the goal turns solid around them.
        this.KillBallsWithinGoalArea();
        this.ShowGoal();

        this.reappearTime = null;
    }

	private void ShowPointer()
	{
		this.showPointerTime = Time.time;

		if (this.goalPointer != null)
		{
			this.goalPointer.renderer.enabled = true;
		}
	}
	
	public void AddPoints(BallInfo ballInfo, int numPoints)
	{
        if (!squidFlick.GameRunning)
        {
            return;
        }

		ScoreScript scoreTemp = squidFlick.teamScores[ballInfo.Team];
		if (scoreTemp != null)
		{
			// The marker starts 200 units above the ball, rotated -90 degrees about X from the
			// goal's rotation, and is destroyed after ScoreAnimation.endTime.
			GameObject scoreUi = (GameObject)Object.Instantiate(this.scoreObject, ballInfo.transform.position + Vector3.up*200.0f, transform.rotation * Quaternion.Euler(-90f, 0f, 0f));
            scoreUi.renderer.material = TeamColours[ballInfo.Team];

			Vector3 destination = squidFlick.scores[ballInfo.cornerID].transform.position;
			scoreUi.GetComponent<ScoreAnimation>().SetDestination(destination, transform.rotation);
			Object.Destroy(scoreUi, ScoreAnimation.endTime);
		}

        foreach (ScoreScript score in squidFlick.scores)
        {
            if (score == null || score.Team != ballInfo.Team)
            {
                continue;
            }

            score.AddPoint();
        }
		
		// The next goal is revealed first; CheckForDisappear may then also schedule this goal's
		// own return.
		CheckForNextGoal();
		CheckForDisappear();
	}

	private void CheckForDisappear()
	{
		if (!disappearOnGoal)
			return;
			
		reappearTime = Time.time + disappearTime;
		
		HideGoal();
	}

	private void CheckForNextGoal()
	{
		Object[] goalTriggers = GameObject.FindObjectsOfType(typeof(GoalTrigger));
		
		int ownIndex = GoalIndex;
		int maxIndex = 0;
		foreach (GoalTrigger tempTrigger in goalTriggers)
		{
			// maxIndex includes this goal. Example with same-team indices 0, 1, 2: scoring in 1
			// shows 2, and scoring in 2 wraps to 0. A lone goal 0 finds no match and stays shown.
			if (tempTrigger.GoalTeam == GoalTeam && tempTrigger.GoalIndex > maxIndex)
				maxIndex = tempTrigger.GoalIndex;
		}

		foreach (GoalTrigger tempTrigger in goalTriggers)
		{
			if (tempTrigger == this)
				continue;

			if (tempTrigger.GoalTeam != GoalTeam)
				continue;
			
			if (tempTrigger.GoalIndex == ownIndex+1
				|| (ownIndex==maxIndex && tempTrigger.GoalIndex==0 && ownIndex!=0))
			{
				HideGoal();
				tempTrigger.ShowNextGoal();
				return;
			}
		}
	}
	
	private void ShowNextGoal()
	{
		KillBallsWithinGoalArea();
		ShowGoal();
	}

	private void KillBallsWithinGoalArea()
	{
		Object[] balls = GameObject.FindObjectsOfType(typeof(BallInfo));
		foreach (BallInfo tempBall in balls)
		{
			if (!tempBall.collider.bounds.Intersects(this.collider.bounds))
				continue;
			
			tempBall.KilledByDestroyer();
		}
	}

	private void ShowGoal()
	{
		renderer.enabled = true;
		collider.isTrigger = false;
		
		if (firstTimeShown && GoalIndex != 0)
		{
			ShowPointer();
		}
		firstTimeShown = false;
		
		squidFlick.PlayGoalAppear();
	}
	
	private void HideGoal()
	{
		renderer.enabled = false;
		// A trigger collider lets balls pass through the hidden goal.
		collider.isTrigger = true;

		if (goalPointer != null)
		{
			goalPointer.renderer.enabled = false;
		}
	}

	private void RemoveDead()
	{
		// Loops over a copy because removing from Colliders inside its own foreach would throw;
		// destroyed colliders compare equal to null.
		List<Collider> copy = new List<Collider>(Colliders);
		foreach (Collider oldCollider in copy)
		{
			if (oldCollider == null
				|| !oldCollider.gameObject.active)
			{
				Colliders.Remove(oldCollider);
			}
		}
	}
}
