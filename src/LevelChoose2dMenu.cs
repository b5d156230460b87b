/*
 * Builds a horizontal carousel of level buttons for the current stage and starts it on the current
 * level. Each frame it reads the twiddle control's velocity, and when the carousel comes to rest
 * it marks which button sits at the center. If the carousel then stays still for AutoSlideWait
 * seconds, it tells the centered, enabled button to slide down. Picking a mode, cancelling or
 * opening plugins unhooks the menu buttons, plays the frame slide-out and loads the next scene
 * after a short delay.
 */
#region using

using UnityEngine;
using System.Collections;

using System.Collections.Generic;

#endregion

public class LevelChoose2dMenu : Menu {

  #region Constants

  /// <summary>
  /// Horizontal gap between buttons in carousel-local units; button i sits at x = Spacing * i, so
  /// the third button (i = 2) sits at 0.6.
  /// </summary>
  public float Spacing = 0.3f;

  public float DesignAspectW = 4f;

  public float DesignAspectH = 3f;

  /// <summary>
  /// Seconds the carousel must stay still before the centered button is told to slide down.
  /// </summary>
  public float AutoSlideWait = 2f;

  #endregion

  #region Inspector variables

  public GameObject Carousel;

  public GameObject LevelButton2dPrefab;

  public Button CancelButton;

  public Button PluginsUseButton;

  public TwiddleControl TwiddleControl;

  public FrameSlider FrameSlider;

  public GUIText StageCaption;

  #endregion

  #region State variables

  /// <summary>
  /// Time.time when the carousel last came to rest; Update compares it against AutoSlideWait.
  /// </summary>
  private float _unmovingStart;

  private List<LevelButton2d> _levelButtons = new List<LevelButton2d>();

  /// <summary>
  /// Button found at the center on the last stop. It keeps its old value if no button matched, so
  /// Update also checks its Centered flag.
  /// </summary>
  private LevelButton2d _centerButton;

  /// <summary>
  /// Starts at -1 so the first frame with zero velocity counts as a stop and runs the centering
  /// scan.
  /// </summary>
  private float _previousVelocity = -1;

  /// <summary>
  /// Makes DoSlideDown fire once per rest; it is cleared as soon as the carousel moves again.
  /// </summary>
  private bool _autoSlidingDown;

  #endregion

  #region Standard Unity lifecycle

  private void Awake() {

    Debug.Log("Level Choose (2D) Menu awake");

    int presentStage = GameStateController.CurrentStageP;

    if (StageCaption != null) {

      StageCaption.text = StagesInfo.GetTitle(presentStage);

    }

    // One notch per button: the carousel offset that brings that button to local x 0.
    // TwiddleControl receives them at the end of Awake.
    List<float> notches = new List<float>();

    float presentNotch = 0;

    int presentLevelId = GameStats.CurrentLevelIdP;

    int i = 0;

    List<int> levelIds = LevelsInfo.GetLevels(presentStage);

    Debug.Log("Levels avail count: " + levelIds.Count);

    foreach (int levelId in levelIds) {

      // Level id 0 gets no button and does not advance i, so the remaining buttons stay evenly
      // spaced.
      if (levelId == 0) {

        continue;

      }

      GameObject goButton = (GameObject)Instantiate(LevelButton2dPrefab);

      LevelButton2d button = goButton.GetComponent<LevelButton2d>();

      button.Configure(levelId);

      button.ModeSelectEvent += OnModeSelect;

      goButton.transform.parent = Carousel.transform;

      float x = Spacing * i;

      goButton.transform.localPosition = new Vector3(x,0,0);

      // Negating the button's position gives the carousel offset that centers it; a button at 0.6
      // needs the carousel at -0.6.
      notches.Add(-x);

      _levelButtons.Add(button);

      // If the current level id is not in the list, presentNotch stays 0 and the first button is
      // shown.
      if (levelId == presentLevelId) {

        presentNotch = -x;

      }

      i++;

    }

    Carousel.transform.localPosition = new Vector3(presentNotch,0,0);

    this.TwiddleControl.Notches = notches.ToArray();

  }

  private void Start() {

    // Starts the rest timer so the first auto-slide waits a full AutoSlideWait after the menu
    // appears.
    _unmovingStart = Time.time;

  }

