// Stand-in for the Unity engine (not Unity's code): the host's side, what Unity's player does.
// The example and the tests use it to set the build list and scene builders, run frames and
// give input; the game's scripts never use it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static readonly List<string> BuildList = new List<string>();
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string PrefsPath;
		public static TextWriter Log;
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;

		// Ends the running game and starts anew: no objects, time 0, no input, PlayerPrefs read
		// again from PrefsPath (null keeps them in memory only), screen width x height.
		public static void Reset(string prefsPath, int width = 1024, int height = 768)
		{
			PlayerPrefs.Flush();
			Engine.Reset();
			Resources.Reset();
			Time.Reset();
			Input.Reset();
			PrefsPath = prefsPath;
			PlayerPrefs.Load();
			Screen.width = width;
			Screen.height = height;
			Errors.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
		}

		// Loads a scene now, as the player does with the first scene of the build.
		public static void Load(string scene) { Engine.LoadNow(scene); }
		public static string PendingLoad { get { return Engine.pendingLoad; } }

		// Builds objects as part of the scene: their Awake/OnEnable come once build has returned.
		public static void Build(Action build) { Engine.Build(build); }

		// A prefab asset: objects made by build are not in the scene until instantiated.
		public static GameObject Prefab(Func<GameObject> build)
		{
			bool was = Engine.makingAsset;
			Engine.makingAsset = true;
			try { return build(); }
			finally { Engine.makingAsset = was; }
		}

		public static void Frame(float seconds = 1f / 30f) { Engine.Frame(seconds); }
		public static void Frames(int count, float seconds = 1f / 30f) { for (int i = 0; i < count; i++) Engine.Frame(seconds); }
		public static void RunFor(float seconds, float step = 1f / 30f)
		{
			for (float t = 0; t < seconds; t += step) Engine.Frame(step);
		}

		// Input: the mouse (pixels, origin bottom-left), keys, axes and touches, read by the next frame;
		// as on a device, the mouse position follows the first finger.
		public static void MouseAt(float x, float y) { Input.mouse = new Vector3(x, y, 0f); }
		public static void MouseButton(int button, bool down) { Input.buttons[button] = down; }
		public static void Click(float x, float y)
		{
			MouseAt(x, y);
			MouseButton(0, true);
			Frame();
			MouseButton(0, false);
			Frame();
		}
		public static void Key(KeyCode key, bool down) { if (down) Input.keys.Add(key); else Input.keys.Remove(key); }
		public static void PressKey(KeyCode key)
		{
			Key(key, true);
			Frame();
			Key(key, false);
			Frame();
		}
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void Touch(int fingerId, TouchPhase phase, Vector2 position, int tapCount = 1)
		{
			int i = Input.hostTouches.FindIndex(t => t.fingerId == fingerId);
			Touch touch = i < 0 ? new Touch { fingerId = fingerId, position = position } : Input.hostTouches[i];
			touch.deltaPosition = position - touch.position;
			touch.position = position;
			touch.phase = phase;
			touch.tapCount = tapCount;
			touch.deltaTime = Time.deltaTime;
			if (i < 0) Input.hostTouches.Add(touch); else Input.hostTouches[i] = touch;
			if (fingerId == 0) MouseAt(position.x, position.y);
		}
	}
}
