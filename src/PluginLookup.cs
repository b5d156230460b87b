using UnityEngine;
using System.Collections.Generic;

public class PluginLookup : MonoBehaviour
{
	public PluginInfo[] PluginInfos;
	public static List<PluginInfo> Specs;
	public static PluginLookup ThePluginLookup;
	
	public static Dictionary<PluginKind, PluginInfo> Infos = new Dictionary<PluginKind, PluginInfo>();
	
	// Note: Only one player now.  But leave method here and replace the GameStats method with
	// the same name when going to multiple.
	internal static string GetBotPluginKey(PluginKind kind)
	{
		return kind.ToString() + 0;
	}
	
	internal static string GetPluginActiveKey(PluginKind kind)
	{
		return GetBotPluginKey(kind)+"Active";
	}
	
	internal static string GetPluginSlotKey(PluginKind kind)
	{
		return GetBotPluginKey(kind)+"Slot";
	}
	
	internal static string GetPluginAvailKey(PluginKind kind)
	{
		return GetBotPluginKey(kind)+"Avail";
	}
	
	public static int GetPluginAvailLevelP(PluginKind kind)
	{
		string key = GetPluginAvailKey(kind);
		return PlayerPrefs.GetInt(key);
	}
	
	public static void SetPluginAvailLevelP(PluginKind kind, int level)
	{
		string key = GetPluginAvailKey(kind);
		PlayerPrefs.SetInt(key, level);
	}
	
	// Optionally returns -1 for none.
	public static int GetPluginSlotP(PluginKind kind)
	{
		string key = GetPluginSlotKey(kind);
		return PlayerPrefs.GetInt(key, -1);
	}

	public static void SetPluginSlotP(PluginKind kind, int slot)
	{
		string key = GetPluginSlotKey(kind);
		if (slot == -1)
		{
			PlayerPrefs.DeleteKey(key);
		}
		else
		{
			PlayerPrefs.SetInt(key, slot);
		}
	}
	
	public static int GetPluginActiveLevelP(PluginKind kind)
	{
		string key = GetPluginActiveKey(kind);
		return PlayerPrefs.GetInt(key);
	}
	
	public static void SetPluginActiveLevelP(PluginKind kind, int level)
	{
		string key = GetPluginActiveKey(kind);
		PlayerPrefs.SetInt(key, level);
	}
	
	// Use this for initialization
	void Awake()
	{
		Specs = new List<PluginInfo>(PluginInfos);
		
		Infos.Clear();
		foreach(PluginInfo info in Specs)
		{
			if (info.Kind == PluginKind.None)
			{
				Debug.LogError("Plugin Kind is None");
			}
			
			if (info.Class == PluginClass.None)
			{
				Debug.LogError("Plugin Class is None");
			}
			
			if (Infos.ContainsKey(info.Kind))
			{
				Debug.LogError("Plugin Kind " + info.Kind + " is duplicated.");
			};
			
			Infos[info.Kind] = info;
		}
		
		ThePluginLookup = this;
		
		// Load the descriptions ...
		TextAsset ta = Resources.Load("PluginDescriptions", typeof(TextAsset)) as TextAsset;
		string[] lines = ta.text.Split(new []{'\n'});
		foreach(string line in lines)
		{
			string trimmed = line.Trim();
			if (trimmed == string.Empty) continue;
			if (trimmed.StartsWith("//")) continue;		// Skip comments.
			try
			{
				string[] fields = trimmed.Split(new []{'|'});
				
				// The trims are necessary to remove leading spaces in the line
				// that were being parsed (when it didn't have an initial space, enum worked).
				PluginKind kind = (PluginKind)System.Enum.Parse(typeof(PluginKind), fields[0].Trim());
				string title = fields[1].Trim();
				string desc = fields[2].Trim();
				desc = desc.Replace("\\n", "\n");
				string help = fields[3].Trim();
				
				
				PluginInfo info = GetInfo(kind);
				if (info == null)
				{
					Debug.LogError("Plugin kind not found: " + kind);
					continue;
				}
				
				info.Title = title;
				info.Description = desc;
				info.HelpText = help;
				
				Debug.Log("Plugin kind: " + info.Kind + " - " + info.Title + ": " + info.Description);
				
				
			}
			catch(System.Exception ex)
			{
				Debug.LogError("PluginDescriptions error parsing '" + trimmed + "' upon load: " + ex.Message);
			}
			
		}
		
		EnsureDefaultPlugins();
		
	}
	
	void EnsureDefaultPlugins()
	{
		// In 1.14 and before, we started buying random plugins for each bot.
		// So for Pros and Rookies, this resulted in their not being plugins to select when entering bot area.
		// Ensure, perhaps this being the first time run, that bot has plugins.
		
		List<PluginKind> defaultKinds = new List<PluginKind>();
		switch(GameStats.CurrentBotIdP)
		{
			case (int)BotId.Orbit:
				defaultKinds.Add(PluginKind.Jump);
				break;
				
			case (int)BotId.Tork:
				defaultKinds.Add(PluginKind.Shields);
				defaultKinds.Add(PluginKind.DeadEye);
				break;
				
			case (int)BotId.Tess:
				defaultKinds.Add(PluginKind.Steering);
				break;
				
			default:
				break;
				
		}
		
		if (defaultKinds.Count == 0)
		{
			Debug.LogError("Default plugin kind not set for bot ID " + GameStats.CurrentBotIdP);
			return;
		}
		
		// Initialize avail and active levels to ensure bot has useful replacement for those bot plugins
		// that weren't purchased.
		int slot = 0;
		foreach(var kind in defaultKinds)
		{
			if (PluginLookup.GetPluginAvailLevelP(kind) == 0)
			{
				PluginLookup.SetPluginAvailLevelP(kind, 1);
				PluginLookup.SetPluginActiveLevelP(kind, 1);
				PluginLookup.SetPluginSlotP(kind, slot);
				slot++;
			}
		}
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public PluginInfo GetInfo(PluginKind kind)
	{
		PluginInfo info;
		Infos.TryGetValue(kind, out info);
		return info;
	}

	public List<PluginInfo> GetInfos(PluginClass pluginClass)
	{
		List<PluginInfo> list = new List<PluginInfo>();
		foreach(PluginInfo info in Specs)
		{
			if (info.Class == pluginClass)
			{
				list.Add(info);
			}
		}
		
		return list;
	}

}
