/*
 * Scrolls this object vertically between topOfPage and bottomOfPage by one-finger touch drag or
 * mouse drag, and draws a DONE button that loads levelToLoad. Start replaces zero-valued settings
 * with defaults, so a bound of exactly 0 cannot be kept.
 */
using UnityEngine;

public class touch2DragTai : MonoBehaviour {

	public GameObject me;
	public float topOfPage;
	public float bottomOfPage;
	public float speed;              
	public int levelToLoad; // 13 back to Start Page

	private Vector3 screenPoint;
	private Vector3 offset;
	int rightEdge;


	/*******************************************************************************************************/
	
	void Start () 
	{
		
		// Screen width is read once. A 100-pixel button at this x leaves a 20-pixel margin on the
		// right.
		rightEdge=Screen.width-120;
		me = gameObject;
		
		if (topOfPage == 0) {
			topOfPage = -12.77f;
		}
		
		if (bottomOfPage == 0) {
			bottomOfPage = 16.18f;
		}
		
		if (speed == 0) {
			speed = 0.01f;
		}
		
	}

	/**********************************************************************************************************/
	
	void OnGUI()
	{
		
		// GUI.Button returns true in the frame the button is clicked.
		if (GUI.Button (new Rect (rightEdge,5,100,40), "DONE"))
		{
			Application.LoadLevel(levelToLoad);
		}
	}
	
	/**********************************************************************************************************/
	void Update()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
				
				// Moves by the finger's y delta times speed, in local space. A 50-pixel drag at
				// speed 0.01 moves 0.5 units, and the world y is then clamped to the page bounds.
				transform.Translate(0,(touchDeltaPosition.y*speed),0);
				
				transform.position = new Vector3(transform.position.x,
				                                 Mathf.Clamp(transform.position.y,topOfPage,bottomOfPage),
				                                 transform.position.z);
			}
		}
	}
	
	/*************************************************************************************************/
	
	void OnMouseDown()
	{
		// Stores the object's screen depth and its offset from the cursor, so the drag keeps the
		// point that was grabbed.
		screenPoint = MainCam.Camera.WorldToScreenPoint(gameObject.transform.position);
		offset = gameObject.transform.position - MainCam.Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
	}
	
	void OnMouseDrag()
	{
		Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		Vector3 cursorPosition = MainCam.Camera.ScreenToWorldPoint(cursorPoint) + offset;
		cursorPosition.y = Mathf.Clamp(cursorPosition.y,topOfPage,bottomOfPage);
		// x stays fixed. Only y, clamped to the page, and z follow the cursor.
		transform.position = new Vector3 (transform.position.x,cursorPosition.y, cursorPosition.z);
	}
}
