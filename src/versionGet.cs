/*
 * Shows, in white, the version text that versionSet stores.
 */
using UnityEngine;


public class versionGet : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		GetComponent<GUIText>().text = GameStats.AppVersionP;
		GetComponent<GUIText>().material.color = Color.white;
	}
}
