// Stand-in for the Unity engine (not Unity's code): renderers and text meshes, as state; nothing
// is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool useLightProbes;
		Material _material;

		public Material sharedMaterial
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}
		// This renderer's own copy of its material, made on first use.
		public Material material
		{
			get { return Material.Own(this, ref _material, null); }
			set { Material.Adopt(this, ref _material, value); }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		Vector3[] positions = new Vector3[2];

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < positions.Length) positions[index] = position;
			else Debug.LogError("LineRenderer.SetPosition: index " + index + " out of bounds");
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
