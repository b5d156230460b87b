using UnityEngine;

public class scoreFloat : MonoBehaviour {

    private Transform me;
    public float riseSpeed;
    private Transform _camTransform;

    // Use this for initialization
    void Start ()
    {
		if ( riseSpeed <= 0 )
		{
			// This is in meters per second which is much
			// more understandable when placing .. but was throwing the 
			// average scale out of whack, because it's continuously rising
			// at the same rate through a linear falloff of the scale.
			riseSpeed = 0.2f;
		}
		
		// Make the score floater a child of the 
		// main cam.  This fixed an issue where it would shoot off to the 
		// left off the screen in android.
		_camTransform = MainCam.Camera.transform;		
		transform.parent = _camTransform;

		Destroy(gameObject, 3);
    }
     
    // Update is called once per frame     
    void Update ()
    {
		var dt = Time.deltaTime;
		
        transform.Translate(new Vector3(0,dt*riseSpeed,0));
		
		float divisor = 3f;
		var scaleDelta = 1 + dt/divisor;
		var scale = transform.localScale;
        scale.Scale(new Vector3(scaleDelta, scaleDelta, scaleDelta));
        transform.localScale = scale;
	}
}
