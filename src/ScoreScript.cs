using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a corner's real score plus the lagging score shown once each pop-up lands.
/// </summary>
public class ScoreScript : MonoBehaviour {
	//which corner is the score registered for
	
	public int Team {
		get {
			return transform.parent.GetComponent<CornerManager>().Team;
		}
	}
	
	public int Score;
	//how many points are visible to the user
	public int visibleScore;
	//list of times when each point becomes visible
	List<float> addPointsTime = new List<float>();
	
	// Use this for initialization
	void Start () {
	}
	
	public void AddPoint() {
		Score++;
		// The point shows when its pop-up animation ends.
		addPointsTime.Add(Time.time + ScoreAnimation.endTime);
	}
	
	// Update is called once per frame
	void Update () {
		// Only one point is revealed per frame; break is needed because removing from the list
		// mid-foreach would throw.
		foreach(float t in addPointsTime) {
			if(Time.time > t) {
				visibleScore++;
				addPointsTime.Remove(t);
				break;
			}
		}
		
		
		//if this has a text mesh, update the remaining score
		
		
		TextMesh tm = GetComponent<TextMesh>();
		if(tm != null) {
		    tm.text = visibleScore.ToString();
		}
		
		if(Underline!=null) {
			// Underline marks 6 and 9 so they can be told apart.
			bool show = visibleScore == 6 || visibleScore == 9;
			Underline.renderer.enabled = show;
		}
	}
	
	public GameObject Underline;
}
