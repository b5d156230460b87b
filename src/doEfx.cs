/*
 * Moves a marker to the point under the cursor and spawns the selected effect prefab there while
 * the mouse is held. The selected index cycles through createThis with Next and Prev buttons or
 * the up and down arrows, and each change rewrites the on-screen label. Two timers count down each
 * frame: cooldown limits spawns, and changeCooldown blocks arrow changes.
 */
using UnityEngine;

public class doEfx : MonoBehaviour {
	
	public GameObject moveThis;
	public RaycastHit hit;
	public GameObject[] createThis;
	public float cooldown;
	public float changeCooldown;
	public int selected;
	public GUIText writeThis;
	private float rndNr;
	
	// Use this for initialization
	void Start () {
		selected = 0;
		// Label shows the index and prefab name, for example "Efx #0 - " followed by the first
		// prefab's name.
		writeThis.text="Efx #"+selected.ToString()+" - "+createThis[selected].name;
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 100, 75), "Next"))
        {
            selected += 1;
            // Past the last prefab, the index wraps to 0.
            if (selected > (createThis.Length - 1))
			{
				selected=0;
			}
			writeThis.text="Efx #"+selected.ToString()+" - "+createThis[selected].name;
			// A button change also sets changeCooldown, so an arrow press in the next 0.1 s is
			// ignored.
			changeCooldown=0.1f;
        }
        if (GUI.Button(new Rect(10, 120, 100, 75), "Prev"))
        {
            selected -= 1;
            if (selected < 0)
			{
				selected=createThis.Length-1;
			}
			writeThis.text="Efx #"+selected.ToString()+" - "+createThis[selected].name;
			changeCooldown=0.1f;
        }
    }
	// Update is called once per frame
	void Update () {
		if(cooldown >0)
		{
			cooldown -= Time.deltaTime;
		}
		
		if(changeCooldown >0)
		{
			changeCooldown -= Time.deltaTime;
		}
		
		Ray ray = MainCam.Camera.ScreenPointToRay(Input.mousePosition);
					
		if(Physics.Raycast(ray, out hit)) {			
			moveThis.transform.position=hit.point;
			// A spawn needs an elapsed cooldown and fewer than two touches.
			if (Input.GetMouseButton(0) && cooldown <=0 && Input.touchCount<2)
			{
				// Each spawned clone is destroyed 10 seconds after it appears.
				Destroy(Instantiate(createThis[selected], moveThis.transform.position, moveThis.transform.rotation),10);
				cooldown=0.1f;
			}
		}
		
		// Four touches or Escape call GameStateController.LoadGuiLevel with "Main".
		if(Input.touchCount==4 ||Input.GetKeyDown(KeyCode.Escape))
        {
                        GameStateController.LoadGuiLevel("Main");
        }
		
		if (Input.GetKeyDown(KeyCode.UpArrow) && changeCooldown <=0)
            {
				selected+=1;
				if (selected > (createThis.Length - 1))
				{
					selected=0;
				}
				writeThis.text="Efx #"+selected.ToString()+" - "+createThis[selected].name;
				changeCooldown=0.1f;
			}
		
		if (Input.GetKeyDown(KeyCode.DownArrow) && changeCooldown <=0)
		{
				selected-=1;
				if (selected <0)
				{
					selected=createThis.Length-1;
				}
				writeThis.text="Efx #"+selected.ToString()+" - "+createThis[selected].name;
				changeCooldown=0.1f;
		}
	}
}
