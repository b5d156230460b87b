/*
 * Switches the camera's field of view between 60 (zoomed out) and 33 (zoomed in) in any frame
 * where a touch begins with a tap count of 2, and flips closeUp to match.
 */
using UnityEngine;

public class doubleTapZoom : MonoBehaviour {
		// Use this for initialization
	public Touch tap;
	public bool closeUp;
	
	void Start () {
		closeUp=false;
	}
	
	// Update is called once per frame
	void Update () {
		tap = (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) ? Input.GetTouch(0) : new Touch();
		
		if (tap.tapCount==2 && closeUp == true)
		{
			Debug.Log(">>>>>>>>>>>>>>>>>>>>> Comics cam zoom out");
			GetComponent<Camera>().fieldOfView=60;
			closeUp=false;
		}
		else if (tap.tapCount==2 && closeUp == false)
		{
			Debug.Log(">>>>>>>>>>>>>>>>>>>>> Comics cam zoom in");
			GetComponent<Camera>().fieldOfView=33;
			closeUp=true;
		}
	}
}
