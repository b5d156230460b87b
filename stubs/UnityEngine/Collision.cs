// Stand-in for the Unity engine (not Unity's code): what a collision message tells its receiver
// about the other collider.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }

		// other as seen by self; the contact is the point of other nearest self's centre.
		internal Collision(Collider other, Collider self)
		{
			collider = other;
			rigidbody = other.attachedRigidbody;
			contacts = new[] { new ContactPoint { point = other.ClosestPoint(self.Center) } };
		}
	}
}
