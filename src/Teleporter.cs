/*
 * On ball entry, plays its sound and hands the ball to its TeleportDestination, which moves it and
 * then rewrites its velocity. Start only logs setup errors, and the gizmos draw the link from
 * source to destination.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
internal class Teleporter : EffectorBase
{
    public TeleportDestination TeleportDestination;

    // Use this for initialization
    void Start()
    {
        if (!GetComponent<Collider>().isTrigger)
        {
            Debug.LogError("Attached collider should be a trigger");
        }
        if (TeleportDestination == null)
        {
            Debug.LogError("No destination for teleporter " + gameObject.name);
        }
    }

    private void OnDrawGizmos()
    {
        if (TeleportDestination != null)
        {
            Gizmos.color = Color.blue;
            // A blue line joins a green sphere above the source to a red cube above the
            // destination, so pairs can be seen in the editor.
            Gizmos.DrawLine(transform.position + new Vector3(0, 1.3f, 0), TeleportDestination.transform.position + new Vector3(0, .5f, 0));
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(transform.position + new Vector3(0, 1.3f, 0), 0.45f);
            Gizmos.color = Color.red;
            Gizmos.DrawCube(TeleportDestination.transform.position + new Vector3(0, .5f, 0), new Vector3(.5f, .5f, .5f));
        }
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (DetectBallEnter(otherCollider))
        {
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
            }
            if (TeleportDestination != null)
            {
                // Position is applied before velocity. The new velocity is derived from the body's
                // current velocity, so it keeps the speed the ball entered with.
                TeleportDestination.ApplyNewPosition(_ball);
                TeleportDestination.ApplyNewVelocityVector(_ball.GetComponent<Rigidbody>());
            }
        }
    }
}
