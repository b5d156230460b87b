/*
 * Shows one running figure chosen by the level's score mode: points under StrokesPar, strokes
 * under StrokesAttack, seconds under TimeAttack. Enabling sets the caption and subscribes to the
 * matching GameStats event, and disabling unsubscribes from all three.
 */
using UnityEngine;

public class ScoreDisplay : MonoBehaviour
{
	public GUIText Caption;

    // Use this for initialization
    void Start()
    {
		GetComponent<GUIText>().material.color = Color.white;
    }
	
	public void OnScoreChanged(int score)
	{
		GetComponent<GUIText>().text = "" + score;
	}
	
	public void OnStrokesChanged(int strokes)
	{
		GetComponent<GUIText>().text = strokes.ToString();
	}
	
	public void OnTimeChanged(float time)
	{
		// Two decimal places, so a time of 7.5 shows as 7.50.
		GetComponent<GUIText>().text = string.Format("{0:f2}", time);
	}
	
	void OnEnable()
	{
		Debug.Log("'ScoreDisplay' enabling");
		
		ScoreMode mode = GameStats.GetScoreModeP(Application.loadedLevel);
		// A mode outside these three leaves the caption unchanged and subscribes nothing.
		switch (mode)
		{
			case ScoreMode.StrokesPar:
				Caption.text = "Score";
				GameStats.ScoreChanged += OnScoreChanged;
				break;
			
			case ScoreMode.StrokesAttack:
				Caption.text = "Strokes";
				GameStats.StrokesChanged += OnStrokesChanged;
				break;
				
			case ScoreMode.TimeAttack:
				Caption.text = "Time";
				GameStats.TimeChanged += OnTimeChanged;
				break;
		}
	}
	
	void OnDisable()
	{
		Debug.Log("'ScoreDisplay' disabling");
		
		GameStats.StrokesChanged -= OnStrokesChanged;
		GameStats.ScoreChanged -= OnScoreChanged;
		GameStats.TimeChanged -= OnTimeChanged;
	}
}
