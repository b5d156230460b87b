// Stand-in for the Unity engine (not Unity's code): immediate-mode GUI. Nothing is drawn; a
// button answers the host's left mouse button going down this frame inside its rect, in GUI
// coordinates (y from the top) mapped through the inverse of GUI.matrix.
namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, Ignore = 11 }

	public class GUIStyle { }

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;

		// Before each OnGUI call.
		internal static void ResetState() { matrix = Matrix4x4.identity; }

		public static void Box(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text) { return Pressed(position); }
		public static bool Button(Rect position, Texture image) { return Pressed(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pressed(position); }
		// True while the button is held over the rect.
		public static bool RepeatButton(Rect position, string text) { return Input.GetMouseButton(0) && UnderMouse(position); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Pressed(position) ? !value : value; }

		static bool Pressed(Rect position) { return Input.GetMouseButtonDown(0) && UnderMouse(position); }
		static bool UnderMouse(Rect position)
		{
			Vector3 mouse = Input.mousePosition;
			return position.Contains(matrix.inverse.MultiplyPoint(new Vector3(mouse.x, Screen.height - mouse.y, 0)));
		}
	}
}
