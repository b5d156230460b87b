/*
 * A button or checkbox drawn with the legacy GUITexture. It turns mouse strokes and key presses
 * from MouseEvents and KeyEvents into an on/off state, sounds and events. Awake builds the texture
 * and the caption child. In edit mode this is rebuilt every frame, and Start then applies
 * InitiallyOn. The inherited SetMouseTarget and SetKeyTarget decide which button gets each event.
 * Press handlers call HandleClick, which ButtonPreClickEvent can veto; it then sets the state,
 * plays a sound and raises ButtonClickedEvent. Release handlers clear the state of non-checkbox
 * buttons and raise ButtonUnclickedEvent, and SetLook redraws after each change.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Button : GuiComponent {
    /// <summary>
    /// When true, a press only records where it began; the click happens on release, and only if
    /// the pointer moved vertically less than half the button's height.
    /// </summary>
    public bool IsScrollButton = false;
    /// <summary>
    /// A checkbox flips its state on each click and keeps it on release; a plain button turns on at
    /// press and off at release.
    /// </summary>
    public bool IsCheckbox = false;
    public bool InitiallyOn = false;
    public bool InitiallyEnabled = true;
    public string Caption;
    /// <summary>
    /// Inset from the left or right edge of Location, used only for left or right aligned captions.
    /// </summary>
    public float TextOffset = 0;
    /// <summary>
    /// Scaled by Screen.height / 1024, so 10 on a 768-pixel-high screen moves the caption by 7.5.
    /// </summary>
    public int TextVAdjust = 0;
    public Font Font;
    public int FontSize = 32;
    public Rect Location;
    public Color OnColor = new Color(0.5f,0.5f,0.5f,0.5f);
    /// <summary>
    /// OffColor also tints DisabledTexture.
    /// </summary>
    public Color OffColor = new Color(0.5f,0.5f,0.5f,0.5f);
    public TextAlignment TextAlignment = TextAlignment.Center;
    public Texture2D OnTexture;
    public Texture2D OffTexture;
    public Texture2D DisabledTexture;
    private Texture2D _clearTexture;
    public AudioClip SoundButtonOn;
    public AudioClip SoundButtonOff;
    public AudioSource AudioSource;
    
    /// <summary>
    /// Stays null when Caption is empty; SetLook then leaves text colour alone and SetCaption logs
    /// an error.
    /// </summary>
    private GameObject _goCenterText;
    private bool _buttonOn;
    private bool _buttonEnabled;
    /// <summary>
    /// Set only by the button that took the mouse-down, because OnStrokeEnd does not check
    /// args.Handler; without it every button would react to every mouse-up.
    /// </summary>
    private bool _handlingMouse = false;
    /// <summary>
    /// Both colours are captured only in play mode; the disabled one is the enabled colour blended
    /// halfway toward black.
    /// </summary>
    private Color _colorTextEnabled;
    private Color _colorTextDisabled;

    private Vector2 _strokeBegin;
    
    
    /// <summary>
    /// The return value can cancel a click. With several subscribers, only the last one's result
    /// counts, as with any multicast delegate.
    /// </summary>
    public event ButtonPreClickHandler ButtonPreClickEvent;
    public event ButtonClickedHandler ButtonClickedEvent;
    public event ButtonClickedHandler ButtonUnclickedEvent;

    // handy place to stash a do thing with.
    public object Memo { get; set; }
    public string ButtonName { get { return gameObject.name; } }

    /// <summary>
    /// Besides redrawing, this feeds RespondToEvents, so a disabled button is never picked for
    /// mouse or key events.
    /// </summary>
    public bool ButtonEnabled { 
        get { return _buttonEnabled; }
        set {
            _buttonEnabled = value;
            SetLook();
        }
    }
    /// <summary>
    /// Changes the current state and look too, not only the value that Start and Restore use.
    /// </summary>
    public bool ButtonInitiallyOn {
        get { return InitiallyOn; }
        set {
            InitiallyOn = value;
            ButtonOn = value;
        }
    }
    /// <summary>
    /// Changes state and look only: no pre-click check, no sound, no events.
    /// </summary>
    public bool ButtonOn {
        get { return _buttonOn; }
        set {
            _buttonOn = value;
            SetLook();
        }
    }
    /// <summary>
    /// Raises ButtonClickedEvent with the new state, but skips ButtonPreClickEvent and the sounds.
    /// </summary>
    public bool ButtonOnWithEvent {
        get { return _buttonOn; }
        set {
            ButtonOn = value;
            if (ButtonClickedEvent != null) {
                ButtonClickedEvent(this, _buttonOn);
            }
        }
    }
    
    override protected bool RespondToEvents { get { return base.RespondToEvents && ButtonEnabled; } }
    
    void Awake() {
        MyInit();
    }
    
    void MyInit() {
        GuiUtil.AddGuiTexture(gameObject, Location, OffTexture);
        HandleCaption();
    }

    public string GoTextName { get { return "ButtonText_" + ButtonName; } }
    
    public void SetLook() {
        if (!_buttonEnabled) {
            if (Application.isPlaying && _goCenterText != null) {
                _goCenterText.GetComponent<GUIText>().material.color = _colorTextDisabled;
            }
            gameObject.GetComponent<GUITexture>().texture = DisabledTexture;
            GetComponent<GUITexture>().color = OffColor;
        }
        else {
            if (Application.isPlaying && _goCenterText != null) {
                _goCenterText.GetComponent<GUIText>().material.color = _colorTextEnabled;
            }
            if (_buttonOn) {
                    GetComponent<GUITexture>().texture = OnTexture;
                    GetComponent<GUITexture>().color = OnColor;
            }
            else {
                    GetComponent<GUITexture>().texture = OffTexture;
                    GetComponent<GUITexture>().color = OffColor;
            }
        }
    }
    
    public void SetCaption(string text) {
        if (_goCenterText != null) {
            _goCenterText.GetComponent<GUIText>().text = text;
        }
        else {
            Debug.LogError("No GUI text object for setting " + text);
        }
    }
    
    /// <summary>
    /// Rebuilds the caption. Every descendant whose name is not GoTextName is destroyed at once,
    /// and a child with that name is reused, so repeated editor calls never pile up text objects. A
    /// zero x scale is passed to GuiUtil.AddGuiText as its editor flag.
    /// </summary>
    public void HandleCaption() {
        bool forEditor = (gameObject.transform.localScale.x == 0);
        if (!string.IsNullOrEmpty(Caption)) {
            Font font = Font;
            GameObject goText = null;
            var children = GoFamily.GetDescendantsOfGameObject(gameObject);
            foreach (var kid in children) {
                if (kid.name == GoTextName) {
                    goText = kid;
                }
                else {
                    DestroyImmediate(kid);
                }
            }
            if (goText == null) {
                goText = new GameObject(GoTextName);
                goText.AddComponent(typeof(GUIText));                
            }
            goText.layer = gameObject.layer;
            if (goText.GetComponent<FontScaler>() == null) {
                goText.AddComponent<FontScaler>();
            }
            float y = Location.yMin + (Location.height / 2);
            float x = Location.xMin + (Location.width / 2);
            // After this, y is 0 for every alignment, so the caption's vertical position is
            // vOffset alone; centred text also gets x = 0.
            x = y = 0;
            float vOffset = TextVAdjust * (Screen.height  / 1024f);
            if (TextAlignment == TextAlignment.Center) {
                _goCenterText = GuiUtil.AddGuiText(gameObject, font, FontSize, goText, Caption, new Vector2(x, y+vOffset) , TextAlignment.Center, forEditor);
            }
            else if (TextAlignment == TextAlignment.Left) {
                _goCenterText = GuiUtil.AddGuiText(gameObject, font, FontSize, goText, Caption, new Vector2(Location.xMin + TextOffset, y+vOffset) , TextAlignment.Left, forEditor);
            }
            else if (TextAlignment == TextAlignment.Right) {
                _goCenterText = GuiUtil.AddGuiText(gameObject, font, FontSize, goText, Caption, new Vector2(Location.xMax - TextOffset, y+vOffset) , TextAlignment.Right, forEditor);
            }
            if (Application.isPlaying) {
                _colorTextEnabled = _goCenterText.GetComponent<GUIText>().material.color;
                _colorTextDisabled = Color.Lerp(_colorTextEnabled, Color.black, 0.5f);
            }
        }
        // An AudioSource is added only if a clip is set and neither the field nor the object
        // already has one; HandleClick fetches it later.
        if (AudioSource == null && GetComponent<AudioSource>() == null) {
            if (SoundButtonOn != null || SoundButtonOff != null) {
                gameObject.AddComponent<AudioSource>();
            }
        }
        // Because this property setter calls SetLook, every init ends with the right texture and
        // tint.
        ButtonEnabled = InitiallyEnabled;
    }

    
    void Start() {
        // Runs after Awake, so the initial on state overrides whatever the init left.
        _buttonOn = InitiallyOn;
        SetLook();
    }

    void Update() {
        // With ExecuteInEditMode, this rebuilds texture and caption every editor frame, so
        // inspector edits show at once.
        if (!Application.isPlaying) {
            MyInit();
        }
    }

    void OnEnable() {

        // Subscriptions live only while enabled; OnDisable removes each one, so the static event
        // sources drop the button.
        MouseEvents.GuiMouseTargetEvent += SetMouseTarget;
        MouseEvents.GuiMouseDownEvent += OnStrokeBegin;
        MouseEvents.GuiMouseUpEvent += OnStrokeEnd;
        KeyEvents.KeyTargetEvent += SetKeyTarget;
        KeyEvents.OnKeyDown += OnKeyDown;
        KeyEvents.OnKeyUp += OnKeyUp;
    }

    new void OnDisable() {
        MouseEvents.GuiMouseTargetEvent -= SetMouseTarget;
        MouseEvents.GuiMouseDownEvent -= OnStrokeBegin;
        MouseEvents.GuiMouseUpEvent -= OnStrokeEnd;
        KeyEvents.KeyTargetEvent -= SetKeyTarget;
        KeyEvents.OnKeyDown -= OnKeyDown;
        KeyEvents.OnKeyUp -= OnKeyUp;
    }


    void OnKeyDown(KeyEventArgs args) {
        // Acts only on this button's KeyCode, and only if SetKeyTarget chose this button as
        // handler.
        if (args.Key == KeyCode && args.Handler == this) {
            HandleClick();
            SetLook();
        }
    }

    void OnKeyUp(KeyEventArgs args) {
        if (args.Key == KeyCode && args.Handler == this) {
            // Releasing the key ends the press the same way a mouse-up does.
            if (!IsCheckbox) {
                _buttonOn = false;
            }
            SetLook();
            HandleUnclick();
        }
    }


    
    void OnStrokeBegin(MouseEventArgs args) {
        Vector2 pos = args.Point;
        if (args.Handler == this) {
            _handlingMouse = true;
            // A scroll button defers its click to OnStrokeEnd, so the whole stroke can be measured
            // first.
            if (IsScrollButton) {
                _strokeBegin = pos;
            }
            else {
                HandleClick();
                SetLook();
            }
        }
    }
    
    void OnStrokeEnd(MouseEventArgs args) {
        Vector2 pos = args.Point;
        if (_handlingMouse) {
            if (IsScrollButton) {
                float sweepLength = TruePixelLocation.height;
                float strokeLength = Mathf.Abs(pos.y - _strokeBegin.y);
                // Example: on an 80-pixel-high button, a 30-pixel stroke clicks and a 50-pixel
                // stroke does not.
                if (strokeLength < sweepLength / 2) {
                    HandleClick();
                    if (!IsCheckbox) {
                        _buttonOn = false;
                    }
                    SetLook();
                }
            }
            else {
                if (!IsCheckbox) {
                    _buttonOn = false;
                }
                SetLook();
            }
            _handlingMouse = false;
            // Raised on every release this button handled, even when a scroll stroke did not
            // click.
            HandleUnclick();
        }
    }

    public void SetLocation(Rect r) {
        Location = r;
        // Moves only the texture; the caption keeps the position HandleCaption gave it.
        gameObject.GetComponent<GUITexture>().pixelInset = Location;
    }
    
    /// <summary>
    /// Works out the wanted state: the opposite for a checkbox, on for a plain button. A pre-click
    /// veto returns before the state, sound or clicked event changes. If no AudioSource is
    /// assigned, it looks one up on the object once, then plays the clip that matches the new
    /// state.
    /// </summary>
    void HandleClick() {
        if (_buttonEnabled) {
            bool doClick = true;
            bool wantState = false;
            
            if (IsCheckbox) {
                wantState = !_buttonOn;
            }
            else {
                wantState = true;
            }

            if (ButtonPreClickEvent != null) {
                doClick = ButtonPreClickEvent(this, wantState);
            }
            if (!doClick) {
                return;
            }

            _buttonOn = wantState;

            if (AudioSource == null) {
                AudioSource = GetComponent<AudioSource>();
            }
            if (AudioSource != null) {
                if (_buttonOn && SoundButtonOn != null) {
                    AudioSource.PlayOneShot(SoundButtonOn);
                }
                if (!_buttonOn && SoundButtonOff != null) {
                    AudioSource.PlayOneShot(SoundButtonOff);
                }
            }
            else if (SoundButtonOn != null || SoundButtonOff != null) {
                Debug.LogError("Have sound but no audio source in " + name);
            }
            if (ButtonClickedEvent != null) {
                ButtonClickedEvent(this, _buttonOn);
            }    
        }
    }
    
    void HandleUnclick() {
        // Sends the state after release, which is still true for a checkbox that was turned on.
        if (ButtonUnclickedEvent != null) {
            ButtonUnclickedEvent(this, _buttonOn);
        }
    }

    public void Restore() {
        // Goes back to the inspector's initial enabled and on values; ButtonEnabled redraws, and
        // SetLook redraws again after the state is reset.
        ButtonEnabled = InitiallyEnabled;
        _buttonOn = InitiallyOn;
        SetLook();
    }
    
}
