/*
 * Holds timed waypoints in time order and answers lookups by index or by time. GetListPosition
 * converts a time into a pair of neighboring indexes and a fraction between them; the
 * interpolation methods turn that into a position. A remembered hint lets in-order lookups skip
 * most of the search, and the cubic coefficients of the last segment are cached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  A list of waypoints that can extend the regular List class.
/// </summary>
public class WaypointList : List<IWaypoint>, IWaypointList
{
	public WaypointList()
	{
	}

	public float FirstTime
	{
		get { return this.GetTime(0); }
	}

	public float LastTime
	{
		get { return this.GetTime(Count - 1); }
	}

	/// <summary>
	///  Clobbers times of this points!
	/// </summary>
	public void SetTimes()
	{
		foreach (Waypoint waypint in this)
		{
			waypint.GetTime();
		}
	}

	public float GetTime(int i)
	{
		return this[i].Time;
	}

	public Vector3 GetLocation(int i)
	{
		return this[i].Location;
	}

	public Vector3 GetOrientation(int i)
	{
		Quaternion quat = this[i].Orientation;
		// Rotates the +Z axis by the stored orientation to get the waypoint's forward direction.
		return quat*new Vector3(0, 0, 1);
	}

	public Quaternion GetRotation(int i)
	{
		return this[i].Orientation;
	}

	public AttackMode GetAttackMode(int i)
	{
		return this[i].Attack;
	}

	private int _hint;

	/// <summary>
	/// Expects ascending times and at least two waypoints. Times outside the range clamp to the
	/// first or last segment, at t 0 or 1.
	/// </summary>
	public void GetListPosition(float time, out int a, out int b, out float t)
	{
		float beginTime = GetTime(0);
		float endTime = GetTime(Count - 1);
		if (time < beginTime)
		{
			a = 0;
			b = 1;
			t = 0;
			return;
		}
		if (time > endTime)
		{
			a = Count - 2;
			b = Count - 1;
			t = 1;
			return;
		}
		int len = Count;
		for (int j = 0; j < len; j++)
		{
			// The search starts at the last matched index and wraps around. With times 0, 1, 2 and
			// 3, hint 2 and time 2.5, it first checks [1,2], then matches [2,3].
			int i = (_hint + j)%len; // Start looking from a clever place. We go in order, right?
			if (i == 0) continue; // Either never match, or match in a later iteration.

			float timeA = GetTime(i - 1);
			float timeB = GetTime(i);
			if (time >= timeA && time <= timeB)
			{
				a = i - 1;
				b = i;
				t = Geometry.GetLerp(timeA, timeB, time);
				_hint = i; // Save for next time.
				return;
			}
		}
		// This is reached only when no segment brackets the time, for example when the time is
		// NaN. The first segment at t 0 is then returned.
		Debug.LogError("Failed to find time for " + time);
		a = 0;
		b = 1;
		t = 0;
	}

	public Vector3 GetLinearSpline(int a, int b, float t)
	{
		Vector3 locA = this.GetLocation(a);
		Vector3 locB = this.GetLocation(b);
		return Vector3.Lerp(locA, locB, t);
	}

	private Vector3 v1, v2, v3, v4;
	private int oldA = -1;
	private int oldB = -1;

	/// <summary>
	/// Builds a cubic Bezier whose inner control points lie one third of each end's tangent inward,
	/// then returns its value at t.
	/// </summary>
	public Vector3 GetCubicSplineWithDirections(List<Vector3> velocities, int a, int b, float t)
	{
		// The coefficients are recomputed only when the index pair changes. Repeated calls on the
		// same segment reuse them, even if a different velocities list is passed.
		if (oldA != a || oldB != b)
		{
			Vector3 point0 = this.GetLocation(a);
			Vector3 point1 = this.GetLocation(b);
			Vector3 controlPoint0 = point0 + velocities[a]/3f;
			Vector3 controlPoint1 = point1 - velocities[b]/3f;
			v1 = point1 - (3f*controlPoint1) + (3f*controlPoint0) - point0;
			v2 = (3f*controlPoint1) - (6f*controlPoint0) + (3f*point0);
			v3 = (3f*controlPoint0) - (3f*point0);
			v4 = point0;
			oldA = a;
			oldB = b;
		}
		float cube = t*t*t;
		float square = t*t;
		return v1*cube + v2*square + v3*t + v4;
	}

}
