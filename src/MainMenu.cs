using UnityEngine;
using System.Collections;

// The main menu. Has these options:
// - Play: start the game
// - Options: open options menu
// - Exit: exit the game
internal class MainMenu : Menu
{
   public string IntroComics;   // sent to the comic system so we know what to start

   public float SlideDuration = 1.0f;
   public Vector3 SlideDelta = new Vector3(0.0f, -0.7f, 0.0f);
   public Button BtnPlay;
   public Button BtnLevels;
   public Button BtnOptions;
   public Button BtnPlugins;
   public Button BtnQuit;
   public Button BtnUnlock;
   public Button BtnUnlockBots;

   public GameObject OptionsMenu;  // menu item to unhide when they press the options option

   public MenuSlider SlidingMenu;  // The thing to slide out of the way

   public AudioSource MusicSource; // The local music source to taper off

   // Use this for initialization
   private void Start()
   {
   }

   private void OnEnable()
   {
      BtnPlay.ButtonClickedEvent += OnBtnPlay;
      BtnPlugins.ButtonClickedEvent += OnBtnPlugins;
      BtnOptions.ButtonClickedEvent += OnBtnOptions;
      BtnLevels.ButtonClickedEvent += OnBtnLevels;
      BtnQuit.ButtonClickedEvent += OnBtnQuit;

      if(BtnUnlock != null)
         BtnUnlock.ButtonClickedEvent += OnBtnUnlock;
      
      if(BtnUnlockBots != null)
         BtnUnlockBots.ButtonClickedEvent += OnBtnUnlockBots;
      
      KeyEvents.OnKeyDown += OnKeyDown;
   }


   private void OnDisable()
   {
      BtnPlay.ButtonClickedEvent -= OnBtnPlay;
      BtnPlugins.ButtonClickedEvent -= OnBtnPlugins;
      BtnOptions.ButtonClickedEvent -= OnBtnOptions;
      BtnLevels.ButtonClickedEvent -= OnBtnLevels;
      BtnQuit.ButtonClickedEvent -= OnBtnQuit;

      if(BtnUnlock != null)
         BtnUnlock.ButtonClickedEvent -= OnBtnUnlock;
      
      if(BtnUnlockBots != null)
         BtnUnlockBots.ButtonClickedEvent -= OnBtnUnlockBots;
      
      KeyEvents.OnKeyDown -= OnKeyDown;
   }


   private void OnKeyDown(KeyEventArgs args)
   {
      if (args.Key == KeyCode.Escape)
      {
         StopAllCoroutines();
         Debug.LogWarning("Quitting due to ESCape");
         Application.Quit();
      }
   }


   // When the play button is pressed, we load the comic scene, then the playlevel scene
   void OnBtnPlay(Button button, bool on)
   {
      bool isFirstLevel = GameStats.CurrentLevelIdP == 0;
      GameStateController.EnsurePlayableLevel();

      var nextLevelId = GameStats.CampaignLevelIdP;
      
      var stage = LevelsInfo.GetStage(nextLevelId);

      GameStats.CurrentLevelIdP = nextLevelId;
      GameStats.SetScoreModeP(nextLevelId, ScoreMode.StrokesPar);
      GameStateController.CurrentStageP = stage;

      if (isFirstLevel)
      {
         GameStateController.PostComicLevelP = GameStats.CurrentLevelIdP.ToString();
         StartCoroutine(LoadComicLevelSoon(IntroComics));
      }
      else
      {
         StartCoroutine(LoadPlayLevelSoon());
      }
   }


   // When the levels button is pressed, we load the stage menu, from which the
   // user can later choose a playlevel
   void OnBtnLevels(Button button, bool on)
   {
      GameStateController.EnsurePlayableLevel();
      StartCoroutine(LoadGuiLevelSoon("ChooseStage"));
   }


   // When the options button is pressed, we load the options scene, where the user can choose basic options
   void OnBtnOptions(Button button, bool on)
   {
      StartCoroutine(SwitchSoon(SlideDuration/2.0f));
      SlidingMenu.StartSlide(SlideDuration, SlideDelta);
   }

   // When the plugins button is pressed, we load the scene for choosing the plugins
   void OnBtnPlugins(Button button, bool on)
   {
      PluginsMainMenu.ReturnLevelS = Application.loadedLevel;
      StartCoroutine(LoadGuiLevelSoon("Plugins"));
   }

   // When the quit button is pressed, we exit the application
   void OnBtnQuit(Button button, bool on)
   {
      Application.Quit();
   }


   // When the unlock button is pressed, we go to a level to change options
   void OnBtnUnlock(Button button, bool on)
   {
      StartCoroutine(LoadGuiLevelSoon("Dev"));
   }


   // When the unlock bots button is pressed, we unlock all the bots
   void OnBtnUnlockBots(Button button, bool on)
   {
      if (on)
      {
         Debug.LogWarning("Unlocking all bots via cheat.");
         GameStats.SetHasBotIdP(BotId.Orbit, true);
         GameStats.SetHasBotIdP(BotId.Tess, true);
         GameStats.SetHasBotIdP(BotId.Tork, true);
         GameStats.JustGotTessP = true;
      }
      else
      {
         Debug.LogWarning("Locking all bots via cheat.");
         GameStats.SetHasBotIdP(BotId.Orbit, false);
         GameStats.SetHasBotIdP(BotId.Tess, false);
         GameStats.SetHasBotIdP(BotId.Tork, false);
         GameStats.JustGotTessP = false;
      }
   }


   IEnumerator SwitchSoon(float seconds)
   {
      yield return new WaitForSeconds(seconds);
      OptionsMenu.ExtSetActiveRecursively(true);
   }


   IEnumerator LoadGuiLevelSoon(string guiLevel)
   {
      SlidingMenu.StartSlide(SlideDuration, SlideDelta);

      yield return StartCoroutine(TaperOffMusic(SlideDuration/2.0f));
      GameStateController.LoadGuiLevel(guiLevel);
   }


   // When the main menu goes away, go to the next level
   IEnumerator LoadPlayLevelSoon()
   {
      SlidingMenu.StartSlide(SlideDuration, SlideDelta);

      yield return StartCoroutine(TaperOffMusic(SlideDuration/2.0f));
      GameStateController.LoadPlayLevel();
   }


   IEnumerator LoadComicLevelSoon(string comicLevel)
   {
      SlidingMenu.StartSlide(SlideDuration, SlideDelta);

      yield return StartCoroutine(TaperOffMusic(SlideDuration/2.0f));
      GameStateController.LoadComicScene(comicLevel);
   }


   IEnumerator TaperOffMusic(float seconds)
   {
      float elapsed = 0.0f;
      float startVolume = MusicSource.volume;
      
      MusicSource.loop = false;
      while (elapsed < seconds)
      {
         elapsed += Time.deltaTime;
         float t = Mathf.InverseLerp(seconds, 0.0f, elapsed);
         t = Mathf.Clamp01(t);

         MusicSource.volume = startVolume*t;

         yield return null;
      }
      yield return null;
   } // TaperOffMusic

} // MainMenu
