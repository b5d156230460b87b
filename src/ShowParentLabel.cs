/*
 * In the editor it shows the parent's name on this TextMesh; in play mode it hides the renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShowParentLabel : MonoBehaviour {

	void Update() {
		if (!Application.isPlaying) {
			TextMesh text = GetComponent<TextMesh>();
			GameObject parentObject = null;
			if (gameObject.transform.parent != null) {
				parentObject = gameObject.transform.parent.gameObject;
			}
			if (text != null && parentObject != null) {
				text.text = parentObject.name;
			}
		} else {
			GetComponent<Renderer>().enabled = false;
		}
	}
}
