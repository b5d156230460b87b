/*
 * Holds MINSCALE and MAXSCALE settings. Its Update does nothing.
 */
using UnityEngine;

public class pinchZoomTAI : MonoBehaviour {
	public float MINSCALE=2f;
	public float MAXSCALE=3f;

	// Update is called once per frame
	void Update () {

	}
}
