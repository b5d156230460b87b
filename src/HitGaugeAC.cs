/*
 * Singleton that turns hit, from 0 to 120, into the Visibility fraction of an AlphaCutout. Later
 * Awakes replace the shared instance.
 */
using UnityEngine;

public class HitGaugeAC : MonoBehaviour
{
    //
    // Singleton
    //
    public static HitGaugeAC TheHitGauge;

    //
    // Unity Properties
    //
    public AlphaCutout HitGaugeDisplay;

    private void Awake()
    {
        TheHitGauge = this;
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

        Debug.Log("Setting hit gauge to " + hit);
        // hit 60 gives 0.5. Values outside 0..120 clamp to 0 or 1.
        float fraction = hit / 120f;
        if (fraction < 0)
        {
            fraction = 0;
        }
        if (fraction > 1)
        {
            fraction = 1;
        }

        HitGaugeDisplay.Visibility = fraction;
    }
}
