using UnityEngine;

public class PlayPrefab : MonoBehaviour {
	
	public GameObject animthing;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Space) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)) {
			Destroy(Instantiate(animthing), 3);
		}
	}
}
