/*
 * Each "on" press of the button first restores the objects the previous press hid. It then hides
 * the next entry of ThingsToToggle together with its whole family, cycling through the array, and
 * shows its name. The handler is attached only while this component is enabled.
 */
using UnityEngine;
using Random = System.Random;
using System.Collections.Generic;

public class ToggleGOs : MonoBehaviour {
	public Button BtnToggle;
	public GUIText ToggledText;
	public GameObject[] ThingsToToggle;
	private GameObject _off;
	/// <summary>
	/// Starts at -1, so the first press hides entry 0.
	/// </summary>
	private int _index = -1;
	
	/// <summary>
	/// Active states saved before hiding, put back on the next press.
	/// </summary>
	Dictionary<GameObject, bool> _childrenActive = new Dictionary<GameObject, bool>();
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable() {
		BtnToggle.ButtonClickedEvent += OnToggle;
	}
	
	void OnDisable() {
		BtnToggle.ButtonClickedEvent -= OnToggle;
	}

	private void OnToggle(Button btn, bool on) {
        if (on) {
			foreach (var pair in _childrenActive) {
                var go = pair.Key;
                var active = pair.Value;
                go.active = active; // turn it back on
            }
			_childrenActive.Clear();

            _index++;
            // With 3 entries the order is 0, 1, 2, 0. An empty array fails the range check, so the
            // label shows <nothing>.
            if (_index >= ThingsToToggle.Length) _index = 0;
            if (_index >= 0 && _index < ThingsToToggle.Length) {
                _off = ThingsToToggle[_index];
            } else {
                _off = null;
            }
            if (_off != null) {
                // off gets turned off, others are turned on
                var allGos = GoFamily.GetFamilyOfGameObjects(_off);
                foreach (var go in allGos) {
                    // Every state is saved before any object is turned off.
                    _childrenActive[go] = go.active;
                }
                foreach (var go in allGos) {
                    go.active = false;
                }
                ToggledText.text = "OFF: " + _off.name;
            } else {
                ToggledText.text = "OFF: <nothing>";
            }
        }
    }
}
