using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PluginData
{
	public PluginKind Kind;
	public string Comment;
	public float[] PowerLevels;
}

public class PluginDatas : MonoBehaviour
{
	public PluginData[] Datas;
	
	private static PluginDatas ThePluginDatas;
	private static Dictionary<PluginKind, PluginData> DataLookup = new Dictionary<PluginKind, PluginData>();
	
	private static Dictionary<PluginKind, float> PluginPowerCache = new Dictionary<PluginKind, float>();
	private static Dictionary<PluginKind, bool> PluginActiveCache = new Dictionary<PluginKind, bool>();
	
	public static PluginData GetPluginData(PluginKind kind)
	{
		return DataLookup[kind];
	}
	
	public static float GetPower(PluginKind kind)
	{	
		float power;
		if (!PluginPowerCache.TryGetValue(kind, out power))
		{
			int level = PluginLookup.GetPluginActiveLevelP(kind);
			PluginData data = GetPluginData(kind);
			if (level >= data.PowerLevels.Length)
			{
				Debug.LogError("PluginDatas: Power level " + level + " for " + kind + " is not described.");
				power = 0;
			}
			else
			{
				power = data.PowerLevels[level];
			}
			
			// Not a huge deal if it's updated twice, because of
			// some threading issue or whatnot.  It's atomic here.
			// For example, if doing storage purchasing through 
			// iTouch store and some backdown threading is used,
			// could possibly ask for all the powers too soon.
			PluginPowerCache[kind] = power;
		}
		
		return power;
	}
	
	public static void SetPower(PluginKind kind, float power)
	{
		PluginPowerCache[kind] = power;
	}
	
	public static bool IsActive(PluginKind kind)
	{
		bool isActive;
		if (!PluginActiveCache.TryGetValue(kind, out isActive))
		{
			int level = PluginLookup.GetPluginActiveLevelP(kind);
			isActive = level > 0;
			
			// Not a huge deal if it's updated twice, because of
			// some threading issue or whatnot.  It's atomic here.
			// For example, if doing storage purchasing through 
			// iTouch store and some backdown threading is used,
			// could possibly ask for all the powers too soon.
			PluginActiveCache[kind] = isActive;
		}
		
		return isActive;
	}
	
	void Awake()
	{
		// Set things up.
		DataLookup.Clear();
		PluginPowerCache.Clear();
		PluginActiveCache.Clear();
		foreach(var data in Datas)
		{
			DataLookup[data.Kind] = data;
		}
		
		// Create null data records for things without a corresponding inspector item.
		// Let's not fail in GetData, which is invoked from unlocked.
		// We got an NPE in device, when a bot wasn't purchased.  
		// I presume that null record corresponds to what GetPower would give - 
		// which is the xbox base value.
		foreach(PluginKind kind in System.Enum.GetValues(typeof(PluginKind)))
		{
			if (!DataLookup.ContainsKey(kind))
			{
				PluginData newData = new PluginData();
				newData.Kind = kind;
				newData.PowerLevels = new float[2];
				newData.PowerLevels[1] = 1;
				DataLookup[kind] = newData;
			}
			
			// Run these to set the cache, else there can be timing 
			// issues.  GetPower depends on GetPluginActive...
			GetPower(kind);
			IsActive(kind);
		}
		
	}
	


}
