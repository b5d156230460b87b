/*
 * Singleton that places the reticle GUITexture over a world point. It converts the point to screen
 * pixels, then to clamped 0..1 screen fractions, and keeps the reticle's z.
 */
using UnityEngine;

public class HitReticle : MonoBehaviour {

	// Use this for initialization
	//
	// Singleton
	//
	public static HitReticle TheHitReticle;
    
	//
	// Unity Properties
	//
	public GUITexture Reticle;


	private void Awake()
	{
		TheHitReticle = this;

		if (Reticle == null)
		{
			Reticle = GetComponent<GUITexture>();
		}
	}
	
	void Start () 
	{
	
	}

	public void SetHitReticle(Vector3 worldPoint)
	{
		Camera cam = MainCam.Camera;
		Vector3 screenPoint = cam.WorldToScreenPoint(worldPoint);
		Vector3 pos = Reticle.transform.position;
		// On a 1024×768 screen, a point at (512, 900) gives (0.5, 1).
		pos.x = Mathf.Clamp01(screenPoint.x / Screen.width);
		pos.y = Mathf.Clamp01(screenPoint.y / Screen.height);
		Reticle.transform.position = pos;
	}
}
