/*
 * Options menu shown over the main menu. Enabling it hides the base class's conflicting objects
 * and subscribes its buttons. Settings, Credits and Stats slide the menu away, fade the music for
 * half the slide time, then load that scene. Back slides it away and, after half the slide,
 * restores the hidden objects and deactivates itself. New Game asks for confirmation in a modal
 * dialog, and an immediate-mode button signs in to or out of Google Play Games.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

// Another menu. Includes "New game," "Settings," and "Credits." 
internal class OptionsMenu : Menu
{
   public Button BtnNewGame;
   public Button BtnSettings;
   public Button BtnCredits;
   public Button BtnBack;
   public Button BtnStats;
   
   public ModalDialog NewGameDialog;
   public LoadBot Bot;

   public float SlideDuration = 1.0f;
   public Vector3 SlideDelta = new Vector3(0.0f, -0.7f, 0.0f);
   public MenuSlider SlidingMenu;
   public Texture2D GPGIcon;
   
   public string ComicIntroScene;

   public AudioSource MusicSource; // The local music source to taper off

   private void OnEnable()
   {
      // This runs before subscribing. The saved list is restored only in SwitchSoon, not in
      // OnDisable.
      DisableConflictingThings();
      BtnNewGame.ButtonClickedEvent += OnBtnNewGame;
      BtnSettings.ButtonClickedEvent += OnBtnSettings;
      BtnCredits.ButtonClickedEvent += OnBtnCredits;
      BtnStats.ButtonClickedEvent += OnBtnStats;
      BtnBack.ButtonClickedEvent += OnBtnBack;
     

   }


   private void OnDisable()
   {
      BtnSettings.ButtonClickedEvent -= OnBtnSettings;
      BtnNewGame.ButtonClickedEvent -= OnBtnNewGame;
      BtnCredits.ButtonClickedEvent -= OnBtnCredits;
      BtnStats.ButtonClickedEvent -= OnBtnStats;
      BtnBack.ButtonClickedEvent -= OnBtnBack;
   }

   public void OnGUI() {
      if(PlayGameServices.isSignedIn())
      {
         // Bottom-right corner: on a 1920x1080 screen this is a 384x108 button at (1536, 972).
         if(GUI.Button(new Rect(Screen.width * 0.8f, Screen.height * 0.9f, Screen.width * 0.2f, Screen.height * 0.1f), "Sign out from Google"))
         {
            OnBtnSignOut(null, true);
         }

      }else {
         if(GUI.Button(new Rect(Screen.width * 0.8f, Screen.height * 0.9f, Screen.width * 0.2f, Screen.height * 0.1f), "Sign in with Google"))
         {
            OnBtnSignIn(null, true);
         }

      }
      // Square icon sized from the screen width on both sides, placed top-right; it is 192x192 on
      // a 1920-wide screen.
      GUI.DrawTexture(new Rect(Screen.width * 0.8f, 0.0f, Screen.width * 0.1f, Screen.width*0.1f), GPGIcon);
   }

   void OnBtnSettings(Button button, bool on)
   {
      StartCoroutine(LoadGuiLevelSoon("Settings"));
   }


   void OnBtnCredits(Button button, bool on)
   {
      StartCoroutine(LoadGuiLevelSoon("Credits"));
   }

   void OnBtnStats(Button button, bool on)
   {
      StartCoroutine(LoadGuiLevelSoon("Stats"));
   }

   void OnBtnNewGame(Button button, bool on)
   {
      // The handler is added on every click and removed in NewGameDialogDoneEvent, and the bot
      // stays hidden until then.
      NewGameDialog.gameObject.ExtSetActiveRecursively(true);
      NewGameDialog.DialogDoneEvent += NewGameDialogDoneEvent;
      Bot.gameObject.ExtSetActiveRecursively(false);
   }
   void OnBtnSignIn(Button button, bool on)
   {
      PlayGameServices.authenticate();
   }
   
   void OnBtnSignOut(Button button, bool on)
   {
      PlayGameServices.signOut();
   }
   void NewGameDialogDoneEvent(ModalDialog dialog, DialogResult result)
   {
      // Only Ok wipes progress and reinitializes the bot as Orbit. Any result unsubscribes and
      // shows the bot again.
      if (result == DialogResult.Ok)
      {
         GameStats.DeleteProgress();
         GameStats.CurrentBotIdP = (int)BotId.Orbit;
         Bot.Initialize();
      }

      NewGameDialog.DialogDoneEvent -= NewGameDialogDoneEvent;
      Bot.gameObject.ExtSetActiveRecursively(true);
   }


   void OnBtnBack(Button button, bool on)
   {
      StartCoroutine(SwitchSoon(SlideDuration/2.0f));
      SlidingMenu.StartSlide(SlideDuration, SlideDelta);
   }


   IEnumerator SwitchSoon(float seconds)
   {
      yield return new WaitForSeconds(seconds);
      // Deactivating this object stops its coroutines, so restoring the hidden objects must come
      // before that step.
      EnableConflictingThings();
      this.gameObject.ExtSetActiveRecursively(false);
   }
   IEnumerator LoadGuiLevelSoon(string guiLevel)
   {
      SlidingMenu.StartSlide(SlideDuration, SlideDelta);

      // With SlideDuration 1.0 the scene loads after about 0.5 s, while the slide is only half
      // done.
      yield return StartCoroutine(TaperOffMusic(SlideDuration/2.0f));
      GameStateController.LoadGuiLevel(guiLevel);
   }


   IEnumerator TaperOffMusic(float seconds)
   {
      float elapsed = 0.0f;
      float startVolume = MusicSource.volume;
      
      // With looping off, the clip stops at its end instead of restarting during the fade.
      MusicSource.loop = false;
      while (elapsed < seconds)
      {
            elapsed += Time.deltaTime;
            // InverseLerp with swapped ends runs from 1 down to 0. For seconds 0.5 and elapsed
            // 0.125, t is 0.75 and the volume is 75% of the start.
            float t = Mathf.InverseLerp(seconds, 0.0f, elapsed);
            t = Mathf.Clamp01(t);

            MusicSource.volume = startVolume*t;

            yield return null;
      }
      yield return null;
   } // TaperOffMusic

} // OptionsMenu
