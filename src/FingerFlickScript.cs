/*
 * Flick hint for a human-controlled corner. While the match runs and no one has won, it replays
 * the finger animation whenever too long passes without a squid leaving the area. The wait is 3 s
 * before the first LeftArea call, 10 s after one or two, and 15 s after that.
 */
using UnityEngine;

public class FingerFlickScript : MonoBehaviour
{
    private float lastLeftAreatime;

    private SquidFlick squidFlick;

    bool firstTime = true;
    private int leftAreaCount;
    public AIScript aiScript;

    // Use this for initialization
    private void Start()
    {
        squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
    }

    private void AnimationFinished()
    {
        renderer.enabled = false;
    }

    // Update is called once per frame
    private void Update()
    {
        // Under AI control the method returns without touching the renderer.
        if (aiScript.gameObject.active)
        {
            return;
        }

        if (squidFlick == null ||
            !squidFlick.GameTrulyStarted() ||
            squidFlick.winningTeam != -1)
        {
            renderer.enabled = false;
            return;
        }

        if (firstTime)
        {
            // The timer starts at the first running frame, not at scene load.
            lastLeftAreatime = Time.time;
        }

        DoFlickHelp();

        firstTime = false;
    }

    private void DoFlickHelp()
    {
        var timeBetween = 15f;
        if (leftAreaCount == 0)
        {
            timeBetween = 3f;
        }
        else if (leftAreaCount < 3)
        {
            timeBetween = 10f;
        }

        if (Time.time > (lastLeftAreatime + timeBetween))
        {
            renderer.enabled = true;
            animation.Play();
            // Resetting here repeats the hint at the same interval if the player stays idle.
            lastLeftAreatime = Time.time;
        }
    }

    internal void LeftArea()
    {
        leftAreaCount++;
        // Each launch both lengthens the interval and restarts the wait.
        lastLeftAreatime = Time.time;
    }
}
