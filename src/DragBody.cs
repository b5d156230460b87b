/*
 * Measures this object's velocity from its position on each physics step and pulls touching
 * rigidbodies toward that velocity, so bodies in contact are carried along with it.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;

class DragBody: MonoBehaviour {

	public float Drag = 5;

	Vector3 _velocity = Vector3.zero;
	Vector3 _lastFixedPos;

	// Use this for initialization
	void Start () {
		if (GetComponent<Collider>() == null) {
			Debug.LogError("DragBody needs a Collider");
		}
		_lastFixedPos = transform.position;
	}

	void OnCollisionEnter(Collision coll) {
	}
	void OnCollisionStay(Collision coll) {

		Rigidbody rb = coll.rigidbody;
		if (rb != null) {
			// Scale drag force by velocity difference
			Vector3 velDiff = _velocity - rb.velocity;
			// The push grows with the speed gap: with Drag 5, a 2 m/s gap and a 0.02 s step, the
			// touching body gains 0.2 m/s per contact callback.
			Vector3 dragForceAmt = velDiff * Drag;
			rb.AddForce(dragForceAmt * Time.deltaTime, ForceMode.VelocityChange);

			Debug.Log("Adding drag force "+dragForceAmt+" per second");
		}
	}
	void OnCollisionExit(Collision coll) {
	}

	void FixedUpdate () {
		Vector3 myPos = transform.position;
		// Derived from world position, so movement from a parent or animation counts too.
		_velocity = (myPos - _lastFixedPos) / Time.fixedDeltaTime;
		// Dampen own rigidbody

		if (GetComponent<Rigidbody>() != null) {
			// Its own rigidbody is set to the measured velocity in one step.
			GetComponent<Rigidbody>().AddForce(_velocity - GetComponent<Rigidbody>().velocity, ForceMode.VelocityChange);
		}
		_lastFixedPos = myPos;
	}
}
