/*
 * Turns a selection wheel one item per left or right key press, tracking a 1-based item number
 * that wraps at both ends. A press sets the start and end y angles and resets the timer, then
 * starts RotateIt. RotateIt eases the angle across duration seconds, and isRotating blocks new
 * presses until it finishes.
 */
using UnityEngine;
using System.Collections;

public class SpinSelect : MonoBehaviour {

    private int selectedItem = 1;   // the item you currently have selected
    public int totalItems = 13;   // the total number of items to choose from
    public float duration = 1.0f;   // time to select item
    public SelectionTargets SelectionTarget;  // the script to send the item to

    private float rotate;
    private float startRot;
    private float endRot;
    private float timer;
    private bool isRotating = false;


	// Use this for initialization
	void Start () {
        // Degrees per item, for example 360 / 13 ≈ 27.69.
        rotate = 360f / totalItems;
	}
	
	// Update is called once per frame
	void Update () {
        if(isRotating == false)
        {
            if (Input.GetKeyDown("left") || Input.GetKeyDown("right"))
            {
                if (Input.GetKey("left"))
                {
                    selectedItem -= 1;
                    // Going left from item 1 gives 0, which wraps to totalItems (13).
                    if (selectedItem == 0)
                        //endless loop
                        selectedItem = totalItems;
                }
                else
                {
                    selectedItem += 1;
                    if (selectedItem > totalItems)
                        selectedItem = 1;
                }

                startRot = transform.eulerAngles.y;  // starting y angle
                // Left lowers the y angle by one step and right raises it.
                endRot = Input.GetKey("left") ? transform.eulerAngles.y - rotate : transform.eulerAngles.y + rotate;
                timer = 0;
                StartCoroutine("RotateIt");  // rotate to newly selected wheel
            }
        }
	
	}


    IEnumerator RotateIt()
    {
        isRotating = true;
        while (timer <= duration)
        {
            timer += Time.deltaTime;
            // Mathf.Lerp clamps its fraction, so the last pass, where timer is past duration,
            // lands exactly on endRot.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, Mathf.Lerp(startRot,  endRot, timer / duration), transform.eulerAngles.z);
            yield return null;
        }

        isRotating = false;
    }
}
