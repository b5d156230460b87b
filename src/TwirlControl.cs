/*
 * Rotates ThingToTwirl about the y axis from horizontal drags that start inside the control's
 * pixel area. Each drag turns it by the dragged fraction of the area's width times TwirlRate
 * degrees. After release it coasts with a decaying speed. While idle it turns toward the nearest
 * notch angle, taking the shorter way around the circle. Start builds a wrapped copy of the
 * notches that the nearest-notch search depends on. Velocity changes between zero and non-zero
 * play the start and stop clips.
 */
using UnityEngine;
using System.Collections.Generic;

// From http://wiki.unity3d.com/index.php/Touch_Pinch_Slide_Control

//
// Simple twirl control sort of like the wheel on a slot machine in that it can rotate
// on the Y axis and position at discrete notches.  The notches, corresponding to slots
// indicate a range of outcomes in the given dimension.  In the case of a slot machine
// wheel, for example, we might have many images (i.e. notches), but they are
// divided into 10 chances of 1, 5, 10, and 50 cents.  In our case the twirl control will
// typically only have a few notches, which would be game discretions, such as difficulty
// level.
//
// The actual thing rotating is left to the user of the control.  The twirl control is
// generic and simply rotates GameObjects (presumably which contains rings of these
// objects.)
//
public class TwirlControl : GuiComponent
{
    public GameObject ThingToTwirl;
    /// <summary>
    /// Degrees turned for a drag across the full control width.
    /// </summary>
    public float TwirlRate = 360f;
    /// <summary>
    /// Notch seeking speed in degrees per second.
    /// </summary>
    public float NotchSeekRate = 30f;
    public float[] Notches;

    // Decay
    public float TwirlDecayTime;

    // Audible Feedback
    public AudioClip StartMovement;
    public AudioClip StopMovement;

    //
    Vector2 _lastPoint;

    bool _handlingMouse;

    float _lastFractionA;
    float _lastFractionB;

    float _lastTimeA;
    float _lastTimeB;

    /// <summary>
    /// Coasting speed after release, as a fraction of width per second. Update multiplies it by
    /// TwirlRate.
    /// </summary>
    float _postTwirlRate;

    /// <summary>
    /// Built once in Start, so later changes to Notches are not searched.
    /// </summary>
    List<float> _notches;

    float _lastPostVelocity;

    //
    // Externally settable
    //
    public float? NotchOverride;

    // Public interface (input only)
    //
    public float VelocityUser
    {
        get
        {
            return (_lastFractionA + _lastFractionB) / 2 * TwirlRate;
        }
    }

    public float VelocityAuto
    {
        get
        {
            return _lastPostVelocity;
        }
    }

    public float Velocity
    {
        get
        {
            if (_handlingMouse)
            {
                return VelocityUser;
            }

            return VelocityAuto;
        }
    }

    void Start()
    {
        if (GetComponent<GUITexture>() == null)
        {
            Debug.LogError("TwirlControl, a GUI component, does not have a GuiTexture");
        }

        // Adds a copy of each end notch shifted one turn past the other end. Notches {0, 120, 240}
        // become {-120, 0, 120, 240, 360}, so angles near the 0/360 seam find a close notch.
        _notches = new List<float>(Notches);
        if (_notches.Count > 0)
        {
            _notches.Add(Notches[0] + 360);
            _notches.Insert(0, Notches[Notches.Length - 1] - 360);
        }
    }

    void Update()
    {
        // Velocity is taken before _lastPostVelocity is reset, so it still reflects the previous
        // frame's movement.
        float formerVelocity = Velocity;
        _lastPostVelocity = 0;                          // By default twirl controls have no lingering velocity

        // See if there's any movement to apply based on decay and or notches
        if (!_handlingMouse)
        {
            // Handle rotation from post-stroke decay
            float postRotateAmount = 0.0f;
            if (_postTwirlRate != 0)
            {
                if (TwirlDecayTime == 0)             // No decay
                {
                    _postTwirlRate = 0;
                }
                else
                {
                    postRotateAmount = _postTwirlRate * TwirlRate;                                   // Decaying Velocity
                    // Decay works as in the twiddle control. The rate falls by deltaTime /
                    // TwirlDecayTime each frame and is zeroed below .001.
                    _postTwirlRate -= _postTwirlRate * (Time.deltaTime / TwirlDecayTime);
                    if (Mathf.Abs(_postTwirlRate) < .001)
                    {
                        _postTwirlRate = 0;
                    }
                }
            }

            // Add in Notch control
            if (Notches.Length > 0 && NotchSeekRate > 0)
            {
                float beforeAngle = ThingToTwirl.transform.localRotation.eulerAngles.y;
                float notch = GetNearestNotch(beforeAngle);
                float dist = notch - beforeAngle;
                // Wraps the difference into -180..180. An angle of 350 with notch 360 gives +10,
                // so the object turns forward by 10 degrees instead of back by 350.
                if (dist < -180)
                {
                    dist += 360;
                }
                if (dist > 180)
                {
                    dist -= 360;
                }
                if (dist != 0)
                {
                    float seekRate = NotchSeekRate;
                    // If this frame's step would overshoot, the remaining distance is covered
                    // exactly. There is no speed-up for distant notches here.
                    if (seekRate * Time.deltaTime > Mathf.Abs(dist))
                    {
                        // Apply whole movement, and get rid of any lingering decay
                        seekRate = Mathf.Abs(dist) / Time.deltaTime;
                        _postTwirlRate = 0f;
                    }

                    if (dist < 0)
                    {
                        seekRate = -seekRate;
                    }

                    postRotateAmount += seekRate;
                }
            }

            if (Mathf.Abs(postRotateAmount) > .01)
            {
                // This undoes the usual time normalization
                // Some weird coupling through call chain to DoTwirlFraction, so the value passed to this
                // method unmeasured by Time.deltaTime
                DoTwirlDegrees(postRotateAmount * Time.deltaTime);
                _lastPostVelocity = postRotateAmount;
            }
            else
            {
                NotchOverride = null;
            }
        }

        if (Velocity != 0 && formerVelocity == 0)
        {
            PlaySound(StartMovement);
        }
        else if (Velocity == 0 && formerVelocity != 0)
        {
            PlaySound(StopMovement);
        }
    }

