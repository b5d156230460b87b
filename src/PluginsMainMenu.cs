/*
 * Handles the plugin screen's navigation buttons, each of which starts the frame slide-out and
 * loads another GUI level after the same delay. Done returns to the level index that a caller
 * stored in ReturnLevelS before opening this screen.
 */
using UnityEngine;
using System.Collections;

public class PluginsMainMenu : MonoBehaviour
{
	#region Init & Shutdown
	void Start()
	{
		if (BtnMain != null)
		{
			BtnMain.ButtonClickedEvent += OnMainButtonClicked;
		}
		
		if (BtnDone != null)
		{
			BtnDone.ButtonClickedEvent += OnDoneButtonClicked;
		}
		
		if (BtnPurchase != null)
		{
			BtnPurchase.ButtonClickedEvent += OnPurchaseButtonClicked;
		}
	}
	#endregion
	
	#region Events
	
	void OnDoneButtonClicked(Button button, bool on)
	{
 		StartCoroutine(LoadReturnSoon(0.3f));
	}
	
	void OnMainButtonClicked(Button button, bool on)
	{
 		StartCoroutine(LoadNamedSceneSoon(0.3f, "Main"));
	}
	
	void OnPurchaseButtonClicked(Button button, bool on)
	{
		// Storing the current level index lets the purchase screen's Back button return here.
		PurchaseMenu.ReturnLevelS = Application.loadedLevel;
 		StartCoroutine(LoadNamedSceneSoon(0.3f, "Purchase"));
	}
	
	IEnumerator LoadReturnSoon(float seconds)
	{
		FrameSlider.DoEndSlide(seconds);
		
		// Waiting the full slide duration lets the slide-out finish before the scene changes.
		yield return new WaitForSeconds(seconds);
		
		GameStateController.LoadGuiLevel(PluginsMainMenu.ReturnLevelS);
	}
	
	IEnumerator LoadNamedSceneSoon(float seconds, string name)
	{
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		
		GameStateController.LoadGuiLevel(name);
	}
	#endregion
	
	
	#region Serialized
	public Button BtnMain;
	public Button BtnDone;
	public Button BtnPurchase;

	public FrameSlider FrameSlider;
	#endregion

	#region Public
	public static int ReturnLevelS { get; set; }
	#endregion
}
