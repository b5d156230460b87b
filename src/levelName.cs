/*
 * Labels its GUIText with the loaded scene's name when it starts.
 */
using UnityEngine;

public class levelName : MonoBehaviour
{
	void Start ()
	{
		GetComponent<GUIText>().text = "Level: " + Application.loadedLevelName;
	}
}
