/*
 * Invisible area that raises TapEvent when a press and a release handled by this component stay
 * close together horizontally. The down handler records the point, and the up handler compares x
 * distances.
 */
using UnityEngine;

public delegate void TapHanlder( TapArea tapArea );

//
// Invisible button to catch a tap in an area
//
public class TapArea : GuiComponent
{
    Vector2 _point;

    //
    // Public
    //
    public event TapHanlder TapEvent;

    //
    // Mouse Interface
    //
    private void OnEnable()
    {
        MouseEvents.GuiMouseTargetEvent += MouseTargetEvent;
        MouseEvents.GuiMouseDownEvent += MouseDownEvent;
        MouseEvents.GuiMouseUpEvent += MouseUpEvent;
    }

    private void OnDisable()
    {
        MouseEvents.GuiMouseTargetEvent -= MouseTargetEvent;
        MouseEvents.GuiMouseDownEvent -= MouseDownEvent;
        MouseEvents.GuiMouseUpEvent -= MouseUpEvent;
    }

    void MouseTargetEvent(MouseEventArgs args)
    {
        SetMouseTarget(args);
    }

    void MouseDownEvent(MouseEventArgs args)
    {
        if (args.Handler == this)
        {
            _point = args.Point;
        }
    }

    void MouseUpEvent(MouseEventArgs args)
    {
        if (TapEvent != null && args.Handler == this)
        {
            // Only horizontal travel is checked. On a 1024-pixel-wide screen the integer limit is
            // 1024 / 20 = 51, so a release 51 or more pixels to the side is not a tap.
            float dist = Mathf.Abs(args.Point.x - _point.x);
            if (dist < Screen.width / 20)
            {
                TapEvent(this);
            }
        }
    }
}
