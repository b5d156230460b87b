/*
 * Pushes the inspector demo flag into GameStats at wake-up and shows its GUIText only while demo
 * mode is on. ExecuteInEditMode makes it run in the editor too.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;

[ExecuteInEditMode]
public class DemoControl : MonoBehaviour {

	public bool IsDemo = true;
	bool _isDemo;

	#region UnityEvents

	void Awake() {
		GameStats.IsDemo = IsDemo;
		LevelsInfo.Initialize();
		// Read back after LevelsInfo.Initialize runs, so the on-screen state follows GameStats.
		IsDemo = GameStats.IsDemo;

		Debug.Log("DEMO status: "+IsDemo);
	}
	
	void Update() {
		// The GUIText changes dynamically, so re-find it each time
		if (GetComponent<GUIText>() != null) {
			GetComponent<GUIText>().enabled = IsDemo;
		}
	}

	#endregion

	void HandleAdLoaded (object sender, System.EventArgs e)
	{
	}
}
