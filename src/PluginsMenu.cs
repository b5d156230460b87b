/*
 * Menu for choosing plugin levels and placing active plugins into a fixed set of 3D bot slots.
 * Awake attaches handlers and empties every slot, then Start's LoadButtons fills the 2D buttons
 * and the slots from saved levels. A slot's Memo holds the kind it shows, with PluginKind.None
 * meaning empty. Choices are staged in _availablePlugins and written back only by OK; both OK and
 * Cancel end in DoDone, which clears the staging and then hides the menu or loads ReturnToScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PluginSpecifier
{
	public Button Button;
	public PluginKind PluginKind;
}

public class PluginsMenu : Menu
{
	public Button MenuButton, OkButton, CancelButton;
	public string EmptyBotSlotLabel = "<empty>";
	public ColliderButton[] ColliderButtons;
	public PluginSpecifier[] PluginSpecs;
	public string ReturnToScene;
	public GUIText PluginDescription;

	/// <summary>
	/// Staged level per kind. LoadButtons adds only kinds whose available level is above zero.
	/// </summary>
	Dictionary<PluginKind, Plugin> _availablePlugins = new Dictionary<PluginKind, Plugin>();
	BotAnimController _botAnims;
	
	
	void Start()
	{
		this.PluginDescription.text = string.Empty;
		LoadButtons();
	}
	
	void Awake()
	{
		this.OkButton.ButtonClickedEvent += OkButtonClickedEvent;
		this.CancelButton.ButtonClickedEvent += CancelButtonClickedEvent;
		
		foreach (ColliderButton btn in this.ColliderButtons) {
			if (btn != null) {
				btn.HitEvent += OnColliderClicked;
				Set3dSlotEmpty(btn);
			}
		}
		
		_botAnims = GetComponent<BotAnimController>();
	}
	
	void PluginButtonClickedEvent(Button button, bool buttonState)
	{
		// Each click raises the level by one and wraps to 0 past the available maximum: with
		// maximum 2, level 2 becomes 3 and wraps to 0, turning the plugin off.
		PluginKind kind = (PluginKind)button.Memo;
		Plugin plugin = _availablePlugins[kind];
		int level = plugin.Level;
		int maxLevel = PluginLookup.GetPluginAvailLevelP(kind);
		
		level++;
		if (level > maxLevel) {
			level = 0;
		}
		
		ColliderButton existing3dSlot = Find3dSlot(kind);
		ColliderButton emptySlot = FindEmpty3dSlot();
				
		// A nonzero level reuses the slot already showing this kind, or else the first empty one.
		// With no slot free the click is rejected, the button turns off and the staged level is
		// unchanged.
		if (level == 0) {
			Debug.Log("Plugin menu turning off " + kind);
			if (existing3dSlot != null) {
				Set3dSlotEmpty(existing3dSlot);
			}
		} else if (existing3dSlot != null) {
			Set3dSlot(existing3dSlot, button.Caption, kind, level);
		} else if (emptySlot != null) {
			Set3dSlot(emptySlot, button.Caption, kind, level);
		} else {
			// Can't turn on ones that don't fit in our bot slots
			Debug.Log("Rejecting setting plugin " + kind + " to active level " + level);
			button.ButtonOn = false;
			return;
		}
		
		ChangeActive(kind, level);
		button.ButtonOn = level > 0;
	}
	
	void OkButtonClickedEvent(Button button, bool buttonState)
	{
		foreach (Plugin als in _availablePlugins.Values) {
			PluginLookup.SetPluginActiveLevelP(als.Kind, als.Level);	
			ColliderButton slot = Find3dSlot(als.Kind);
			if (slot != null) {
				// The stored slot is the slot's position in ColliderButtons; no slot is written
				// for kinds without one.
				PluginLookup.SetPluginSlotP(als.Kind, Array.IndexOf(ColliderButtons, slot));
			}
		}
		
		DoDone();
	}
	
	void CancelButtonClickedEvent(Button button, bool buttonState)
	{
		DoDone();
	}
	
	void OnColliderClicked(ColliderButton cbtn)
	{
		Debug.Log("Clicked: " + cbtn.name);
		
		// A click always empties the slot. If the slot held a plugin, that plugin's staged level
		// drops to 0 and its 2D button is unlit.
		PluginKind kind = (PluginKind)cbtn.Memo;
		Set3dSlotEmpty(cbtn);
		if (kind != PluginKind.None) {
			ChangeActive(kind, 0);
			
			// Unlit the view
			foreach (PluginSpecifier ps in this.PluginSpecs) {
				if (ps.PluginKind == kind) {
					ps.Button.ButtonOn = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Level 0 clears the description; any other level shows the plugin's description.
	/// </summary>
	void ChangeActive(PluginKind kind, int level)
	{
		bool isOn = level > 0;

		_availablePlugins[kind].Level = level;
		
		if (!isOn) {
			PluginDescription.text = string.Empty;
		} else {
			PluginDescription.text = PluginLookup.ThePluginLookup.GetInfo(kind).Description;
		}
	}
		
	public void LoadButtons()
	{
		foreach (PluginSpecifier ps in PluginSpecs) {
			
			// None entries are hidden and get no handler.
			if (ps.PluginKind == PluginKind.None) {
				ps.Button.gameObject.ExtSetActiveRecursively(false);
				continue;
			}
			
			PluginKind kind = ps.PluginKind;
			PluginInfo info = PluginLookup.ThePluginLookup.GetInfo(kind);
						
			ps.Button.gameObject.ExtSetActiveRecursively(true);
			ps.Button.Caption = info.Title;
			ps.Button.ButtonClickedEvent += PluginButtonClickedEvent;
			ps.Button.Memo = kind;
			ps.Button.HandleCaption();
			
			int maxLevel = PluginLookup.GetPluginAvailLevelP(ps.PluginKind);
			// Plugins with no available level keep a visible, disabled button and are not staged.
			if (maxLevel == 0) {
				ps.Button.ButtonEnabled = false;
				Debug.Log("Plugin unavailable " + ps.PluginKind);
			} else {
				Debug.Log("Plugin " + kind + " is available up to level " + maxLevel);
				
				int level = PluginLookup.GetPluginActiveLevelP(kind);
				Plugin plugin = new Plugin(kind, level);
				_availablePlugins[kind] = plugin;
				
				ps.Button.ButtonEnabled = true;
				bool isOn = plugin.Level > 0;
				ps.Button.ButtonInitiallyOn = isOn;
				ps.Button.ButtonOn = isOn;

				if (isOn) {
					
					// An active plugin takes its existing slot or the first empty one. When every
					// slot is taken, the button still shows on but no slot displays it.
					ColliderButton existing3dSlot = FindExistingOrEmptySlot(kind);
					if (existing3dSlot != null) {
						Set3dSlot(existing3dSlot, info.Title, kind, level);
					}
				}

				Debug.Log("Plugin " + kind + " active level = " + level);
			}
		}
	}
	
    void OnEnable()
	{
		Debug.Log("Plugins menu being enabled.");
		
		// To prevent the user from hitting 'tilt' more than once.
		if (MenuButton != null) {
			MenuButton.ButtonEnabled = false;
		}

		DisableConflictingThings();
	}
	
	void DoDone()
	{
		Debug.Log("Plugins menu being disabled.");
		// Clearing here discards unsaved staged levels after Cancel.
		_availablePlugins.Clear();

		foreach (PluginSpecifier ps in PluginSpecs) {
			// Remove event handler so loading buttons again won't use old memo
			ps.Button.ButtonClickedEvent -= PluginButtonClickedEvent;
		}

		EnableConflictingThings();
		
		if (MenuButton != null) {
			MenuButton.ButtonEnabled = true;
			MenuButton.ButtonOn = false;
		}
		
		// With no ReturnToScene, the menu just deactivates in place; otherwise the named scene is
		// loaded.
		if (String.IsNullOrEmpty(this.ReturnToScene)) {
			gameObject.ExtSetActiveRecursively(false);
			EnableConflictingThings();
		} else {
			Application.LoadLevel(this.ReturnToScene);
		}
	}

	void Set3dSlot(ColliderButton cbtn, string caption, PluginKind kind, int level)
	{
		// The label is the caption, a space and the level, e.g. a title followed by " 2".
		cbtn.Text = caption + " " + level;
		cbtn.Memo = kind;
	}
	
	void Set3dSlotEmpty(ColliderButton cbtn)
	{
		cbtn.Text = EmptyBotSlotLabel;
		cbtn.Memo = PluginKind.None;
	}
	
	ColliderButton FindEmpty3dSlot()
	{
		foreach (ColliderButton btn in ColliderButtons) {
			if ((PluginKind)btn.Memo == PluginKind.None) {
				return btn;
			}
		}
		return null;
	}
	
	ColliderButton Find3dSlot(PluginKind kind)
	{
		foreach (ColliderButton btn in ColliderButtons) {
			if ((PluginKind)btn.Memo == kind) {
				return btn;
			}
		}
		return null;
	}
	
	ColliderButton FindExistingOrEmptySlot(PluginKind kind)
	{
		ColliderButton ans = Find3dSlot(kind);
		if (ans != null) {
			return ans;
		}
		
		// Same search as FindEmpty3dSlot: the first slot whose Memo is None.
		ColliderButton empty = Find3dSlot(PluginKind.None);
		
		return empty;
	}
}
