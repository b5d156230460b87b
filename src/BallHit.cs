/*
 * Drives the hit cycle for the single ball as a state machine over HitState. The ball rests in
 * BeforeSetup, and a press on or near it enters Setup. Dragging below the ball sets the hit size
 * and pivot, and release either cancels or starts Swinging. After the swing time, BallFlying
 * applies the stroke until the ball slows and the cycle restarts. Pointer events from MouseEvents
 * and the per-frame Update both go through EnterState, which runs each state's entry work before
 * recording the new state. A newest-first list of viable positions backs UndoHit, and IRewindable
 * components found at Start are marked on each stroke and restored by Rewind.
 */
using UnityEngine;
using System.Collections.Generic;
public class BallHit : MonoBehaviour
{
    /// <summary>
    /// Scaled at Start by the LongRoll plugin power into CurrentMaxHitForce, the cap that HitForce
    /// clamps to; a power of 0.5 gives a cap of 60.
    /// </summary>
    public const float MaxHitForce = 120;
    float CurrentMaxHitForce;
    /// <summary>
    /// Set in Awake; the static MainCamera property goes through this reference, so a second
    /// BallHit would replace the first one here.
    /// </summary>
    public static BallHit TheBallHit;

    public GameObject HitRingPrefab = null;
    public GameObject HitPointerPrefab = null;
    public GameObject HitLaserPrefab = null;

    public float AccelerationPerSecond = 0.001f;
    public float HittableVelocityMax = 3;
    public float FullPivot = 360;
    public float ScreenYToHitSize = 9;

    Plane _ballPlane;
    Ball _ball;
    HitState _hitState;
    Camera _camera;

    Vector3 _swingStart;

    float _accelerationTime = 0;
    float _setupStartTime;
    float _swingStartTime;
    float _swingEndTime;
    /// <summary>
    /// Seconds over which the setup sound fades in and the flying sound fades out.
    /// </summary>
    static float phaseInOutTime = .25f;

    GameObject _hitRing;
    GameObject _hitPointer;
    Vector3 _hitVector;
    float _hitSize;
    bool _doPointer;

    /// <summary>
    /// Newest entry sits at index 0. The removal methods never shrink the list below one entry, so
    /// once Start adds the first position LastViablePosition can always read index 0.
    /// </summary>
    List<BallPosition> _viablePositions = new List<BallPosition>();
    Vector3 _ballOriginalStartPos;

    float _ballRadius;
    FacingList _facingList;
    PauseMenu _pauseMenu;
    float _soundVolume;
    CameraBallFollow _cameraFollow;

    List<IRewindable> _rewindables = new List<IRewindable>();

    float _swingVelocity;
    bool _doFlySound = false;

    Vector2 _lastPanDrag;
    /// <summary>
    /// Horizontal unit vector opposite the facing at press time; OnMousePoint pivots and scales it
    /// into _hitVector.
    /// </summary>
    Vector3 hitVectorStart;

    /// <summary>
    /// The setter also refreshes the cached CameraBallFollow from the new camera, keeping both
    /// fields in step.
    /// </summary>
    public static Camera MainCamera
    {
        get
        {
            return TheBallHit._camera;
        }
        set
        {
            TheBallHit._camera = value;
            TheBallHit._cameraFollow = value.GetComponent<CameraBallFollow>();
        }
    }

    public BallPosition LastViablePosition
    {
        get
        {
            return _viablePositions[0];
        }
        set
        {
            // Adds only when the list is empty or the new position lies at least 0.1 from the
            // newest one, so repeated saves at the same resting spot do not stack duplicates.
            if(_viablePositions.Count < 1 || !value.Same(_viablePositions[0]))
            {
                _viablePositions.Insert(0, value);
            }
        }
    }

