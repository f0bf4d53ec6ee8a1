using UnityEngine;

/// <summary>
/// Switches off its particle object for good once the end game shows or when quality is low.
/// </summary>
public class GravityParticleScript : MonoBehaviour
{
	private SquidFlick squidFlick;

	// Use this for initialization
	void Start()
	{
		squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (squidFlick.ShowEndGame || QualityHelper.IsLowQuality())
		{
			gameObject.active = false;
			return;
		}
	}
}
