/*
 * Corner owners None and Player0 to Player4; Off aliases None, so both are 0.
 */
using UnityEngine;

public enum CornerTeam
{
    None,
    Player0,
    Player1,
    Player2,
    Player3,
    Player4,
    Off = None
}