    /// <summary>
    /// Drops the newest viable position unless it is the only one: [A, B] becomes [B], while [A] is
    /// left as it is.
    /// </summary>
    public void LastPositionMaybeNotViable()
    {
        int howMany = _viablePositions.Count;
        if(howMany > 1)
        {
            Debug.Log("Regarding last viable position as unviable: " + _viablePositions[0]);
            _viablePositions.RemoveAt(0);
        }
    }

    public HitState HitState
    {
        get
        {
            return _hitState;
        }
    }

    public void PositionNotViable(Vector3 position)
    {
        Debug.Log("Removing unviable position " + position);
        // Walks backwards so RemoveAt does not shift entries not yet visited. The Count check
        // inside the loop stops at one entry, so if every entry is within 0.1 of position, [A, B,
        // C] ends as [A].
        for(int u = _viablePositions.Count - 1; u >= 0; --u)
        {
            if(_viablePositions.Count > 1 && _viablePositions[u].Same(position))
            {
                _viablePositions.RemoveAt(u);
            }
        }
    }

    public float HitDuration
    {
        get
        {
            // Swing length in seconds grows with the square of the hit size: a hit size of 4 gives
            // 16 / 40 = 0.4 s.
            return Mathf.Pow(_hitSize, 2) / 40;
        }
    }

    public float HitForce
    {
        get
        {
            // Force is proportional to swing time. With HitDuration 0.4 and AccelerationPerSecond
            // 100 it is 0.4 * 1.5 * 100 = 60, then clamped to 0..CurrentMaxHitForce. It is 0 once
            // BallFlying resets _hitSize.
            return Mathf.Clamp( HitDuration * 1.5f * AccelerationPerSecond, 0, CurrentMaxHitForce);
        }
    }

    public Vector3 HitDirection
    {
        get
        {
            return _ball.Facing;
        }
    }

    public Vector3 RingScale
    {
        get
        {
            // Ring radius is the hit size over 0.8, so a hit size of 4 gives a uniform scale of 5.
            float ringRadius = _hitSize / 0.8f;
            return new Vector3(ringRadius, ringRadius, ringRadius);
        }
    }

    Vector3 BallPos
    {
        get
        {
            return _ball.transform.position;
        }
    }

    void Awake()
    {
        TheBallHit = this;
        _facingList = new FacingList();
    }

    /// <summary>
    /// Order matters here. The ball is teleported to the waypoint start before the first viable
    /// position and _ballOriginalStartPos are recorded, so both undo paths return there.
    /// IRewindable components are collected only once, here, so ones created later are not rewound.
    /// </summary>
    void Start()
    {
        _camera = MainCam.Camera;
        _ball = Ball.TheBall;
        _soundVolume = _ball.Sound.volume;

        if(CameraWaypoints.TheCameraWaypoints != null)
        {
            _ball.TeleportTo(CameraWaypoints.TheCameraWaypoints.GetStart());
        }

        _viablePositions.Add(new BallPosition(_ball));

        _cameraFollow = _camera.GetComponent<CameraBallFollow>();

        _ballOriginalStartPos = _ball.transform.position;

        _ballRadius = _ball.GetComponent<SphereCollider>().radius;

        var objs = FindObjectsOfType(typeof(MonoBehaviour));
        foreach (Object obj in objs)
        {
            IRewindable rew = obj as IRewindable;
            if(rew != null)
            {
                _rewindables.Add(rew);
            }
        }

        Debug.Log("Rewindables count: " + _rewindables.Count);
        
        EnterState(HitState.BeforeSetup);
        _ball.transform.rotation = Quaternion.LookRotation(_ball.Facing);

        CurrentMaxHitForce = PluginDatas.GetPower(PluginKind.LongRoll) * MaxHitForce;
         
        _pauseMenu = (PauseMenu)FindObjectOfType(typeof(PauseMenu));
    }

