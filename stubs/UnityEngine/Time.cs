// Stand-in for the Unity engine (not Unity's code): frame time, advanced by the host's frames.
namespace UnityEngine
{
	public static class Time
	{
		static float _deltaTime;
		internal static bool inFixedStep;
		/// <summary>
		/// Unity gives fixedTime here inside FixedUpdate; this stub always gives the frame time.
		/// </summary>
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get { return Engine.frameCount; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _deltaTime; } }

		internal static void Advance(float dt)
		{
			realtimeSinceStartup += dt;
			_deltaTime = dt * timeScale;
			time += _deltaTime;
		}
		internal static void Reset()
		{
			time = fixedTime = realtimeSinceStartup = _deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}
}
