using UnityEngine;

/// <summary>
///  Attempts to keep a texture in a certain aspect ratio. Originally I tried to
///  do this with AspectMaintainCam in another class, but it seemed to manifest
///  a great imprecision in the camera's roll. 
/// </summary>
public class AspectMaintain : MonoBehaviour
{

	public int AspectWidth, AspectHeight;
	public AnchorType Anchor;
	public bool HideTexture;

	private void Awake()
	{
		if (AspectWidth == 0 || AspectHeight == 0)
		{
			Debug.LogError("Aspect ratio cannot have a zero component.");
		}
		else
		{
			float screenAspect = (float)Screen.width / (float)Screen.height;
			float aspectAspect = (float)AspectWidth / (float)AspectHeight;
			if (aspectAspect != screenAspect)
			{
				Vector3 scale = transform.localScale;
				scale.x *= (aspectAspect/screenAspect);
				Rect originalRect = GuiUtil.GetTruePixelLocation(GetComponent<GUITexture>());
				transform.localScale = scale;
				Rect afterRect = GuiUtil.GetTruePixelLocation(GetComponent<GUITexture>());
				
				float offset = 0;
				if (Anchor == AnchorType.Left)
				{
					offset = originalRect.xMin - afterRect.xMin;
				}
				if (Anchor == AnchorType.Right)
				{
					offset = originalRect.xMax - afterRect.xMax;
				}
				if (offset != 0)
				{
					transform.position += new Vector3(offset / Screen.width, 0, 0);
				}
			}
		}
		if (HideTexture)
		{
			GetComponent<GUITexture>().texture = null;
		}
	}
}
