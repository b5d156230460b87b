/*
 * Plain in-memory IWaypoint. The copy constructor takes time, location, orientation and Local from
 * another waypoint, resets Attack to Linear and leaves Speed at 0.
 */
using UnityEngine;

internal class Waypoint2 : IWaypoint
{
    public Waypoint2(IWaypoint other) :
        this(other.Time, other.Location, other.Orientation, other.Local)
    {
    }

    public Waypoint2(float time, Vector3 location, Quaternion orientation, bool local)
    {
        Time = time;
        Location = location;
        Orientation = orientation;
        Attack = AttackMode.Linear;
        Local = local;
    }

    /// <summary>
    /// Time can only be set through a constructor.
    /// </summary>
    public float Time { get; private set; }
    public Vector3 Location { get; set; }
    public Quaternion Orientation { get; set; }
    public AttackMode Attack { get; set; }
    public float Speed { get; set; }
    public bool Local { get; set; }

    public void GetTime()
    {
        // Callers must not use GetTime on this type; it always throws.
        throw new System.NotSupportedException();
    }
}
