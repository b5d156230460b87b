using UnityEngine;

/// <summary>
/// The level's marks for the ball and the camera: where the ball starts, and the point that the ball faces (and so
/// the camera behind it looks at) when it comes to rest with no facing of its own.
/// </summary>
public class CameraWaypoints : MonoBehaviour {

	public static CameraWaypoints TheCameraWaypoints;

	public Transform BallStart;
	public Transform CameraLookAt;

	void Awake() {
		TheCameraWaypoints = this;
	}

	public Vector3 GetStart() {
		return BallStart.position;
	}

	public Vector3 GetCameraLookAt() {
		return CameraLookAt.position;
	}
}
