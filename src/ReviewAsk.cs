using UnityEngine;


/// <summary>
/// On Start, asks for a review if ReviewRequestBinding says the time has come.
/// </summary>
public class ReviewAsk: MonoBehaviour {

	// Use this for initialization
	void Start () {
        // See if we need to ask for a review.  If so, ask ;-)
        if (ReviewRequestBinding.shouldAsk()) {
            ReviewRequestBinding.askReview();
        }
	}
	
}
