/*
 * Moves ThingToTwiddle along its local x or y axis. A stroke that starts inside the control's
 * pixel area moves the object directly by the dragged fraction of the control's size. After
 * release, the averaged stroke speed keeps the object coasting and decays over DecayTime. While no
 * stroke is active, the scroll wheel also moves it, and it eases toward the nearest notch, or
 * toward NotchOverride when that is set. Changes of Velocity between zero and non-zero play the
 * start and stop clips.
 */
using UnityEngine;

public delegate void TwiddleHandler();

// From http://wiki.unity3d.com/index.php/Touch_Pinch_Slide_Control

//
// Simple twiddle control that moves an object
// along its local X or Y axis
//
public class TwiddleControl : GuiComponent
{
    public GameObject ThingToTwiddle;
    public bool TwiddleOnY;
    /// <summary>
    /// Distance moved per full control width or height of drag. Dragging half the width with rate 2
    /// moves 1 unit.
    /// </summary>
    public float TwiddleRate = 1f;
    /// <summary>
    /// Notch seeking speed in local units per second.
    /// </summary>
    public float NotchSeekRate = 0.1f;
    public bool NotchSeekPastEndsOnly;
    /// <summary>
    /// Update reads Notches.Length, so this array must be assigned even when it is empty.
    /// </summary>
    public float[] Notches;

    // Decay
    public float DecayTime;

    // Audible Feedback
    public AudioClip StartMovement;
    public AudioClip StopMovement;

    //
    public TwiddleControl() { }

    //
    Vector2 _lastPoint;

    /// <summary>
    /// True only between a press that starts inside the control and its release.
    /// </summary>
    bool _handlingMouse;

    /// <summary>
    /// The A and B fields hold the newest and the previous stroke sample. Fractions are stored per
    /// second, and times are Time.time values.
    /// </summary>
    float _lastFractionA;
    float _lastFractionB;

    float _lastTimeA;
    float _lastTimeB;

    /// <summary>
    /// Coasting speed after release, as a fraction per second. Update multiplies it by TwiddleRate.
    /// </summary>
    float _postTwiddleRate;
    float _lastPostVelocity;

    //
    // Externally settable
    //
    public float? NotchOverride;

    // From scroll wheel, for example
    public float scrollWheelTwiddleFactor = 5f;

    //
    // Public interface
    //
    public event TwiddleHandler TwiddleEvent;

