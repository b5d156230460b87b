/*
 * Places and aims the camera behind the ball each frame. Update builds an offset from the ball's
 * facing scaled by zoom. It passes that offset through a CameraTrack when one exists, or through a
 * line-of-sight search otherwise. It then eases the camera toward the result and turns it toward a
 * point above the ball at a capped rate. StartReturn and CancelReturn switch a blend mode that
 * carries the old view direction over while the camera travels, and the None mode stops all
 * updates.
 */
using UnityEngine;

public class CameraBallFollow : MonoBehaviour 
{
    public static CameraBallFollow TheCameraBallFollow;
    
    Ball _ball;

    Vector3 _returnFrom;
    Vector3 _returnLookAt;
    CameraFollowMode _followMode;

    float _proportion;

    public float distance = 3f;
    public float height = 3f;
    public float MaxDistance = 20;
    public float MaxHeight = 10;

    public float damping = 5;

    public float LookAtAboveBall = 3;

    public bool smoothRotation = true;
    public float rotationDamping = 10;

    public float camSpeed = 10;

    public float MaxRotationPerSecond = 90;

    float _zoom = 1;
    public float Zoom
    {
        get
        {
            return _zoom;
        }
        // The checks run in order, and a later one overrides an earlier one. With distance 3, a
        // zoom of 0.5 gives 1.5, which is under 2, so it is raised to 2 / 3. The last check solves
        // height * zoom^1.2 = MaxHeight for zoom through Exp and Log.
        set
        {
            _zoom = value;
            if(ZoomedDistance < 2)
            {
                _zoom = 2 / distance;
            }
            if(ZoomedDistance > MaxDistance)
            {
                _zoom = MaxDistance / distance;
            }
            if(ZoomedHeight > MaxHeight)
            {
                _zoom = Mathf.Exp(Mathf.Log(MaxHeight / height) / 1.2f);
            }
        }
    }
    public float ZoomedDistance
    {
        get
        {
            //linear
            return distance * _zoom;
        }
    }
    public float ZoomedHeight
    {
        get
        {
            return height * Mathf.Pow(_zoom, 1.2f);
        }
    }

    public float ZoomedLookAtAboveBall
    {
        get
        {
            // Zooming out keeps the full look-above offset; zooming in shrinks it in step with the
            // zoom.
            if(_zoom > 1) 
            {
                return LookAtAboveBall;
            }
            return LookAtAboveBall * _zoom;
        }
    }

    public bool AllowBallHide
    {
        get;
        set;
    }

    /// <summary>
    /// Remembers the camera's position and the point it currently looks at, taken at the target's
    /// distance along its forward axis. Both serve as the start of the look-at blend in Update.
    /// </summary>
    public void StartReturn()
    {
        _followMode = CameraFollowMode.Returning;
        _returnFrom = this.transform.position;
        _returnLookAt = _returnFrom + this.transform.rotation * Vector3.forward * Vector3.Distance(_returnFrom, Target.position);
    }

    public void StopFollowing()
    {
        _followMode = CameraFollowMode.None;
    }

    public void StartFollowing()
    {
        _followMode = CameraFollowMode.Following;
    }

    public void CancelReturn()
    {
        if(_followMode == CameraFollowMode.Returning)
        {
            _followMode = CameraFollowMode.Following;
            Debug.Log("Camera Return mode completed/cancelled");
        }
    }

    public bool Instant
    {
        get;
        set;
    }

    public Transform Target
    {
        get;
        set;
    }

	void Awake()
    {
        TheCameraBallFollow = this;
        _followMode = CameraFollowMode.Following;

        // Small screens start farther back, and their caps and look-above offset are cut to two
        // thirds.
        if(OSUtil.IsSmallScreen)
        {
            distance = 7;
            height = 3;
            MaxDistance = MaxDistance * 2 / 3;
            MaxHeight = MaxHeight * 2 / 3;
            LookAtAboveBall = LookAtAboveBall * 2 / 3;
        }
    }

