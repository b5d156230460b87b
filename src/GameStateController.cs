/*
 * Drives each level through start, intro, play and ending with static state that survives scene
 * loads. Awake registers the scene's controller and Start, once the scene's objects are awake,
 * enters StartLevel. With no camera flight present, the chain goes straight to DoFlightEnded,
 * which starts bot folding when a BotFold exists and otherwise calls DoBotFoldingEnded. That
 * method switches to Playing and starts ball setup and camera follow. DoEndLevel runs the wrap-up
 * coroutine on the registered controller.
 * Scene-loading helpers pass their targets to loader scenes through PlayerPrefs.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;

public class GameStateController : MonoBehaviour {

	public static string NextScene;
	public static string StartScene;
	public static Dictionary<string,string> NextScenes = new Dictionary<string, string>();
	static LevelEndState _levelEndState = LevelEndState.None;
	public GameObject Wrapup;
	public GameObject[] DisableOnEnd;

	public float WaitForWinLose = 1.5f;

	static string _currentLevel;

	static GameStateController TheController;

	static int _returnLevel;

	/// <summary>
	/// Static, so it keeps its value across scene loads; it starts as Playing.
	/// </summary>
	public static GameState State { get; private set; }
	
	static GameStateController() {
		State = GameState.Playing;
	}
	
	public static LevelEndState LevelEndState { get { return _levelEndState; } }

	public static string CurrentLevel { 
		get { return _currentLevel; } 
		private set {
			_currentLevel = value;
			Debug.Log("Setting current level to '"+_currentLevel+"'");
		}
	}

	public static void DoFlightEnded() {
		Debug.Log("Camera flight completed/cancelled.");
		BotFold bf = FindObjectOfType(typeof(BotFold)) as BotFold;
		if (bf == null)
			DoBotFoldingEnded();
		else
			bf.StartFolding();

	}
	/// <summary>
	/// Last intro step: enters play, then ball setup, camera follow and the tutorial transition, in
	/// that order.
	/// </summary>
	public static void DoBotFoldingEnded() {
		Debug.Log("Bot folding completed/cancelled.");
		ChangeState(GameState.Playing);
		BallHit.TheBallHit.EnterSetup();
		CameraBallFollow.TheCameraBallFollow.StartFollowing();
		Tutorial.Transition(GameEvent.FoldingEnded);
	}

	/// <summary>
	/// The end state is stored even when already ending, but ChangeState then returns early and no
	/// second wrap-up starts.
	/// </summary>
	public static void DoEndLevel(LevelEndState endState) {
		_levelEndState = endState;
		ChangeState(GameState.LevelEnding);
	}

	public static void EnsurePlayableLevel() {
		int playerLevel = GameStats.CurrentLevelIdP;
		
		// A stored level id of 0 becomes level 1, with stage 1 and its StrokesPar mode unlocked;
		// any other id is left alone.
		if (playerLevel == 0)
		{
			GameStats.CurrentLevelIdP = 1;
			LockSettings.SetStageUnlockedP(1);
			LockSettings.SetLevelModeUnlockedP(1, ScoreMode.StrokesPar);
		}
		
	}

	/// <summary>
	/// Always loads the Loading scene; the level id is only logged here, so callers set
	/// GameStats.CurrentLevelIdP first.
	/// </summary>
	public static void LoadPlayLevel() {
		int playerLevel = GameStats.CurrentLevelIdP;
		Debug.Log(">>>>>> LoadLevel for "+playerLevel);
		Application.LoadLevel("Loading");
	}

	public static void LoadGuiLevel(string levelName) {
		// On low-memory devices the target goes through the LoadingMini scene, with its name saved
		// in PlayerPrefs.
		if (OSUtil.IsLowMemory) {
			CurrentMiniLoadLevelP = levelName;
			Application.LoadLevel("LoadingMini");
		}
		else
			Application.LoadLevel(levelName);
	}
	public static void LoadGuiLevel(int level) {
		if (OSUtil.IsLowMemory) {
			// Stored as text, so a scene index uses the same string pref as a scene name.
			CurrentMiniLoadLevelP = level.ToString();
			Application.LoadLevel("LoadingMini");
		}
		else
			Application.LoadLevel(level);
	}
	
	public static void LoadComicScene(string comicScene) {
		ComicLevelP = comicScene;
		Application.LoadLevel("LoadingComics");
	}

	public static string ComicLevelP {
		get {
			return PlayerPrefs.GetString("ComicLevel");
		}
		set {
			PlayerPrefs.SetString("ComicLevel", value);
		}
	}

	public static string PostComicLevelP {
		get {
			return PlayerPrefs.GetString("PostComicLevel");
		}
		set {
			Debug.Log("Setting post comics level to "+value);
			PlayerPrefs.SetString("PostComicLevel", value);
		}
	}

	public static void LoadPostComicLevel() {
		string scene = GameStateController.PostComicLevelP;

		int level;
		// A numeric value means a play level: "3" sets level 3 and loads Loading; anything else is
		// treated as a scene name.
		if (int.TryParse(scene, out level)) {
			GameStats.CurrentLevelIdP = level;
			LoadPlayLevel();
		}
		else
			LoadGuiLevel(scene);
	}
	
	public static string CurrentMiniLoadLevelP {
		get {
			return PlayerPrefs.GetString("MiniLoadLevel");
		}
		set {
			PlayerPrefs.SetString("MiniLoadLevel", value);
		}
	}

	public static int CurrentStageP {
		get {
			// Defaults to 1 when never saved.
			return PlayerPrefs.GetInt("CurrentStage", 1);
		}
		set {
			PlayerPrefs.SetInt("CurrentStage", value);
		}
	}

	static void ChangeState(GameState newState) {
		// Same-state requests are ignored, so repeated calls cannot start a second wrap-up.
		if (State == newState) {
			return;
		}
		Debug.Log("Changing game state to "+newState);
		State = newState;
		switch (newState) {
		case GameState.StartLevel:
			CurrentLevel = Application.loadedLevelName;
			if (UnityEngine.Object.FindObjectOfType(typeof(CameraFlight)) == null) {
				DoFlightEnded();
				Debug.Log("No camera flight; proceeding to bot folding.");
			}
			break;
		case GameState.Playing:
			CurrentLevel = Application.loadedLevelName;
			break;
		case GameState.LevelEnding:
			Debug.Log("Level ending: "+LevelEndState);
			// Runs on the instance registered in Awake, so a controller must exist in the current
			// scene.
			TheController.StartCoroutine(TheController.DoWrapup());
			break;
		}
	}
	
	void Awake() {
		TheController = this;
		// Only filled here when nothing has set it yet.
		if (string.IsNullOrEmpty(CurrentLevel)) {
			CurrentLevel = Application.loadedLevelName;
		}
	}

	// Use this for initialization
	void Start () {
		// A level left in its intro leaves StartLevel behind, which would keep this one from starting.
		State = GameState.None;
		ChangeState(GameState.StartLevel);
	}

	void OnEnable() {
		// Paired with OnDisable so a disabled or destroyed controller is not left on the static
		// event.
		KeyEvents.OnKeyDown += OnKeyDown;
	}
	
	void OnDisable() {
		KeyEvents.OnKeyDown -= OnKeyDown;
	}

	void OnKeyDown(KeyEventArgs args) {
		Debug.Log("Key: "+args.Key);
	}

	void UnlockAllPlugins() {
		foreach(PluginKind kind in System.Enum.GetValues(typeof(PluginKind))) {
			PluginLookup.SetPluginAvailLevelP(kind, 3);
		}
	}
	
	IEnumerator DoWrapup() {
		// Waiting one frame lets the code that ended the level finish before the DisableOnEnd
		// objects are destroyed and the wrap-up object spawns.
		yield return null; // delay until after current frame
		foreach (var go in DisableOnEnd) {
			Destroy(go);
		}
		Instantiate(Wrapup);
	}

}
