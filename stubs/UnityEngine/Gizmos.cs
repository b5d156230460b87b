// Stand-in for the Unity engine (not Unity's code): editor gizmos, which draw nothing here.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