    void Update()
    {
        if(_doPointer && _hitPointer != null)
        {
            DoHitPointer();
        }

        if(_hitRing != null)
        {
            // The ring is parented to the ball, so its world rotation is reset every frame to keep
            // it from turning as the ball rolls.
            _hitRing.transform.rotation = Quaternion.identity;
        }

        switch (_hitState)
        {
            case HitState.BeforeSetup:
                // Leaving rest needs a speed above 1.1 times HittableVelocityMax, and returning
                // needs one below 0.9 times (3.3 and 2.7 for the default of 3). The gap keeps the
                // state from toggling when the ball's speed is near the threshold.
                if(_ball.GetComponent<Rigidbody>().velocity.magnitude > HittableVelocityMax * 1.1f)
                {
                    EnterState(HitState.BallFlying);
                }
                //rotate facing round y
				Quaternion rot = Quaternion.Euler(0.0f, Input.GetAxisRaw("Horizontal") * Time.deltaTime * 100, 0.0f);
                // The keyboard horizontal axis turns the facing about the world Y axis by up to
                // 100 degrees per second.
                Ball.TheBall.Facing = rot * Ball.TheBall.Facing;
                break;

            case HitState.Setup:
                SetSoundForSetup();
                break;

            case HitState.Swinging:
                if(Time.time > _swingEndTime)
                {
                    EnterState(HitState.BallFlying);
                }
                else
                {
                    // t runs from 0 to 1 over the swing. The ring shrinks and the gauge drains
                    // linearly with it, so at t = 0.5 both show half their setup values.
                    float t = Mathf.InverseLerp(_swingStartTime, _swingEndTime, Time.time);
                    t = Mathf.Clamp01(t);
                    if(_hitRing != null)
                    {
                        _hitRing.transform.localScale = RingScale * (1 - t);
                    }
                    HitGaugeAC.TheHitGauge.SetGauge(HitForce * (1 - t));
                    // Facing is held opposite the hit vector during the swing, so the velocity
                    // added on entering BallFlying goes that way.
                    _ball.Facing = -_hitVector.normalized;
                    SetSoundForSwinging(t);
                }
                break;

            case HitState.BallFlying:
                if(_ball.GetComponent<Rigidbody>().velocity.magnitude < HittableVelocityMax * .9f)
                {
                    EnterState(HitState.BeforeSetup);
                }
                else
                {
                    SetSoundForFlying();
                }
                break;
        }
    }

