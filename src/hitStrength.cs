using UnityEngine;

public class hitStrength : MonoBehaviour
{

	public GameObject club;
	private BallHit ballhitscript;
	
	// Use this for initialization
	void Start ()
	{
		if (club == null)
		{
			club = GameObject.Find("/Club");
		}
		
		ballhitscript = club.GetComponent<BallHit>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		var force = 0f;
		
		if (ballhitscript != null)
		{
			force = ballhitscript.HitForce;
		}
		
		GetComponent<GUIText>().text = "Hit Strength: " + force;

	}
}
