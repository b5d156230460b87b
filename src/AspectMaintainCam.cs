using UnityEngine;

/// <summary>
///  Attempts to keep a camera in a certain aspect ratio, previously defined as 4:3.  To do such,
///  it adjusts the normalized rectangle of the camera. 
/// </summary>
[RequireComponent(typeof(Camera))]
public class AspectMaintainCam : MonoBehaviour
{
	/// <summary>
	///  Width and height should form an aspect ratio of the intended game world.
	///  They do not need to be real values. Looks like this boils the game's 
	///  aspect down to the ratio of DesignWidth to DesignHeight.
	/// </summary>
	public float DesignWidth = 4, DesignHeight = 3;

    private void Start()
    {
        float width = Screen.width;
        float height = Screen.height;
        float cameraRatio = width / height;
        float gameRatio = DesignWidth / DesignHeight;

        // We'll adjust the rectangle covered by the camera. The outer widths are dependent
        // on how the screen aspect portrays the game gamera aspect.
        float widthRatio = gameRatio / cameraRatio;
        float margin = (1 - widthRatio) / 2;
        float desiredWidth = widthRatio;

        Debug.Log("Width ratio vs design is " + widthRatio);
        RectTransform viewRect = new RectTransform(new Rect(0, 0, 1, 1), new Rect(margin, 0, desiredWidth, 1));
        GetComponent<Camera>().rect = viewRect.MapAtoB(GetComponent<Camera>().rect);
    }
}