    /// <summary>
    /// Entering the current state logs a warning and does nothing else. _hitState is assigned only
    /// after the switch, so entry code can still test the state being left, as the BallFlying case
    /// does. The hit reticle is hidden on every transition, and only Setup may show it again.
    /// </summary>
    void EnterState(HitState newState)
    {
        if(_hitState == newState)
        {
            Debug.LogWarning("'Club' redundantly entering state " + newState);
            return;
        }

        Debug.Log("'Club' going from hit state " + _hitState + " to " + newState);
        HitReticle.TheHitReticle.gameObject.active = false;

        switch(newState)
        {
            case HitState.BeforeSetup:
                DecideBallPlane();
                if(!_ball.FacingLocked)
                {
                    if(CameraWaypoints.TheCameraWaypoints != null)
                    {
                        Vector3 lookPoint = CameraWaypoints.TheCameraWaypoints.GetCameraLookAt();
                        Vector3 offset;
                        // A facing that FacingList remembers for this spot (stored on release in
                        // OnMouseUp) wins over aiming at the camera look-at point.
                        if (_facingList.TryGetFacing(_ball.transform.position, out offset))
                        {
                            _ball.Facing = offset;
                        }
                        else
                        {
                            offset = lookPoint - _ball.transform.position;
                            offset.Normalize();
                            // n is the vertical part of the unit direction. Above 0.95 the look
                            // point is almost straight up or down, so the hole is aimed at
                            // instead. Between 0.5 and 0.95, y is cut to a size of 0.5 before
                            // renormalising: y = 0.8 becomes 0.8 / 1.6 = 0.5.
                            float n = Mathf.Abs(offset.y);
                            if(n > .95f)
                            {
                                Debug.LogWarning("Averting facing catastrophe");
                                offset = InTheHole.TheHole.transform.position - _ball.transform.position;
                                offset.Normalize();
                            }
                            else if(n > .5f)
                            {
                                offset.y = offset.y / (n * 2);
                                offset.Normalize();
                            }
                            _ball.Facing = offset;
                        }
                    }
                    else
                    {
                        Debug.LogWarning("There is no CameraWaypoints script in this scene.");
                        _ball.Facing = new Vector3(0, 0, 1);
                    }
                }
                RemoveHitPointer();
                // The ring is shown only while the game is in the Playing state.
                if(GameStateController.State == GameState.Playing)
                {
                    CreateHitRing();
                }
                _doPointer = false;
                _ball.Sound.mute = true;
                _ball.Sound.pitch = 0;
                if(GameStateController.State != GameState.LevelEnding)
                {
                    HitGaugeAC.TheHitGauge.SetGauge(0);
                }
                break;
            case HitState.Setup:
                _ball.SetSoundSetup();
                _cameraFollow.CancelReturn();
                CreateHitPointer();
                if(PluginDatas.IsActive(PluginKind.DeadEye))
                {
                    HitReticle.TheHitReticle.gameObject.active = true;
                }
                _ball.transform.position = BallPos;
                _doPointer = true;
                DecideBallPlane();
                _ball.Sound.mute = false;
                SetSoundForSetup();
                break;
            case HitState.Swinging:
                _ball.SetSoundSwinging();
                _doPointer = false;
                RemoveHitPointer();
                _swingStartTime = Time.time;
                Debug.Log("Seconds of ball acceleration: " + HitDuration + "; Timescale is " + Time.timeScale);
                // The swing lasts HitDuration seconds of game time; Update moves to BallFlying
                // once Time.time passes this end time.
                _swingEndTime = _swingStartTime + (HitDuration);
                _ball.GetComponent<Rigidbody>().isKinematic = false;
                _ball.Sound.mute = false;

                //this needed ot be save because if the hit is too small, the player can still pick up the ball
                //by moving mouse off the hit indicator
                LastViablePosition = new BallPosition(_ball);
                break;
            case HitState.BallFlying:
                _doFlySound = true;
                _ball.SetSoundFlying();
                // Only a finished swing applies a stroke. Reaching BallFlying from BeforeSetup
                // because the ball was pushed adds no stroke and no velocity.
                if(_hitState == HitState.Swinging)
                {
                    ComboBonus.CurrentComboMultiplier = 1;
                    if(PluginDatas.GetPower(PluginKind.Mulligan) > 0)
                    {
                        foreach(IRewindable rewindable in _rewindables)
                        {
                            // The rewind flag is set only when the Mulligan power is positive and
                            // at least one IRewindable exists.
                            _rewindable = true;
                            rewindable.SetRewindMark();
                        }
                    }
                    GameStats.TheGameStats.AddStroke();
                    // This must run before _hitSize is zeroed below, since HitForce is derived
                    // from _hitSize.
                    _ball.AddVelocity(HitForce * HitDirection);
                }
                _hitSize = 0;
                _doPointer = false;
                RemoveHitRing();
                if(GameStateController.State != GameState.LevelEnding)
                {
                    HitGaugeAC.TheHitGauge.SetGauge(0);
                }
                SetSoundForFlying();
                break;
        }
        _hitState = newState;
    }

    void CreateHitPointer()
    {
        _hitPointer = (GameObject)GameObject.Instantiate(HitPointerPrefab);
    }

    /// <summary>
    /// Destroys any existing ring first, so only one ring is live at a time; the new ring is
    /// parented at the ball's centre.
    /// </summary>
    public void CreateHitRing()
    {
        if(_hitRing != null)
        {
            Destroy(_hitRing);
        }
        if(HitRingPrefab != null)
        {
            _hitRing = (GameObject)GameObject.Instantiate(HitRingPrefab);
            _hitRing.transform.parent = _ball.transform;
            _hitRing.transform.localPosition = Vector3.zero;
        }
    }

