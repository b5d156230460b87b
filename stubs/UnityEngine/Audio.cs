// Stand-in for the Unity engine (not Unity's code): audio, as state; nothing is heard. A source
// plays from Play until Stop.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Set by the host that makes the clip.
		public float length { get; set; }
		public int samples { get; set; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;
		public bool loop;
		public bool mute;
		public bool ignoreListenerVolume;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		// Plays over the current clip and changes none of the source's state.
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

		// As Unity: a new object with a source that plays the clip, gone when the clip ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip != null ? clip.length : 0f);
		}
	}
}
