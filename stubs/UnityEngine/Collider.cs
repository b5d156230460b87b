// Stand-in for the Unity engine (not Unity's code): colliders. A plain Collider is a box of the
// transform's size (a unit box scaled by the lossy scale, turned by the rotation; tested by its
// world bounds); a SphereCollider is a sphere of radius times the largest lossy scale.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		// The world axis-aligned box around the collider.
		public Bounds bounds { get { return WorldBounds(); } }

		// The rigidbody on this object or the nearest parent that has one.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal virtual Vector3 Center { get { return transform.position; } }

		internal virtual Bounds WorldBounds()
		{
			Quaternion q = transform.rotation;
			Vector3 half = transform.lossyScale * 0.5f;
			Bounds b = new Bounds(transform.position, Vector3.zero);
			b.extents = Abs(q * new Vector3(half.x, 0, 0)) + Abs(q * new Vector3(0, half.y, 0)) + Abs(q * new Vector3(0, 0, half.z));
			return b;
		}
		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

		internal virtual Vector3 ClosestPoint(Vector3 p)
		{
			Bounds b = bounds;
			Vector3 min = b.center - b.extents, max = b.center + b.extents;
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}

		// Where a ray from origin along the unit direction d enters the collider. As in Unity, a ray
		// that starts inside does not hit it.
		internal virtual bool Cast(Vector3 origin, Vector3 d, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			Bounds b = bounds;
			Vector3 min = b.center - b.extents, max = b.center + b.extents;
			float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			bool inside = true;
			for (int i = 0; i < 3; i++)
			{
				bool outside = o[i] < lo[i] || o[i] > hi[i];
				inside &= !outside;
				if (dir[i] == 0)
				{
					if (outside) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > enter) { enter = t1; axis = i; }
				exit = Math.Min(exit, t2);
			}
			if (inside || enter > exit || enter < 0) return false;
			distance = enter;
			float[] n = new float[3];
			n[axis] = dir[axis] > 0 ? -1 : 1;
			normal = new Vector3(n[0], n[1], n[2]);
			return true;
		}

		internal bool Overlaps(Collider other)
		{
			SphereCollider sphere = this as SphereCollider ?? other as SphereCollider;
			if (sphere == null)
			{
				Bounds a = bounds, b = other.bounds;
				Vector3 gap = Abs(a.center - b.center) - a.extents - b.extents;
				return gap.x <= 0 && gap.y <= 0 && gap.z <= 0;
			}
			Collider rest = ReferenceEquals(sphere, this) ? other : this;
			Vector3 c = sphere.Center;
			float r = sphere.WorldRadius;
			return (rest.ClosestPoint(c) - c).sqrMagnitude <= r * r;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center = Vector3.zero;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
		internal override Vector3 Center { get { return transform.TransformPoint(center); } }

		internal override Bounds WorldBounds()
		{
			float d = WorldRadius * 2;
			return new Bounds(Center, new Vector3(d, d, d));
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = Center, v = p - c;
			float m = v.magnitude, r = WorldRadius;
			return m <= r ? p : c + v * (r / m);
		}

		internal override bool Cast(Vector3 origin, Vector3 d, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			Vector3 c = Center, m = origin - c;
			float r = WorldRadius, b = Vector3.Dot(m, d), k = m.sqrMagnitude - r * r;
			float disc = b * b - k;
			if (r <= 0 || k <= 0 || b > 0 || disc < 0) return false;
			distance = -b - (float)Math.Sqrt(disc);
			normal = (origin + d * distance - c) / r;
			return true;
		}
	}
}
