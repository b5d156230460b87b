/*
 * Maps a freely dragged thumb onto the segment from LocalPosA to LocalPosB and turns its place on
 * that segment into a value between ValueA and ValueB. Awake subscribes to the thumb's drag events
 * and caches the A-to-B vector, so it must run before any drag. Each drag clamps the segment
 * parameter t to 0..1, sets Value and snaps the thumb back onto the segment. Every thumb
 * placement, whether from a drag or from SetValue, raises both SlideEvent and SlideEndedEvent.
 */
using UnityEngine;

public delegate void SliderHandler(float value);

//
// A non-canonical slider, where the thumb is free to move
// in several dimensions, but is constrained to a ray between
// rest positions A and B
//
public class SliderWThumb : GuiComponent
{
    // Inspector properties
    public Vector2 LocalPosA;
    public Vector2 LocalPosB;
    public SliderThumb Thumb;
    public float ValueA;
    public float ValueB;

    // Private remembered fields
    Vector2 _localVector;

    //
    // Public Interface
    //
    public float Value;

    public event SliderHandler SlideEvent;
    public event SliderHandler SlideEndedEvent;

    //
    // GameObject Life
    //
    private void Awake()
    {
        Thumb.DragEvent += OnDrag;
        Thumb.DragEndEvent += OnDragEnd;

        // Computed only once, so changing LocalPosA or LocalPosB after Awake does not move the
        // segment.
        _localVector = LocalPosB - LocalPosA;
        Thumb.DragDirection = _localVector;
    }

    private void Start()
    {
    }

    //
    // Internal Stuff
    //
    void OnDrag(Draggable draggable)
    {
        Vector3 posDrag = draggable.transform.localPosition;
        Vector2 localPosDrag = (Vector2)posDrag - LocalPosA;
        float t = Geometry.GetT(localPosDrag, _localVector);
        // Clamping keeps the thumb between the rest positions even when the pointer is dragged
        // past either end.
        if (t < 0)
        {
            t = 0;
        }
        if (t > 1)
        {
            t = 1;
        }
        
        // Linear blend between the end values. For example, ValueA 0, ValueB 10 and t 0.25 give
        // Value 2.5.
        Value = (1 - t) * ValueA + t * ValueB;
        SetThumbPos(t);
    }

    void OnDragEnd(Draggable draggable)
    {
        // SetThumbPos has already raised this event on every drag step, so listeners also get it
        // once more on release.
        if (SlideEndedEvent != null)
        {
            SlideEndedEvent(Value);
        }
    }

    //
    // External Interface
    //
    public void SetValue(float value)
    {
        // The value is clamped to the range. With ValueA 0 and ValueB 10, 15 gives t 1 and Value
        // 10, while 4 gives t 0.4 and Value 4. If ValueA equals ValueB, InverseLerp returns 0 and
        // Value becomes ValueA.
        float t = Mathf.InverseLerp(ValueA, ValueB, value);
        t = Mathf.Clamp01(t);

        if (t == 0)
        {
            Value = ValueA;
        }
        else if (t == 1)
        {
            Value = ValueB;
        }
        else
        {
            Value = value;
        }

        Debug.Log("Setting slider " + name + " with t: " + t + " and value to " + Value);
        SetThumbPos(t);
    }

    void SetThumbPos(float t)
    {
        // Keeps the thumb's own z so that only its x and y follow the segment.
        Vector3 posDrag = t * _localVector + LocalPosA;
        posDrag.z = Thumb.transform.localPosition.z;
        Debug.Log("Setting drag pos to " + posDrag);
        Thumb.transform.localPosition = posDrag;

        if (SlideEvent != null)
        {
            SlideEvent(Value);
        }

        if (SlideEndedEvent != null)
        {
            SlideEndedEvent(Value);
        }
    }

    //
    // Mouse Interface
    //
    private void OnEnable()
    {
        MouseEvents.GuiMouseTargetEvent += OnGuiMouseTarget;
    }

    private void OnDisable()
    {
        MouseEvents.GuiMouseTargetEvent -= OnGuiMouseTarget;
    }

    void OnGuiMouseTarget(MouseEventArgs args)
    {
        SetMouseTarget(args);
    }
}
