using UnityEngine;

// The pause menu includes "Instructions," "Done," and "Quit" options. 
public class PauseMenu : Menu
{
   public Button MenuButton;
   public Button PowerUpButton;
   public Button HelpButton;
   public Button DoneButton;
   public Button RestartButton;
   public Button QuitButton;

   public GameObject InstructionsPrefab;

   Instructions _instructions;

   private void Awake()
   {
      HelpButton.ButtonClickedEvent += OnHelpButtonClicked;
      MenuButton.ButtonClickedEvent += OnMenuButtonClicked;
      PowerUpButton.ButtonClickedEvent += OnPowerUpButtonClicked;
      DoneButton.ButtonClickedEvent += OnDoneButtonClicked;
      RestartButton.ButtonClickedEvent += OnRestartButtonClicked;
      QuitButton.ButtonClickedEvent += OnQuitButtonClicked;

      Debug.Log("PauseMenu awake");
   } // Awake


   private void Start()
   {
      Debug.Log("PauseMenu starting");
   }


   void OnMenuButtonClicked(Button button, bool on)
   {
      if (on)
      {
         // handle the button down naturally but too late... We want
         // it to go down while this menu goes up, and vice versa.
         button.ButtonOn = false;

         DoStart();
         Activate(true);
      }
   } // OnMenuButtonClicked

   public void RemovePowerUpButton()
   {
      // Sometimes, we need to disable the power ups (like when on the final stage of the tutorial)
      if (PowerUpButton.enabled) {
         PowerUpButton.ButtonClickedEvent -= OnPowerUpButtonClicked;
         PowerUpButton.gameObject.ExtSetActiveRecursively(false);
         PowerUpButton.enabled = false;
      }
   } // RemovePowerUpButton


   // When the power-up button is pressed, we load the plugins scene
   void OnPowerUpButtonClicked(Button button, bool on)
   {
      if (on)
      {
         DoDone();

         // Remember that the plugins go to the upgrades they can buy
         PluginsMainMenu.ReturnLevelS = Application.loadedLevel;
         GameStateController.LoadGuiLevel("Plugins");
      }
   }

   void OnHelpButtonClicked(Button button, bool on)
   {
      if (on)
      {
         // handle the button down naturally but too late... We want
         // it to go down while this menu goes up, and vice versa.
         button.ButtonOn = false;

         if (InstructionsPrefab != null)
         {
            GameObject go = (GameObject) Instantiate(InstructionsPrefab);
            _instructions = go.GetComponent<Instructions>();
            if (_instructions != null)
            {
               // Turn off this menu so the instructions have the floor
               Activate(false);

               // Actually we could pass ourselves as a pause menu and they could
               // come back here when their done, but for now we'll just have them
               // go fully done.
               _instructions.DoneEvent += OnInstructionsDone;
            }
            else
            {
               Debug.LogError(go.name + " has no Instructions.");
            }
         }
         else
         {
            Debug.LogError("Missing Instructions prefab");
         }
      }
   } // OnHelpButtonClicked

   void OnRestartButtonClicked(Button button, bool on)
   {
      if (on)
      {
         DoDone();
         Activate(false);

         // Restart this level.
         GameStateController.LoadPlayLevel();
      }
   }


   void OnQuitButtonClicked(Button button, bool on)
   {
      if (on)
      {
         DoDone();
         Activate(false);

         // They want to exit. Go to the main menu.
         GameStateController.LoadGuiLevel("Main");
      }
   }


   void OnDoneButtonClicked(Button button, bool on)
   {
      if (on)
      {
         // handle the button down naturally but too late... We want
         // it to go down while this menu goes up, and vice versa.
         button.ButtonOn = false;

         DoDone();
         Activate(false);
      }
   } // OnDoneButtonClicked

   void OnInstructionsDone()
   {
      Object.Destroy(_instructions.gameObject);
      Activate(true);
   }

   void Activate(bool activated)
   {
      Debug.Log("Pause menu activation -> " + activated);
      gameObject.ExtSetActiveRecursively(activated);
   }

   void DoStart()
   {
      DisableConflictingThings();

      // save the time scale we're running at and then set the time scale to be zero
      _timeScales.Push(Time.timeScale);
      Time.timeScale = 0.0f;

      Debug.Log("Timescale is now " + Time.timeScale);
   } // DoStart

   void DoDone()
   {
      // Reset the time scale back to what it was before.
      Time.timeScale = _timeScales.Pop();

      Debug.Log("Timescale is now " + Time.timeScale);

      EnableConflictingThings();

      // An unfortunate hack, because we need to disable it when starting
      // the level, and otherwise it dosn't want to get enabled.
      if (MenuButton != null)
      {
         MenuButton.ButtonEnabled = true;
      }
   } // DoDone
} // PauseMenu
