/*
 * Menu with a pick-bot button and a purchase button. Each click records the current scene as the
 * place to return to, fades the music out over 0.2 seconds, then loads the chosen GUI level.
 * Handlers are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;

internal class MainBotMenu : Menu {

  #region Inspector variables

  public AudioSource MusicSource;

  public Button BtnPickBot;

  public Button BtnPurchase;

  #endregion

  #region Standard Unity lifecycle

  private void Start() {

    Debug.LogWarning("MainBotMenu starting on  " + this.name);

  }

  private void OnEnable() {

    BtnPickBot.ButtonClickedEvent += this.OnBtnPickBot;

    BtnPurchase.ButtonClickedEvent += this.OnBtnPurchase;

  }

  private void OnDisable() {

    BtnPickBot.ButtonClickedEvent -= this.OnBtnPickBot;

    BtnPurchase.ButtonClickedEvent -= this.OnBtnPurchase;
  }

  #endregion

  private void OnBtnPickBot(Button button, bool on) {

    // The bot menu is given the scene name, while the purchase path below stores the scene index.
    BotChooseMenu.ReturnLevelS = Application.loadedLevelName;

    StartCoroutine(LoadGuiLevelSoon("ChooseBot"));

  }

  private void OnBtnPurchase(Button button, bool on) {

    PurchaseMenu.ReturnLevelS = Application.loadedLevel;

    // Demo builds go to "PurchaseGame"; all others go to "Purchase".
    if (GameStats.IsDemo) {

      StartCoroutine(LoadGuiLevelSoon("PurchaseGame"));

    }
    else {

      StartCoroutine(LoadGuiLevelSoon("Purchase"));

    }

  }

  private IEnumerator LoadGuiLevelSoon(string guiLevel) {

    // Waits for the fade to finish before the scene changes.
    yield return StartCoroutine(TaperOffMusic(0.2f));

    GameStateController.LoadGuiLevel(guiLevel);

  }

 private IEnumerator TaperOffMusic(float seconds) {

    float elapsed = 0f;

    float startVolume = MusicSource.volume;

    // Turns off looping so the track cannot restart during the fade.
    MusicSource.loop = false;

    while (elapsed < seconds) {

      elapsed += Time.deltaTime;

      // Runs from 1 at elapsed 0 down to 0 at elapsed = seconds. With 0.2 s and 0.05 s elapsed, t
      // = 0.75, so the volume is 75% of its start; the clamp keeps the last frame's overshoot at
      // 0.
      float t = Mathf.InverseLerp(seconds, 0, elapsed);

      t = Mathf.Clamp01(t);

      MusicSource.volume = startVolume * t;

      yield return null;

    }

    yield return null;

}

}
