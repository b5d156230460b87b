/*
 * Sets the global listener volume on start: zero when muted, otherwise the squared sounds
 * loudness.
 */
using UnityEngine;

public class ListenerSetting : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(SoundSettings.Muted)
		{
			AudioListener.volume = 0f;	
		}
		else
		{
			AudioListener.volume = SoundSettings.SoundsVolume;
		}
	}
}
