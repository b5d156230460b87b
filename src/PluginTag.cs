using UnityEngine;

public class PluginTag : MonoBehaviour 
{
	public PluginInfo Info;
	public bool Installed;
	
	public int _level;
	public int Level 
	{ 
		get 
		{
			return _level;
		}
		set 
		{
			_level = value;
			SetImage();
		}
	}

	public void SetImage()
	{
		if (Level > 0)
		{
			gameObject.active = true;
			// We double the index below because there are 2 textures for each plugin level:
			// Off and On.
			GetComponent<GUITexture>().texture = Info.ButtonImages[2*(Level -1)];
		}
		else
		{
			gameObject.active = false;
		}
	}

	public bool InstalledP
	{
		get
		{
			int level = PluginLookup.GetPluginActiveLevelP(Info.Kind);
			return level > 0;
		}
		set
		{
			if (value)
			{
				PluginLookup.SetPluginActiveLevelP(Info.Kind, Level);
			}
			else
			{
				PluginLookup.SetPluginActiveLevelP(Info.Kind, 0);
			}
		}
	}
}
