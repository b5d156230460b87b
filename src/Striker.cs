/*
 * Launches the ball when it enters the trigger. When the striker is active and Waiting,
 * ApplyStrike gives the ball StrikeForce along a chosen direction. The striker then stays Struck
 * until Update sees RechargeTime pass, and exit clears the tracked ball. ApplyStrike is public and
 * works on whatever ball it is given.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Striker : EffectorBase
{
    public StrikerState State
    {
        get { return _state; }
    }

    public float StrikeForce = 50.0f;

    public GameObject StrikeDirection;

    public float RechargeTime = 1f;

    private StrikerState _state;
    private float _lastStrikeTime;

    public bool OverrideBallVelocity = false;

    // Use this for initialization
    void Start()
    {
        _state = StrikerState.Waiting;
    }

    // Update is called once per frame
    void Update()
    {
        // Adding a zero vector leaves the position unchanged.
        transform.position += Vector3.zero;

        UpdateActive();

        if (_state == StrikerState.Struck)
        {
            // With RechargeTime 1 and a strike at 10.0, the first Update after 11.0 returns the
            // striker to Waiting.
            if (Time.time - _lastStrikeTime > RechargeTime)
            {
                _state = StrikerState.Waiting;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (DetectBallEnter(other))
        {
            if (_isActive)
            {
                if (_state == StrikerState.Waiting)
                {
                    ApplyStrike(_ball);
                    _lastStrikeTime = Time.fixedTime;
                    _state = StrikerState.Struck;
                }
                else
                {
                    Debug.LogWarning(name + " ignoring ball since not waiting to strike");
                }
            }
            else
            {
                Debug.LogWarning(name + " ignoring ball since not active");
            }
        }
        else
        {
            Debug.LogWarning(name + " ignoring non ball");
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (DetectBallExit(other))
        {
            _ball = null;
        }
    }

    public void ApplyStrike(Ball ball)
    {
        Vector3 directionVector;
        if (StrikeDirection != null)
        {
            // This direction points to the StrikeDirection object and does not depend on where the
            // ball is.
            directionVector = StrikeDirection.transform.position - transform.position;
        }
        else
        {
            // Default to the horizontal direction from the striker to the ball
            directionVector = ball.transform.position - transform.position;
            directionVector.y = 0f;
        }
        // Unity's Normalize yields a zero vector for a near-zero input, so a ball straight above
        // or below the striker gets no push in the default case.
        directionVector.Normalize();
        Vector3 applyVelocity = directionVector * StrikeForce;
        Debug.LogWarning("Striker applying force of " + applyVelocity);

        // With StrikeForce 50 and the ball already moving 3 along the direction, an override
        // leaves speed 50 while adding gives 53.
        if (OverrideBallVelocity)
        {
            ball.SetVelocity(applyVelocity);
        }
        else
        {
            ball.AddVelocity(applyVelocity);
        }
        ball._velocityDebugCount = 5;

        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
