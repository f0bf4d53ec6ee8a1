/*
 * Supplies two parallel four-entry colour tables indexed by team: full-strength colours, and
 * medium versions with each zero channel raised to 0.25. Each call builds new arrays, so callers
 * may change them freely.
 */
using UnityEngine;

public class TeamColours
{
	public static Color[] GetTeamColours() {
		Color[] ret = new Color[]{
				new Color(1.000f, 0.000f, 0.000f), //red
				new Color(0.000f, 0.000f, 1.000f), //  blue
				new Color(1.000f, 1.000f, 0.000f), // Yelow
				new Color(0.000f, 1.000f, 1.000f), // turqoise
		};
			
		return ret;
	}
	
	public static Color[] GetMediumTeamColours() {
		Color[] ret = new Color[]{
				new Color(1.000f, 0.25f, 0.25f), //red
				new Color(0.25f, 0.25f, 1.000f), //  blue
				new Color(1.000f, 1.000f, 0.25f), // Yelow
				new Color(0.25f, 1.000f, 1.000f), // turqoise
		};
			
		return ret;
	}
}
