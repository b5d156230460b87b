using UnityEngine;

[System.Serializable]
public class PluginInfo
{
	private const string PathUnderResources = "PluginIcons/";
	
	public PluginKind Kind;
	public PluginClass Class;
	public int[] Cost;
	public PluginKind DependsOn;
	public Texture2D[] ButtonImages;  // A single button can have more than one (clicked/pressed) image.
	
	// A single instance of the class is created, and only descriptive data added.
	public int MaxLevel = 3;
	public string Title {get;set;}
	public string Description {get;set;}
	public string HelpText {get;set;}
	
	public Texture2D GetTexture(int level)
	{
		return GetTexture(level, true);
	}
	
	public Texture2D GetTexture(int level, bool on)
	{
		// Level is 1, 2, or 3
		
		if (ButtonImages == null || ButtonImages.Length == 0)
		{
			ButtonImages = new Texture2D[MaxLevel*2];
		}
		
		if (level > MaxLevel)
		{
			Debug.LogError("Greater than max level requested for " + Kind + ": " + level);
			return null;
		}
		
		// For pro bots, there are only 2 levels of plugins.
		// Skip the first, since we don't have icons for them.
		// This is how the algorithm below got the L1/L2 icons.
		if (level < 1)
		{
			Debug.LogError("Plugin images for level less than 1 not supported.  Kind: " + Kind);
			return null;
		}
		
		int index = (level-1)*2;
		if (on) index++;
		
		Texture2D texture2D = ButtonImages[index];
		if (texture2D == null)
		{
			// Get the appropriate texture asset.
			string textureKey = Kind + "_" + level;
			if (!on)
			{
				// Adding the hyphen is how the design team suffixed the below bar icon for denoting off.
				textureKey += "-";
			}
			
			texture2D = Resources.Load(PathUnderResources + textureKey, typeof(Texture2D)) as Texture2D;
			if (texture2D == null)
			{
				Debug.LogError("Plugin icon texture resource not found: " + textureKey);
			}
			
			ButtonImages[index] = texture2D;
		}
		
		return texture2D;
	}
}
