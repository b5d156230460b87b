/*
 * Narrows the camera's viewport to a centered 4:3 area, and registers the mapping from screen
 * pixels to viewport pixels for this object's layer.
 */
using UnityEngine;

using Rect = UnityEngine.Rect;

[RequireComponent(typeof(Camera))]
public class GuiCam43 : MonoBehaviour {
	public float DesignWidth = 4.0f;
	public float DesignHeight = 3.0f;
	
	private void Start() {
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		// For example, on a 1920x1080 screen, fixedHeight is 1440 and ratio is 0.75. That gives x
		// = 0.125 and a port rect of (240, 0, 1440, 1080).
		float fixedHeight = (screenHeight * DesignWidth) / DesignHeight;
		float ratio = fixedHeight / screenWidth;
		Rect rect = GetComponent<Camera>().rect;
		rect.x = (1.0f - ratio) / 2.0f;
		rect.width = ratio;
		GetComponent<Camera>().rect = rect;
		Rect portRect = new Rect(screenWidth*rect.x, screenHeight*rect.y, 
			screenWidth*rect.width, screenHeight*rect.height);
		GuiComponent._transforms[gameObject.layer] = new RectTransform(new UnityEngine.Rect(0.0f, 0.0f, screenWidth, screenHeight), portRect);
	}
}
