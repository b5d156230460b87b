/*
 * Appends the user's total points to the label's initial text. Awake saves that text before Start
 * changes it.
 */
using UnityEngine;

public class TotalPoints: MonoBehaviour
{
    public GUIText Text;
    string _baseText;

    void Awake()
    {
        _baseText = Text.text;
    }

    // Use this for initialization
    void Start()
    {
        Text.text = _baseText + GameStats.UserTotalPointsP;
    }
}
