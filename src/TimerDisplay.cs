using UnityEngine;

public class TimerDisplay : MonoBehaviour
{
	private float _bestLevelTime;
	private float _lastLevelTime;

	// Use this for initialization
	void Start ()
	{
		if (GameStats.ScoringModeS != ScoreMode.TimeAttack)
		{
			gameObject.ExtSetActiveRecursively(false);
		}
		else
		{
			_bestLevelTime = GameStats.GetLevelTimeP(FLB.Best, Application.loadedLevel);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameStats.ScoringModeS != ScoreMode.TimeAttack)
		{
			// For some reason, didn't get disabled/enabled on application events.
			// Too early?  Adding to update so it gets disabled if not TA..
			gameObject.ExtSetActiveRecursively(false);
		}
		
		var time = GameStats.TheGameStats.LevelTime;
		GetComponent<GUIText>().text = "Time: " + string.Format("{0:f2}", time);
		
		if (time < _bestLevelTime)
		{
			GetComponent<GUIText>().material.color = Color.green;
		}
		else
		{
			GetComponent<GUIText>().material.color = Color.red;
		}
	}
}
