using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  Helper class that lets us sort waypoints.
/// </summary>
internal class WaypointComparer : IComparer<IWaypoint>
{
	public WaypointComparer()
	{

	}

	public int Compare(IWaypoint x, IWaypoint y)
	{
		return x.Time.CompareTo(y.Time);
	}
}
