/*
 * Pushes the ball when the spinning flipper arm touches it. The push is scaled by how far from the
 * arm's origin the contact is, and its sign and strength come from ForceMagnitude, which Flipper
 * sets.
 */
using UnityEngine;

public class FlipperArm : MonoBehaviour
{
    private float _size;
    public float ForceMagnitude { get; set; }

    private void Start()
    {
        // The reference length is 90% of the collider's bounds diagonal.
        _size = GetComponent<Collider>().bounds.size.magnitude*0.9f;
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        var ball = other.gameObject.GetComponent<Ball>();
        // Only a spinning arm hits, so a resting arm does not push the ball.
        if (ball != null && GetComponent<Rigidbody>().angularVelocity != Vector3.zero)
        {
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
            }

            var distance = (ball.transform.position - transform.position).magnitude;

            // With the ball 1.8 from the arm, _size 2 and ForceMagnitude -10, the force is -9;
            // contacts farther out than _size give more than ForceMagnitude.
            float force = (distance/_size)* ForceMagnitude ;

            Debug.Log("Flipper hitting ball with force " + force);

            // The push acts along the arm's local X axis, expressed in world space.
            var direct = (transform.TransformDirection(new Vector3(1, 0, 0)));

            ball.AddVelocity(direct* force);
        }
    }
}
