/*
 * A GUI element that follows the mouse while it is held. It drags either itself or a new clone of
 * itself, and can jump or animate back to saved spots. The handlers keep the MouseEvents order.
 * The target pass can pick it only when CanDrag is set and no flight is running. Mouse-down
 * chooses ObjectDragged and records its start. Point events move ObjectDragged by the mouse delta,
 * and mouse-up raises DragEndEvent and clears it. Start and home are separate snapshots of parent,
 * local position and scale. GoTo applies one at once, while FlyTo animates toward it in Update.
 */
using UnityEngine;

public class Draggable : GuiComponent {
    public bool CanDrag = true;
    /// <summary>
    /// When true, each press copies this GameObject under the same parent and drags the copy; the
    /// original stays put.
    /// </summary>
    public bool CloneToDrag = false;
    public bool IsClone { get; set; }
    public Draggable ObjectDragged;
    /// <summary>
    /// When not zero, each mouse delta becomes DragDirection times Geometry.GetT(delta,
    /// DragDirection).
    /// </summary>
    public Vector2 DragDirection = Vector2.zero;

    public delegate void DragHandler(Draggable d);

    public event DragHandler DragBeginEvent;
    public event DragHandler DragEvent;
    public event DragHandler DragEndEvent;
    
    private Transform _startParent;
    /// <summary>
    /// Start snapshot, taken by SetStart at each mouse-down.
    /// </summary>
    private Vector3 _startPosition;
    private Vector3 _startScale;
    
    private Transform _homeParent;
    /// <summary>
    /// Home snapshot, written only by SetHome.
    /// </summary>
    private Vector3 _homePosition;
    private Vector3 _homeScale;

    /// <summary>
    /// Flight state read by Update: endpoints, scales and the time window for FlyTo's animation.
    /// </summary>
    private bool _flying = false;
    private Transform _flightParent;
    private Vector3 _flightPosA;
    private Vector3 _flightPosB;
    private Vector3 _flightScaleA;
    private Vector3 _flightScaleB;
    private float _flightStartTime;
    private float _flightEndTime;
    
    /// <summary>
    /// Held in MouseToScreen units, that is, fractions of the screen.
    /// </summary>
    private Vector2 _lastMousePosition;
    
    void Start () {
    }
    
    void Update () {
        if (_flying) {
            // Fraction of the flight time elapsed, clamped to 0..1; the flight flag is cleared
            // once it reaches 1.
            float lerp = Mathf.InverseLerp(_flightStartTime, _flightEndTime, Time.time);
            lerp = Mathf.Clamp01(lerp);
            transform.localPosition = Vector3.Lerp(_flightPosA, _flightPosB, lerp);
            transform.localScale = Vector3.Lerp(_flightScaleA, _flightScaleB, lerp);
            if (lerp >= 1f) {
                _flying = false;
            }
        }
    }
    
    protected void OnEnable() {
        MouseEvents.GuiMouseTargetEvent += OnGuiMouseTarget;
        MouseEvents.GuiMouseDownEvent += OnGuiMouseDown;
        MouseEvents.GuiMousePointEvent += OnGuiMousePoint;
        MouseEvents.GuiMouseUpEvent += OnGuiMouseUp;
    }

    new protected void OnDisable() {
        MouseEvents.GuiMouseTargetEvent -= OnGuiMouseTarget;
        MouseEvents.GuiMouseDownEvent -= OnGuiMouseDown;
        MouseEvents.GuiMousePointEvent -= OnGuiMousePoint;
        MouseEvents.GuiMouseUpEvent -= OnGuiMouseUp;
    }
    
    void OnGuiMouseTarget(MouseEventArgs args) {
        // While flying, the element never becomes the mouse target, so an animation cannot be
        // grabbed.
        if (CanDrag && !_flying) {
            SetMouseTarget(args);
        }
    }

