/*
 * Singleton bar that shrinks as hit grows from 0 to 120. Awake records the bar's starting scale
 * and position, and SetGauge scales the x size down from those. It also moves the bar's centre
 * right by half the lost width, so the bar shrinks toward its right end.
 */
using UnityEngine;

public class HitGauge : MonoBehaviour
{
    //
    // Singleton
    //
    public static HitGauge TheHitGauge;

    //
    // Unity Properties
    //
    public GUITexture BarTexture;

    //
    Vector3 _initialScale;
    Vector3 _initialPos;

    private void Awake()
    {
        // The last HitGauge to run Awake becomes the shared instance.
        TheHitGauge = this;

        _initialScale = BarTexture.gameObject.transform.localScale;
        _initialPos = BarTexture.gameObject.transform.position;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    // Called by character on each frame
    // Character controls visibility as well as the progress of the swat
    public void SetGauge(float hit)
    {
        if (gameObject == null)
        {
            return;
        }

        Debug.Log("Setting hit gauge to " + hit + " initial scale is " + _initialScale);
        // hit 30 gives scale 0.75. A starting x scale of 0.4 becomes 0.3, and the bar moves 0.05
        // to the right.
        float scale = 1.0f - (hit / 120f);
        if (scale < 0)
        {
            scale = 0;
        }
        if (scale > 1)
        {
            scale = 1;
        }

        Vector3 newScale = _initialScale;
        newScale.Scale(new Vector3(scale,1,1));

        float delta = _initialScale.x - newScale.x;

        Vector3 newPosition = _initialPos + new Vector3(delta / 2, 0, 0);

        BarTexture.gameObject.transform.localScale = newScale;
        BarTexture.gameObject.transform.position = newPosition;
    }
}
