/*
 * Ball sizes numbered 0 to 2, with None set to -1 outside that range.
 */
using UnityEngine;

public enum BallType
{
    None = -1,
    SmallGuy = 0,
    MediumGuy = 1,
    LargeGuy = 2
}