    void OnGuiMouseDown(MouseEventArgs args) {
        if (args.Handler == this) {
            if (CloneToDrag) {
                // The clone is found again through GetComponent, so later moves and events apply
                // to the copy.
                GameObject goDrag = (GameObject)Instantiate(gameObject);
                ObjectDragged = goDrag.GetComponent<Draggable>();
                ObjectDragged.transform.parent = transform.parent;
                ObjectDragged.transform.localPosition = transform.localPosition;
                ObjectDragged.transform.localScale = transform.localScale;
            }
            else {
                ObjectDragged = this;
            }
            // The start point is stored on the object being dragged, so GoStart on a clone returns
            // the clone.
            ObjectDragged.SetStart();
            _lastMousePosition = MouseToScreen(args.Point);
            if (DragBeginEvent != null) {
                DragBeginEvent(ObjectDragged);
            }
        }
    }

    void OnGuiMousePoint(MouseEventArgs args) {
        if (args.Handler == this) {
            Vector2 mouse = MouseToScreen(args.Point);
            // Example: a 100-pixel move on a 1000-pixel-wide screen gives a delta of 0.1 in x when
            // no layer mapping applies; the delta is added straight to the world position.
            Vector2 delta = mouse - _lastMousePosition;
            _lastMousePosition = mouse;
            if (DragDirection != Vector2.zero) {
                float t = Geometry.GetT(delta,DragDirection);
                delta = DragDirection * t;
            }
            ObjectDragged.transform.position += (Vector3)delta;
            if (DragEvent != null) {
                DragEvent(ObjectDragged);
            }
        }
    }

    void OnGuiMouseUp(MouseEventArgs args) {
        if (args.Handler == this) {
            if (DragEndEvent != null) {
                DragEndEvent(ObjectDragged);
            }
            // Events go to the dragged object, which may be a clone; afterwards ObjectDragged is
            // null until the next press.
            ObjectDragged = null;
        }
    }


    public void SetStart () {
        _startParent = transform.parent;
        _startPosition = transform.localPosition;
        _startScale = transform.localScale;
    }
    
    public void SetHome () {
        _homeParent = transform.parent;
        _homePosition = transform.localPosition;
        Debug.LogWarning("Home being set at " + _homePosition);
        _homeScale = transform.localScale;
    }

    public void GoStart () {
        GoTo(_startParent, _startPosition, _startScale);
    }
    
    public void GoHome () {
        GoTo(_homeParent, _homePosition, _homeScale);
    }
    
    public void FlyHome() {
        FlyTo(_homeParent, _homePosition, _homeScale);
    }
    
    public void GoTo (Transform parent, Vector3 position, Vector3 scale) {
        // Cancels any flight that is running, so Update cannot move the object away again.
        _flying = false;
        transform.parent = parent;
        transform.localPosition = position;
        transform.localScale = scale;
    }

    public void FlyTo (Transform parent, Vector3 position, Vector3 scale) {
        // The object is reparented first, so the flight's starting local position is measured in
        // the new parent's space.
        transform.parent = parent;
        _flightPosA = transform.localPosition;
        _flightScaleA = transform.localScale;
        _flightPosB = position;
        _flightScaleB = scale;
        float unitsPerSec = 2;
        
        // Both endpoints go through the parent's TransformPoint; the Vector2 casts drop z from the
        // distance.
        Vector2 a = parent.transform.TransformPoint(_flightPosA);
        Vector2 b = parent.transform.TransformPoint(_flightPosB);
        
        float dist = (a-b).magnitude;
        float sqrt = Mathf.Sqrt(dist);
        // The time is the square root of the distance over 2, so a distance of 1 takes 0.5 s and
        // 0.04 takes 0.1 s; anything under 0.01 s, a distance below 0.0004, snaps via GoTo
        // instead.
        float time = sqrt / unitsPerSec;
        
        Debug.Log ("Flight time will be " + time);
        _flightStartTime = Time.time;
        _flightEndTime = _flightStartTime + time;
        if (time > 0.01f) {
            _flying = true;
        }
        else {
            GoTo(parent,position,scale);
        }
    }
}
