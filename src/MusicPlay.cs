/*
 * Picks one clip at random, starts it at a random offset, and fades it in over SecondsFadeIn after
 * a half-second delay. It ignores the listener volume, so music keeps its own level.
 */
using UnityEngine;

public class MusicPlay : MonoBehaviour {

	public AudioClip[] muzak;
	
	private float _clipLength;
	private float _volume;
	public float SecondsFadeIn = 3f;
	
	private bool _fadeInEnded = false;
	private float _baseVolume;
	private float _audioStartTime;
	private float _audioEndTime;
	
	void Awake() {
		Debug.Log ("MusicPlay awake");
		// The inspector volume is kept as the scale for the fade.
		_baseVolume = GetComponent<AudioSource>().volume;
		_fadeInEnded = false;
	}
	// Use this for initialization
	void Start () {
		if (muzak.Length > 0) {
			GetComponent<AudioSource>().ignoreListenerVolume = true;
			// no longer loop, just play a single clip chosen at random
			GetComponent<AudioSource>().clip = muzak[Random.Range(0,muzak.Length)];
			_clipLength = GetComponent<AudioSource>().clip.length;
			GetComponent<AudioSource>().time = Random.Range(0.0f,_clipLength);
			GetComponent<AudioSource>().mute = SoundSettings.Muted;
			GetComponent<AudioSource>().volume = 0f;
			GetComponent<AudioSource>().Play();
		} else {
			// With no clips the fade counts as finished, so Update changes nothing.
			_fadeInEnded = true;
			GetComponent<AudioSource>().mute = true;
		}
		_audioStartTime = Time.time + 0.5f;
		_audioEndTime = _audioStartTime + SecondsFadeIn;
	}
	
	// Update is called once per frame
	void Update () {
		if (!_fadeInEnded) {
			// For example, with base 1 and loudness 0.8 halfway through the fade: 0.8 × 0.5 = 0.4,
			// squared gives 0.16.
			GetComponent<AudioSource>().volume = _baseVolume * SoundSettings.ConvertToVolume(SoundSettings.MusicLoudness * Mathf.InverseLerp(_audioStartTime, _audioEndTime, Time.time));
			_fadeInEnded = (Time.time > _audioEndTime);
		}
	}
}
