/*
 * Helpers for a path given as GameObjects in order: draw it as gizmo lines, measure a point
 * against each consecutive pair, and pick the nearest measurement.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PathUtil
{	
	public static void DrawGizmoPath(GameObject[] path)
	{
		for (int ix = 1; ix < path.Length; ix++) {
			Vector3 prevPos = path [ix - 1].transform.position;
			Vector3 pos = path [ix].transform.position;
			Gizmos.DrawLine(prevPos, pos);
		}
	}
	
	public static void GetSegmentInfos(Vector3 pos, GameObject[] path,
									   List<PathSegmentInfo> segments)
	{
		// Appends one entry per consecutive pair without clearing the list, so paths with fewer
		// than two points add nothing. Index is the segment's start point.
		for (int ix = 1; ix < path.Length; ix++) {
			Vector3 prevPos = path [ix - 1].transform.position;
			Vector3 thisPos = path [ix].transform.position;
			
			Vector3 pointVec = pos - prevPos;
			Vector3 segVec = thisPos - prevPos;
			// Projection parameter of pos along the segment, clamped to the segment. From (0,0,0)
			// to (10,0,0), pos (4,3,0) gives 40/100 = 0.4, nearest point (4,0,0) and distance 3.
			// Pos (12,1,0) gives 1.2, which clamps to 1 and the point (10,0,0).
			float dotProd = Vector3.Dot(pointVec, segVec) / Vector3.Dot(segVec, segVec);
			dotProd = Mathf.Clamp(dotProd, 0.0f, 1.0f);
			
			Vector3 projVec = segVec * dotProd;
			Vector3 pointAlongPath = prevPos + projVec;
			
			PathSegmentInfo info = new PathSegmentInfo(prevPos, thisPos,
													   path [ix], pointAlongPath,
													   pos - pointAlongPath, ix - 1);
			segments.Add(info);
		}
	}
	
	public static PathSegmentInfo GetBestSegmentInfo(List<PathSegmentInfo> infos)
	{
		// Returns null for an empty list or when no distance is below 1e6 + 0.1.
		float minDist = 1e6f;
		PathSegmentInfo best = null;
		for (int ix = 0; ix < infos.Count; ix++) {
			PathSegmentInfo info = infos [ix];
			// A later entry within 0.1 of the current best replaces it and becomes the new
			// minDist. Distances 3.0, 2.0, 2.05, 5.0 select 3.0, then 2.0, then 2.05, which is
			// returned.
			if (info.Distance < minDist + 0.1f) {
				minDist = info.Distance;
				best = info;
			}
		}
		return best;
	}
}
