// Stand-in for the Unity engine (not Unity's code): screen images. Nothing is drawn; the screen
// rect is the viewport position times the Screen size, widened by the lossy scale times the
// Screen size about that point, plus the pixel inset.
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public Rect GetScreenRect(Camera camera = null)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float width = s.x * Screen.width, height = s.y * Screen.height;
			return new Rect(p.x * Screen.width - width / 2 + pixelInset.x, p.y * Screen.height - height / 2 + pixelInset.y,
				width + pixelInset.width, height + pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition, Camera camera = null)
		{
			Rect r = GetScreenRect(camera);
			float x0 = Mathf.Min(r.xMin, r.xMax), x1 = Mathf.Max(r.xMin, r.xMax);
			float y0 = Mathf.Min(r.yMin, r.yMax), y1 = Mathf.Max(r.yMin, r.yMax);
			return new Rect(x0, y0, x1 - x0, y1 - y0).Contains(screenPosition);
		}
	}
}
