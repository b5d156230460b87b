/*
 * Polls a fixed list of 13 common keys every frame and turns their presses and releases into key
 * events. Each event first goes to KeyTargetEvent listeners, which can set Handler, and is then
 * broadcast to OnKeyDown or OnKeyUp.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void KeyEvent(KeyEventArgs args);

public class KeyEventArgs {
	public KeyCode Key;
	/// <summary>
	/// This stays null unless a KeyTargetEvent listener assigns a handling component.
	/// </summary>
	public GuiComponent Handler;
	public bool Down;
	
	public KeyEventArgs(KeyCode key, bool down) {
		this.Key = key;
		this.Down = down;
	}
}

public class KeyEvents : MonoBehaviour {
	public static event KeyEvent KeyTargetEvent;
	public static event KeyEvent OnKeyDown;
	public static event KeyEvent OnKeyUp;
	
	private static KeyEvents TheKeyEvents;
	
	#region common keys
	private List<KeyCode> KeyCodes = new List<KeyCode>(new KeyCode[] {
		KeyCode.LeftShift, KeyCode.RightShift, KeyCode.LeftControl, KeyCode.RightControl,
		KeyCode.LeftAlt, KeyCode.RightAlt, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.Space, KeyCode.Escape, KeyCode.Return
	});
	#endregion
	
	private void Update() {
		foreach (KeyCode keyCode in KeyCodes) {
			// Keys are polled only while something listens, so presses and releases go unreported
			// when no one is subscribed.
			if (OnKeyDown != null && Input.GetKeyDown(keyCode)) {
				KeyEventArgs args = new KeyEventArgs(keyCode, true);
				GetTarget(args);
				// The check is repeated because the target listeners run between the first check
				// and the broadcast.
				if (OnKeyDown != null) {
					OnKeyDown(args);
				}
			}
			if (OnKeyUp != null && Input.GetKeyUp(keyCode)) {
				KeyEventArgs args = new KeyEventArgs(keyCode, false);
				GetTarget(args);
				if (OnKeyUp != null) {
					OnKeyUp(args);
				}
			}
		}
	}
	
	private void GetTarget(KeyEventArgs args) {
		if (KeyTargetEvent != null) KeyTargetEvent(args);
	}
}
