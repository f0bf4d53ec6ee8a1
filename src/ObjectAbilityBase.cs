using UnityEngine;

/// <summary>
/// Base for object abilities; TurnOn does nothing unless a subclass overrides it.
/// </summary>
public class ObjectAbilityBase : MonoBehaviour
{
	public bool TurnedOn;

	// Use this for initialization
	void Start()
	{
	
	}
	
	public virtual void TurnOn(bool on)
	{

	}
}
