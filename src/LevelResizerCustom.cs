/*
 * Per-object z offset that LevelResizer subtracts from that object's resize move.
 */
using UnityEngine;

public class LevelResizerCustom : MonoBehaviour {

	public Vector3 resizeDelta;
}
