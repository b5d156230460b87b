/*
 * Pulls or pushes a ball inside a trigger volume. While active and allowed by its plugin
 * conditions, each OnTriggerStay adds a velocity change from GetForceVector. Its direction comes
 * from a fixed target transform, from the nearest point on a polyline, or from the impeller
 * centre. Its size is either constant or falls off with distance to DecayPower, optionally scaled
 * by the NullGrav plugin power. Entry starts the audio, exit stops looping and forgets the ball,
 * and the editor gizmos draw the polyline and the target direction.
 */
using UnityEngine;

/// <summary>
/// Attractor / Repulsor
/// </summary>
[RequireComponent(typeof(Collider))]
public class Impeller : EffectorBase
{
    /// <summary>
    /// The push needs this plugin to be active, unless it is None.
    /// </summary>
    public PluginKind PluginActivates;
    /// <summary>
    /// Any active plugin of this kind blocks the push; None turns the check off.
    /// </summary>
    public PluginKind PluginDeactivates;
    public float AccelerationPerSecond = 100f;
    public float MinDistance = 1f;
    public float DecayPower = 2;
    public Transform OptForceDirection;
    public bool IsGravity;
    public bool AlwaysSameAccel;
    /// <summary>
    /// Points form a polyline. When OptForceDirection is not set, the direction is taken from the
    /// nearest part of it.
    /// </summary>
    public Transform[] Points;

    public bool DrawGizmos = false;
    private Color GizmoColor = Color.blue;

    private void Start()
    {
        if (!GetComponent<Collider>().isTrigger)
        {
            Debug.LogError("Attached collider should be a trigger");
        }
        // Remembers whether the AudioSource was authored to loop, because exit clears loop and
        // entry puts it back.
        if (GetComponent<AudioSource>() != null && GetComponent<AudioSource>().loop)
        {
            _loopAudio = true;
        }
    }

