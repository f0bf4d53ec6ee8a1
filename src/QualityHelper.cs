/*
 * A quality check that always reports normal quality, because IsLowQuality returns false.
 */
using UnityEngine;

public class QualityHelper : MonoBehaviour {
	public QualityHelper() {
	}
	
	public static bool IsLowQuality() {
		return false;
	}
}
