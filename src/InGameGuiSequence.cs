/*
 * A modal GUI panel that slides from startPos to the position it was placed at. It waits half a
 * second, then calls the overridable Complete, and it forwards mouse-target queries while enabled.
 */
using UnityEngine;
using System.Collections;

public class InGameGuiSequence : GuiComponent {
	
	public Vector3 startPos;
	public float transTime;
	

	private bool active ;
	private Vector3 endPos ;
	
	
	protected virtual void Awake() 
	{
		// Awake records the scene position as the slide's end point, before initiate moves the
		// panel to startPos.
		endPos = gameObject.transform.position;
	}
	
	protected virtual void Start() {
        SetChildrensParent();
        IsModal = true;
        StartCoroutine(initiate());
	}
	
	protected virtual void Update() 
	{
		
	}
	
	public IEnumerator initiate()
	{
		float i = 0;
		gameObject.transform.position = startPos;
		while (i < 1)
		{
			gameObject.transform.position = Vector3.Lerp(startPos,endPos,i);
			// There are about 30 steps per second, so the step is 1/(30*transTime). For example,
			// transTime 0.5 gives 15 steps of 1/15. A transTime of 0 makes the step infinite, so
			// the loop ends after one frame.
			i += (1.0f / 30.0f)/transTime;
			yield return new WaitForSeconds(1.0f / 30.0f);
		}
		gameObject.transform.position = endPos;
		yield return new WaitForSeconds(.5f);
		Complete();
	}
	
	protected virtual void Complete()
	{
		
	}
	
	private void OnGuiMouseTarget(MouseEventArgs args) {
        SetMouseTarget(args);
        Debug.Log("clicked clicked clicked");
	}
	
	private void OnEnable() {
		MouseEvents.GuiMouseTargetEvent += OnGuiMouseTarget;
	}
	
	private void OnDisable() {
		MouseEvents.GuiMouseTargetEvent -= OnGuiMouseTarget;
	}
}
