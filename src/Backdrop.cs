/*
 * GUI backdrop that logs an error when it lacks a GUITexture, and forwards GUI mouse-target events
 * to SetMouseTarget while enabled.
 */
using UnityEngine;

internal class Backdrop : GuiComponent 
{
	void Start () 
	{
		if(GetComponent<GUITexture>() == null)
		{
			Debug.LogError("Backdrop, a GUI component, does not have a GuiTexture");
		}
	}
	
	void OnEnable()
	{
		MouseEvents.GuiMouseTargetEvent += OnMouseTarget;
	}

	void OnDisable()
	{
		MouseEvents.GuiMouseTargetEvent -= OnMouseTarget;
	}

	
	void OnMouseTarget(MouseEventArgs args)
	{
		SetMouseTarget(args);
	}




}
