/*
 * Shrinks a bar texture horizontally to show a fraction clamped to 0 to 1, shifting it left by
 * half the lost width, measured against the scale and position captured in Start.
 */
using UnityEngine;

public class StatusBar : MonoBehaviour
{
	public static StatusBar TheHealthBar;
	
	public GUITexture BarTexture;
	public GUITexture FrameTexture;
	
	private Vector3 _initialScale;
	private Vector3 _initialPos;

	void Awake()
	{
		TheHealthBar = this;	
	}
	
	// Use this for initialization
	void Start ()
	{
		_initialScale = BarTexture.gameObject.transform.localScale;
		_initialPos = BarTexture.gameObject.transform.position;
	}
	
	public void SetStatus(float f)
	{
		// f = 0-1f
		if (f < 0) { f = 0;}
		if (f > 1) { f = 1;}
		
		// Assumes starting off as completely full.
		Vector3 newScale = _initialScale;
		newScale.Scale(new Vector3(f,1,1));
		float delta = _initialScale.x - newScale.x;
		// Example: initial x scale 2 and f 0.25 give scale 0.5 and delta 1.5, so the bar moves
		// left by 0.75.
		Vector3 newPos = _initialPos + new Vector3(-delta/2,0,0);
		
		BarTexture.gameObject.transform.localScale = newScale;
		BarTexture.gameObject.transform.position = newPos;
	}
}
