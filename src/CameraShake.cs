using UnityEngine;
using System.Collections;

/// <summary>
/// On the gameplay camera: explode() shakes it for Duration seconds, the shake dying away, while the camera keeps
/// following as before.
/// </summary>
public class CameraShake : MonoBehaviour {

	public float Duration = 1;
	public float Magnitude = 0.5f;

	public IEnumerator explode() {
		Vector3 offset = Vector3.zero;
		float startTime = Time.time;
		float t = 0;
		while (t < 1) {
			t = Mathf.Clamp01((Time.time - startTime) / Duration);
			float size = Magnitude * (1 - t);
			transform.position -= offset;
			offset = new Vector3(Random.Range(-size, size), Random.Range(-size, size), Random.Range(-size, size));
			transform.position += offset;
			yield return null;
		}
	}
}
