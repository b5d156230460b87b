/*
 * Turns a wheel in fixed steps when the left or right half of the screen is tapped. OnGUI moves a
 * target y angle, and Update eases the real rotation toward it every frame.
 */
using UnityEngine;

public class SpinSelectX : MonoBehaviour {
	
    public float rotate;   // the total degrees per wheel spin, calculated from # items
    public int totalItems = 4;   // the total number of items to choose from
	private float startRot;
    public float targetRotY;
	
    public Transform me;

    public GUIStyle hiddenStyle;



	// Use this for initialization
	void Start () {
		me = transform;
        rotate = 360f / totalItems;
        targetRotY = me.eulerAngles.y;
	}

    void OnGUI()
    {
        // Scales a 1024x768 layout to the real screen; at 2048x1536 each unit covers 2 pixels.
        GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));

        if (GUI.Button(new Rect(5, 125, 505, 630), string.Empty, hiddenStyle))
        {
            targetRotY += rotate;
        }
        if (GUI.Button(new Rect(512, 125, 510, 630), string.Empty, hiddenStyle))
        {
            targetRotY -= rotate;
        }
        // With 4 items (90° steps), reaching 360 wraps to 0 and going below 0 wraps to 270.
        if (targetRotY >= 360)
        {
            targetRotY = 0;
        }
        if (targetRotY < 0)
        {
            targetRotY = 360 - rotate;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Moving a fraction deltaTime*5 of the remaining gap each frame gives an ease-out.
        me.rotation = Quaternion.Lerp(me.rotation, Quaternion.Euler(me.eulerAngles.x, targetRotY, me.eulerAngles.z), Time.deltaTime * 5);
    }
}
