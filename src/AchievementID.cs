/*
 * Serializable record pairing an achievement type with two ID strings.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;

[System.Serializable]
public class AchievementID {
	public AchievementTypes Type;
	public string ID;
	public string AndroidID;
}