    public float VelocityUser
    {
        get
        {
            // Average of the last two samples in units per second.
            return (_lastFractionA + _lastFractionB) / 2 * TwiddleRate;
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

    // Use this for initialization
    void Start()
    {
        if (GetComponent<GUITexture>() == null)
        {
            Debug.LogError("TwiddleControl, a GUI component, does not have a GuiTexture");
        }
    }

    /// <summary>
    /// Velocity from the previous Update, compared against the current one to detect start and
    /// stop.
    /// </summary>
    float _formerVelocity;

    // Update is called once per frame
    void Update()
    {
        // Scroll wheel moves never set _lastPostVelocity, so scrolling alone does not trigger the
        // movement sounds.
        _lastPostVelocity = 0;                          // By default twiddle controls have no lingering velocity

        // See if there's any movement to apply based on decay and or notches
        if (!_handlingMouse)
        {
            // Handle scrollwheel movement
            DoTwiddleMove(-Input.GetAxisRaw("Mouse ScrollWheel") * scrollWheelTwiddleFactor);

            // Handle movement from post-stroke decay
            float postMove = 0.0f;
            if (_postTwiddleRate != 0)
            {
                if (DecayTime == 0)             // No decay
                {
                    _postTwiddleRate = 0;
                }
                else
                {
                    postMove = _postTwiddleRate * TwiddleRate;                                   // Decaying Velocity
                    // Exponential decay. With a rate of 2, DecayTime 0.5 and deltaTime 0.02, the
                    // rate drops by 4% to 1.92. It is zeroed once it falls below .001.
                    _postTwiddleRate -= _postTwiddleRate * (Time.deltaTime / DecayTime);
                    if (Mathf.Abs(_postTwiddleRate) < .001)
                    {
                        _postTwiddleRate = 0;
                    }
                }
            }

            // Add in Notch control
            if (Notches.Length > 0 && NotchSeekRate > 0)
            {
                float beforePosition;
                if (TwiddleOnY)
                {
                    beforePosition = ThingToTwiddle.transform.localPosition.y;
                }
                else
                {
                    beforePosition = ThingToTwiddle.transform.localPosition.x;
                }

                float notch = GetNearestNotch(beforePosition);
                float dist = notch - beforePosition;
                float absdist = Mathf.Abs(dist);
                if (dist != 0)
                {
                    float seekRate = NotchSeekRate;

                    // Far from a notch, the seek speeds up and coasting is cancelled. With
                    // NotchSeekRate 0.1 and a distance of 1.5, the rate becomes 0.1 × (1 + 1 × 3)
                    // = 0.4.
                    if (absdist > 0.5)
                    {
                        Debug.Log("High speed seek rate");
                        seekRate = seekRate * (1 + (absdist - 0.5f) * 3f);

                        _postTwiddleRate = 0f;
                    }

                    // If this frame's step would overshoot, the rate is chosen to cover exactly
                    // the remaining distance, so the object lands on the notch.
                    if (seekRate * Time.deltaTime > absdist)
                    {
                        // Apply whole movement, and get rid of any lingering decay
                        Debug.Log("Settling into the notch");
                        seekRate = Mathf.Abs(dist) / Time.deltaTime;
                        _postTwiddleRate = 0f;
                    }

                    if (dist < 0)
                    {
                        seekRate = -seekRate;
                    }
                    
                    postMove += seekRate;
                }
            }

            if (Mathf.Abs(postMove) > .001)
            {
                // This undoes the usual time normalization
                // Some weird coupling through call chain to DoTwiddleFraction, so the value passed to this
                // method unmeasured by Time.deltaTime
                DoTwiddleMove(postMove * Time.deltaTime);
                _lastPostVelocity = postMove;
            }
            else
            {
                // Once automatic movement has settled, any override is dropped, and later seeking
                // uses the nearest notch again.
                NotchOverride = null;
            }
        }

        if (Velocity != 0 && _formerVelocity == 0)
        {
            PlaySound(StartMovement);
        }
        else if (Velocity == 0 && _formerVelocity != 0)
        {
            PlaySound(StopMovement);
        }

        _formerVelocity = Velocity;
    }

    void PlaySound(AudioClip sound)
    {
        // Sound Effect
        if (sound != null)
        {
            if (GetComponent<AudioSource>() != null)
            {
                Debug.Log("Playing " + sound.name);
                GetComponent<AudioSource>().PlayOneShot(sound);
            }
            else
            {
                Debug.LogError("Trying to play sound but no audio source.");
            }
        }
    }

    /// <summary>
    /// Returns the position to seek. If no seeking is wanted, it returns pos itself, which gives a
    /// distance of 0.
    /// </summary>
    float GetNearestNotch(float pos)
    {
        if (NotchOverride != null)
        {
            return (float)NotchOverride;
        }

        // Between the end notches the position is left alone; only past the ends is a notch sought
        if (NotchSeekPastEndsOnly)
        {
            float a = Notches[0];
            float b = Notches[Notches.Length - 1];
            // betweenEnds is true when pos lies strictly between the first and last notch, in either
            // order. For Notches {0, 1, 2}, pos 0.4 returns 0.4, while pos -0.3 seeks 0.
            bool betweenEnds = (pos > a && pos < b) || (pos > b && pos < a);
            if (betweenEnds)
            {
                return pos;
            }
        }

        float bestDist = float.MaxValue;
        float best = 0;
        for (int i = 0; i < Notches.Length; i++)
        {
            float dist = Mathf.Abs(pos - Notches[i]);
            // A strict comparison means that on a tie the earlier notch in the array wins.
            if (dist < bestDist)
            {
                bestDist = dist;
                best = Notches[i];
            }
        }

        return best;
    }

    //
    // Event Interface
    //
    void OnEnable()
    {
        MouseEvents.GuiMouseTargetEvent += OnMouseTarget;
        MouseEvents.GuiMouseDownEvent += OnStrokeBegin;
        MouseEvents.GuiMousePointEvent += OnStrokePoint;
        MouseEvents.GuiMouseUpEvent += OnStrokeEnd;

        // A fully transparent colour hides the texture, while its area still serves for hit
        // testing.
        GetComponent<GUITexture>().color = new Color(0, 0, 0, 0);
    }

    void OnDisable()
    {
        MouseEvents.GuiMouseTargetEvent -= OnMouseTarget;
        MouseEvents.GuiMouseDownEvent -= OnStrokeBegin;
        MouseEvents.GuiMousePointEvent -= OnStrokePoint;
        MouseEvents.GuiMouseUpEvent -= OnStrokeEnd;
    }

    void OnMouseTarget(MouseEventArgs args)
    {
        SetMouseTarget(args);
    }

    void OnStrokeBegin(MouseEventArgs args)
    {
        // Every press resets stroke handling. Only a press inside the control's area starts a new
        // stroke and raises TwiddleEvent.
        _handlingMouse = false;
        Rect r = TruePixelLocation;
        if (r.Contains(args.Point))
        {
            if (TwiddleEvent != null)
            {
                TwiddleEvent();
            }

            NotchOverride = null;
            _lastPoint = args.Point;
            _handlingMouse = true;
            // Zeroing the samples keeps the previous stroke's speed out of this one.
            _lastFractionA = _lastFractionB = 0;
        }
    }

    void OnStrokePoint(MouseEventArgs args)
    {
        if (_handlingMouse)
        {
            Vector2 delta = args.Point - _lastPoint;

            // It could also be the Y axis
            float amountOver = delta.x;
            float div = TruePixelLocation.width;
            if (TwiddleOnY)
            {
                amountOver = delta.y;
                div = TruePixelLocation.height;
            }

            if (amountOver != 0)
            {
                // A 50-pixel drag across a 200-pixel-wide control gives 0.25, which moves 0.25 ×
                // TwiddleRate.
                float fraction = amountOver / div;

                _lastTimeB = _lastTimeA;
                _lastTimeA = Time.time;

                _lastFractionB = _lastFractionA;
                // The fraction divided by the time since the previous sample gives speed as a
                // fraction per second.
                _lastFractionA = fraction / (_lastTimeA - _lastTimeB);

                DoTwiddleFraction(fraction);
            }
            // Updated on every point event, so each delta covers only the last movement.
            _lastPoint = args.Point;
        }
    }

    void DoTwiddleMove(float move)
    {
        // Twiddle Control
        if (TwiddleOnY)
        {
            ThingToTwiddle.transform.localPosition += new Vector3(0, move, 0);
        }
        else
        {
            ThingToTwiddle.transform.localPosition += new Vector3(move, 0, 0);
        }
    }

    void DoTwiddleFraction(float fraction)
    {
        DoTwiddleMove(fraction * TwiddleRate);
    }

    void OnStrokeEnd(MouseEventArgs args)
    {
        if (_handlingMouse)
        {
            // Decay movement after stroke
            _postTwiddleRate = (_lastFractionA + _lastFractionB) / 2;
            // Time since the last sample is measured as a fraction of DecayTime. With DecayTime
            // 0.5, a 0.1 s pause cuts the coasting rate by 20%, and a pause of 0.5 s or more
            // removes it, so holding still before release stops any coasting.
            float timeSinceStroke = (Time.time - _lastTimeA) / DecayTime;
            if (timeSinceStroke >= 1)
            {
                _postTwiddleRate = 0;
            }
            else
            {
                _postTwiddleRate -= _postTwiddleRate * timeSinceStroke;
            }
            Debug.Log("Post twiddle is " + _postTwiddleRate);

            _handlingMouse = false;
        }
    }
}
