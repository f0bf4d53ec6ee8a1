/*
 * Per-corner controller that links one player's ball creator, launch area, mover, AI and ability,
 * and draws that corner's respawn and score dials. Each frame it rotates the dials and shows or
 * hides the cross. SetActive toggles the corner's objects; an inactive corner can be given to the
 * AI, which disables its touch mover, and GameOver shows the corner's result.
 */
using UnityEngine;
using System.Collections.Generic;

public class CornerManager : MonoBehaviour
{
	public BallCreator ballCreator;
	public GameObject corner;
	public SphereTrigger launchArea;
	public SphereCollider launchCollider;
	public SquidFlick squidFlick;

	public AIScript aiScript;
	public AbilityActivation abilityActivator;
	public BallMoverNew ballMoverNew;

	public List<Material> TeamColours = new List<Material> ();
	
	public BoxCollider gameField;
	
	public GameObject timerFull;
	public GameObject timerEmpty;

	public GameObject scoreFull;
	public GameObject scoreEmpty;
	
	public GameObject rotatePointTimer;
	public GameObject rotatePointScore;
	public ScoreScript scoreScript;

	public GameObject winTeamImage;
	public GameObject winTeamText;
	public GameObject winCornerCircle;
	
	public AddUser addUser;
	
	public Material CornerWinMaterial;
	public Material CornerLoseMaterial;
	public List<Material> CornerTeamWinMaterials = new List<Material>();
	public GameObject UnderlineEnd;

	public CornerTeam CornerTeam;
	public int cornerID;
	public int Team;
	/// <summary>
	/// Set by SetActive and used by AddAIIfNeeded to skip corners that are already in play.
	/// </summary>
	bool activated;

	public GameObject Cross;
	
	public bool AIActive
	{
		get { return aiScript.gameObject.active; }
	}
	
	void Start()
	{
		squidFlick = GameObject.FindGameObjectWithTag ("SquidFlick").GetComponent<SquidFlick> ();
		gameField = GameObject.FindGameObjectWithTag("MainFieldTrigger").GetComponent<BoxCollider>();
		abilityActivator.gameObject.active = false;
		
		FindAddUserFromChildren ();
	}
	
	public void FindAddUserFromChildren()
	{
		foreach (Transform child in transform)
		{
			AddUser addUser = child.GetComponent<AddUser>();
			if (addUser != null)
			{
				this.addUser = addUser;
				return;
			}
		}
	}
	
	void Update()
	{
		UpdateRespawnTimer ();

		UpdateScore ();
		
		UpdateHideCross ();
	}

	/// <summary>
	/// Null means the cross is hidden; otherwise it stays visible until this time.
	/// </summary>
	private float? hideCrossTime;
	void UpdateHideCross()
	{
		if (hideCrossTime == null)
		{
			Cross.renderer.enabled = false;
			return;
		}
		else if (hideCrossTime != null && Time.time > hideCrossTime)
		{
			// On the frame the time expires the cross is still shown, and it is hidden from the
			// next frame on.
			hideCrossTime = null;
		}
		
		Cross.renderer.enabled = true;
	}
	
	void UpdateRespawnTimer()
	{

		float normalTime = ballCreator.NormalizedRespawnTime;
		
		// A fully elapsed respawn (1) gives no turn; 0 turns the pointer -90 degrees.
		float rotation = (1.0f - normalTime) * -90.0f;

		if (rotatePointTimer != null)
		{
			rotatePointTimer.transform.localRotation = Quaternion.Euler (270.0f, 180.0f + rotation, 0.0f);
		}
	}
	
	void UpdateScore()
	{
		// The dial turns from -90 degrees at score 0 to 0 at 21. For example, score 7 gives 2/3
		// and -60 degrees.
		float normalTime = 1.0f - scoreScript.Score / 21.0f;
		
		float rotation = normalTime * -90.0f;
		
		if (rotatePointScore != null)
		{
			rotatePointScore.transform.localRotation = Quaternion.Euler (0.0f, rotation, 0.0f);
		}
	}

	public void SetActive(bool active)
	{
		ballCreator.gameObject.active = active;
		corner.gameObject.active = active;
		launchArea.gameObject.active = active;
		launchCollider.gameObject.active = active;
		timerFull.gameObject.active = active;
		abilityActivator.gameObject.active = active;

		activated = active;
	}

	/// <summary>
	/// Only inactive corners get an AI; touch control is turned off so the AI alone moves the ball.
	/// </summary>
	public void AddAIIfNeeded()
	{
		if (activated)
		{
			return;
		}

		SetActive (true);
		ballMoverNew.TurnOff();
		aiScript.gameObject.active = true;
	}

	internal void AddPlayer()
	{
		if (addUser == null)
		{
			return;
		}
		addUser.OnClick();
	}

	internal void SetTeam(int team)
	{
		Team = team;
		// team indexes TeamColours directly and must be within its range.
		rotatePointTimer.renderer.material = TeamColours[team];
	}

	internal void GameOver()
	{
		bool winning = squidFlick.winningTeam == Team;
		winTeamImage.renderer.material = CornerTeamWinMaterials[Team];
		winTeamImage.renderer.enabled = true;
		
		if (winning)
		{
			winTeamImage.animation.Play();
		}
		
		winTeamText.GetComponent<TextMesh>().text = scoreScript.Score.ToString();
		winTeamText.renderer.enabled = true;


		// The underline is shown only when the final score is exactly 6 or 9.
		if (scoreScript.Score == 6 || scoreScript.Score == 9)
		{
			UnderlineEnd.renderer.enabled = true;
		}

		winCornerCircle.renderer.material = winning ? CornerWinMaterial : CornerLoseMaterial;
		
		winCornerCircle.renderer.enabled = true;
	}

	internal void FlashCross()
	{
		if (Cross == null)
			return;

		// Ignored until the game has truly started; after that the cross shows for one second.
		if (!squidFlick.GameTrulyStarted ())
		{
			return;
		}

		Cross.renderer.enabled = true;
		hideCrossTime = Time.time + 1.0f;
	}

}
