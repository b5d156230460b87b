using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A path of points that the following camera is held to: the wanted camera position is moved onto the nearest
/// segment of the path, keeping at most MaxDistance of its offset from it.
/// </summary>
public class CameraTrack : MonoBehaviour {

	public static CameraTrack TheCameraTrack;

	public GameObject[] Path;
	public float MaxDistance = 1;

	List<PathSegmentInfo> _segments = new List<PathSegmentInfo>();

	void Awake() {
		TheCameraTrack = this;
	}

	public Vector3 GetCameraPositionOnTrack(Vector3 position) {
		_segments.Clear();
		PathUtil.GetSegmentInfos(position, Path, _segments);
		PathSegmentInfo best = PathUtil.GetBestSegmentInfo(_segments);
		best.ClampToMaxDistance(MaxDistance);
		return best.PointOnSeg + best.FromSeg;
	}

	void OnDrawGizmos() {
		PathUtil.DrawGizmoPath(Path);
	}
}
