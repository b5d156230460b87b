/*
 * Sets the material alpha to 0.2 while blocking, and restores the alpha read in Awake when
 * blocking ends.
 */
using UnityEngine;

class Transparency : BlockCamera {
	float _originalTransparency = 0f;
	
	void Awake() {
		Color color = gameObject.GetComponent<Renderer>().material.color;
		_originalTransparency = color.a;
	}
	
	public void SetTransparency(float f) {
		Color color = gameObject.GetComponent<Renderer>().material.color;
		color.a = f;
		gameObject.GetComponent<Renderer>().material.color = color;
	}
	
	public void RestoreTransparency() {
		// restore
		Color color = gameObject.GetComponent<Renderer>().material.color;
		color.a = _originalTransparency;
		gameObject.GetComponent<Renderer>().material.color = color;
	}

    public override bool Blocking
    {
        set
        {
            if (value == false) RestoreTransparency(); else SetTransparency(0.2f);
        }
    }
}
