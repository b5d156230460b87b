/*
 * Fills its GUIText by the level's score mode: a live stroke count fed by GameStats events under
 * StrokesPar, or a fixed stored best strokes or best time under the other two modes.
 */
using UnityEngine;

public class StrokesDisplay : MonoBehaviour
{
	public GUIText Caption;

	// Use this for initialization
	void Start ()
	{
		GetComponent<GUIText>().material.color = Color.white;
	}
	
	public void OnStrokesChanged(int strokes)
	{
		GetComponent<GUIText>().text = "" + strokes;
	}
	
	public void OnEnable()
	{
		var mode = GameStats.GetScoreModeP(Application.loadedLevel);
		switch (mode)
		{
			case ScoreMode.StrokesPar:
				Caption.text = "Strokes";
				GameStats.StrokesChanged += OnStrokesChanged;
				break;
				
			case ScoreMode.StrokesAttack:
				Caption.text = "Best";
				GetComponent<GUIText>().text = GameStats.GetLevelStrokesP(FLB.Best, Application.loadedLevel).ToString();
				break;
				
			case ScoreMode.TimeAttack:
				Caption.text = "Best";
				var bestTime = GameStats.GetLevelTimeP(FLB.Best, Application.loadedLevel);
				GetComponent<GUIText>().text = string.Format("{0:f2}", bestTime);
				break;
		}
	}
	
	public void OnDisable()
	{
		// Only StrokesPar subscribes, but removing the handler in every mode is harmless.
		GameStats.StrokesChanged -= OnStrokesChanged;
	}
}
