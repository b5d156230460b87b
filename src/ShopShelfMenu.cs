/*
 * Runs the plugin shop. Class buttons switch which class's plugins fill the shop slots and the
 * tech tree, and clicking a plugin opens a buy dialog. Confirming spends the cost in coins and
 * raises that plugin's available level by one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopShelfMenu : MonoBehaviour
{
	#region Unity functions
	void Start()
	{
		// ClassButtons needs at least four entries, and each Memo holds the class its button
		// selects.
		ClassButtons[0].Memo = PluginClass.Electric;
		ClassButtons[1].Memo = PluginClass.Force;
		ClassButtons[2].Memo = PluginClass.Control;
		ClassButtons[3].Memo = PluginClass.Game;
		foreach (var button in ClassButtons)
		{
			button.ButtonClickedEvent += OnClassButton;
		}
		Configure(Class);

		foreach (var slot in ShopSlots)
		{
			slot.PluginClickedEvent += OnPluginClicked;
		}

		UpdateCoins();
	}
	#endregion
	
	#region Events
	#endregion
	
	#region Event handlers
	void OnPluginClicked(PluginInfo info)
	{
		DialogInfoSlot.Configure(info);
		DialogInfoDescription.text = info.Description;
		
		// Subscribed on each click and removed in OnBuyDialogDone, so handlers never pile up.
		BuyDialog.DialogDoneEvent += OnBuyDialogDone;
		BuyDialog.gameObject.ExtSetActiveRecursively(true);
		
		// OK is enabled only when the current coins cover the cost.
		BuyDialog.ButtonOk.ButtonEnabled = DialogInfoSlot.CoinsCost <= GameStats.CoinsP;
	}
	
	void OnBuyDialogDone(ModalDialog dialog, DialogResult result)
	{
		BuyDialog.DialogDoneEvent -= OnBuyDialogDone;
		
		if (result == DialogResult.Ok)
		{
			
			PluginInfo info = DialogInfoSlot.Info;
			int coins = GameStats.CoinsP;
			// The cost is checked again against the balance read at confirm time before coins are
			// spent.
			if (coins >= DialogInfoSlot.CoinsCost)
			{
				GameStats.CoinsP = coins - DialogInfoSlot.CoinsCost;
				
				int level = PluginLookup.GetPluginAvailLevelP(info.Kind) + 1;
				PluginLookup.SetPluginAvailLevelP(info.Kind, level);

				int onLevel = PluginLookup.GetPluginActiveLevelP(info.Kind);
				// An installed plugin follows the upgrade: available 1 and active 1 become
				// available 2 and active 2, while active 0 stays uninstalled.
				if (onLevel > 0 && onLevel < level)
				{
					PluginLookup.SetPluginActiveLevelP(info.Kind, level);
				}
				
				Achievements.TheAchievements.RecordPluginAcquired(level);
			}
			
			Configure(CurrentClass);
			UpdateCoins();
		}
		
		// Runs for every result, so no slot button stays pressed after the dialog closes.
		foreach (ShopSlotMenu slot in ShopSlots)
		{
			slot.PluginButton.ButtonOn = false;
		}
	}
	
	void OnClassButton(Button button, bool on)
	{
		PluginClass pluginClass = (PluginClass)button.Memo;
		Configure(pluginClass);
	}
	#endregion
	
	#region Public
	public PluginClass Class = PluginClass.Electric;
	public PluginClass CurrentClass { get; private set; }
	#endregion
	
	#region Private
	void Configure(PluginClass pluginClass)
	{
		Debug.Log("Configuring tech tree for " + pluginClass);
		CurrentClass = pluginClass;
		List<PluginInfo> infos = PluginLookup.ThePluginLookup.GetInfos(pluginClass);
		for (int i = 0; i < infos.Count && i < ShopSlots.Length; ++i)
		{
			ShopSlots[i].Configure(infos[i]);
		}
		// Example: 5 infos and 8 slots configure slots 0–4 and clear slots 5–7; with more infos
		// than slots, the extra infos are not shown.
		for (int i = infos.Count; i < ShopSlots.Length; ++i)
		{
			ShopSlots[i].Clear();
		}
		
		TheTechTree.Configure(pluginClass);
	}
	
	void UpdateCoins()
	{
		CoinCountText.text = GameStats.CoinsP.ToString();
	}
	#endregion

	#region Serialized
	public GUIText CoinCountText;
	public ShopSlotMenu[] ShopSlots;
	public Button[] ClassButtons;
	public ModalDialog BuyDialog;
	public ShopSlotMenu DialogInfoSlot;
	public GUIText DialogInfoDescription;
	
	public TechTree TheTechTree;
	#endregion


	#region PRIVATE
	#endregion
}
