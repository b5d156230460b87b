/*
 * Shows the par stroke count only in StrokesPar levels; in any other mode it blanks both the value
 * and its caption.
 */
using UnityEngine;

public class SetPar : MonoBehaviour
{
	public GUIText ParCaption;

	// Use this for initialization
	void Start ()
	{
		ScoreMode mode = GameStats.GetScoreModeP(Application.loadedLevel);
		
		if (mode == ScoreMode.StrokesPar)
		{
			GetComponent<GUIText>().text = " " + GameStats.StrokesParS;
		}
		else
		{
			ParCaption.text = string.Empty;
			GetComponent<GUIText>().text = string.Empty;
		}
	}
}
