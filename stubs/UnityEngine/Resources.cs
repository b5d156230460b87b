// Stand-in for the Unity engine (not Unity's code): Resources read from the game's Resources/
// folder (EngineHost.ResourcesPath). Text files (.txt) load as TextAsset; the art is blank
// placeholders: an empty .png is a blank Texture2D, an empty .ttf a Font, and a .prefab a
// GameObject asset whose lines name its empty children.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type> {
			{ ".txt", typeof(TextAsset) }, { ".png", typeof(Texture2D) }, { ".ttf", typeof(Font) }, { ".prefab", typeof(GameObject) } };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(EngineHost.ResourcesPath, Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				Object o = LoadFile(file);
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			string dir = Path.Combine(EngineHost.ResourcesPath, path);
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					Object o = LoadFile(file);
					if (o != null && systemTypeInstance.IsInstanceOfType(o)) found.Add(o);
				}
			return found.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }

		static Object LoadFile(string file)
		{
			Object o;
			if (loaded.TryGetValue(file, out o) && o) return o;
			Type kind;
			if (!kinds.TryGetValue(Path.GetExtension(file), out kind)) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			if (kind == typeof(TextAsset)) o = new TextAsset { text = File.ReadAllText(file) };
			else if (kind == typeof(Texture2D)) o = new Texture2D(1, 1);
			else if (kind == typeof(Font)) o = new Font();
			else o = EngineHost.Prefab(() => {
				GameObject holder = new GameObject(name);
				foreach (string line in File.ReadAllLines(file))
					if (line.Trim() != "") new GameObject(line.Trim()).transform.parent = holder.transform;
				return holder;
			});
			o.name = name;
			loaded[file] = o;
			return o;
		}

		internal static void Reset() { loaded.Clear(); }
	}
}
