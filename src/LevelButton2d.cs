/*
 * A level-select tile that shows the level's picture, title, par, best results and one medal per
 * scoring mode, taken from LevelsInfo, GameStats and LockSettings when Configure is called.
 * Tapping the lower area opens the Slider and, if the tile is not Centered, moves the parent list
 * so the tile sits at mid-screen. OnSlideEvent follows slide progress: it fades the medal caps and
 * enables the mode buttons only when fully open. Pressing play reports the last switched-on mode
 * through ModeSelectEvent and locks the slider open.
 */
using UnityEngine;
using System.Collections;

public class LevelButton2d : MonoBehaviour
{
    public delegate void ModeSelectHandler(LevelButton2d button, ScoreMode mode);
    public event ModeSelectHandler ModeSelectEvent;

    public GUITexture Frame;
    public GUITexture Image;
    public GUITexture ImageMask;

    public GUIText Caption;

    public Button BtnPlay;
    public Button BtnStrokesPar;
    public Button BtnStrokesAttack;
    public Button BtnTimeAttack;

    public GUITexture CapStrokesPar;
    public GUITexture CapStrokesAttack;
    public GUITexture CapTimeAttack;

    public Texture2D MedalSpBlack;
    public Texture2D MedalSpBronze;
    public Texture2D MedalSpSilver;
    public Texture2D MedalSpGold;
    public Texture2D MedalSaBlack;
    public Texture2D MedalSaBronze;
    public Texture2D MedalSaSilver;
    public Texture2D MedalSaGold;
    public Texture2D MedalTaBlack;
    public Texture2D MedalTaBronze;
    public Texture2D MedalTaSilver;
    public Texture2D MedalTaGold;

    public MenuSlider Slider;
    public Vector3 SlideAmount;
    public TapArea TapToSlideDown;
    public TapArea TapToSlideUp;

    public GUIText BestStrokes;
    public GUIText BestTime;
    public GUIText BestScore;

    public GUIText Par;

    public int LevelId { get; set; }
    
    /// <summary>
    /// Backing field for Centered; the tap handlers read it to decide whether to re-centre and
    /// whether the tile may be closed.
    /// </summary>
    private bool _centered;
    public bool Centered
    {
        get
        {
            return _centered;
        }
        set
        {
            // Checked before the assignment so that only a change from true to false cancels the
            // slide, taking 0.7 seconds.
            if (_centered && !value)
            {
                Slider.CancelSlide(0.7f);
            }
            _centered = value;
        }
    }

    public bool ButtonEnabled
    {
        get { return _enabled; }
    }
    /// <summary>
    /// Set by Configure from the StrokesPar unlock state; while false, both tap handlers do
    /// nothing.
    /// </summary>
    private bool _enabled = true;

    private void Awake()
    {
        if (Image == null)
        {
            Image = GetComponent<GUITexture>();
        }

        if (Caption == null)
        {
            Caption = GetComponent<GUIText>();
        }

        Slider.SlideEvent += OnSlideEvent;

        TapToSlideDown.TapEvent += OnTapDownAreaTapped;
        // Alpha 0 hides the tap area's texture; the TapArea still raises TapEvent.
        TapToSlideDown.GetComponent<GUITexture>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);

