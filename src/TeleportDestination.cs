/*
 * Arrival end of a teleporter. It moves the ball to LocationIndicator and spawns an optional
 * arrival effect. It then rewrites the body's velocity: zero when StopTheBall is set, otherwise
 * the same speed aimed from LocationIndicator toward DirectionIndicator, or left unchanged when
 * there is no indicator.
 */
using UnityEngine;

public class TeleportDestination : MonoBehaviour
{
    public GameObject LocationIndicator;
    public GameObject DirectionIndicator;
    public GameObject arriveEfx;
    public bool StopTheBall = false;

    void Start()
    {
        if (LocationIndicator == null)
        {
            // Without a location indicator, this object's own position is the arrival point.
            LocationIndicator = gameObject;
        }
    }

    public void ApplyNewPosition(Ball ball)
    {
        ball.TeleportTo( LocationIndicator.transform.position);
        if (arriveEfx != null)
        {
            Instantiate(arriveEfx, LocationIndicator.transform.position, LocationIndicator.transform.rotation);
        }
    }

    public void ApplyNewVelocityVector(Rigidbody body)
    {
        body.velocity = GetNewVelocityVector(body);
    }

    public Vector3 GetNewVelocityVector(Rigidbody body)
    {
        if (StopTheBall)
        {
            return Vector3.zero;
        }
        Vector3 existingVelocity = body.velocity;
        if (DirectionIndicator == null)
        {
            return existingVelocity;
        }
        Vector3 directionVector = DirectionIndicator.transform.position - LocationIndicator.transform.position;
        // If the two indicators sit at the same spot there is no direction, so the velocity is
        // kept.
        if (directionVector.magnitude == 0)
        {
            return existingVelocity;
        }
        // Only the speed is kept: a speed of 5 with a direction of (0,0,2) gives (0,0,5).
        return existingVelocity.magnitude*directionVector.normalized;
    }

}
