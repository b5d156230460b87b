// Stand-in for the Unity engine (not Unity's code): PlayerPrefs kept in a text file
// (EngineHost.PrefsPath), one "type<TAB>key<TAB>value" line each, so progress survives a restart.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static bool dirty;

		static Dictionary<string, object> All
		{
			get
			{
				if (values == null) Load();
				return values;
			}
		}

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			dirty = false;
			if (EngineHost.PrefsPath == null || !File.Exists(EngineHost.PrefsPath)) return;
			foreach (string line in File.ReadAllLines(EngineHost.PrefsPath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				if (parts[0] == "i") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else values[key] = value;
			}
		}

		internal static void Flush()
		{
			if (!dirty || EngineHost.PrefsPath == null) return;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : pair.Value.ToString();
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(EngineHost.PrefsPath, text.ToString());
			dirty = false;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		static void Set(string key, object value) { All[key] = value; dirty = true; }
		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return All.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static void DeleteKey(string key) { if (All.Remove(key)) dirty = true; }
		public static void DeleteAll() { All.Clear(); dirty = true; }
		/// <summary>
		/// Writes the file only when a value changed since the last load or write and
		/// EngineHost.PrefsPath is set; with no path the prefs stay in memory only, unlike Unity,
		/// whose Save writes them to the device's storage.
		/// </summary>
		public static void Save() { Flush(); }
	}
}
