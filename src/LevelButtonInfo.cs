/*
 * Serializable holder of the level number for one carousel button, so an array of them can be set
 * as a field of the level chooser.
 */
using System;

[Serializable]
public class LevelButtonInfo
{
	public int LevelNum;
}
