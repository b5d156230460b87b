// Stand-in for the Unity engine (not Unity's code): screen texts. Nothing is drawn; the screen
// rect is worked out from the viewport position, the pixel offset, the anchor and a size of half
// the font size per character, a font size per line.
using System;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAlignment { Left, Center, Right }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIText : Behaviour
	{
		const int DefaultFontSize = 16;
		public string text = "";
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float lineSpacing = 1f;
		public Vector2 pixelOffset;
		Material _material;

		// Like Renderer.material: this text's own copy, of the font's material when none is set.
		public Material material
		{
			get { return Material.Own(this, ref _material, font != null ? font.material : null); }
			set { Material.Adopt(this, ref _material, value); }
		}

		public Rect GetScreenRect(Camera camera = null)
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			float size = fontSize > 0 ? fontSize : DefaultFontSize;
			float width = longest * size * 0.5f, height = lines.Length * size * lineSpacing;
			Vector3 p = transform.position;
			int column = (int)anchor % 3, row = (int)anchor / 3;
			return new Rect(p.x * Screen.width + pixelOffset.x - width * column * 0.5f,
				p.y * Screen.height + pixelOffset.y - height * (2 - row) * 0.5f, width, height);
		}
	}
}
