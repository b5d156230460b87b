// Stand-in for the Unity engine (not Unity's code): input as the host sets it, read once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, B, C }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool[] buttons = new bool[3];
		static bool[] wasButtons = new bool[3], downButtons = new bool[3], upButtons = new bool[3];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> wasKeys = new HashSet<KeyCode>(), downKeys = new HashSet<KeyCode>(), upKeys = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<Touch> hostTouches = new List<Touch>();
		static Touch[] frameTouches = new Touch[0];

		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++)
			{
				downButtons[i] = buttons[i] && !wasButtons[i];
				upButtons[i] = !buttons[i] && wasButtons[i];
				wasButtons[i] = buttons[i];
			}
			downKeys = new HashSet<KeyCode>(keys); downKeys.ExceptWith(wasKeys);
			upKeys = new HashSet<KeyCode>(wasKeys); upKeys.ExceptWith(keys);
			wasKeys = new HashSet<KeyCode>(keys);
			frameTouches = hostTouches.ToArray();
			for (int i = hostTouches.Count - 1; i >= 0; i--)
			{
				Touch t = hostTouches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { hostTouches.RemoveAt(i); continue; }
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				hostTouches[i] = t;
			}
		}
		internal static void Reset()
		{
			mouse = Vector3.zero;
			buttons = new bool[3]; wasButtons = new bool[3]; downButtons = new bool[3]; upButtons = new bool[3];
			keys.Clear(); wasKeys.Clear(); downKeys.Clear(); upKeys.Clear();
			axes.Clear();
			hostTouches.Clear();
			frameTouches = new Touch[0];
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return downButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return upButtons[button]; }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return downKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return upKeys.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyOf(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
		// Unity's key names: "c", "space", "left shift", and "up"/"down"/"left"/"right" for the arrows.
		static KeyCode KeyOf(string name)
		{
			KeyCode key;
			name = name.Replace(" ", "");
			if (name == "up" || name == "down" || name == "left" || name == "right") name += "Arrow";
			// An unknown name gives KeyCode.None, so it reads as not pressed here, unlike Unity,
			// which throws an ArgumentException.
			return Enum.TryParse(name, true, out key) ? key : KeyCode.None;
		}

		/// <summary>
		/// An axis the host never set reads 0 here, unlike Unity, which throws an ArgumentException
		/// for an axis not set up in the input manager.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		/// <summary>
		/// Gives the same value as GetAxis here, unlike Unity, whose raw axis skips the smoothing
		/// its GetAxis applies.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }
	}
}
