/*
 * Join hint shown before a match: it plays the join and press finger animations StartTime seconds
 * after Start or Show, then hides them 1.5 s later. Level1Helper decides through Show and Hide
 * when this hint should appear.
 */
using UnityEngine;

public class FingerJoin : MonoBehaviour
{
    public GameObject FingerJoinAnim;
    public GameObject FingerPressAnim;
    public float StartTime;

    private float actualTimeToStart;
    private bool animPlayed;
    private bool showing;

    private SquidFlick squidFlick;

    // Use this for initialization

    public void Start()
    {
        actualTimeToStart = Time.time + StartTime;
        FingerJoinAnim.renderer.enabled = false;
        FingerPressAnim.renderer.enabled = false;

        squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
    }

    // Update is called once per frame
    private void Update()
    {
        var gameRunning = squidFlick.GameRunning || squidFlick.introSequence;

        // Never starts while the game is running or in its intro.
        if (!animPlayed && Time.time > actualTimeToStart && !gameRunning)
        {
            if (FingerJoinAnim != null && FingerJoinAnim.animation != null)
            {
                FingerJoinAnim.animation.Play();
            }

            if (FingerPressAnim != null && FingerPressAnim.animation != null)
            {
                FingerPressAnim.animation.Play();
            }

            FingerJoinAnim.renderer.enabled = true;
            FingerPressAnim.renderer.enabled = true;

            animPlayed = true;
        }

        if (Time.time > actualTimeToStart + 1.5f || gameRunning || squidFlick.winningTeam != -1)
        {
            // Hide(false) only deactivates after Show; otherwise the object stays active and the
            // next play moves 5 seconds later.
            Hide(false);
            animPlayed = false;
            // While the game runs this branch fires every frame, keeping the start time 5 seconds
            // ahead.
            actualTimeToStart = Time.time + 5f;
        }
    }

    internal void Hide(bool force)
    {
        if (!showing && !force)
        {
            return;
        }
        showing = false;
        FingerJoinAnim.renderer.enabled = false;
        FingerPressAnim.renderer.enabled = false;
        gameObject.active = false;

        animPlayed = false;
    }

    /// <summary>
    /// Only the first Show of a hidden hint resets the start time, so per-frame calls do not delay
    /// it.
    /// </summary>
    internal void Show()
    {
        if (showing)
        {
            return;
        }

        showing = true;
        gameObject.active = true;
        actualTimeToStart = Time.time + StartTime;
    }
}
