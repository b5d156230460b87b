/*
 * Independent small behaviours. One removes its object on low-processor devices, one scrolls a
 * texture, one spawns a timed effect at the root object, one kicks a slow rigidbody, one
 * periodically spawns and moves objects, and one toggles two cameras while keeping
 * BallHit.MainCamera on the active one.
 */
using UnityEngine;


public class platformSpecific : MonoBehaviour
{
	void Start()
	{
		if (OSUtil.IsLowProcessor) {
			Destroy (gameObject);
		}
	}
}



public class animateTexture : MonoBehaviour
{
	public float scrollSpeed = 0.5F;

	void Update()
	{
		// The offset grows with time, e.g. scrollSpeed 0.5 at 4 seconds gives a vertical offset of
		// 2.
		float offset = Time.time * scrollSpeed;
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2(0, offset));
	}

}



public class instantiateEfx : MonoBehaviour
{
	public GameObject effx;
	public float stayAlive = 3f;
	
	void doEffect()
	{
		// The effect appears at the root of this object's hierarchy, not at this object, and is
		// destroyed stayAlive seconds later.
		GameObject root = GoFamily.GetRoot(gameObject);
		GameObject newEfx = (GameObject)Instantiate(effx);
		newEfx.transform.position = root.transform.position;
		Destroy(newEfx, stayAlive);
	}

}



public class killSphere : MonoBehaviour
{
	Transform me;
	public float maxForce;
	
	void Start()
	{

	}
	
	void Update()
	{
		// Whenever speed falls below 4, that frame adds a random force with each axis in [1,
		// maxForce].
		if (GetComponent<Rigidbody>().velocity.magnitude < 4f)
		{
			GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(1f,maxForce), Random.Range(1f, maxForce), Random.Range(1f, maxForce)));
			Debug.Log(">>>>>>>>>>>>>>>>>> I kicked the ball!");
		}
	}
	
}


public class makeMoveKill : MonoBehaviour
{
	public GameObject thingToCreate;
	public float createFreq;
	public float lifetime;
	public float xSpeed = 0f, ySpeed = 0, zSpeed = 0;
	GameObject thing;
	float timeNow;
	
	void Start()
	{
		if (thing) {
			thing.transform.Translate(new Vector3(xSpeed, ySpeed, zSpeed) * Time.deltaTime);
		}
		timeNow = Time.time;
	}
	
	void Update()
	{
		// A new instance is made once more than createFreq seconds have passed. The field then
		// holds only the newest instance, so older ones stop moving.
		if (Time.time > timeNow + createFreq) {
			thing = (GameObject)Instantiate(thingToCreate, transform.position, transform.localRotation);
			timeNow = Time.time;
		}
		
		if (thing) {
			thing.transform.Translate(new Vector3(xSpeed, ySpeed, zSpeed) * Time.deltaTime);
		}

		// Destroy is scheduled on the newest instance every frame, each time with the full
		// lifetime.
		Destroy(thing, lifetime);
	}

}




public class CamSwitcher : MonoBehaviour
{
	public GameObject BlimpCam;
	public GameObject ChaseCam;
	
	void Start()
	{
		ChaseCam.active = true;
		BlimpCam.active = false;
	}

	void Update()
	{
		// The C key or the start of a third simultaneous touch flips both cameras, and the active
		// one becomes BallHit.MainCamera.
		if (Input.GetKeyDown ("c") || ((Input.touchCount == 3) && (Input.GetTouch (2).phase == TouchPhase.Began))) {
			ChaseCam.active = !ChaseCam.active;
			BlimpCam.active = !BlimpCam.active;
			
			if (ChaseCam.active) {
				BallHit.MainCamera = ChaseCam.GetComponent<Camera>();
			}
			
			if (BlimpCam.active) {
				BallHit.MainCamera = BlimpCam.GetComponent<Camera>();
			}
		}
	}

}
