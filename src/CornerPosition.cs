/*
 * Corner slots numbered 0 to 3 clockwise from bottom-left, with None at -1.
 */
using UnityEngine;

public enum CornerPosition
{
    None = -1,
    BottomLeft = 0,
    TopLeft = 1,
    TopRight = 2,
    BottomRight = 3
}
