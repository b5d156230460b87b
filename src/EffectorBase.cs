/*
 * Runs a timed on/off cycle when subclasses call UpdateActive each frame, showing ActiveIndicator
 * while on and InactiveIndicator while off. Subclass trigger handlers call DetectBallEnter or
 * DetectBallExit, which store any Ball found on the collider's object family. Entry also spawns
 * CreateOnTrigger and counts the hit in GameStats.
 */
using UnityEngine;

public abstract class EffectorBase : MonoBehaviour {

    public GameObject CreateOnTrigger;
    public Transform CreateOnTriggerPosition;
    public GameObject ActiveIndicator;
    public GameObject InactiveIndicator;
    public float TimeOn;
    public float TimeOff;
    public float TimeStart;
    protected Ball _ball;
    protected bool _loopAudio;
    protected float _lastUpdateTime;
    protected float _nextChangeActiveTime;
    protected bool _isActive = true;
    bool _initial = true;

    protected void UpdateActive()
    {
        // With both durations zero the cycle never runs, so the effector stays active and the
        // indicators are never set here.
        if (TimeOn == 0.0f && TimeOff == 0.0f)
            return;
      
        if ( _initial ) {
         _initial  = false;
         // The first active period lasts TimeStart plus TimeOn; for example, TimeStart 2 and
         // TimeOn 3 at time 10 give a first switch at 15.
         _nextChangeActiveTime = Time.time + TimeStart + TimeOn;
         ChangeActive(_isActive);
        }
        
        //if we stopped updating, then there could be many events that have
        //expired since the last Update cycle
        while (_lastUpdateTime < _nextChangeActiveTime && _nextChangeActiveTime <= Time.time)
        {
        // Each pass flips the state and adds the new state's duration, so switching off at 15 with
        // TimeOff 1 schedules the next switch at 16.
        _isActive = !_isActive;
        ChangeActive(_isActive);
        if (_isActive)            
            _nextChangeActiveTime += TimeOn;
        else
            _nextChangeActiveTime += TimeOff;
        }
       
        _lastUpdateTime = Time.time;
    }
    
    protected virtual void ChangeActive(bool isActive)
    {        
        if (ActiveIndicator != null)
        {
                ActiveIndicator.ExtSetActiveRecursively(isActive);
        }
        if (InactiveIndicator != null)
        {
                InactiveIndicator.ExtSetActiveRecursively(!isActive);
        }
    }

    protected bool DetectBallEnter(Collider other)
    {
        Ball ball = other.gameObject.GetComponentInFamily<Ball>();
        if (ball != null)
        {
            DoCreateOnTrigger();
            _ball = ball;
            GameStats.TheGameStats.AddEffector();
            return true;
        }
        return false;
    }

    protected bool DetectBallExit(Collider other)
    {
        Ball ball = other.gameObject.GetComponentInFamily<Ball>();
        if (ball != null)
        {
            _ball = ball;

            return true;
        }
        return false;
    }

    protected void DoCreateOnTrigger()
    {
        if (CreateOnTrigger != null)
        {
            GameObject pt = (GameObject)Instantiate(CreateOnTrigger);
            if (CreateOnTriggerPosition != null)
            {
                pt.transform.parent = CreateOnTriggerPosition;
            }
            else
            {
                pt.transform.parent = gameObject.transform;
            }
            // Zeroing local position and rotation puts the effect exactly at its parent's origin.
            pt.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            pt.transform.localRotation = Quaternion.identity;
        }
    }
}
