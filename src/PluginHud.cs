using UnityEngine;

public class PluginHud : MonoBehaviour
{
	public GUIText PluginClickText;
	public GUIText HelpText;
	public Button[] Icons;
	public GameObject[] Spacers;
	
	private PluginKind _activeKind;

    // Use this for initialization
    void Start()
    {
		// First disable all buttons so that only buttons representing 
		// active plugins are live.  (The TA_ myButton script turns 
		// itself on, not sure how to do this outside of the script).
		foreach (Button button in Icons)
		{
			button.ButtonEnabled = false;
		}
		
		// Shift the HUD by half the width of the (empty) slots.
		// Note that the code below assumes that all the buttons 
		// are spaced the same way.
		Vector3 zeroSlotPos = Icons[0].transform.position;
		Vector3 oneSlotPos = Icons[1].transform.position;
		float delta = Mathf.Abs(zeroSlotPos.x-oneSlotPos.x);
		
		// Disable unneeded slots
		int emptySlots = 0;
		int pluginCount = BotsInfo.GetInfoCurrent().PluginCount;
		for(int i = 0; i < Icons.Length; i++)
		{
			if (i >= pluginCount)
			{
				emptySlots++;
				
				Button iconButton = Icons[i];
				if (iconButton != null)
				{
					iconButton.transform.parent.gameObject.ExtSetActiveRecursively(false);
				}
				
				// Also, disable unused (spacer) images between the buttons.
				if(i>1)
				{
					GameObject spacer = Spacers[i-1];
					spacer.ExtSetActiveRecursively(false);
				}
					
			}
		}
		
		float newX = emptySlots * delta / 2;

		transform.position += new Vector3(newX,0,0);
		Debug.Log("Moving Plugin HUD by " + newX);
		
		// Set the selected icons.
		foreach(PluginKind pluginKind in System.Enum.GetValues(typeof(PluginKind)))
		{
			int level = PluginLookup.GetPluginActiveLevelP(pluginKind);
			if (level > 0)
			{
				PluginInfo pluginInfo = PluginLookup.ThePluginLookup.GetInfo(pluginKind);
				Texture2D texture2D = pluginInfo.GetTexture(level);
				int slot = PluginLookup.GetPluginSlotP(pluginKind);
				Button button = Icons[slot];
				button.OnTexture = texture2D;
				button.OffTexture = texture2D;
				button.ButtonEnabled = true;
				button.ButtonClickedEvent += OnPluginClicked;
				button.ButtonUnclickedEvent += OnPluginUnclicked;
				button.Memo = pluginKind;
			}			
		}
		
		if (PluginClickText != null)
		{
			PluginClickText.text = string.Empty;
		}
		
		if (HelpText != null)
		{
			HelpText.text = string.Empty;
		}
    }
	
	void Update() 
	{
		if (_activeKind == PluginKind.Brakes)
		{
			// Do the brakes, even if start clocking started.
			Ball.TheBall.DoBrake(PluginDatas.GetPower(PluginKind.Brakes));
		}
	}
	
	private void OnPluginClicked(Button button, bool on)
	{
		PluginKind kind = (PluginKind)button.Memo;
		PluginInfo info = PluginLookup.ThePluginLookup.GetInfo(kind);
		string title = info.Title;
		
		switch(kind)
		{
			case PluginKind.Brakes:
				_activeKind = PluginKind.Brakes;
				break;
				
			case PluginKind.Jump:
				if (Ball.TheBall.CanJump)
				{
					float power = PluginDatas.GetPower(PluginKind.Jump);
					Ball.TheBall.DoJump(power);
				}
				break;
				
			case PluginKind.Mulligan:
				float mulligans = PluginDatas.GetPower(PluginKind.Mulligan);
				if (mulligans > 0)
				{
					_activeKind = PluginKind.Mulligan;
					if (BallHit.TheBallHit.Rewind())
					{
						mulligans--;
						PluginDatas.SetPower(PluginKind.Mulligan, mulligans);
					}
					else
					{
						Debug.LogWarning("Rewind failed.");
					}
				}
				break;
		}

		if (PluginClickText != null)
		{
			PluginClickText.text = title;
		}
		
		if (HelpText != null)
		{
			HelpText.text = info.HelpText;
		}
	}
	
	private void OnPluginUnclicked(Button button, bool on)
	{
		if ((PluginKind)button.Memo == PluginKind.Mulligan)
		{
			// If they had a "mulligan", make sure they haven't used it up.
			// If so, then kill the GUI item.  None of this was needed
			// until doTouchUp type clicking was used.  In these 
			// legacy calls, unclicking was done by moving finger off
			// the button.
			float mulligans = PluginDatas.GetPower(PluginKind.Mulligan);
			if (mulligans == 0)
			{
				button.ButtonEnabled = false;
			}
		}
		
		_activeKind = PluginKind.None;
				
		if (PluginClickText != null)
		{
			PluginClickText.text = string.Empty;
		}
		
		if (HelpText != null)
		{
			HelpText.text = string.Empty;
		}		
	}
}