    void RemoveHitPointer()
    {
        if(_hitPointer != null)
        {
            Destroy(_hitPointer);
            _hitPointer = null;
        }
    }

    public void RemoveHitRing()
    {
        if(_hitRing != null)
        {
            Destroy(_hitRing);
            _hitRing = null;
        }
    }

    /// <summary>
    /// Pitch rises with force: HitForce 50 gives 0.6. Volume ramps from 0 to full over
    /// phaseInOutTime after the press (0.1 s in gives 0.4). It then wobbles by a factor between 0.5
    /// and about 0.67, following a sine at 10 radians per second.
    /// </summary>
    void SetSoundForSetup()
    {
        _ball.Sound.pitch = HitForce / 100 + .1f;
        float volFactor = (Time.time - _setupStartTime) / phaseInOutTime;
        if(volFactor > 1)
        {
            volFactor = 1;
        }
        _ball.Sound.volume = _soundVolume * volFactor * (( Mathf.Sin(Time.time * 10) + 1) / 12 + .5f);
    }

    void SetSoundForSwinging(float t)
    {
        _ball.Sound.volume = _soundVolume;
        // Pitch climbs during the swing from HitForce / 200 + 0.1 at t = 0 to three times that
        // force term at t = 1.
        _ball.Sound.pitch = (1 + t * 2) * HitForce / 200 + .1f;
    }

    void SetSoundForFlying()
    {
        if(_doFlySound)
        {
            // InverseLerp with its bounds reversed gives a volume of 1 at swing end and 0 a
            // quarter second later. Once it reaches 0, _doFlySound stops further writes until the
            // next BallFlying entry.
            float mute = Mathf.InverseLerp(_swingEndTime + phaseInOutTime, _swingEndTime, Time.time);
            mute = Mathf.Clamp01(mute);
            _ball.Sound.volume = mute;
            if(mute == 0)
            {
                _doFlySound = false;
            }
        }
    }

    void OnEnable()
    {
        // These subscriptions are paired with OnDisable, so a disabled component receives no
        // pointer events.
        MouseEvents.NonGuiMouseDownEvent += OnMouseDown;
        MouseEvents.NonGuiMousePointEvent += OnMousePoint;
        MouseEvents.NonGuiMouseUpEvent += OnMouseUp;
        MouseEvents.PinchEvent += OnPinch;
    }

    void OnDisable()
    {
        MouseEvents.NonGuiMouseDownEvent -= OnMouseDown;
        MouseEvents.NonGuiMousePointEvent -= OnMousePoint;
        MouseEvents.NonGuiMouseUpEvent -= OnMouseUp;
        MouseEvents.PinchEvent -= OnPinch;
    }

    public void DecideBallPlane()
    {
        // A plane through the ball centre with gravity as its normal, which is horizontal under
        // ordinary gravity; it is recomputed before pointer use because the ball moves.
        Vector3 n = Physics.gravity;
        n.Normalize();
        _ballPlane = new Plane(n, BallPos);
    }

    private bool GetBallPlaneHit(Vector3 mousePos, out Vector3 planeHit)
    {
        Ray ray = _camera.ScreenPointToRay(mousePos);
        float distance;
        bool raycastSuccess = _ballPlane.Raycast(ray, out distance);
        // planeHit is filled even when the ray misses the plane, so only the returned flag says
        // whether the point means anything.
        planeHit = ray.GetPoint(distance);
        return raycastSuccess;
    }

