/*
 * Holds a plugin kind, its level and a derived value; Shields get 200 per level, and every other
 * kind uses the level itself.
 */
using UnityEngine;

[System.Serializable]
public class Plugin
{
	public PluginKind Kind;
	public int Level;
	public float Value;
	
	public Plugin(PluginKind kind, int level)
	{
		Kind = kind;
		Level = level;
				
		switch(kind)
		{
			case PluginKind.Shields:
				Value = 200f * level;
				break;
				
			default:
				Value = level;
				break;
		}
		
	}
	
	public Plugin(Plugin plugin)
	{
		Kind = plugin.Kind;
		Value = plugin.Value;
		Level = plugin.Level;
	}
}
