/*
 * Moves a GameObject along a timed path, either straight between waypoints or along a cubic spline
 * whose tangents come from neighboring waypoints or from each waypoint's own facing. The
 * constructor computes those tangents and can replace the list with evenly spaced samples of the
 * curve. Each ApplyTime call then shifts the time by TimeDelta, finds the bracketing pair of
 * waypoints, eases the fraction between them and writes the pose to the transform, in local or
 * world space as chosen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  Moves an object along a list of waypoints over time.
/// </summary>
internal class WaypointEngine
{
    public WaypointEngine(IWaypointList waypoints, GameObject objectToMove, FollowMode followMode, float curviness,
        bool motionIsLocal, bool resample)
    {
        _waypoints = waypoints;
        this.ObjectToMove = objectToMove;
        this.FollowMode = followMode;
        this.Curviness = curviness;
        this.MotionIsLocal = motionIsLocal;
        // Tangents must exist before resampling, because the samples are taken from the spline
        // built on the original waypoints.
        this.DecideVelocities(this.Curviness);
        if (!resample)
            return;

        float beginTime = _waypoints.GetTime(0);
        float endTime = _waypoints.GetTime(_waypoints.Count - 1);
        float timeSpan = endTime - beginTime;
        // The span is split into whole-second steps, with at least one. For example, times 0 to
        // 10.4 give 10 steps of 1.04 s, and a span of 0.3 s gives one step.
        int newCount = (int) Mathf.Max(1, Mathf.Round(timeSpan)); // One point per second
        float increment = timeSpan / newCount;

        int a, b; // Matched in list
        float t; // Inner lerp
        WaypointList newWay = new WaypointList();
        // The loop runs to newCount inclusive, so both end times are sampled: 10 steps produce 11
        // waypoints.
        for (int i = 0; i <= newCount; i++)
        {
            float newTime = beginTime + i * increment;
            _waypoints.GetListPosition(newTime, out a, out b, out t);
            Vector3 newPos;
            Quaternion newRot;
            this.GetPositionAndRotation(a, b, t, out newPos, out newRot);
            var wp = new Waypoint2(newTime, newPos, newRot, this.MotionIsLocal);
            newWay.Add(wp);
        }
        // The list is swapped before tangents are recomputed, because DecideVelocities reads from
        // _waypoints. The resampled curve uses a curviness of 1 instead of the stored value.
        _waypoints = newWay;
        this.DecideVelocities(1f);
    }

    private bool MotionIsLocal
    {
        get;
        set;
    }

    private FollowMode FollowMode
    {
        get;
        set;
    }

    private float Curviness
    {
        get;
        set;
    }

    private GameObject ObjectToMove
    {
        get;
        set;
    }

    public float TimeDelta
    {
        get;
        set;
    }

    private IWaypointList _waypoints;
    private List<Vector3> _velocities;

    /// <summary>
    /// Builds one tangent per waypoint for the spline modes, with zero tangents at both ends. In
    /// Linear mode the list stays empty, and that mode never reads it.
    /// </summary>
    private void DecideVelocities(float curviness)
    {
        _velocities = new List<Vector3>();
        if (FollowMode == FollowMode.Spline)
        {
            _velocities.Add(new Vector3());

            for (int i = 1; i < _waypoints.Count - 1; ++i)
            {
                // The tangent runs from the previous point toward the next. For points at x = 0, 2
                // and 6, the middle tangent points along +x with length (2 + 4) / 2 × curviness =
                // 3.
                Vector3 direction = _waypoints.GetLocation(i + 1) - _waypoints.GetLocation(i - 1);

                direction.Normalize();
                float speed = (GetSpeed(i - 1, i) + GetSpeed(i, i + 1))/2*curviness;

                _velocities.Add(direction*speed);
            }

            _velocities.Add(new Vector3());
        }

        if (FollowMode == FollowMode.DirectedSpline)
        {
            _velocities.Add(new Vector3());

            for (int i = 1; i < _waypoints.Count - 1; ++i)
            {
                // DirectedSpline takes its tangent direction from the waypoint's forward vector
                // instead of from its neighbors.
                Vector3 orientation = _waypoints.GetOrientation(i);

                orientation.Normalize();
                float speed = (GetSpeed(i - 1, i) + GetSpeed(i, i + 1))/2*curviness;

                _velocities.Add(orientation * speed);
            }

            _velocities.Add(new Vector3());
        }
    }
    
    /// <summary>
    /// Returns the straight-line distance between the two points. It returns 0 when both share the
    /// same time.
    /// </summary>
    private float GetSpeed(int a, int b)
    {
        float distance = Vector3.Distance(_waypoints.GetLocation(a ), _waypoints.GetLocation(b));
        float timeDiff = _waypoints.GetTime(b) - _waypoints.GetTime(a);
        if (timeDiff == 0)
        {
            return 0;
        }
      
        return distance;
    }
    
    public void ApplyTime(float time)
    {
        // TimeDelta offsets the whole path in time: with TimeDelta 2, a call with time 5 shows the
        // pose for path time 3.
        time -= this.TimeDelta;
        int a, b; // Matched in list
        float t; // Inner lerp
        _waypoints.GetListPosition(time, out a, out b, out t);
        Vector3 newPos;
        Quaternion newRot;
        this.GetPositionAndRotation(a, b, t, out newPos, out newRot);

        if (MotionIsLocal)
        {
            ObjectToMove.transform.localPosition = newPos;
            ObjectToMove.transform.localRotation = newRot;
        }
        else
        {
            ObjectToMove.transform.position = newPos;
            ObjectToMove.transform.rotation = newRot;
        }
    }

    /// <summary>
    /// Easing uses the attack mode of the segment's first waypoint. At t = 0.5, Quadratic gives
    /// 0.25, Cubic gives 0.125 and AntiQuadratic gives about 0.707.
    /// </summary>
    private void GetPositionAndRotation(int indexA, int indexB, float t, out Vector3 newPos, out Quaternion newRot)
    {
        var attack = _waypoints.GetAttackMode(indexA);
        if (attack == AttackMode.Quadratic)
        {
            t = t*t; // Squared
        }
        else if (attack == AttackMode.Cubic)
        {
            t = t*t*t; // Cubed
        }
        else if (attack == AttackMode.AntiQuadratic)
        {
            t = Mathf.Sqrt(t); // Anti-Squared - Like quad out easing in HOTween
        }

        if (this.FollowMode == FollowMode.Linear)
        {
            newPos = _waypoints.GetLinearSpline(indexA, indexB, t);
        }
        else if (this.FollowMode == FollowMode.Spline || this.FollowMode == FollowMode.DirectedSpline)
        {
            newPos = _waypoints.GetCubicSplineWithDirections(_velocities, indexA, indexB, t);
        }
        else
        {
            newPos = _waypoints.GetLinearSpline(indexA, indexB, t);
        }

        if (this.FollowMode == FollowMode.DirectedSpline)
        {
            // DirectedSpline points the object along its path of travel instead of blending the
            // stored rotations.
            newRot = GetFacing(indexA, indexB, t);
        }
        else
        {
            newRot = Quaternion.Slerp(_waypoints.GetRotation(indexA), _waypoints.GetRotation(indexB), t);
        }
    }

    /// <summary>
    /// Compares two nearby points on the curve, 0.01 of t on each side of t. On the first or last
    /// segment, that side collapses to t itself. On a two-point path both sides collapse, so the
    /// identity rotation is returned.
    /// </summary>
    private Quaternion GetFacing(int a, int b, float t)
    {
        float before = (a <= 0) ? t : t - 0.01f;
        float after = (b >= _waypoints.Count - 1) ? t : t + 0.01f;

        if (before == after)
        {
            return Quaternion.identity;
        }
        Vector3 pos1, pos2;
        if (FollowMode == FollowMode.Spline || FollowMode == FollowMode.DirectedSpline)
        {
            pos1 = _waypoints.GetCubicSplineWithDirections(_velocities, a, b, before);
            pos2 = _waypoints.GetCubicSplineWithDirections(_velocities, a, b, after);
        }
        else
        {
            pos1 = _waypoints.GetLinearSpline(a, b, before);
            pos2 = _waypoints.GetLinearSpline(a, b, after);
        }

        Vector3 facing = pos2 - pos1;
        return Quaternion.LookRotation(facing);
    }

    private Vector3 GetVelocity(int a, int b, float t)
    {
        float before = (a <= 0) ? t : t - 0.01f;
        float after = (b >= _waypoints.Count - 1) ? t : t + 0.01f;

        if (before == after)
        {
            return new Vector3();
        }
        Vector3 pos1, pos2;
        if (FollowMode == FollowMode.Spline || FollowMode == FollowMode.DirectedSpline)
        {
            pos1 = _waypoints.GetCubicSplineWithDirections(_velocities, a, b, before);
            pos2 = _waypoints.GetCubicSplineWithDirections(_velocities, a, b, after);
        }
        else
        {
            pos1 = _waypoints.GetLinearSpline(a, b, before);
            pos2 = _waypoints.GetLinearSpline(a, b, after);
        }

        // The result is the change in position per unit of segment fraction t, not per second.
        return (pos2 - pos1)/(after - before);
    }
}