    void OnMouseDown(MouseEventArgs args)
    {
        // Stored in every state, so the first pan delta in OnMousePoint is measured from the
        // press.
        _lastPanDrag = args.Point;
        //if ball is already stopped, setup
        if(_hitState == HitState.BeforeSetup)
        {
            Vector2 localMousePos = args.Point;

            DecideBallPlane();
            Ray wordRay = MainCam.Camera.ScreenPointToRay(localMousePos);

            //see if the player pressed on the ball directly.
            bool hitBall = Physics.Raycast(wordRay, 100f, 1<<_ball.gameObject.layer);
            // A press near the ball also counts: within a twentieth of the screen height of its
            // screen point, e.g. 54 pixels on a 1080-pixel screen.
            if(!hitBall) 
            {
                Vector2 screen = _camera.WorldToScreenPoint(_ball.transform.position);
                float d = Vector2.Distance(screen, args.Point);
                if(d < Screen.height / 20)
                {
                    hitBall = true;
                }
            }

            //if they did press on the ball, set up
            if(hitBall)
            {
                if(Tutorial.Transition(GameEvent.FingerOnBall))
                {
                    
                    Vector3 ballPlaneHit;
                    GetBallPlaneHit(localMousePos, out ballPlaneHit);
                    _hitVector = ballPlaneHit - BallPos;

                    _setupStartTime = Time.time;
                    if(_pauseMenu != null)
                    {
                        _pauseMenu.RemovePowerUpButton();
                    }
                    // Flattened to the horizontal and normalised, so the pivoted hit vector has a
                    // length equal to the hit size.
                    hitVectorStart = -_ball.Facing;
                    hitVectorStart.y = 0;
                    hitVectorStart.Normalize();
                    GameStats.TheGameStats.StartClock();
                    EnterState(HitState.Setup);
                }
            }
        }
    }

    void OnMousePoint(MouseEventArgs args)
    {
        if(GameStateController.State != GameState.Playing) return;

        Vector2 localMousePos = args.Point;

        DecideBallPlane();
        //ball plane hit is only needed if it hits - when we check world points, i don't usually check "can a ray go 
        //through this point" instead i have rules like "can you desired hit vectors get you from were you are to 
        //this point". the difference is that the points under consideration could be much closer than the desired
        //hit vecotors and be correctly out of the question.
        Vector3 ballPlaneHit;
        bool ballPlaneHitSuccess = GetBallPlaneHit(localMousePos, out ballPlaneHit);

        if(_hitState == HitState.BeforeSetup)
        {
            Vector3 _ballScreen = _camera.WorldToScreenPoint(_ball.transform.position);
            // dy is the pointer's height above the ball on screen. It scales and signs the pan, so
            // dragging above the ball turns the facing the other way from dragging below it.
            float dy = args.Point.y - _ballScreen.y;
            if(args.Point != _lastPanDrag && Tutorial.Transition(GameEvent.DoPan))
            {
                Vector2 panChange = args.Point - _lastPanDrag;
                _lastPanDrag = args.Point;
                float x = panChange.x / Screen.width; 
                float degreesPerScreenWidth = FullPivot;
                // Example: a drag of 0.1 screen width, with dy at half the screen height and
                // FullPivot 360, turns the facing by 0.1 * -360 * 0.5 = -18 degrees.
                Quaternion pan = Quaternion.Euler(0.0f, x * -degreesPerScreenWidth * dy / Screen.height, 0.0f);
                Ball.TheBall.Facing = pan * Ball.TheBall.Facing;
            }
        }
        else if (_hitState == HitState.Setup && ballPlaneHitSuccess)
        {
            Debug.Log("Mouse setup at: " + localMousePos);

            Vector3 onBall, onMouse;

            float centerScreen = Screen.width / 2;
            float midheightScreen = Screen.height / 2;
            bool trueCenter = GetBallPlaneHit(new Vector2(centerScreen, midheightScreen), out onBall);
            bool onMouseHit = GetBallPlaneHit(new Vector2(centerScreen, localMousePos.y), out onMouse);

            if(trueCenter && onMouseHit)//might not work with high horizontal cameras
            {
                //calculate and display hit size
                Vector3 ballScreen = _camera.WorldToScreenPoint(BallPos);
                // A pointer above the ball gives a near-zero size, which is under the ball radius
                // and so cancels on release. Otherwise the size is the drop below the ball as a
                // fraction of half the screen height, times ScreenYToHitSize. Ball at y 600,
                // pointer at 330, on a 1080-high screen: 270 / 540 * 9 = 4.5.
                if(ballScreen.y < localMousePos.y)
                {
                    _hitSize = 0.001f;
                }
                else
                {
                    _hitSize = (ballScreen.y - localMousePos.y) / midheightScreen * ScreenYToHitSize;
                }

                //pivot hit vector
                float pivotAmount = -(FullPivot / 2) * (localMousePos.x - centerScreen) / centerScreen;
                Quaternion pivot = Quaternion.Euler(0.0f, pivotAmount, 0.0f);
                _hitVector = pivot * (hitVectorStart * _hitSize);

                DoHitVector();
            }
        }
    }

