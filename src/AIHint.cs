/*
 * Marker component that AIScript gathers as an aim target for one corner, with power, angle
 * spread, goal, ball types and ability chance tuned per marker.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIHint : MonoBehaviour
{
    public CornerPosition CornerPosition;
    public float powerAboveBelow;
    public float powerRange;
    public float angleRange;
    public int goalIndex;
    public List<BallType> IncludeTypes = new List<BallType>();
    public bool abilityUsageChanceSet;
    public int abilityUsageChance;
    public void OnDrawGizmos()
    {
        // The icon file is chosen by the integer value of CornerPosition, so each corner value
        // needs its own goalhintIcon image.
        Gizmos.DrawIcon(transform.position, "goalhintIcon" + ((int)CornerPosition).ToString() + ".png");
    }
}
