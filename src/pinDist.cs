using UnityEngine;

public class pinDist : MonoBehaviour
{	
	public Transform hole;
	private Ball ball;
	
	// Use this for initialization
	void Start ()
	{	
		ball = Ball.TheBall;
		
		if (hole == null)
		{
				hole = InTheHole.TheHole.transform;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (hole != null)
		{
		
			// 3D Distance
			GetComponent<GUIText>().text = "3D Distance to Pin: " + 
				Vector3.Distance(ball.transform.position, hole.position);
			
		}

	}
}
