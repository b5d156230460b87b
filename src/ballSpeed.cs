using UnityEngine;

public class ballSpeed : MonoBehaviour {

	
	public GameObject ball;
	
	// Use this for initialization
	void Start ()
	{		
		if (ball == null)
		{
			ball = GameObject.Find("/Ball");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		GetComponent<GUIText>().text = "Ball Velocity: " + ball.GetComponent<Rigidbody>().velocity;
		
	}
}
