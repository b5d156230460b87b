/*
 * A pickup that slows time. When an active trigger is entered by the ball, it creates a separate
 * TimeStopper object that carries the ball and settings and performs the slowdown. It can then
 * destroy itself, and because the effect lives elsewhere it is not cut short.
 */
using UnityEngine;

internal class TimeStop : EffectorBase
{
    public float SlowTimeFactor = 2.0f;
    public float SlowTimeDuration = 3.0f;

    public bool DestroyOnHit = true;

    private void Update()
    {
        UpdateActive();
    }

    private void OnTriggerEnter(Collider other)
    {
        // The return value is ignored; the ball field is checked instead.
        DetectBallEnter(other);
        if (_ball != null && _isActive)
        {
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
            }
            var go = new GameObject();
            go.name = "TimeStopper";
            var stopper = go.AddComponent<TimeStopper>();
            stopper.TheBall = _ball;
            stopper.SlowTimeFactor = SlowTimeFactor;
            stopper.Duration = SlowTimeDuration;

            if (DestroyOnHit)
            {
                Destroy(gameObject);
            }
        }
    }
}
