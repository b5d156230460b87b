/// <summary>
/// 
/// 
/// Cool special effect thing that makes the rocket engine bits smoke
/// 
/// 
/// </summary>
using UnityEngine;

public class rocketEng : MonoBehaviour
{
	public ParticleSystem  flames;

	public float scaleSpeed;


	bool buttonHeld;
	int midscreen;

	void Start()
	{
		flames.emissionRate = 2;
		flames.startSpeed = 0.5f;
		flames.startSize = 0.1f;
		buttonHeld = false;	

		midscreen = Screen.height / 2;
	}	

	void OnGUI()
	{
		if( GUI.RepeatButton (new Rect(10, midscreen
		                               , 50f, 30f), "fire"))
		{ 	
			buttonHeld = true;
		} else {
			buttonHeld = false;
		}
	}

//Things that make the rocket looks cool
	void Update ()
	{
		if (Input.GetKey(KeyCode.UpArrow) || buttonHeld) {
				//code that deals with changing the scale of the rocket
			transform.localScale = Vector3.Slerp (transform.localScale, new Vector3 (1f, 1f, 1.5f), (Time.deltaTime * scaleSpeed));
		

			//code that controls the smoke particle effect
			flames.emissionRate = Mathf.Lerp (flames.emissionRate, 10f, Time.time * 0.007f);
			flames.startSpeed = Mathf.Lerp (flames.startSpeed, 1.5f, Time.time * 0.007f);
			flames.startSize = Mathf.Lerp (flames.startSize, 0.5f, Time.time * 0.003f);
		} else {
			transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (0.5f, 0.5f, 0.5f), (Time.deltaTime * scaleSpeed));

			flames.emissionRate = Mathf.Lerp (flames.emissionRate, 2, Time.time * 0.001f);
			flames.startSpeed = Mathf.Lerp (flames.startSpeed, 0.5f, Time.time * 0.001f);
			flames.startSize = Mathf.Lerp (flames.startSize, 0.1f, Time.time * 0.001f);
		}
	}
}
