// Stand-in for the Unity engine (not Unity's code): rigidbodies. Physics.Simulate moves a
// non-kinematic body by its velocity each fixed step; forces change the velocity at once, by
// their mode, the body's mass and Time.fixedDeltaTime. Torque takes mass as the inertia.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyInterpolation interpolation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 position) { transform.position = position; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic) velocity += Change(force, mode);
		}

		// Torque about the body's own axes.
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode)
		{
			if (!isKinematic)
				angularVelocity = Vector3.ClampMagnitude(angularVelocity + Change(transform.rotation * new Vector3(x, y, z), mode), maxAngularVelocity);
		}

		Vector3 Change(Vector3 amount, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return amount * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
				case ForceMode.Impulse: return amount / mass;
				default: return amount;
			}
		}

		internal void Step(float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Math.Max(0f, 1f - drag * dt);
			angularVelocity = Vector3.ClampMagnitude(angularVelocity * Math.Max(0f, 1f - angularDrag * dt), maxAngularVelocity);
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}
}
