/*
 * A modal dialog that binds Return and Escape to its OK and Cancel buttons, slides in when enabled
 * and out when closed. After closing, it deactivates itself and reports the result through
 * DialogDoneEvent. Awake stores the home position and the offset slide position. OnEnable turns
 * both buttons off and slides in. A click starts DoDone, which waits for the slide out, then
 * deactivates the dialog and raises the event.
 */
using UnityEngine;
using System.Collections;

public class ModalDialog : GuiComponent {
    public Button ButtonOk;
    public Button ButtonCancel;
    public bool DoSlide = true;
    public float SlideTime = 0.3f;
    public Vector2 SlideChange = new Vector2(0f,-.7f);
    private Vector3 _slidePos;
    private Vector3 _homePos;
    
    public delegate void DialogDoneHandler(ModalDialog dialog, DialogResult result);
    public event DialogDoneHandler DialogDoneEvent;
    public object Memo { get; set; }

    void Awake () {
        _homePos = transform.localPosition;
        // With the default SlideChange, the hidden position is 0.7 below home.
        _slidePos = _homePos + (Vector3)SlideChange;
    }

    void Start () {
        // Children get this dialog as Parent, so they count as modal and can beat non-modal
        // components behind the dialog.
        SetChildrensParent();
        IsModal = true;
        if (ButtonOk != null) {
            // The key codes let SetKeyTarget route Return to OK and Escape to Cancel.
            ButtonOk.KeyCode = KeyCode.Return;
            ButtonOk.ButtonClickedEvent += OnOkClicked;
        }
        if (ButtonCancel != null) {
            ButtonCancel.KeyCode = KeyCode.Escape;
            ButtonCancel.ButtonClickedEvent += OnCancelClicked;
        }
    }
    
    void OnOkClicked(Button button, bool on) {
        StartCoroutine(DoDone(DialogResult.Ok));
    }
    
    void OnCancelClicked(Button button, bool on) {
        StartCoroutine(DoDone(DialogResult.Cancel));
    }
    
    
    IEnumerator DoDone(DialogResult dr) {
        if (DoSlide && SlideTime > 0) {
            yield return StartCoroutine(Slide(_homePos, _slidePos, SlideTime));
        }
        // The event fires after the dialog has been deactivated, so handlers can reactivate it and
        // trigger OnEnable again.
        GameObjectExtensions.ExtSetActiveRecursively(gameObject, false);
        if (DialogDoneEvent != null) {
            DialogDoneEvent(this,dr);
        }
    }
    
    void Update () {
    
    }
    
    void OnEnable() {
        MouseEvents.GuiMouseTargetEvent += OnGuiMouseTarget;
        if (ButtonCancel != null) {
            // Clears any on state left from the last opening before the dialog shows.
            ButtonCancel.ButtonOn = false;
        }
        if (ButtonOk != null) {
            ButtonOk.ButtonOn = false;
        }
        SlideIn();
    }
    
    void SlideIn () {
        if (DoSlide && SlideTime > 0) {
            // Jumps to the hidden position first, so the slide always starts from off screen.
            transform.localPosition = _slidePos;
            StartCoroutine(Slide(_slidePos, _homePos, SlideTime));
        }
    }
    
    void OnDisable() {
        MouseEvents.GuiMouseTargetEvent -= OnGuiMouseTarget;
    }
    
    void OnGuiMouseTarget(MouseEventArgs args) {
        SetMouseTarget(args);
    }
    
    IEnumerator Slide(Vector3 startPos, Vector3 endPos, float timeSpan) {
        float _timeStart = Time.time;
        float _timeEnd = _timeStart + timeSpan;
        while (true) {
            float curTime = Time.time;
            // Clamped to 0..1. The loop runs one more frame after the end time, so the last
            // position written is endPos.
            float lerp = Geometry.GetLerp(_timeStart, _timeEnd, curTime);
            lerp = Mathf.Clamp01(lerp);
            transform.localPosition = Vector3.Lerp(startPos,endPos,lerp);
            yield return null;
            if (curTime > _timeEnd) { break;}
        }
    }
}
