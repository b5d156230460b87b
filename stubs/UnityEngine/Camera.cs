// Stand-in for the Unity engine (not Unity's code): cameras. A perspective projection from the
// transform's position and rotation, the vertical field of view (degrees), the viewport rect and
// the Screen size; screen points are pixels from the bottom left, z the depth along forward.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float nearClipPlane = 0.3f;
		public float fieldOfView = 60f;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		Rect PixelRect()
		{
			return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		}
		// The half height and half width of the view at depth 1.
		void HalfView(Rect pixels, out float halfWidth, out float halfHeight)
		{
			halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfWidth = halfHeight * (pixels.height == 0 ? 1f : pixels.width / pixels.height);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect p = PixelRect();
			float hw, hh;
			HalfView(p, out hw, out hh);
			return new Vector3(p.x + (v.x / (v.z * hw) + 1f) * 0.5f * p.width,
				p.y + (v.y / (v.z * hh) + 1f) * 0.5f * p.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = PixelRect();
			float hw, hh;
			HalfView(p, out hw, out hh);
			float nx = (position.x - p.x) / p.width * 2f - 1f, ny = (position.y - p.y) / p.height * 2f - 1f;
			Vector3 v = new Vector3(nx * hw * position.z, ny * hh * position.z, position.z);
			return transform.position + transform.rotation * v;
		}

		// From the point on the near plane, away from the camera.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 onNear = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(onNear, onNear - transform.position);
		}
	}
}
