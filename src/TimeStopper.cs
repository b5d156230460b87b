/*
 * Divides the global time scale by SlowTimeFactor and multiplies the ball's velocity by it. Once
 * the end time passes, it undoes both and destroys its own object.
 */
using UnityEngine;

internal class TimeStopper : MonoBehaviour
{
    public float Duration;
    public float SlowTimeFactor;
    public Ball TheBall;
    private float _endTime;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        Time.timeScale /= SlowTimeFactor;
        // With timeScale 1, factor 2 and Duration 3, the scale becomes 0.5 and the end comes 1.5
        // scaled seconds later.
        _endTime = Time.time + Duration * Time.timeScale;

        TheBall.GetComponent<Rigidbody>().velocity *= SlowTimeFactor;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > _endTime)
        {
            // Setting MaxValue makes the restore run only once, even if Update fires again before
            // Destroy takes effect.
            _endTime = float.MaxValue;
            Time.timeScale *= SlowTimeFactor;
            TheBall.GetComponent<Rigidbody>().velocity /= SlowTimeFactor;

            Destroy(gameObject);
        }
    }
}