    private void Update()
    {
        UpdateActive();
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Collider entering " + name);
        if(DetectBallEnter(other) && _isActive)
        {
            if(GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().loop = _loopAudio;
                GetComponent<AudioSource>().Play();
            }        
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(DetectBallExit(other))
        {
            _ball = null;
            if (GetComponent<AudioSource>() != null)
            {
                // Turning loop off lets the current clip finish instead of repeating while no ball
                // is inside.
                GetComponent<AudioSource>().loop = false;
            }
        }
    }


    private void OnTriggerStay(Collider otherCollider)
    {
        if (otherCollider.GetComponent<Rigidbody>() == null)
        {
            // If the object doesn't have a rigid body, there's no need to push lightly-
            return;
        }

        if (_isActive)
        {
            // Only the ball recorded on entry is pushed, and other rigidbodies in the volume are
            // ignored.
            if (_ball == null)
            {
                return;
            }

            if (PluginActivates == PluginKind.None || PluginDatas.IsActive(PluginActivates))
            {
                if (PluginDeactivates == PluginKind.None || !PluginDatas.IsActive(PluginDeactivates))
                {
                    Vector3 pos = _ball.transform.position;
                    // A kinematic ball is left alone; PlayZone treats a kinematic ball as already
                    // dead.
                    if (_ball.GetComponent<Rigidbody>().isKinematic)
                    {
                        return;
                    }

                    // The amount already includes fixedDeltaTime, so each stay callback adds one
                    // physics step's worth of acceleration.
                    Vector3 acceleration = GetForceVector(pos);
                    _ball.AddVelocity(acceleration);
                }
            }
        }
    }

    private Vector3 GetForceVector(Vector3 o)
    {
        Vector3 forceDirection;

        // The direction source is chosen in order: OptForceDirection first, then Points, then the
        // vector from the impeller to the ball.
        if (OptForceDirection != null)
        {
            // This direction does not depend on where the ball is, so the push is uniform across
            // the volume.
            forceDirection = OptForceDirection.position - transform.position;
        }
        else
        {
            if (Points != null && Points.Length > 0)
            {
                forceDirection = GetDirectionToPoints(o);
            }
            else
            {
                // This points from the impeller to the ball, so a positive AccelerationPerSecond
                // pushes away and a negative one pulls in.
                forceDirection = o - transform.position;
            }
        }
        float distance = forceDirection.magnitude;
        // A zero direction returns no push, which also keeps the division below from dividing by
        // zero.
        if (distance == 0f)
        {
            return Vector3.zero;
        }

        float DeltaSpeed;
        if (AlwaysSameAccel)
        {
            DeltaSpeed = Time.fixedDeltaTime * AccelerationPerSecond;
        }
        else
        {
            float actualDistance = distance;

            // Clamping to MinDistance caps the push near the centre. With 100 per second,
            // fixedDeltaTime 0.02 and DecayPower 2, a distance of 0.5 is clamped to 1 and gives 2,
            // while a distance of 2 gives 0.5.
            if (actualDistance < MinDistance)
            {
                actualDistance = MinDistance;
            }

            DeltaSpeed = (Time.fixedDeltaTime * AccelerationPerSecond) / Mathf.Pow(actualDistance, DecayPower);
        }

        float effect = 1;

        if (IsGravity)
        {
            // The NullGrav power acts as a percentage: 50 halves the push and 0 cancels it.
            effect = PluginDatas.GetPower(PluginKind.NullGrav) / 100f;
        }

        // Dividing by distance gives a unit direction, which is then scaled by the step amount and
        // the effect.
        return forceDirection / distance * DeltaSpeed * effect;
    }

    private Vector3 GetDirectionToPoints(Vector3 o)
    {
        // The first candidate is the vector from the first point, so a list with one point still
        // gives a direction.
        Vector3 result = o - Points[0].position;
        float distance = result.magnitude;
        for (int i = 1; i < Points.Length; i++)
        {
            Vector3 pointAlpha = Points[i - 1].position;
            Vector3 pointBeta = Points[i].position;

            Vector3 ballVectorFromA = o - pointAlpha;
            Vector3 segmentVector = (pointBeta - pointAlpha);

            Vector3 vectorToSegment = Geometry.GetVectorToSegment(ballVectorFromA, segmentVector);

            float distToSegment = vectorToSegment.magnitude;
            // The shortest candidate wins; on a tie the earlier one is kept.
            if (distToSegment < distance)
            {
                distance = distToSegment;
                result = -vectorToSegment;
            }
        }
        return result;
    }

    private void OnDrawGizmos()
    {
        if (!DrawGizmos)
        {
            return;
        }
        Gizmos.color = GizmoColor;
        // Each segment is drawn with a cube at its end, sized by the square root of its length, so
        // a segment of length 4 gives a 0.2 cube. The first point is drawn only once, when i is 1.
        for (int i = 1; i < Points.Length; i++)
        {
            var p1 = Points[i - 1].position;
            var p2 = Points[i].position;
            Gizmos.DrawLine(p1, p2);

            var vPSEgment = p2-p1;

            if (i==1)
            {
                Gizmos.DrawCube(p1, Vector3.one*Mathf.Sqrt(vPSEgment.magnitude)*0.1f);
            }
            Gizmos.DrawCube(p2, Vector3.one*Mathf.Sqrt(vPSEgment.magnitude)*0.1f);
        }
        if (GetComponent<Collider>() != null)
        {
            var bounds = GetComponent<Collider>().bounds;
            var sizeIndicator = bounds.size.magnitude;
            if (OptForceDirection != null)
            {
                Gizmos.color = Color.green;
                // The green line is a third-and-a-half of the bounds diagonal long, and its tip
                // sphere is one thirtieth of it.
                var direction = (OptForceDirection.position - transform.position).normalized * sizeIndicator / 3.5f;
                var end = transform.position + direction;
                Gizmos.DrawLine(transform.position, end);
                Gizmos.DrawSphere(end, sizeIndicator / 30f);
            }
        }
    }
}
