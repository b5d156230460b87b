using UnityEngine;

public class LookAt : MonoBehaviour {
	
	public GameObject LookedAt;
	public float YRot;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// let worldstarthere just clear it; this avoids this object in editor having to look at the right camera
		if (LookedAt == null) {
			LookedAt = MainCam.Camera.gameObject;
		}
		transform.LookAt(LookedAt.transform.position);
		if (YRot != 0f) {
			Quaternion delta = Quaternion.Euler( 0.0f, YRot, 0.0f);
			transform.rotation = transform.rotation * delta;
		}
	}
}
