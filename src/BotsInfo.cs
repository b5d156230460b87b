/*
 * Builds a static bot table from text resources the first time the class is used, then serves
 * lookups by id. Each bot-list line gives a record that also gets bio lines from its own resource.
 * A second resource then attaches unlock messages to bots already stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotsInfo{

	static Dictionary<int,BotInfo> Bots;
	static BotsInfo() {
		Bots = new Dictionary<int, BotInfo>();
		TextAsset textAsset = (TextAsset) Resources.Load("Bots", typeof(TextAsset));
		string[] lines = textAsset.text.Split('\n');
		foreach (var line in lines) {
			
			string lineTrimmed = line.Trim();
			if (lineTrimmed== string.Empty)
				continue;
			if (lineTrimmed.StartsWith("//"))
				continue;

			try {
				// Fields are split on commas, so the fourth field onward gives one description
				// entry each; for example "4,Zed,2,Fast,Strong" gives Id 4, PluginCount 2 and
				// Description [Fast, Strong].
				string[] parsed = lineTrimmed.Split(',');
				BotInfo binfo = new BotInfo();
				binfo.Id = int.Parse(parsed[0]);
				binfo.Name = parsed[1].Trim();
				binfo.PluginCount = int.Parse(parsed[2]);
				for(int i=3; i<parsed.Length; i++)
					binfo.Description.Add(parsed[i]);
				Bots[binfo.Id] = binfo;
				textAsset = (TextAsset) Resources.Load("BotBio_"+binfo.Id, typeof(TextAsset));
				string[] biolines = textAsset.text.Split('\n');
				foreach(var bioline in biolines) {
					string bioTrimmed = bioline.Trim();
					if (bioTrimmed.StartsWith("//"))
						continue;
					binfo.Bio.Add(bioTrimmed);
				}
			} catch(System.Exception ex) {
				// A bad line or a missing bio resource is logged and skipped, but a bot stored
				// before the failure stays in the table.
				Debug.LogError("LevelsInfo error parsing '" + lineTrimmed + "' upon load: " + ex.Message);
			}
		}
		textAsset = (TextAsset) Resources.Load("BotUnlockMessages", typeof(TextAsset));
		lines = textAsset.text.Split('\n');
		BotInfo currentBot = null;
		foreach (var line in lines) {
			
			
			string lineTrimmed = line.Trim();
			if (lineTrimmed.StartsWith("//"))
				continue;
			int id;
			// An integer line selects the bot for the lines after it; any other line, including a
			// blank one, is appended to that bot's messages. Lines before the first id, or after an
			// id not in the table, are skipped.
			if (int.TryParse(lineTrimmed, out id) == true) {
				Bots.TryGetValue(id, out currentBot);
			} else if (currentBot != null) {
				currentBot.UnlockMessage.Add(lineTrimmed);
			}
		}
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for an id not in the table.
	/// </summary>
	public static BotInfo GetInfo(int id) {
		return Bots[id];
	}
	
	public static BotInfo GetInfoCurrent() {
		return GetInfo(GameStats.CurrentBotIdP);
	}
	
}