    /// <summary>
    /// Facing is set opposite the hit vector, so pulling back aims the shot forward. The gauge
    /// stays at 0 while the hit size is at or under the ball radius, the same threshold OnMouseUp
    /// uses to cancel.
    /// </summary>
    void DoHitVector()
    {
        _ball.Facing = -_hitVector.normalized;
        _hitSize = _hitVector.magnitude;
        if(_hitRing != null)
        {
            _hitRing.transform.localScale = RingScale;
        }
        if(_hitSize > _ballRadius)
        {
            HitGaugeAC.TheHitGauge.SetGauge(HitForce);
        }
        else
        {
            HitGaugeAC.TheHitGauge.SetGauge(0);
        }
    }

    void DoHitPointer()
    {
        Vector3 pointerDirection = -_hitVector.normalized;
        bool deadEye = PluginDatas.IsActive(PluginKind.DeadEye);
        // pointer
        _hitPointer.transform.position = Vector3.zero;
        // The aim line is three times the hit size long and is hidden at or under the ball radius.
        float lineLength = _hitSize * 3;

        LineRenderer hitLine = _hitPointer.GetComponent<Renderer>() as LineRenderer;
        if(_hitSize > _ballRadius)
        {
            hitLine.enabled = true;
            hitLine.SetVertexCount(2);
            hitLine.SetPosition(0, BallPos);
            hitLine.SetPosition(1, BallPos + pointerDirection * lineLength );
        }
        else
        {
            hitLine.enabled = false;
        }
        
        if(deadEye)
        {
            // The DeadEye reticle distance grows as HitForce to the power 1.77: HitForce 10 gives
            // about 58.9 * 0.16 ≈ 9.4 units ahead of the ball.
            float landDist = Mathf.Pow(HitForce, 1.77f) * .16f;
            HitReticle.TheHitReticle.SetHitReticle(BallPos + pointerDirection * landDist);
        }
    }

    /// <summary>
    /// Casts along the segment from pA to pB and keeps the nearest non-trigger hit by distance,
    /// rather than relying on RaycastAll order. It returns false with a default hit when no hit
    /// qualifies.
    /// </summary>
    bool GetSegmentHit(Vector3 pA, Vector3 pB, out RaycastHit hit)
    {
        RaycastHit[] raycastHits = Physics.RaycastAll(pA, (pB - pA), (pB - pA).magnitude);

        hit = new RaycastHit();
        bool foundHit = false;
        float distance = float.MaxValue;
        foreach(RaycastHit testHit in raycastHits)
        {
            if(!testHit.collider.isTrigger && testHit.distance < distance)
            {
                hit = testHit;
                distance = testHit.distance;
                foundHit = true;
            }
        }
        return foundHit;
    }

