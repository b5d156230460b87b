/*
 * Drives a flipper arm's rigidbody through a small state machine. A ball entering or staying in
 * the trigger moves it from Waiting to Flipping. FixedUpdate then spins the arm by Torque until
 * its local yaw passes MaxRotate. In Returning it spins the arm back until the yaw crosses to the
 * start side, then snaps it to the start rotation and waits again. The FlipperArm on the arm reads
 * the phase through ForceMagnitude: it is set to -Torque when flipping starts and to Torque when
 * returning, so hits in each phase push the ball opposite ways.
 */
using UnityEngine;

public class Flipper : EffectorBase
{
    public GameObject ArmToRotate;
    public int MaxRotate = 90;
    public float Torque = 10f;

    private Quaternion _startRotation;
    private FlipperState _state = FlipperState.Waiting;
    private FlipperArm _arm;

    private void Start()
    {
        // The start rotation is identity, so at the end of a return the arm snaps to zero local
        // rotation, not to its authored scene rotation.
        _startRotation = Quaternion.identity;
        // Raises Unity's default angular speed cap so that the velocity-change torque added every
        // step is not clipped.
        ArmToRotate.GetComponent<Rigidbody>().maxAngularVelocity = 100f;
        _arm = ArmToRotate.GetComponent<FlipperArm>();
    }

    private void FixedUpdate()
    {
        // eulerAngles.y is in 0..360. Values above 180 are folded to a signed angle, so 350
        // becomes -10 and either turn direction can be compared against MaxRotate.
        var rot = ArmToRotate.transform.localRotation.eulerAngles.y;
        if (rot > 180)
        {
            rot -= 360;
        }

        switch (_state)
        {
            case FlipperState.None:
                break;

            case FlipperState.Waiting:
                break;

            case FlipperState.Flipping:
                // Magnitudes are compared, so the signs of MaxRotate and of the turn do not
                // matter; with MaxRotate 90, a yaw of -95 ends the flip.
                if (Mathf.Abs(rot) > Mathf.Abs(MaxRotate))
                {
                    Debug.Log("Flipper switching to return");
                    _state = FlipperState.Returning;
                    // Angular velocity is cleared before reversing, so the return starts from rest
                    // instead of first braking the flip.
                    ArmToRotate.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
                    _arm.ForceMagnitude = Torque;
                }
                else
                {
                    // VelocityChange ignores mass and adds Torque to the spin on every physics
                    // step, so the arm keeps speeding up until it reaches the limit.
                    ArmToRotate.GetComponent<Rigidbody>().AddRelativeTorque(0, Torque, 0, ForceMode.VelocityChange);
                }

                // Each step the arm is pinned to its parent origin and its linear velocity is
                // cleared, so collisions can only leave it rotating.
                ArmToRotate.transform.localPosition = Vector3.zero;
                ArmToRotate.GetComponent<Rigidbody>().velocity = Vector3.zero;
                break;

            case FlipperState.Returning:
                // The return ends once the yaw is zero or on the side opposite Torque's sign. For
                // example, with Torque 10, a yaw of 3 keeps turning back and a yaw of -1 stops.
                if (rot*Mathf.Sign(Torque) <= 0)
                {
                    Debug.Log("Flipper switching to waiting");
                    _state = FlipperState.Waiting;
                    ArmToRotate.transform.localRotation = _startRotation;
                    ArmToRotate.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
                }
                else
                {
                    ArmToRotate.GetComponent<Rigidbody>().AddRelativeTorque(0, -Torque, 0, ForceMode.VelocityChange);
                }

                ArmToRotate.transform.localPosition = Vector3.zero;
                ArmToRotate.GetComponent<Rigidbody>().velocity = Vector3.zero;
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // A flip only starts from Waiting, so a ball entering during a flip or a return is
        // ignored.
        if (DetectBallEnter(other) && _state == FlipperState.Waiting)
        {
            Debug.Log("Starting to flip");
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
            }
            _state = FlipperState.Flipping;
            _arm.ForceMagnitude = -Torque;
        }
    }
    private void OnTriggerStay(Collider other)
    {
        // A ball still resting in the trigger after the return restarts a flip. This path tests
        // for Ball directly and plays no sound.
        var ball = other.gameObject.GetComponent<Ball>();
        if (ball != null)
        {
            if (_state == FlipperState.Waiting)
            {
                Debug.Log("Starting to flip");
                _state = FlipperState.Flipping;
                _arm.ForceMagnitude = -Torque;
            }
        }
    }
}
