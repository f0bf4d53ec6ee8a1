using UnityEngine;

/// <summary>
/// Every method here is empty, so the calls do nothing.
/// </summary>
public class PlayerPositions {
	public static void SetupPlayerPositions() {
	}
	
	public static void SavePlayerPositions() {
	}
	
	public static void ClearPlayerPosition() {
	}
}
