/*
 * Stores facing directions keyed by location and looks them up by the nearest stored point within
 * 3 units. SetFacing overwrites that nearest entry or appends a new one; TryGetFacing returns its
 * facing, or Vector3.forward and false when none is close enough.
 */
using UnityEngine;
using System.Collections.Generic;

#region FacingInfo Class
public class FacingInfo
{
	public Vector3 Location;
	public Vector3 Facing;
}
#endregion

#region FacingList Class
public class FacingList : List<FacingInfo>
{
	#region Internal Methods
	public FacingInfo GetFacingInfo( Vector3 location, float threshold )
	{
		FacingInfo facing = null;
		float nearestDistance = float.MaxValue;
	
		foreach( FacingInfo f in this )
		{
			float distance = Vector3.Distance( f.Location, location );
			// The strict comparisons mean an entry exactly at the threshold distance never
			// matches, and on equal distances the earlier entry wins.
			if( distance < threshold && distance < nearestDistance )
			{
				facing = f;
				nearestDistance = distance;
			}
		}
		
		return facing;
	}
	#endregion
	
	#region Instance Interface
	public bool TryGetFacing( Vector3 location, out Vector3 facing )
	{
		facing = Vector3.forward;
		FacingInfo info = GetFacingInfo( location, 3 );
		if( info == null )
		{
			return false;
		}
		facing = info.Facing;
		return true;
	}
	
	public void SetFacing( Vector3 location, Vector3 facing )
	{
		FacingInfo info = GetFacingInfo( location, 3 );
		if( info == null )
		{
			info = new FacingInfo( );
			Add( info );
		}
		info.Location = location;
		info.Facing = facing;
	}
	#endregion
}
#endregion
