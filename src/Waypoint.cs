/*
 * Scene-placed IWaypoint. Time, attack mode and speed come from inspector fields, and Local
 * chooses whether location and orientation are read relative to the parent or in world space.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour, IWaypoint
{
    public float Debug_Time;

    public AttackMode AttackMode;
    public float Debug_Speed;

    void Awake()
    {

    }

    public float Time { get { return Debug_Time; } }

    public Vector3 Location
    {
        get
        {
            // Local starts false, so world position and rotation are used unless a caller sets it.
            if (Local)
            {
                return transform.localPosition;
            }
            return transform.position;
        }
    }

    public Quaternion Orientation
    {
        get
        {
            if (Local)
            {
                return transform.localRotation;
            }
            return transform.rotation;
        }
    }


    public bool Local { get; set; }

    public AttackMode Attack
    {
        get { return AttackMode; }
        set { AttackMode = value; }
    }

    public float Speed
    {
        get { return Debug_Speed; }
        set { Debug_Speed = value; }
    }


    /// <summary>
    /// Returns nothing; it writes the time into a TextMesh found through GetComponentInFamily, if
    /// there is one.
    /// </summary>
    public void GetTime()
    {
        TextMesh t = gameObject.GetComponentInFamily<TextMesh>();
        if (t != null)
        {
            t.text = Debug_Time.ToString();
        }
    }

    public override string ToString()
    {
        return gameObject.name + " @ " + Debug_Time;
    }
}
