/*
 * Tutorial finger animation for the ability button. Show activates the object and schedules the
 * start delayTime seconds ahead, and Update plays both finger animations once that time passes.
 * Everything is hidden 1.5 seconds after the start, when the game is neither running nor in its
 * intro, or once a team has won.
 */
using UnityEngine;

public class FingerAbility : MonoBehaviour
{
    public GameObject FingerJoinAnim;
    public GameObject FingerPressAnim;

    private float actualTimeToStart;
    private bool animPlayed;
    private bool showing;

    private SquidFlick squidFlick;

    // Use this for initialization

    public void Start()
    {
        FingerJoinAnim.renderer.enabled = false;
        FingerPressAnim.renderer.enabled = false;

        squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
    }

    // Update is called once per frame
    private void Update()
    {
        // The intro counts as running, so the hint is not hidden during it.
        var gameRunning = squidFlick.GameRunning || squidFlick.introSequence;

        if (!animPlayed && Time.time > actualTimeToStart)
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

        if (Time.time > actualTimeToStart + 1.5f || !gameRunning || squidFlick.winningTeam != -1)
        {
            // force deactivates the object even if Show was never called, so Update stops until
            // the next Show.
            Hide(true);
            animPlayed = false;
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

    internal void Show(float delayTime)
    {
        // Repeated Show calls while showing do not push the start time back.
        if (showing)
        {
            return;
        }

        showing = true;
        gameObject.active = true;
        actualTimeToStart = Time.time + delayTime;
    }
}
