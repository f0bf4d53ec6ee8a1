/*
 * Tracks the balls from the last split and reports when two hits into holes have been counted.
 * SplitOccurred resets the count and records the new balls.
 */
using System;
using System.Collections.Generic;

public class SplitInGoalHelper {
	List<UnityEngine.GameObject> lastObjectSplit = new List<UnityEngine.GameObject>();
	int lastObjectSplitCount;
	
	internal bool InHole(UnityEngine.GameObject gameObject) {
		if(!lastObjectSplit.Contains(gameObject)) {
			return false;
		}
		
		// This counts calls, not distinct balls, so the same ball passed twice also reaches 2.
		lastObjectSplitCount++;
		return true;
	}
	
	internal bool AreBothInHole() {
		// The count must be exactly 2. A third hit makes it 3, which stays false until Reset.
		if(lastObjectSplitCount != 2) {
			return false;
		}
		Reset();
		
		return true;
	}
	
	internal void Reset() {
	    lastObjectSplitCount = 0;
	    lastObjectSplit.Clear();
	}

	internal void SplitOccurred(List<UnityEngine.GameObject> newBalls) {
		Reset();
		lastObjectSplit.AddRange(newBalls);
	}
}
