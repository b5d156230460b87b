/*
 * Pushes the root-level object named Ball when a touch ends over this object's GUITexture.
 */
using UnityEngine;

public class ballMover : MonoBehaviour {
	
	public GameObject ball;
	public Vector3 pushDir;
	private Rigidbody ballBody;
	
	// Use this for initialization
	void Start () {
		ball = GameObject.Find("/Ball");
		ballBody = ball.GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {

	    if (Input.touchCount > 0)
	    {
	        Touch touch = Input.touches[0];
	        if ((touch.phase == TouchPhase.Ended) && GetComponent<GUITexture>().HitTest(touch.position) && ball != null)
	        {
	            // A force of pushDir is applied once for each finished tap.
	            ballBody.AddForce(pushDir);
	        }
	    }
	}
}
