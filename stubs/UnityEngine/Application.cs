// Stand-in for the Unity engine (not Unity's code): the application and scene loading.
// A scene's objects are built by the host's builder for that scene name (EngineHost.Scenes);
// a level's build index is its place in EngineHost.BuildList.
namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
		public static void LoadLevel(int index) { LoadLevel(EngineHost.BuildList[index]); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(name, op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(EngineHost.BuildList[index]); }

		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
		public static void Quit() { EngineHost.QuitRequested = true; PlayerPrefs.Flush(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		static void Write(string kind, object message)
		{
			if (EngineHost.Log != null) EngineHost.Log.WriteLine(kind + message);
		}
	}
}