        TapToSlideUp.TapEvent += OnTapUpAreaTapped;
        TapToSlideUp.GetComponent<GUITexture>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }

    private void Start()
    {
        BtnPlay.ButtonClickedEvent += OnButtonPlay;
        BtnStrokesPar.ButtonClickedEvent += OnButtonStrokesPar;
        BtnStrokesAttack.ButtonClickedEvent += OnButtonStrokesAttack;
        BtnTimeAttack.ButtonClickedEvent += OnButtonTimeAttack;
    }

    private void Update()
    {
    }

    private void OnButtonPlay(Button button, bool on)
    {
        // The mode checks run in order and a later one overwrites an earlier one, so if several
        // toggles are on, TimeAttack wins over StrokesAttack, which wins over StrokesPar.
        ScoreMode scoreMode = ScoreMode.None;

        if (BtnStrokesPar.ButtonOn)
        {
            scoreMode = ScoreMode.StrokesPar;
        }

        if (BtnStrokesAttack.ButtonOn)
        {
            scoreMode = ScoreMode.StrokesAttack;
        }

        if (BtnTimeAttack.ButtonOn)
        {
            scoreMode = ScoreMode.TimeAttack;
        }

        // Nothing is reported when no toggle is on or nobody has subscribed.
        if (ModeSelectEvent != null
            && scoreMode != ScoreMode.None)
        {
            // Locks the slider at t = 1 before listeners run, so the tile stays open while play
            // starts.
            FreezeSlider();
            ModeSelectEvent.Invoke(this, scoreMode);
        }
    }

    private void OnButtonStrokesPar(Button button, bool on)
    {
    }

    private void OnButtonStrokesAttack(Button button, bool on)
    {
    }

    private void OnButtonTimeAttack(Button button, bool on)
    {
    }

    private void FreezeSlider()
    {
        Debug.Log("Freezing slider");
        Slider.LockT(1.0f);
    }

    private void OnSlideEvent(float t)
    {
        // Exact comparison: mode buttons become usable only when the slide has fully finished, and
        // each is enabled just when LockSettings reports that mode unlocked for this level.
        if (t == 1.0f)
        {
            int id = LevelId;
            BtnStrokesPar.ButtonEnabled = LockSettings.IsLevelModeUnlocked(id, ScoreMode.StrokesPar);
            BtnStrokesAttack.ButtonEnabled = LockSettings.IsLevelModeUnlocked(id, ScoreMode.StrokesAttack);
            BtnTimeAttack.ButtonEnabled = LockSettings.IsLevelModeUnlocked(id, ScoreMode.TimeAttack);
        }
        else
        {
            // Any value other than 1 disables all three buttons.
            if (BtnStrokesPar.ButtonEnabled)
            {
                BtnStrokesPar.ButtonEnabled = false;
            }

            if (BtnStrokesAttack.ButtonEnabled)
            {
                BtnStrokesAttack.ButtonEnabled = false;
            }

            if (BtnTimeAttack.ButtonEnabled)
            {
                BtnTimeAttack.ButtonEnabled = false;
            }
        }
        // Cap alpha runs opposite to slide progress, from 0.5 when closed to 0 when open; for
        // example, t = 0.4 gives (1 - 0.4) * 0.5 = 0.3.
        float capAlpha = (1.0f - t) * 0.5f;
        SetAlpha(CapStrokesPar, capAlpha);
        SetAlpha(CapStrokesAttack, capAlpha);
        SetAlpha(CapTimeAttack, capAlpha);
    }

    /// <summary>
    /// Opens the tile only from the fully closed position and, unlike a tap, does not re-centre the
    /// list.
    /// </summary>
    public void DoSlideDown()
    {
        if (Slider.CurrentT == 0.0f)
        {
            Debug.Log("Doing automatic slide down");
            Slider.Reverse = false;
            Slider.StartSlide(0.7f, SlideAmount);
        }
    }

    private void OnTapDownAreaTapped(TapArea tapArea)
    {
        if (_enabled)
        {
            Debug.Log("Slider dwon area tapped at " + Time.time);

            // Starts opening only from fully closed; re-centring is decided separately, so tapping
            // an open tile that is off-centre still moves it to the middle.
            if (Slider.CurrentT == 0.0f)
            {
                Slider.Reverse = false;
                Slider.StartSlide(0.7f, SlideAmount);
            }
            if (!Centered)
            {
                StartCoroutine(MoveToCenter(0.7f));
            }
        }
    }

    private void OnTapUpAreaTapped(TapArea tapArea)
    {
        // Closing needs the tile to be Centered and fully open (t == 1); Reverse makes StartSlide
        // run back over the same SlideAmount.
        if (_enabled && Centered)
        {
            Debug.Log("Slider up area tapped at " + Time.time);

            if (Slider.CurrentT == 1.0f)
            {
                Slider.Reverse = true;
                Slider.StartSlide(0.7f, SlideAmount);   
            }
        }
    }
    
	public void Configure(int level)
    {
        Image.texture = LevelsInfo.GetThumb(level);
        Caption.text = level + ": " + LevelsInfo.GetTitle(level);
        LevelId = level;

        // All mode buttons start disabled; OnSlideEvent enables them when the tile is fully open.
        BtnStrokesPar.ButtonEnabled = false;
        BtnStrokesAttack.ButtonEnabled = false;
        BtnTimeAttack.ButtonEnabled = false;
        
        // The StrokesPar unlock state governs the whole tile: when unlocked, taps are accepted and
        // the mask is hidden; otherwise the mask stays and taps are ignored.
        bool unlocked = LockSettings.IsLevelModeUnlocked(level, ScoreMode.StrokesPar);
        if (unlocked)
        {
            _enabled = true;
            ImageMask.gameObject.ExtSetActiveRecursively(false);
        }
        else
        {
            _enabled = false;
        }

        // set medal images for caps
        int medal = GameStats.GetPreviousBestMedal(LevelId, ScoreMode.StrokesPar);
        // Medal index 0 is black, 1 bronze and 2 silver; every other value, including negatives,
        // shows gold.
        switch (medal)
        {
            case 0:
                CapStrokesPar.texture = MedalSpBlack;
                break;
            case 1:
                CapStrokesPar.texture = MedalSpBronze;
                break;
            case 2:
                CapStrokesPar.texture = MedalSpSilver;
                break;
            default:
                CapStrokesPar.texture = MedalSpGold;
                break;
        }
        medal = GameStats.GetPreviousBestMedal(level, ScoreMode.StrokesAttack);
        switch (medal)
        {
            case 0:
                CapStrokesAttack.texture = MedalSaBlack;
                break;
            case 1:
                CapStrokesAttack.texture = MedalSaBronze;
                break;
            case 2:
                CapStrokesAttack.texture = MedalSaSilver;
                break;
            default:
                CapStrokesAttack.texture = MedalSaGold;
                break;
        }
        medal = GameStats.GetPreviousBestMedal(level, ScoreMode.TimeAttack);
        switch (medal)
        {
            case 0:
                CapTimeAttack.texture = MedalTaBlack;
                break;
            case 1:
                CapTimeAttack.texture = MedalTaBronze;
                break;
            case 2:
                CapTimeAttack.texture = MedalTaSilver;
                break;
            default:
                CapTimeAttack.texture = MedalTaGold;
                break;
        }

        string n;

        // Strokes are capped at 99 so that 123 shows as "99", and 0 shows "--"; the value is added
        // after a space to the label's existing text.
        int strokes = GameStats.GetLevelStrokesP(FLB.Best, level);
        if (strokes > 99)
        {
            strokes = 99;
        }
        if (strokes == 0)
        {
            n = "--";
        }
        else
        {
            n = strokes.ToString();
        }
        BestStrokes.text += " " + n;

        float time = GameStats.GetLevelTimeP(FLB.Best, level);
        // Time is capped at 999.99 and printed with two decimals, so 1234.5 shows "999.99" and
        // 12.3 shows "12.30"; 0 shows "--".
        if (time >= 999.99f)
        {
            time = 999.99f;
        }
        if (time == 0.0f)
        {
            n = "--";
        }
        else
        {
            n = string.Format("{0:f2}", time);
        }
        BestTime.text += " " + n;

        int points = GameStats.GetLevelPointsP(FLB.Best, level);
        // Points are capped at 99999, so 150000 shows "99999"; 0 shows "--".
        if (points > 99999)
        {
            points = 99999;
        }
        if (points == 0)
        {
            n = "--";
        }
        else
        {
            n = points.ToString();
        }
        BestScore.text += " " + n;
        
        Par.text += " " + LevelsInfo.GetPar(level);
    }

    private void SetAlpha(GUITexture texture, float a)
    {
        // Color is a struct, so it is copied, edited and assigned back for the alpha change to
        // take effect.
        Color color = texture.color;
        color.a = a;
        texture.color = color;
    }

    // slides the list so that this button is centered
    private IEnumerator MoveToCenter(float seconds)
    {
        float timeStart = Time.time;
        float timeEnd = timeStart + seconds;

        float startPos = transform.parent.position.x;
        // Moving the parent by the difference between its x and this tile's x, plus 0.5, puts the
        // tile at x = 0.5, mid-screen in GUITexture viewport coordinates; for example, with the
        // parent at 0 and the tile at 2.3, the parent ends at -1.8.
        float endPos = transform.parent.position.x - transform.position.x + 0.5f;
        
        do
        {
            // InverseLerp clamps to the range 0 to 1, and the loop body runs at least once, so a
            // zero duration still moves the parent straight to endPos.
            float t = Mathf.InverseLerp(timeStart, timeEnd, Time.time);
            float x = Mathf.Lerp(startPos, endPos, t);
            Vector3 pos = transform.parent.position;
            pos.x = x;
            transform.parent.position = pos;
            // Waits one frame between steps, so the move spreads over the given seconds.
            yield return null;
        } while (Time.time < timeEnd);
        // The last step in the loop can fall short of the end, so the list is set there.
        transform.parent.position = new Vector3(endPos, transform.parent.position.y, transform.parent.position.z);

        yield return null;
    }
}
