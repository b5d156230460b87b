/*
 * Deactivates its own GameObject and every descendant when it awakes.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;

public class DisableOnAwake : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		gameObject.ExtSetActiveRecursively(false);
	}
	
}
