using UnityEngine;

/// <summary>
/// Sits on the gameplay camera (the one carrying CameraBallFollow) and makes it known to everyone else.
/// </summary>
public class MainCam : MonoBehaviour {

	public static Camera Camera { get; private set; }

	void Awake() {
		Camera = GetComponent<Camera>();
	}
}
