/*
 * Runs the first level's tutorial fingers each frame. The bottom-left corner hint shows while the
 * play button is hidden and is hidden once it appears. The play-button hint shows only while the
 * play button is visible. Corners[0] is cached on the first Update and checked against the current
 * entry every frame.
 */
using UnityEngine;

public class Level1Helper : MonoBehaviour {

    public GameObject BottomLeftPress;
    public GameObject PlayButtonPress;
    public PlayButtonScript PlayButtonScript;

    private SquidFlick squidFlick;

    private CornerManager bottomLeftCorner;

    private bool firstUpdate = true;
    
    private void Start()
    {
        squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
    }

	// Update is called once per frame
	void Update () {
        if (firstUpdate)
        {
            bottomLeftCorner = squidFlick.Corners[0];
            firstUpdate = false;
        }

        var currentBottomLeftCorner = squidFlick.Corners[0];
        // If the cached corner, its addUser or the current Corners[0] is null, the bottom-left
        // hint is force-hidden.
        if (bottomLeftCorner != null && bottomLeftCorner.addUser != null && currentBottomLeftCorner != null)
        {

            if (PlayButtonScript != null && PlayButtonScript.IsVisible())
            {
                // A non-forced Hide is ignored unless the hint is showing, whereas the else branch
                // forces it.
                BottomLeftPress.GetComponent<FingerJoin>().Hide(false);
            }
            else
            {
                BottomLeftPress.GetComponent<FingerJoin>().Show();
            }
        }
        else
        {
            BottomLeftPress.GetComponent<FingerJoin>().Hide(true);
        }

        if (PlayButtonScript != null)
        {
            if (PlayButtonScript.IsVisible())
            {
                PlayButtonPress.GetComponent<FingerJoin>().Show();
            }
            else
            {
                PlayButtonPress.GetComponent<FingerJoin>().Hide(true);
            }
        }

	}

}
