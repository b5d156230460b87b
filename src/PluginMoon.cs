/*
 * One node in a plugin tree. It labels its ColliderButton with the plugin title and level, and
 * turns the button on when the available level for that plugin reaches PluginLevel. Each frame it
 * draws a line from the button's TreeParent to the button. Awake finds the button and line
 * renderer in the object's family, and Start reads the plugin info.
 */
using UnityEngine;

public class PluginMoon : MonoBehaviour
{
	public PluginKind PluginKind;
	public int PluginLevel;
	PluginInfo _spec;
	ColliderButton _btn;
	LineRenderer _lineRenderer;
	
	public ColliderButton ColliderButton {
		get { return _btn; }
	}
	
	void Awake()
	{
		this._btn = GoFamily.GetComponentInFamily<ColliderButton>(gameObject);
		this._lineRenderer = GoFamily.GetComponentInFamily<LineRenderer>(gameObject);
	}
	
	void Start()
	{
		_spec = PluginLookup.ThePluginLookup.GetInfo(this.PluginKind);
		
		if (this._btn != null) {
			
			string number = string.Empty;
			// The level number is appended only for plugins with more than one level, e.g.
			// PluginLevel 2 shows the title followed by " 2".
			if (_spec != null && _spec.MaxLevel > 1) {
				number = " " + PluginLevel;
			}
			
			// Show some feedback in case of error
			if (_spec != null) {
				_btn.TextMesh.text = _spec.Title + number;
			} else {
				_btn.TextMesh.text = "<no Title>";
			}
			_btn.Memo = this;
		}
		
		// Display the tree item if our level is available
		int availLevel = PluginLookup.GetPluginAvailLevelP(this.PluginKind);
		// With available level 2, nodes with PluginLevel 0, 1 and 2 turn on and level 3 stays off.
		if (availLevel >= this.PluginLevel) {
			_btn.IsOn = true;
	    } else {
			_btn.IsOn = false;
		}
		
		// Nodes without a tree parent hide their line, and Update draws the line only when a
		// parent exists.
		if (_btn.TreeParent == null && _lineRenderer != null) {
			_lineRenderer.enabled = false;
		}
	}
	
	void Update ()
	{
		if (_btn.TreeParent != null && _lineRenderer != null) {
			Vector3 start = _btn.TreeParent.transform.position;
			Vector3 end = _btn.transform.position;
			_lineRenderer.SetVertexCount(2);
			_lineRenderer.SetPosition(0, start);
			_lineRenderer.SetPosition(1, end);
		}
	}
}
