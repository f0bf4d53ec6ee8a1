/*
 * Marks the receiving end of a teleport pair; TeleportIn reads its transform and renderer.
 */
using UnityEngine;

public class TeleportOut : ObjectAbilityBase
{
}
