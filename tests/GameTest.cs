// Each test starts a fresh game on the engine stand-in: no objects, empty PlayerPrefs kept in a
// file of its own, the build list (index 0 Main, a level's id is its index, then the other
// scenes), and no scene builders but those the test gives. Tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		EngineHost.Reset(PrefsPath);
		EngineHost.Scenes.Clear();
		EngineHost.BuildList.Clear();
		EngineHost.BuildList.Add("Main");
		for (int level = 1; level <= 64; level++) EngineHost.BuildList.Add("Level" + level);
		EngineHost.BuildList.AddRange(new[] { "Title", "Loading", "LoadingComics", "LoadingMini", "Comic1",
			"ChooseStage", "ChooseLevel", "ChooseBot", "PreScene", "Plugins", "Settings", "Credits", "Stats",
			"EndGame", "Purchase", "PurchaseGame", "Dev" });
	}

	public void Dispose()
	{
		EngineHost.Reset(null);
		File.Delete(PrefsPath);
	}

	// Restarts the game as a player would: objects gone, PlayerPrefs read back from the file.
	protected void Restart() { EngineHost.Reset(PrefsPath); }

	protected static T Make<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// The MouseEvents, KeyEvents and FontSelector objects that each scene holds.
	protected static void MakeInput()
	{
		Make<MouseEvents>("MouseEvents");
		Make<KeyEvents>("KeyEvents");
		Make<FontSelector>("FontSelector");
	}

	// A button as the scenes hold them: a pixel rectangle on a zero-scale object, with the font
	// that FontScaler swaps for the size that fits the screen, and the GUITexture that Button adds
	// in the editor (a dialog sets its buttons' look before their Awake).
	protected static Button MakeButton(string name, int row, GameObject parent = null)
	{
		Button button = Make<Button>(name, parent);
		button.gameObject.AddComponent<GUITexture>();
		button.transform.localScale = Vector3.zero;
		button.Font = (Font)Resources.Load("Fonts/Font32", typeof(Font));
		button.Caption = name;
		button.Location = new Rect(412, 700 - row * 60, 200, 50);
		return button;
	}

	// A mouse press and release in the middle of the button's rectangle on screen.
	protected static void Press(Component button)
	{
		Rect r = button.GetComponent<GUITexture>().GetScreenRect();
		EngineHost.Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	protected static void Scene(string name, Action build) { EngineHost.Scenes[name] = build; }
}
