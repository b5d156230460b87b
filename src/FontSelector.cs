/*
 * Picks the font whose point size best matches the current screen height. Awake fills a static map
 * from point size to font name from Resources/Fonts. GetFont then loads the chosen font on demand
 * and caches it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

class FontSelector : MonoBehaviour {
	public int DesignScreenHeight = 768;
	private static int TheDesignScreenHeight;

	private static Dictionary<int, string> PointsToName = new Dictionary<int, string>();
	private static Dictionary<int, Font> PointsToFont = new Dictionary<int, Font>();

	void Awake() {
		TheDesignScreenHeight = DesignScreenHeight;
		// Because the map is static, the scan runs only the first time any instance wakes.
		if (PointsToName.Count == 0) {
			System.Object[] fonts = Resources.LoadAll("Fonts", typeof(Font));
			foreach (Font font in fonts) {
				int pointSize = GetPointSize(font);
				// Fonts with the same digits overwrite each other, so the last one loaded wins.
				PointsToName[pointSize] = font.name;
				Resources.UnloadAsset(font);
			}
		}
		System.GC.Collect();
	}

	/// <summary>
	/// Every digit in the name is joined together. For example, "Sans24" gives 24, and "Sans2x14"
	/// gives 214. A name with no digits logs an error and returns 0.
	/// </summary>
	public static int GetPointSize(Font font) {
		string name = font.name;
		StringBuilder builder = new StringBuilder();
		char c;
		for (int i = 0; i < name.Length; i += 1) {
			c = name[i];
			if (char.IsDigit(c)) builder.Append(c);
		}
		int pointSize;
		if (!int.TryParse(builder.ToString(), out pointSize)) {
			Debug.LogError("Font name does not contain digits for point size!");
		}
		return pointSize;
	}
	public static Font GetFont(Font font) {
		// For example, a design height of 768 on a 1536-pixel screen gives 0.5, so a 24-point font
		// should become 48-point.
		float screenScaleY = (float)TheDesignScreenHeight / (float)Screen.height;
		float prevPointSize = GetPointSize(font);
		if (prevPointSize == 0) {
			return font;
		}
		float bestRatio = 0;
		int bestPointSize = 0;
		foreach (int pointSize in PointsToName.Keys) {
			float actualScale = prevPointSize / pointSize;
			float fontScaleY = actualScale / screenScaleY;
			// The ratio is folded to 1 or less, so oversizing and undersizing count the same. The
			// size whose ratio is closest to 1 wins. With the numbers above, 48 gives 24/48/0.5 =
			// 1.
			if (fontScaleY > 1) {
				fontScaleY = 1.0f / fontScaleY;
			}
			if (fontScaleY > bestRatio) {
				bestPointSize = pointSize;
				bestRatio = fontScaleY;
			}
		}
		Font newFont;
		if (!PointsToFont.TryGetValue(bestPointSize, out newFont)) {
			newFont = (Font)Resources.Load("Fonts/" + PointsToName[bestPointSize], typeof(Font));
			PointsToFont[bestPointSize] = newFont;
		}
		return newFont;
	}
}
