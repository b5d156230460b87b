/*
 * Links the settings screen to SoundSettings. The sliders start at the stored loudness values and
 * save new values only when a slide ends, and the mute button shows and stores the muted flag.
 * Main and the optional Plugins button slide the frame out and load their scene after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

public class SettingsMenu : MonoBehaviour
{
	#region Serialized
	public Button ButtonMute;
	
	public Button ButtonMain;
	public Button ButtonPlugins;
	
	public SliderWThumb SoundSlider;
	public SliderWThumb MusicSlider;
	
	public FrameSlider FrameSlider;
	#endregion
	
	#region Unity functions
	void Start()
	{
		SoundSlider.SlideEndedEvent += OnSoundSlideEnded;
		MusicSlider.SlideEndedEvent += OnMusicSlideEnded;
		
		SoundSlider.SetValue(SoundSettings.SoundsLoudness);
		MusicSlider.SetValue(SoundSettings.MusicLoudness);
		
		ButtonMute.ButtonClickedEvent += OnMuteButtonClicked;
		ButtonMain.ButtonClickedEvent += OnMainButtonClicked;
		if (ButtonPlugins != null)
		{
			ButtonPlugins.ButtonClickedEvent += OnPluginsButtonClicked;
		}
		
		ButtonMute.ButtonInitiallyOn = SoundSettings.Muted;
	}
	#endregion
	
	#region Button & other Events
	void OnMuteButtonClicked(Button button, bool on)
	{
		// Stores the button's own ButtonOn state, not the on argument.
		SoundSettings.MutedP = button.ButtonOn;
	}
	
	void OnMainButtonClicked(Button button, bool on)
	{
 		StartCoroutine(LoadMainSoon(0.3f));
	}
	
	void OnPluginsButtonClicked(Button button, bool on)
	{
 		StartCoroutine(LoadPluginsSoon(0.3f));
	}
	
	IEnumerator LoadMainSoon(float seconds)
	{
		Debug.Log("Exiting Settings menu");
		
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		GameStateController.LoadGuiLevel("Main");
	}
	
	IEnumerator LoadPluginsSoon(float seconds)
	{
		// Set before loading so the plugin screen's Done button returns to Settings.
		PluginsMainMenu.ReturnLevelS = Application.loadedLevel;
		FrameSlider.DoEndSlide(seconds);
		
		yield return new WaitForSeconds(seconds);
		GameStateController.LoadGuiLevel("Plugins");
	}
	#endregion
	
	#region Event handlers
	private void OnSoundSlideEnded(float value)
	{
		// Only the value at the end of a slide is saved, not the positions along the way.
		SoundSettings.SoundsLoudnessP = value;
	}
	
	private void OnMusicSlideEnded(float value)
	{
		SoundSettings.MusicLoudnessP = value;
	}
	#endregion
}
