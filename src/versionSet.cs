/*
 * Shows the build version and stores that same labelled text, prefix included, as the app version
 * that versionGet displays.
 */
using UnityEngine;

public class versionSet : MonoBehaviour
{
	
	public VersionControl VersionControl;
	
	// Use this for initialization
	void Start ()
	{
		GetComponent<GUIText>().text = "Build: " + VersionControl.Version;
		GameStats.AppVersionP = GetComponent<GUIText>().text;
		GetComponent<GUIText>().material.color = Color.white;
	}
}
