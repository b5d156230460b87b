/*
 * Shows a fixed end-of-episode message in the GUIText on the same object once, at start. No
 * RequireComponent is declared, so a GUIText must already be on the object or Start fails.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;

public class EndGame : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Each \n is a line break on screen; paired breaks leave blank lines between paragraphs.
		GetComponent<GUIText>().text = "You have completed\nStar Balls, Episode 1\n\n\nNice job!\n\nWe sincerely hope that\nyou enjoyed this game.\n\nWe had fun making it.\n\n\nthis game was a\nlabor-of-love for\nmany people who worked\nvery hard for a long time\nto make it happen.\n\n\nIf you liked this game,\nplease rate us favorably.\nIt would be much appreciated.\n\nStay tuned for Episode 2:\nThe Wrecking Yard";
	}
	
	
}