    void OnMouseUp(MouseEventArgs args)
    {
        if(GameStateController.State != GameState.Playing) return;
        Debug.Log("Ball hit mouse up");
        if(_hitState == HitState.Setup)
        {
            // Saving the facing here lets the next BeforeSetup at this spot restore it. A size
            // under the ball radius cancels; otherwise the swing starts. Either transition happens
            // only if the tutorial allows the event.
            _facingList.SetFacing(_ball.transform.position, _ball.Facing);
            if(_hitSize < _ballRadius)
            {
                Debug.Log("Cancel swing");
                if(Tutorial.Transition(GameEvent.ReleaseBallToCancel))
                {
                    EnterState(HitState.BeforeSetup);
                }
            }
            else
            {
                Debug.Log("Now swinging");
                if(Tutorial.Transition(GameEvent.ReleaseBallToHit))
                {
                    EnterState(HitState.Swinging);
                }
            }
        }
    }

    void OnPinch(float ratio)
    {
        Debug.Log("Pinch: " + string.Format("{0:f3}", ratio));
        if(_hitState == HitState.BeforeSetup && Tutorial.Transition(GameEvent.DoZoom))
        {
            // A pinch ratio of 2 halves Zoom, moving the camera closer; the Zoom setter then
            // clamps the result.
            _cameraFollow.Zoom /= ratio;
        }
    }

    void OnRightMouseUp(MouseEventArgs args)
    {
    }

    /// <summary>
    /// Teleports to the newest viable position and clears both velocities before re-entering
    /// BeforeSetup, so the speed check in Update does not move straight to BallFlying.
    /// </summary>
    public void UndoHit()
    {
        Debug.Log("Undoing hit");
        _ball.TeleportTo(LastViablePosition);
        _ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        _ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        EnterState(HitState.BeforeSetup);
    }

    /// <summary>
    /// Same as UndoHit, but returns to the position recorded at Start.
    /// </summary>
    public void UndoHitToHoleStart()
    {
        Debug.Log("Undoing hit to hole start");
        _ball.TeleportTo(_ballOriginalStartPos);
        _ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        _ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        EnterState(HitState.BeforeSetup);
    }

    /// <summary>
    /// Runs Setup's entry work and then BeforeSetup's, ending at rest with the pointer removed. If
    /// the state is already Setup, the first call only logs a warning.
    /// </summary>
    public void EnterSetup()
    {
        //this could get ugly quickly, but it's to get around some odd stuff that comes from not having the swing
        //animation in this version yet
        EnterState(HitState.Setup);
        EnterState(HitState.BeforeSetup);
    }

    bool _rewindable = false;

    public bool Rewindable
    {
        get
        {
            return _rewindable;
        }
    }

    /// <summary>
    /// Restores every IRewindable to the mark set by the last stroke and clears the flag, so each
    /// mark can be rewound once. It returns false when no mark is pending.
    /// </summary>
    public bool Rewind()
    {
        if(!_rewindable) return false;
        foreach(IRewindable rewindable in _rewindables)
        {
            rewindable.Rewind();
        }
        _rewindable = false;
        return true;
    }
}

/// <summary>
/// A saved ball location, stored relative to the ball's container when it has one, so the saved
/// spot moves with the container.
/// </summary>
public class BallPosition
{
    /*  Fixes for container movement*/
    Vector3 _position;
    GameObject _container;

    public BallPosition(Ball ball)
    {
        if(ball.Container != null)
        {
            _position = ball.transform.position - ball.Container.transform.position;
        }
        else
        {
            _position = ball.transform.position;
        }
        _container = ball.Container;
    }

    public void ApplyTo(Ball ball)
    {
        ball.transform.position = GetPosition();
    }

    public Vector3 GetPosition()
    {
        if(_container != null)
        {
            return _container.transform.position + _position;
        }
        return _position;
    }

    /// <summary>
    /// Positions within 0.1 units count as the same; this tolerance drives the duplicate checks in
    /// LastViablePosition and PositionNotViable.
    /// </summary>
    public bool Same(BallPosition other)
    {
        return Vector3.Distance(GetPosition(), other.GetPosition()) < .1f;
    }

    public bool Same(Vector3 other)
    {
        return Vector3.Distance(GetPosition(), other) < .1f;
    }
}
