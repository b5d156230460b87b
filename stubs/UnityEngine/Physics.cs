// Stand-in for the Unity engine (not Unity's code): plain physics. Raycasts against the enabled
// colliders of active objects (triggers too, as Unity's default); each fixed step moves the
// non-kinematic rigidbodies, then sends the trigger and collision messages of the colliders that
// meet. There is no collision response.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		const float Far = float.PositiveInfinity;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, float distance = Far, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Far, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}
		// The nearest hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Far, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Far, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray.origin, ray.direction, distance, layerMask);
		}
		// Every hit within distance along the direction, nearest first.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Far, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return hits.ToArray();
			foreach (Collider c in Engine.Live<Collider>())
			{
				float t;
				Vector3 normal;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(origin, d, out t, out normal) && t <= distance)
					hits.Add(new RaycastHit { collider = c, distance = t, point = origin + d * t, normal = normal });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// The pairs of colliders that met in the last step.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Simulate(float dt)
		{
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
				if (!body.isKinematic) body.Step(dt);

			List<Collider> colliders = new List<Collider>();
			foreach (Collider c in Engine.Live<Collider>()) if (c.enabled) colliders.Add(c);
			Rigidbody[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
			// As in Unity: a pair meets when one has a rigidbody (a kinematic one will do for a
			// trigger) and the two do not share it; two solid colliders need a moving body.
			List<(Collider, Collider)> now = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == rb) continue;
					if (!a.isTrigger && !b.isTrigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (a.Overlaps(b)) now.Add((a, b));
				}

			HashSet<(Collider, Collider)> before = touching;
			touching = new HashSet<(Collider, Collider)>(now);
			foreach ((Collider, Collider) pair in now) Send(pair.Item1, pair.Item2, before.Contains(pair) ? "Stay" : "Enter");
			// A pair whose collider is gone, disabled or inactive ends without a message, as in Unity.
			foreach ((Collider, Collider) pair in before)
				if (!touching.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2))
					Send(pair.Item1, pair.Item2, "Exit");
		}

		static void Send(Collider a, Collider b, string phase)
		{
			if (!a || !b) return;
			if (a.isTrigger || b.isTrigger)
			{
				Tell(a, "OnTrigger" + phase, b);
				Tell(b, "OnTrigger" + phase, a);
			}
			else
			{
				Tell(a, "OnCollision" + phase, new Collision(b, a));
				Tell(b, "OnCollision" + phase, new Collision(a, b));
			}
		}

		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Tell(Collider self, string message, object arg)
		{
			if (!self) return;
			GameObject go = self.gameObject;
			Engine.SendMessage(go, message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != go) Engine.SendMessage(body.gameObject, message, arg);
		}
	}
}
