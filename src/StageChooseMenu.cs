/*
 * Runs the stage-choosing screen. At start, each stage button is enabled and wired to the stage
 * handler only if its stage is unlocked, and the Main and Plugins buttons are wired to navigation.
 * Every click starts a coroutine that plays the frame slide-out and loads the next GUI level after
 * the same delay. A stage click first records the chosen stage as the current stage for the level
 * chooser.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class StageChooseMenu : MonoBehaviour
{
    public Button[] StageButtons;
    public Button Main;
    public Button Plugins;
    public FrameSlider FrameSlider;

    void Start()
    {
        // Disable stages that are not unlocked.
        foreach (Button button in StageButtons)
        {
            // Null entries in the array are skipped.
            if (button == null)
            {
                continue;
            }

            button.ButtonOn = false;
            StageTag stage = GetStageTag(button);
            if (!LockSettings.IsStageUnlocked(stage.Stage))
            {
                button.ButtonEnabled = false;
            }
            else
            {
                // Locked stages get no click handler, so they can never set the current stage.
                button.ButtonClickedEvent += StageClickedEvent;
                button.ButtonEnabled = true;
            }
        }

        Main.ButtonClickedEvent += OnMainButtonClicked;
        Plugins.ButtonClickedEvent += OnPluginsButtonClicked;
    }

    private void OnMainButtonClicked(Button button, bool on)
    {
        StartCoroutine(LoadMainSoon(0.3f));
    }

    private void OnPluginsButtonClicked(Button button, bool on)
    {
        StartCoroutine(LoadPluginsSoon(0.3f));
    }

    private void StageClickedEvent(Button button, bool on)
    {
        StageTag stage = GetStageTag(button);
        GameStateController.CurrentStageP = stage.Stage;
        StartCoroutine(LoadLevelChooseSoon(0.3f));
    }

    private IEnumerator LoadLevelChooseSoon(float seconds)
    {
        FrameSlider.DoEndSlide(seconds);
        yield return new WaitForSeconds(seconds);
        GameStateController.LoadGuiLevel("ChooseLevel");
    }

    private IEnumerator LoadMainSoon(float seconds)
    {
        FrameSlider.DoEndSlide(seconds);
        yield return new WaitForSeconds(seconds);
        GameStateController.LoadGuiLevel("Main");
    }

    private IEnumerator LoadPluginsSoon(float seconds)
    {
        // The current level index is stored before leaving so the plugins screen knows where to
        // return.
        PluginsMainMenu.ReturnLevelS = Application.loadedLevel;
        FrameSlider.DoEndSlide(seconds);
        yield return new WaitForSeconds(seconds);
        GameStateController.LoadGuiLevel("Plugins");
    }

    /// <summary>
    /// The stage number comes from the StageTag found in the button's object family.
    /// </summary>
    private static StageTag GetStageTag(Button button)
    {
        return button.gameObject.GetComponentInFamily<StageTag>();
    }
}
