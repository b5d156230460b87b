using UnityEngine;
using System.Collections; using System.Collections.Generic;

/// <summary>
/// Makes Unity add a GUIText with this component, so the GetComponent call in Start finds one.
/// </summary>
[RequireComponent(typeof(GUIText))]
public class Credits : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The verbatim string keeps its line breaks, and the runs of blank lines space the
		// sections apart on screen.
		GetComponent<GUIText>().text = 
@"Executive Producers

Alex Marlow
Sam Kerrin






Game Concept

Sam Kerrin






Game Design

Sam Kerrin
Jordan Ashby-Lane






Art Direction

Casey Holt






3D Modeling Lead

Riley Tamsin






3D Modeling

Morgan Pell
Taylor Brook
Casey Holt






Levels and World-Building

Morgan Pell
Casey Holt
Jamie Orrin
Drew Callan






Lighting

Morgan Pell
Casey Holt






Character Models

Quinn Harlow
Riley Tamsin






Texturing

Taylor Brook
Morgan Pell
Riley Tamsin






Animation

Robin Castell
Avery Dunmore






Mobile Optimization

Morgan Pell
Sam Kerrin
Parker Lindell






UI Design

Example Design Studio
Cameron Rusk
Skyler Fenwick






UI

Parker Lindell
Sam Kerrin
Riley Tamsin






World Concepts

Quinn Harlow
Sam Kerrin






Character Concepts

Quinn Harlow
Reese Varden






Level Design

Sam Kerrin
Jordan Ashby-Lane






Project Management

Alex Marlow
Sam Kerrin
Logan Petrie






Programming Lead

Parker Lindell






Additional Programming

Hayden Croft
Sam Kerrin
Elliot Sayer
Rowan Tilley






SteamWorks Integration

Rowan Tilley






Music

Emerson Vale






Sound Effects and Foley

Emerson Vale
Sam Kerrin
Wilhelm






Video Sequences

Kendall Roane
Taylor Brook
Blair Hastings
Dallas Morrow






Trailers

Kendall Roane
Taylor Brook
Blair Hastings
Dallas Morrow






PERFORMANCE AND QUALITY

Sidney Carrow






ADDITIONAL QA TESTING

Frankie Kerrin
Jessie Kerrin
Lee Kerrin
Charlie Wynne






Copryright (c) 2013-2014
Example Interactive, LLC";
	}
}
