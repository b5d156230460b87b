/*
 * Runs the in-app purchase screen, whose products are inspector-configured Purchase entries. Awake
 * stores each entry in its button's Memo so handlers can recover it, keeps the Tork button and
 * wires the coin buttons. Start then sets the Tork button from ownership and shows the coin count.
 * Once Tork is owned, a dialog can send the player to the bot chooser with Tork preselected. Back
 * returns to the level stored in ReturnLevelS.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

#region Purchase
/// <summary>
/// One store product: per-platform IDs, its button and price label, and what it grants.
/// </summary>
[Serializable]
public class Purchase
{
	public string ReferenceName;
	public string ProductID_IOS;
	public string ProductID_Android;
	
	public Button ProductButton;
	public GUIText Price;
	
	public PurchaseItem Item;
	public PurchaseType Type;
	public int Amount;
}
#endregion
	




class PurchaseMenu : Menu
{
	#region Init & Shutdown
	void Awake()
	{
		var android = new string[PurchaseItems.Length];
		var iOS = new string[PurchaseItems.Length];

		int index = 0;
		foreach (var item in PurchaseItems)
		{
			android[index] = item.ProductID_Android;
			iOS[index] = item.ProductID_IOS;
			
			// Start needs a Tork entry here, because SetTorkPurchasedState uses _btnTork without a
			// null check.
			if (item.Item == PurchaseItem.Tork)
			{
				_btnTork = item.ProductButton;
			}
			else if (item.Item == PurchaseItem.Coin)
			{
				item.ProductButton.ButtonClickedEvent += OnCoinsButton;
			}
			
			item.ProductButton.Memo = item;
			
			++index;
		}
	}
	
	private void Start()
	{
		SetTorkPurchasedState();
		
		BtnBack.ButtonClickedEvent += OnBackButton;
		
		CoinsCurrentText.text = GameStats.CoinsP.ToString();
	}
	#endregion
	
	#region Event handlers
	void OnBackButton(Button button, bool on)
	{
		StartCoroutine(LoadReturnSoon(0.3f));
	}
	
	void SetTorkPurchasedState()
	{
		bool amHaving = GameStats.GetHasBotIdP(BotId.Tork);
		
		BotPurchasedText.enabled = amHaving;
		_btnTork.ButtonEnabled = !amHaving;
		
		if (amHaving)
		{
			_btnTork.ButtonClickedEvent -= OnTorkButton;
		}
		else
		{
			// Removing before adding keeps a single subscription, even though this runs from Start
			// and again after each Tork click.
			_btnTork.ButtonClickedEvent -= OnTorkButton;
			_btnTork.ButtonClickedEvent += OnTorkButton;
		}
	}
	
	void OnTorkButton(Button button, bool on)
	{
		Purchase purchase = button.Memo as Purchase;
		if (purchase == null) return;
		
		string itemNameId = string.Empty;
		itemNameId = purchase.ProductID_Android;
			
		SetTorkPurchasedState();
		if (GameStats.GetHasBotIdP(BotId.Tork))
		{
			Achievements.TheAchievements.RecordUnlockBot(BotId.Tork);
			
			if (TorkAvailableDialog != null)
			{
				TorkAvailableDialog.gameObject.ExtSetActiveRecursively(true);
				// OnTorkDialogDone unsubscribes itself, so showing the dialog again does not stack
				// handlers.
				TorkAvailableDialog.DialogDoneEvent += OnTorkDialogDone;
			}
		}
	}
	
	void OnTorkDialogDone(ModalDialog torkDoneDialog, DialogResult dr)
	{
		torkDoneDialog.DialogDoneEvent -= OnTorkDialogDone;
		torkDoneDialog.gameObject.ExtSetActiveRecursively(false);
		
		if (dr == DialogResult.Ok)
		{
			// A static value survives the scene load, so the ChooseBot screen can read it.
			BotChooseMenu.SwivelToBotS = BotId.Tork;
			GameStateController.LoadGuiLevel("ChooseBot");
		}
	}
	
	void OnCoinsButton(Button button, bool on)
	{
		if (on)
		{
			Purchase purchase = button.Memo as Purchase;
			if (purchase == null) return;
			
			int quantity = purchase.Amount;
			string itemNameId = string.Empty;
			itemNameId = purchase.ProductID_Android;
		}
	}
	#endregion
	
	#region PRIVATE
	IEnumerator LoadReturnSoon(float seconds)
	{
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		
		GameStateController.LoadGuiLevel(PurchaseMenu.ReturnLevelS);
	}
	#endregion
	
	#region Public
	public static int ReturnLevelS { get; set; }
	#endregion
	
	
	
	#region Serialized
	public string AndroidID;
	
	public FrameSlider FrameSlider;
	public Button BtnBack;
	
	public Purchase[] PurchaseItems;
	public GUIText CoinsCurrentText;
	
	public ModalDialog TorkAvailableDialog;
	public GUIText BotPurchasedText;
	
	public GameObject restoreBlurb;
	#endregion
	
	#region Private
	Button _btnTork;
	#endregion
}
