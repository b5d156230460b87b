/*
 * A world-space button that reacts when a GUI mouse-down ray hits its own collider first. Awake
 * snapshots the model's material as the off look and links the button to its TreeParent. Each
 * click can flip the checkbox state, which swaps the texture and color, and then raises HitEvent.
 * Update hides the attached TextMesh whenever it faces the wrong way relative to ViewCamera.
 */
using UnityEngine;

public delegate void HitEvent(ColliderButton button);
public class ColliderButton : MonoBehaviour {
	public Camera ViewCamera;
	public GameObject Model;
	public bool IsCheckbox;
	public Texture2D OnTexture;
	public Color OnColor;
	public ColliderButton TreeParent;
	
	private Texture OffTexture;
	private Color OffColor;
	
	public event HitEvent HitEvent;
	public object Memo { get; set; }
	
	private bool _on;
	public bool IsOn {
		get { return _on; }
		set {
			Debug.Log("Collider button " + name + " is on==" + value);
			// Visuals change only on a real change of state, so setting the current value again
			// only logs. The texture is swapped only when OnTexture is assigned, but the color is
			// always swapped, using the OffColor captured in OnSetModel.
			if (_on != value) {
				_on = value;
				if (Model != null) {
					if (OnTexture != null) {
						if (_on) Model.GetComponent<Renderer>().material.mainTexture = OnTexture;
						else Model.GetComponent<Renderer>().material.mainTexture = OffTexture;
					}
					if (_on) Model.GetComponent<Renderer>().material.color = OnColor;
					else Model.GetComponent<Renderer>().material.color = OffColor;
				}
			}
		}
	}
	
	public ColliderButton Parent { get { return TreeParent; } }
	public ColliderButton Child { get; set; }
	
	public TextMesh TextMesh {
		get { return GoFamily.GetComponentInFamily<TextMesh>(gameObject); }
	}
	
	void Awake() {
		OnSetModel();
		// Each parent keeps only one Child, so a later sibling's Awake replaces the link an
		// earlier one set.
		if (Parent != null) Parent.Child = this;
	}
	
	void Start() {
	}
	
	void Update() {
		// The text renders only when the dot product is positive, meaning the text's forward axis
		// points away from the camera. For example, forward exactly along the camera-to-text
		// direction gives 1, and the text is shown; facing straight back gives -1, and it is
		// hidden.
		if (TextMesh != null) {
			Vector3 viewVector = (TextMesh.transform.position - ViewCamera.transform.position).normalized;
			Vector3 textVector = TextMesh.transform.forward;
			TextMesh.GetComponent<Renderer>().enabled = Vector3.Dot(viewVector, textVector) > 0;
		}
	}
	
	public string Text {
		get { return TextMesh.text; }
		set { TextMesh.text = value; }
	}
	
	/// <summary>
	/// This has to run before IsOn changes, because the off texture and color it records are what
	/// IsOn restores.
	/// </summary>
	public void OnSetModel() {
		if (Model == null && gameObject.GetComponent<Renderer>() != null) Model = gameObject;
		if (Model != null) {
			// Assigning a new Material built from the current one means that the later texture and
			// color changes touch only this model's material.
			Model.GetComponent<Renderer>().material = new Material(Model.GetComponent<Renderer>().material);
			OffTexture = Model.GetComponent<Renderer>().material.mainTexture;
			OffColor = Model.GetComponent<Renderer>().material.color;
		}
	}
	
	void OnEnable() {
		MouseEvents.GuiMouseDownEvent += OnGuiMouseDown;
	}
	
	void OnDisable() {
		MouseEvents.GuiMouseDownEvent -= OnGuiMouseDown;
	}

	void OnGuiMouseDown(MouseEventArgs args) {
		// A non-null Handler means a GUI component has already claimed the click.
		if (args.Handler != null) return;

		Ray ray = ViewCamera.ScreenPointToRay(args.Point);
		RaycastHit[] hits = Physics.RaycastAll(ray, 1000.0f);
		// The hits are sorted nearest first, because RaycastAll does not guarantee any order.
		System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		foreach (RaycastHit hit in hits) {
			// The loop stops at the first hit on any other collider, so the button fires only when
			// its own collider is the nearest one along the ray.
			if (hit.collider != GetComponent<Collider>()) 
				return;
			if (hit.collider == GetComponent<Collider>()) {
				if (IsCheckbox) IsOn = !IsOn;
				if (HitEvent != null) {
					HitEvent(this);
				}
				Debug.Log("Clicked on " + name);
			}
		}
	} 
}