    void Start()
    {
        _ball = Ball.TheBall;
        Target = _ball.transform;
        this.transform.LookAt(Target);
    }
	
	void Update () 
    {
        if(_followMode == CameraFollowMode.None) return;

        // The desired offset points behind the facing by the zoomed distance, with the zoomed
        // height replacing its Y.
        Vector3 direction = _ball.Facing * -ZoomedDistance;
        direction.y = ZoomedHeight;

         //Relative to target position (used in contained balls)
        Vector3 position = Target.position + direction;
        if(CameraTrack.TheCameraTrack != null)
        {
            position = CameraTrack.TheCameraTrack.GetCameraPositionOnTrack(position);
        }
        else if(!AllowBallHide)
        {
            position = GetLineOfSight(position);
        }

        Vector3 actualDirection = position - Target.position;
        float horizontalDist = Mathf.Sqrt(actualDirection.x * actualDirection.x + actualDirection.z * actualDirection.z);
        // proportion drops below 1 when the track or the line-of-sight search pulls the camera in
        // horizontally, and it lowers the look-above point by the same ratio.
        float proportion = horizontalDist / ZoomedDistance;

        
        if(Instant)
        {
            this.transform.position = position;
        }
        else
        {
            //holding cam behind obstaclews
            Vector3 camVelocity = position - this.transform.position;
            // Each frame covers camSpeed * deltaTime of the remaining gap, e.g. 10 * 0.02 = 20
            // percent.
            this.transform.position += camVelocity * Time.deltaTime * camSpeed;
        }

        Vector3 lookAt = Target.position + new Vector3(0, ZoomedLookAtAboveBall * proportion, 0);

        //Move over the aquired look at point
        Vector3 aproachedLookAt = lookAt;
        if(_followMode == CameraFollowMode.Returning)
        {
            float distFrom = Vector3.Distance(_returnFrom, this.transform.position);
            float distTo = Vector3.Distance(position, this.transform.position);
            if(distFrom + distTo > 0) //a camera at its place already has nothing to blend
            {
                // The look-at moves from the remembered point to the live one as the camera leaves
                // its return start. At the start distFrom is 0 and the old point is used; at the
                // destination distTo is 0 and the live point is used.
                aproachedLookAt = (lookAt * distFrom + _returnLookAt * distTo) / (distFrom + distTo);
            }

            if(Vector3.Distance(position, this.transform.position) < .02) //Delete return mode when camera reaches destination
            {
                CancelReturn();
            }
        }

        // Sets the rotation so that the transform will look towards the target
        Vector3 lookat = aproachedLookAt - this.transform.position;
        Vector3 dir = this.transform.rotation * Vector3.forward;
        Quaternion wantedRotation = Quaternion.LookRotation(aproachedLookAt - this.transform.position);
        Quaternion currentRotation = Quaternion.FromToRotation(dir, lookat);
        float angle = Geometry.GetEulers(currentRotation).magnitude;
        
        // Interpolate between the current rotation and the wanted rotation
        float factor = 1;
        if(!Instant)
        {
            float rotPerSec = MaxRotationPerSecond;
            float slowRotTrigger = MaxRotationPerSecond / 5;
            // Rotation speed is capped at MaxRotationPerSecond. Below a fifth of that angle, the
            // cap drops with the square root of the angle, but never below 2 degrees per second.
            // Example with a cap of 90: an angle of 4.5 gives sqrt(4.5 / 18) * 90 = 45. At
            // deltaTime 0.02, the wanted 225 per second then gives a Slerp factor of 0.2.
            if(angle < slowRotTrigger)
            {
                float factorse = Mathf.Sqrt(angle / slowRotTrigger);
                rotPerSec = factorse * MaxRotationPerSecond;
                if(rotPerSec < 2) rotPerSec = 2;
            }

            float wantedRotPerUpdate = angle / Time.deltaTime;
            if(wantedRotPerUpdate > rotPerSec)
            {
                factor = rotPerSec / wantedRotPerUpdate;
            }
        }

        this.transform.rotation = Quaternion.Slerp (this.transform.rotation, wantedRotation, factor);
    }

