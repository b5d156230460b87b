/*
 * Gives a GUIText a drop shadow by cloning its own object once, offsetting the clone, tinting it
 * and stripping it down. The clone is destroyed on disable. Because Update checks for null, a new
 * clone is made the next time the component updates.
 */
using UnityEngine;

public class DropShadow : MonoBehaviour {
	private GameObject _parent;
	private string _formerText;
	private string _formerFont;

	private GameObject _shadow;
	private Color ShadowColor = new Color(0.0f, 0.3f, 0.4f, 0.9f);
	private Vector3 Below = new Vector3(0.003f, -0.003f, -0.01f);

	void Start () {
	}
	
	void Update () {
		if (_shadow == null) {
			_shadow = CreateShadow(ShadowColor, Below);
		}
	}
	
	private GameObject CreateShadow(Color color, Vector3 deltaPos) {
		GameObject shadow = (GameObject)Instantiate(gameObject);
		shadow.name = "Drop Shadow " + name;
		Vector3 position = transform.position;
		// The z value comes from the local position, not the world one. The offset then moves the
		// clone 0.003 right and 0.003 down, and lowers z by 0.01.
		position.z = transform.localPosition.z;
		position += deltaPos;
		shadow.transform.position = position;
		for (int i = shadow.transform.childCount - 1; i >= 0; i -= 1) {
			GameObject child = shadow.transform.GetChild(i).gameObject;
			Destroy(child);
		}
		Component[] components = shadow.GetComponents(typeof(Component));
		for (int i = 0; i < components.Length; i++) {
			// Removing these components stops the clone from building a shadow of its own and from
			// rescaling its font.
			if (components[i] is DropShadow || components[i] is FontScaler) {
				Destroy(components[i]);
			}
		}
		shadow.GetComponent<GUIText>().material.color = color;
		return shadow;
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
		if (_shadow != null) Destroy(_shadow);
	}
}
