/*
 * On first use, loads the Stages text resource, reads lines of the form number,title, skips blank
 * and // lines, and logs lines that fail. GetTitle returns "Untitled" for a stage that is not
 * listed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class StagesInfo
{
    private static Dictionary<int, string> NumToTitle;

    static StagesInfo()
    {
        NumToTitle = new Dictionary<int, string>();
        TextAsset textAsset = (TextAsset)Resources.Load("Stages", typeof(TextAsset));
        var lines = textAsset.text.Split('\n');
        foreach (var line in lines)
        {
            var trimmed = line.Trim();
            if (trimmed == string.Empty) continue;
            if (trimmed.StartsWith("//")) continue;
            try
            {
                // decode csv format
                var parts = trimmed.Split(',');
                int stage = int.Parse(parts[0]);
                string title = parts[1].Trim();
                // A repeated stage number overwrites the earlier title.
                NumToTitle[stage] = title;
            }
            catch (Exception e)
            {
                Debug.LogError("StagesInfo error parsing '" + trimmed + "' upon load: " + e.Message);
            }
        }
    }

    public static string GetTitle(int stage) {
        string title;
        if (NumToTitle.TryGetValue(stage, out title)) 
            return title;
        return "Untitled";
    }
}