    /// <summary>
    /// Binary search on elevation for a clear view from the target. The first step is half the gap
    /// between the current elevation and 60 degrees. A blocked ray raises the angle, a clear ray at
    /// a raised angle lowers it, and the step halves each pass until it is 1 degree or less; from
    /// 20 degrees the steps are 20, 10, 5, 2.5 and 1.25. Each candidate keeps the original distance
    /// and horizontal direction. The last clear candidate under MaxHeight wins. With none, the hit
    /// found at the starting angle is used, pushed out to at least 3 units.
    /// </summary>
    Vector3 GetLineOfSight(Vector3 desiredPos)
    {
        Vector3 lookAt = Target.position;
        Vector3 toPos = desiredPos - lookAt;
        float toTotalDistance = toPos.magnitude;

        //it is expected that camera will never be directly back
        float verticalAngle = toPos.y;
        
        Vector3 toPosHorizontal = new Vector3(toPos.x, 0, toPos.z);
        float horizonalDistance = toPosHorizontal.magnitude;
        if(horizonalDistance < .0001f)
        {
            Debug.LogWarning("Vertical camera");
        }

        Vector3 firstHit = Vector3.zero;
        
        float xAngle = Mathf.Atan2(verticalAngle, horizonalDistance);
        float workingXAngle = xAngle;
        float tryAdjust = (Mathf.PI / 3 - xAngle) / 2;
        
        Vector3 workingToPos = Vector3.zero;
        Vector3 lastHit = Vector3.zero;
        while(true)
        {
            var raycastHits = Geometry.GetRaycastHits(lookAt, toPos, toTotalDistance);
            GameObject hitThis = null;
            for(int u = 0; u < raycastHits.Count; ++u)
            {
                RaycastHit hit = raycastHits[u];
                // Colliders that CamUtil.IsVisible rejects do not block the view.
                if(!CamUtil.IsVisible(hit.collider))
                {
                    continue;
                }
                hitThis = hit.collider.gameObject;
                firstHit = hit.point;
                if(workingXAngle == xAngle)
                {
                    lastHit = firstHit; //if first time, just repeat first hit
                }
                break;
            }
            if(hitThis == null) //there's nothing between the ball and the camera
            {
                if(toPos.y < MaxHeight)
                {
                    workingToPos = toPos; 
                }
                if(workingXAngle == xAngle) //if it was checking higher, we're done, but let it check the lower ones again
                {
                    break;
                }
                else
                {
                    workingXAngle -= tryAdjust; //we've hit ball at higher angle, check lower angle
                }
            }
            else
            {
                workingXAngle += tryAdjust;  //we've hit something in the way, turn up angle
            }
            tryAdjust /= 2;

            float adjustedVertDist = toTotalDistance * Mathf.Cos(workingXAngle);
            float adjustedHeight = toTotalDistance * Mathf.Sin(workingXAngle);
            float workingFactor = (adjustedVertDist) / horizonalDistance;
            float workingLateralDistance = toPosHorizontal.x * workingFactor;
            float workingVerticalDistance = toPosHorizontal.z * workingFactor;
            toPos = new Vector3(workingLateralDistance, adjustedHeight, workingVerticalDistance);
            if(tryAdjust * Mathf.Rad2Deg <= 1)
            {
                break;
            }
        }
        if(workingToPos != Vector3.zero)
        {
            return lookAt + workingToPos;
        }

        Vector3 lineHit = lastHit;

        toPos = lineHit - lookAt;
        toTotalDistance = toPos.magnitude;
        if(toTotalDistance < 3)
        {
            toPos *= 3 / toTotalDistance;
            lineHit = lookAt + toPos;
        }
        return lineHit;
    }
}

/// <summary>
/// None makes Update return at once, Returning adds the look-at blend, and Following is the normal
/// mode.
/// </summary>
public enum CameraFollowMode
{
    None,
    Returning,
    Following
}