    void PlaySound(AudioClip sound)
    {
        // Sound Effect
        if (sound != null)
        {
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().PlayOneShot(sound);
            }
            else
            {
                Debug.LogError("Trying to play sound but no audio source.");
            }
        }
    }

    float GetNearestNotch(float yRot)
    {
        if (NotchOverride != null)
        {
            return (float)NotchOverride;
        }

        // Brings the angle into 0..360 before comparing it with the notches.
        while (yRot < 0)
        {
            yRot += 360;
        }
        while (yRot > 360)
        {
            yRot -= 360;
        }

        float bestDist = float.MaxValue;
        float best = 0;
        for (int i = 0; i < _notches.Count; i++)
        {
            float dist = Mathf.Abs(yRot - _notches[i]);
            // Also measures as if yRot had wrapped one turn up. yRot 5 against notch 360 gives 5,
            // and the difference then wraps to -5, which eases the object back onto 0.
            float over = Mathf.Abs(yRot + 360 - _notches[i]);
            if (over < dist)
            {
                dist = over;
            }
            // A strict comparison means that on a tie the earlier entry in _notches wins.
            if (dist < bestDist)
            {
                bestDist = dist;
                best = _notches[i];
            }
        }

        return best;
    }

    Rect TruePixelLocation
    {
        get
        {
            // When PixelTransform is set, the texture's pixel rectangle is mapped through
            // PixelTransform.MapAtoB.
            Rect r = GuiUtil.GetTruePixelLocation(GetComponent<GUITexture>());
            if (PixelTransform != null)
            {
                r = PixelTransform.MapAtoB(r);
            }
            return r;
        }
    }

    public RectTransform PixelTransform { get; set; }

    //
    // Event Interface
    //
    void OnEnable()
    {
        // Claims presses inside its area, so that the moves and the release of the drag reach it.
        MouseEvents.GuiMouseTargetEvent += SetMouseTarget;
        MouseEvents.GuiMouseDownEvent += OnStrokeBegin;
        MouseEvents.GuiMousePointEvent += OnStrokePoint;
        MouseEvents.GuiMouseUpEvent += OnStrokeEnd;

        GetComponent<GUITexture>().color = new Color(0, 0, 0, 0);       // Hide behind
    }

    void OnDisable()
    {
        MouseEvents.GuiMouseTargetEvent -= SetMouseTarget;
        MouseEvents.GuiMouseDownEvent -= OnStrokeBegin;
        MouseEvents.GuiMousePointEvent -= OnStrokePoint;
        MouseEvents.GuiMouseUpEvent -= OnStrokeEnd;
    }

    void OnStrokeBegin(MouseEventArgs args)
    {
        _handlingMouse = false;
        Rect r = TruePixelLocation;

        if (r.Contains(args.Point))
        {
            NotchOverride = null;
            _lastPoint = args.Point;
            _handlingMouse = true;
            _lastFractionA = _lastFractionB = 0;
        }
    }

    void OnStrokePoint(MouseEventArgs args)
    {
        if (_handlingMouse)
        {
            Vector2 delta = args.Point - _lastPoint;
            if (delta.x != 0)
            {
                // Negated so that dragging right turns by negative degrees. 100 pixels right on a
                // 400-pixel-wide area with TwirlRate 360 turns -90 degrees.
                float fraction = -(delta.x / TruePixelLocation.width);

                _lastTimeB = _lastTimeA;
                _lastTimeA = Time.time;

                _lastFractionB = _lastFractionA;
                _lastFractionA = fraction / (_lastTimeA - _lastTimeB);

                DoTwirlFraction(fraction);
            }
            _lastPoint = args.Point;
        }
    }

    void DoTwirlDegrees(float degrees)
    {
        // Twirl Control - is about a vertical  axis, so just rotate the Y component
        Quaternion turn = Quaternion.Euler(0f, degrees, 0f);
        // Premultiplying applies the turn about the parent's y axis on top of the current
        // rotation.
        ThingToTwirl.transform.localRotation = turn * ThingToTwirl.transform.localRotation;
    }

    void DoTwirlFraction(float fraction)
    {
        DoTwirlDegrees(fraction * TwirlRate);
    }

    void OnStrokeEnd(MouseEventArgs args)
    {
        if (_handlingMouse)
        {
            // Decay rotation after stroke
            _postTwirlRate = (_lastFractionA + _lastFractionB) / 2;
            // Same cutoff as during coasting: a pause of TwirlDecayTime or more before release
            // stops the twirl.
            float timeSinceStroke = (Time.time - _lastTimeA) / TwirlDecayTime;
            if (timeSinceStroke >= 1)
            {
                _postTwirlRate = 0;
            }
            else
            {
                _postTwirlRate -= _postTwirlRate * timeSinceStroke;
            }

            _handlingMouse = false;
        }
    }
}
