/*
 * Rotates theRoom by RotationDegrees over one second whenever a collider enters this trigger.
 * OnTriggerEnter records the start and target rotations and times, and Update slerps between them
 * until the end.
 */
using UnityEngine;

public class flipRoom : MonoBehaviour {

    public Vector3 RotationDegrees = new Vector3(90, 0, 0);

    public Transform theRoom;

    private Quaternion _fromRot;
    private Quaternion _toRot;
    private float _fromTime;
    private float _toTime;

    private bool _rotating;

    void Start(){

        if(theRoom == null){
            // With no room assigned, the parent is rotated instead.
            theRoom = transform.parent;
        }

    }
        

    void Update () {
        if(Time.time >= _fromTime && _rotating == true){
            float t = Mathf.InverseLerp(_fromTime, _toTime, Time.time);
            // The clamp holds t at 1 once the second has passed, so the final rotation is exact.
            t = Mathf.Clamp01(t);
            theRoom.rotation = Quaternion.Slerp(_fromRot, _toRot, t);

            if(t == 1){
                _rotating = false;
            }

        }

    }

    void OnTriggerEnter(){

        Quaternion addRot = Quaternion.Euler(RotationDegrees);
        _fromRot = theRoom.rotation;
        // Multiplying on the left applies the turn about world axes, on top of the current
        // orientation.
        _toRot = addRot * _fromRot;
        // Entering again before the turn ends restarts it from the current rotation.
        _fromTime = Time.time;
        _toTime = _fromTime + 1f;
        _rotating = true;

    }

}
