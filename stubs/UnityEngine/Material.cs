// Stand-in for the Unity engine (not Unity's code): materials, textures and fonts, as state.
// Textures are blank placeholders.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

		internal Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
			textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffsets[propertyName] = offset; }

		// As Unity's Renderer.material: a component's own material is the one it was given, or a
		// copy made on first use of the material it shares (also after Instantiate copied the
		// reference), or of fallback, or a new one.
		static readonly ConditionalWeakTable<Object, Material> owned = new ConditionalWeakTable<Object, Material>();
		internal static Material Own(Object owner, ref Material field, Material fallback)
		{
			Material mine;
			if (field != null && owned.TryGetValue(owner, out mine) && ReferenceEquals(mine, field)) return field;
			Material from = field ?? fallback;
			field = from != null ? new Material(from) : new Material();
			owned.AddOrUpdate(owner, field);
			return field;
		}
		internal static void Adopt(Object owner, ref Material field, Material value)
		{
			field = value;
			if (value != null) owned.AddOrUpdate(owner, value);
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// A blank placeholder: white everywhere.
		public Color GetPixel(int x, int y) { return Color.white; }
	}

	public class Font : Object
	{
		public Material material = new Material();
	}
}
