/*
 * Measures a point against one path segment. It keeps the endpoints, the nearest point on the
 * segment, the offset from that point, the segment index and the offset length as Distance.
 * Sorting uses distance, treats values within 0.1 as equal and breaks ties by index.
 */
using UnityEngine;

public class PathSegmentInfo : System.IComparable<PathSegmentInfo>
{
	float _distance;
	
	public PathSegmentInfo(Vector3 a, Vector3 b, GameObject objB,
						   Vector3 onSeg, Vector3 fromSeg, int index)
	{
		this.A = a;
		this.B = b;
		this.ObjectB = objB;
		this.PointOnSeg = onSeg;
		this.FromSeg = fromSeg;
		// Distance is fixed here; ClampToMaxDistance later shortens FromSeg but leaves Distance
		// and the sort order unchanged.
		this._distance = fromSeg.magnitude;
		this.Index = index;
	}

	public int Index {
		get; private set;
	}
	
	public Vector3 A {
		get; private set;
	}
	
	public Vector3 B {
		get; private set;
	}
	
	public Vector3 PointOnSeg {
		get; private set;
	}
	
	public Vector3 FromSeg {
		get; private set;
	}
	
	public GameObject ObjectB {
		get;  private set;
	}

	public float Distance {
		get { return _distance; }
	}
	
	public void ClampToMaxDistance(float maxDist)
	{
		this.FromSeg = Vector3.ClampMagnitude(FromSeg, maxDist);
	}
	
	public int CompareTo(PathSegmentInfo other)
	{
		if (this == other) {
			return 0;
		}
		
		// Distances 2.00 and 2.05 are within 0.1, so the index decides. Indexes 1 and 3 give comp2
		// -2 and return 1, so the lower index sorts after the higher one.
		float comp = this._distance - other._distance;
		if (comp > 0.1f) {
			return 1;
		}
		if (comp < -0.1f) {
			return -1;
		}
		
		int comp2 = this.Index - other.Index;
		if (comp2 < 0) {
			return 1;
		}
		if (comp2 > 0) {
			return -1;
		}
		
		return 0;
	}
	
}
