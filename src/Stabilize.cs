using UnityEngine;

public class Stabilize : MonoBehaviour {
	Quaternion _rotation;
	
	// Use this for initialization
	void Start () {
		_rotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// this just always sets the objects global rotation at update
		transform.rotation = _rotation;
	}
}
