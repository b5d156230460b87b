/*
 * Swaps this GUIText's font for the size FontSelector picks for the current screen height, and
 * gives it a new material built from that font's material.
 */
using UnityEngine;

public class FontScaler : MonoBehaviour {
	public Color textColor;

	void Start() {
		Font font = GetComponent<GUIText>().font;
		font = FontSelector.GetFont(font);
		GetComponent<GUIText>().font = font;
		GetComponent<GUIText>().material = new Material(font.material);
		// Color.clear means no color was set. The white stored in that case is not applied to the
		// material.
		if (textColor == Color.clear) {
			textColor = Color.white;
		} else {
			GetComponent<GUIText>().material.color = textColor;
		}
	}
}
