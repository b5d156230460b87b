/*
 * Builds the plugin equip screen: icon slots are filled with plugins of four classes, and bot
 * slots are trimmed to the selected bot's plugin count. Initialize runs once. It places installed
 * icons into bot slots and wires drag events on the other icons. Reinitialize runs each time the
 * menu is shown and only refreshes each icon's available level. An icon dropped near a bot slot
 * over the right-hand area is installed; any other drop sends it home and clears its active level
 * in PluginLookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PluginEquipMenu : MonoBehaviour, IOnShow
{
	#region Serialized
	public BotAnimController BotAnims;
	
	public GameObject[] PluginIconSlots;
	
	public BotPluginSlot[] BotPluginSlots;
	
	public GUIText InfoText;

	#endregion

	
	
	
	#region MenuBase
	void Start()
	{
	}
	
	
	public void Initialize()
	{
		// The dictionary doubles as the already-initialized flag, so later calls return at once.
		if (_kindSlots != null)
		{
			return;
		}
		
		
		_kindSlots = new Dictionary<PluginKind, PluginTag>();
		
		List<PluginInfo> infos = new List<PluginInfo>();
		int installed = 0;
		// Infos are concatenated in the order of classes, and icon slot i takes infos[i]. So
		// PluginIconSlots must follow that same order, and infos needs at least as many entries as
		// there are icon slots.
		foreach (PluginClass c in classes)
		{
			PluginLookup pl = PluginLookup.ThePluginLookup;
			List<PluginInfo> classInfos = pl.GetInfos(c);
			infos.AddRange(classInfos);
		}

		// Destroy the extra bot slots according to the bot selected.
		//
		int numPlugins = BotsInfo.GetInfoCurrent().PluginCount;
		// Example: with PluginCount 2 and four bot slots, slots 2 and 3 are destroyed and their
		// entries nulled, which is why later loops skip nulls.
		for (int i = 0; i < BotPluginSlots.Length; ++i)
		{
			BotPluginSlot bps = BotPluginSlots[i];
			if (bps != null)
			{
				if (i >= numPlugins)
				{
					bps.gameObject.ExtSetActiveRecursively(false);
					Destroy(bps.gameObject);
					BotPluginSlots[i] = null;
				}
				else
				{
					bps.WhichSlot = i;
				}
			}
		}
		
		for (int i = 0; i < PluginIconSlots.Length; ++i)
		{
			GameObject go = PluginIconSlots[i];
			
			Draggable draggable = go.GetComponentInFamily<Draggable>();
			if (draggable == null)
			{
				Debug.LogError(go.name + " did not have a Draggable script anywhere.");
			}
			
			PluginTag tag = go.GetScriptInFamily<PluginTag>();
			
			PluginInfo info = infos[i];
			
			int availLevel = PluginLookup.GetPluginAvailLevelP(info.Kind);
			
			tag.Info = info;
			tag.Installed = tag.InstalledP;
			tag.Level = availLevel;
			
			// tag is on the icon in the family, so store that.
			//
			_kindSlots[info.Kind] = tag;
			
			if (tag.Installed)
			{
				int whichSlot = PluginLookup.GetPluginSlotP(info.Kind);
				// -1 means no slot is stored. The icon then takes the next index counted by
				// installed, and that index is saved so later visits reuse it.
				if (whichSlot == -1)
				{
					whichSlot = installed;
					PluginLookup.SetPluginSlotP(info.Kind, whichSlot);
					++installed;
				}
				draggable.SetHome();
				BotPluginSlots[whichSlot].AcceptDrag(draggable, false);
			}
			else
			{
				AttachEvents(draggable);
			}
		}
	}

	public void Reinitialize()
	{
		if (_kindSlots == null)
		{
			Initialize();
		}
		else
		{
			foreach (PluginTag tag in _kindSlots.Values)
			{
				int availLevel = PluginLookup.GetPluginAvailLevelP(tag.Info.Kind);
				tag.Level = availLevel;
			}
		}
	}
	#endregion

	
	#region IOnShow
	public void OnShow(bool isShowing)
	{
		if (isShowing)
		{
			Reinitialize();
		}
	}
	#endregion
	
	#region Event handlers
	void OnDragFromIconSlot(Draggable dragSource)
	{
		dragSource.SetHome();
		SetInfoText(dragSource);
	}
	
	void OnDragIntoBot(Draggable dragged)
	{
		float minDist = float.MaxValue;
		BotPluginSlot minSlot = null;
		foreach (BotPluginSlot slot in BotPluginSlots)
		{
			if (slot == null) continue;
			// Assigning the Vector3 difference to a Vector2 drops z, so distance is measured in x
			// and y only.
			Vector2 delta = slot.transform.position - dragged.transform.position;
			float distance = delta.magnitude;
			if (distance < minDist)
			{
				minDist = distance;
				minSlot = slot;
			}
		}

		// Example: a drop 0.1 from the nearest slot at x 0.6 installs; the same drop at x 0.5, or
		// one 0.2 from every slot, flies back home.
		if (minDist < 0.15f)
		{
			// Check that we're over the 3D area.
			//
			if (dragged.transform.position.x > 0.55f)
			{
				DetachEvents(dragged);
				minSlot.AcceptDrag(dragged);
				Animate(true);
				return;
			}
		}
		
		AcceptReturn(dragged);
	}
	#endregion


	#region Events
	#endregion
	
	#region Public
	#endregion



	#region Private
	void AttachEvents(Draggable draggable)
	{
		// Detaching first keeps each handler subscribed at most once, however often this is
		// called.
		DetachEvents(draggable);
		
		draggable.DragBeginEvent += OnDragFromIconSlot;
		draggable.DragEndEvent += OnDragIntoBot;
	}
	
	void DetachEvents(Draggable draggable)
	{
		draggable.DragBeginEvent -= OnDragFromIconSlot;
		draggable.DragEndEvent -= OnDragIntoBot;
	}
	
	public void AcceptReturn(Draggable draggable)
	{
		PluginTag tag = draggable.GetComponent<PluginTag>();
		tag.Installed = false;
		tag.InstalledP = false;
		
		AttachEvents(draggable);
		draggable.FlyHome();
	}
	
	Dictionary<PluginKind, PluginTag> _kindSlots;
	PluginClass[] classes = new PluginClass[] { PluginClass.Electric, PluginClass.Force, PluginClass.Control, PluginClass.Game };
	#endregion
	



	#region GUI
	public void SetInfoText(Draggable draggable)
	{
		if (draggable != null)
		{
			PluginTag tag = draggable.GetComponent<PluginTag>();
			InfoText.text = tag.Info.Title;
		}
		else
		{
			InfoText.text = string.Empty;
		}
	}
	
	public void Animate(bool install)
	{
		if (BotAnims != null)
		{
			if (install)
			{
				BotAnims.DoPluginInsert();
			}
			else
			{
				BotAnims.DoPluginRemove();
			}
		}
	}
	#endregion
}
