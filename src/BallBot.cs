using UnityEngine;

//-------------------------------------------------------------------
// This is a simple script that does the ball facing. It should not really modify
// the animation pose, because that can do whatever. However in practice
// it causes no great problem. Also, this is again in "Update", it might be nicer
// in LateUpdate but that may be overkill.
//-------------------------------------------------------------------

public class BallBot : MonoBehaviour 
{
	private Ball _theBall;
	
	void Start( )
	{
		_theBall = Ball.TheBall;
	}

	void Update()
	{
		if( _theBall.Facing.magnitude > 0 && Time.deltaTime > 0 )
		{
			transform.rotation = Quaternion.RotateTowards( transform.rotation, Quaternion.LookRotation(_theBall.Facing), 360 * Time.deltaTime );
		}
	}
}