  private void Update() {

    float currentVelocity = this.TwiddleControl.Velocity;

    if (currentVelocity == 0) {

      // Runs only on the frame the carousel goes from moving to stopped: it restarts the timer and
      // rescans for the centered button.
      if (_previousVelocity != 0) {

        _unmovingStart = Time.time;

        foreach (LevelButton2d button in _levelButtons) {

          // A button counts as centered when its world x is within 0.01 of 0.5, so 0.505 qualifies
          // and 0.52 does not. If several match, the last one becomes _centerButton.
          if (Mathf.Abs(button.transform.position.x - 0.5f) < 0.01f) {

            button.Centered = true;

            _centerButton = button;

          }

          else {

            button.Centered = false;

          }

        }

      }

      if (Time.time > _unmovingStart + AutoSlideWait && !_autoSlidingDown) {

        if (_centerButton != null && _centerButton.Centered &&

            _centerButton.ButtonEnabled) {

          _autoSlidingDown = true;

          _centerButton.DoSlideDown();

        }

      }

    }

    // Any movement re-arms auto-slide. On the frame motion starts, every button loses its Centered
    // flag.
    if (currentVelocity != 0) {

      _autoSlidingDown = false;

      if (_previousVelocity == 0) {

        foreach (LevelButton2d button in _levelButtons) {

          button.Centered = false;

        }

      }

    }

    _previousVelocity = currentVelocity;

  }

  #endregion

  #region Event handlers

  /// <summary>
  /// Stores the chosen level and its score mode, unhooks the cancel and plugins buttons so no
  /// second navigation can start, then loads the play level after 0.5 s.
  /// </summary>
  private void OnModeSelect(LevelButton2d button, ScoreMode mode) {

    int level = button.LevelId;

    GameStats.CurrentLevelIdP = level;

    GameStats.SetScoreModeP(level, mode);

    Debug.Log(">>>>>> Loading Level for " + level);

    DoDone();

    StartCoroutine(LoadLevelSoon(0.5f));

  }

  #endregion

  #region Private methods

  /// <summary>
  /// Returns the button whose world position is nearest in 2D to (0, 0.5), or null when there are
  /// no buttons.
  /// </summary>
  private LevelButton2d ClosestLevelButton { get {

    LevelButton2d closestButton = null;

    float closestDistance = float.MaxValue;

    foreach (LevelButton2d button in _levelButtons) {

      float distance = ((Vector2)button.transform.position - new Vector2(0, 0.5f)).magnitude;

      if (distance < closestDistance) {

        closestDistance = distance;

        closestButton = button;

      }

    }

    return closestButton;

  }}

  private void OnCancelButtonClicked(Button button, bool on) {

    DoDone();

    StartCoroutine(LoadBackSoon(0.3f));

  }

  private void OnPluginsButtonClicked(Button button, bool on) {

    PluginsMainMenu.ReturnLevelS = Application.loadedLevel;

    DoDone();

    StartCoroutine(LoadPluginsSoon(0.3f));

  }

  /// <summary>
  /// Also runs from OnDisable, so it can run twice. Removing a handler that is no longer subscribed
  /// does nothing.
  /// </summary>
  private void DoDone() {

    CancelButton.ButtonClickedEvent -= OnCancelButtonClicked;

    PluginsUseButton.ButtonClickedEvent -= OnPluginsButtonClicked;

  }

  /// <summary>
  /// Paired with OnDisable, so the handlers are not added twice across enable and disable cycles.
  /// </summary>
  private void OnEnable() {

    CancelButton.ButtonClickedEvent += OnCancelButtonClicked;

    PluginsUseButton.ButtonClickedEvent += OnPluginsButtonClicked;

    Debug.Log("Level Choose menu being enabled.");

    DisableConflictingThings();

  }

  private void OnDisable() {

    DoDone();

  }

  /// <summary>
  /// The frame slide-out runs for the same duration as the wait, so the scene loads just as the
  /// slide ends.
  /// </summary>
  private IEnumerator LoadLevelSoon(float seconds) {

    this.FrameSlider.DoEndSlide(seconds);

    yield return new WaitForSeconds(seconds);

    GameStateController.LoadPlayLevel();

  }

  private IEnumerator LoadBackSoon(float seconds) {

    this.FrameSlider.DoEndSlide(seconds);

    yield return new WaitForSeconds(seconds);

      GameStateController.LoadGuiLevel("ChooseStage");

  }

  private IEnumerator LoadPluginsSoon(float seconds) {

    // Sets the same return level the click handler already stored.
    PluginsMainMenu.ReturnLevelS = Application.loadedLevel;

    this.FrameSlider.DoEndSlide(seconds);

    yield return new WaitForSeconds(seconds);

    GameStateController.LoadGuiLevel("Plugins");

  }

  #endregion

}
