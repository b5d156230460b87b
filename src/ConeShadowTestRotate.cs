/*
 * Spins this object about its local y axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class ConeShadowTestRotate : MonoBehaviour {
	public float rotationSpeed = 1;
	
	// Update is called once per frame
	void Update () {
		transform.Rotate( 0, Time.deltaTime * rotationSpeed, 0 );		
	}
}
