/*
 * Logs every AudioSource in the scene once, on the first frame, with its hierarchy path, clip and
 * sample count.
 */
using UnityEngine;

/// <summary>
/// Looks for the audio sources and reports all that have an audio clip.
/// This is only for the editor while play testing ... a useful cleanup
/// task before going live is to make sure this is nuked from the scene.
/// </summary>
public class AudioSnoop : MonoBehaviour {

	/// <summary>
	/// This flag makes the scene scan run on a single frame only.
	/// </summary>
	private bool _reported = false;
	
	// Update is called once per frame
	void Update () {
		if (!_reported)
		{
			_reported = true;
			var sources = GameObject.FindObjectsOfType(typeof(AudioSource));
			foreach (AudioSource source in sources)
			{
				int samples = 0;
				if (source != null && source.clip != null)
				{
					samples = source.clip.samples;
				}
				
				Debug.Log(GetFullName(source.gameObject) + ": " + source.clip + " (" + samples + ")");
			}
		}
	}

	/// <summary>
	/// Walks up the parents recursively to build a path; for example, a child "Ball" under "Root"
	/// gives "/Root/Ball".
	/// </summary>
	string GetFullName(GameObject gameObject)
	{
		string prefix = string.Empty;

		if (gameObject.transform.parent != null)
		{
			prefix = GetFullName(gameObject.transform.parent.gameObject);
		}

		return prefix + "/" + gameObject.name;
	}
	
}
