/*
 * Shows the buy-the-game screen. Buy opens the address in GooglePlayURL through
 * Application.OpenURL. Back slides the frame out and loads the main menu after 0.3 seconds.
 * Handlers are attached in Awake, before any Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseGameMenu : MonoBehaviour 
{
	#region Init & Shutdown
	private void Awake()
	{
		ButtonBuy.ButtonClickedEvent += OnBuyButton;
		ButtonBack.ButtonClickedEvent += OnBackButton;
	}
	#endregion
	
	#region Event handlers
	void OnBuyButton(Button button, bool on)
	{
		Application.OpenURL(GooglePlayURL);
	}
	
	void OnBackButton(Button button, bool on)
	{
		StartCoroutine(LoadMainSoon(0.3f));
	}
	
	IEnumerator LoadMainSoon(float seconds)
	{
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		
		GameStateController.LoadGuiLevel("Main");
	}
	
	IEnumerator LoadGuiLevelSoon(float seconds, string guiLevel)
	{
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		
		GameStateController.LoadGuiLevel(guiLevel);
	}
	#endregion
	
	#region Serialized
	public Button ButtonBuy;
	public Button ButtonBack;
	public FrameSlider FrameSlider;
	
	public string StoreUrl;
	public string GooglePlayURL;
	#endregion
}
