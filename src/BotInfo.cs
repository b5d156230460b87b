/*
 * Serializable data for one bot: its id, name, plugin count and text lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BotInfo
{
	public int Id;
	public string Name;
	public int PluginCount;
	public List<string> Description = new List<string>();
	public List<string> UnlockMessage = new List<string>();
	public List<string> Bio = new List<string>();
}
