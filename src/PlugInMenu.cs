using UnityEngine;
using System;
using System.Collections.Generic;

public class PlugInMenu : Menu
{
	public Button MenuButton;
	List<PluginKind> _kinds;
	Dictionary<PluginKind, bool> _activePlugins;

	public Texture2D btnAccept;
	public Texture2D btnCancel;
	public Texture2D togglePluginON;
	public Texture2D togglePluginOFF;
	public GUIStyle plugInSkin;

	List<int> pbCols;
	List<int> pbRows;
	int pbWidth;
	int pbHeight;
	
	public PlugInMenu()
	{
		this._kinds = new List<PluginKind>();
		_activePlugins = new Dictionary<PluginKind, bool>();
		
		this.pbCols = new List<int>();
		pbCols.Add(90);
		pbCols.Add(180);
		pbCols.Add(280);
		pbCols.Add(380);
		
		this.pbRows = new List<int>();
		pbRows.Add(190);
		pbRows.Add(290);
		pbRows.Add(390);
		pbRows.Add(490);
		pbRows.Add(590);
		pbRows.Add(690);
		pbRows.Add(790);
		
		this.pbWidth = 50;
		this.pbHeight = 50;
	}
	
	void Awake()
	{
	}
	
	void Start()
    {
		// Make the set of the names of the buttons from the enum.
		// Don't include 'None'.
		foreach (PluginKind kind in Enum.GetValues(typeof(PluginKind))) {
			if (kind != PluginKind.None) {
				_kinds.Add(kind);
				_activePlugins[kind] = false;
			}
		}
    }

    void OnGUI()
    {
		// Set an X scale factor on the world space coordinates 
		// that maintains the coordinates as a percent of the 
		// screen dimensions.
		//
		// The 768 is based on our assumption of the screen size
		// to which we'll deploy.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));

		GUI.Box(new Rect(60, 150, 400, 400), "Plug-in Palette");
		GUI.Box(new Rect(60, 560, 400, 110), "Active Plug-ins");
		
		for (int ix = 0; ix < _kinds.Count; ix++) {
						
			PluginKind kind = _kinds[ix];
			int rowIx = ix / pbCols.Count;
			int colIx = ix % pbCols.Count;
			int row = pbRows[rowIx];
			int col = pbCols[colIx];
						
			bool oldVal = _activePlugins[kind];
			bool newVal = GUI.Toggle(new Rect(col, row, pbWidth, pbHeight), oldVal, kind.ToString(), plugInSkin);
			
			if (oldVal != newVal) {
				// UI changed - save value
				_activePlugins[kind] = newVal;
				Debug.Log("Plugin of kind " + kind + " active = " + newVal);
			}
		}

		if (GUI.Button (new Rect (90, 680, 80, 30), btnCancel)) {
			gameObject.ExtSetActiveRecursively (false);
		}
	
		if (GUI.Button (new Rect (870, 680, 80, 30), btnAccept)) {
			gameObject.ExtSetActiveRecursively (false);
		}

	}
	
	void OnEnable()
	{
		// To prevent the user from hitting 'tilt' more than once.
		if (MenuButton != null) {
			MenuButton.ButtonEnabled = false;
		}
	
		DisableConflictingThings();
	
		// Pause the game
		Menu._timeScales.Push(Time.timeScale);
		Time.timeScale = 0;
		
		Debug.Log("Plugins menu is now enabled (Timescale is now " + Time.timeScale + ")");
	}
	
	void OnDisable()
	{
		EnableConflictingThings();

		if (MenuButton != null) {
			MenuButton.ButtonEnabled = true;
			MenuButton.ButtonOn = false;
		}
		
		Time.timeScale = Menu._timeScales.Pop();
		Debug.Log("Plugins menu is now disabled (Timescale is now " + Time.timeScale + ")");
	}
}
