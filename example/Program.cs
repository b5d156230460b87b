// The example: does the engine's part on the stand-in (screen, PlayerPrefs file, build list,
// the objects of the title and main menu scenes, frames, a press of Play) and prints what the
// game does: each scene it loads and what it keeps in PlayerPrefs.
//   dotnet run --project example            the title fades into the main menu
//   dotnet run --project example -- play    then presses Play and shows where that leads
using System;
using System.IO;
using UnityEngine;

static class Program
{
	/// <summary>
	/// BuildMain sets _play and Main reads it only when "play" is passed; BuildTitle sets
	/// _titleImage, which is read on every tenth frame of the Title scene.
	/// </summary>
	static Button _play;
	static GUITexture _titleImage;

	static void Main(string[] args)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "game-example-prefs.txt");
		EngineHost.Reset(prefs);
		EngineHost.BuildList.Add("Main");
		// The build order makes Main index 0 and LevelN index N (Level3 is index 3), so a level's
		// build index equals its level id; Title comes right after, at 65.
		for (int level = 1; level <= 64; level++) EngineHost.BuildList.Add("Level" + level);
		EngineHost.BuildList.AddRange(new[] { "Title", "Loading", "LoadingComics", "LoadingMini", "Comic1" });
		EngineHost.Scenes["Title"] = BuildTitle;
		EngineHost.Scenes["Main"] = BuildMain;

		EngineHost.Load("Title");
		Console.WriteLine("Scene: Title");
		// Ten seconds at 30 frames each allows up to 300 frames for the title to hand over to the
		// next scene.
		RunUntilSceneChanges(10f);
		ShowPrefs(prefs);
		if (args.Length > 0 && args[0] == "play")
		{
			// The click lands at the centre of the Play button's screen rectangle.
			Rect r = _play.GetComponent<GUITexture>().GetScreenRect();
			Console.WriteLine("Pressing Play");
			EngineHost.Click(r.x + r.width / 2, r.y + r.height / 2);
			RunUntilSceneChanges(10f);
			ShowPrefs(prefs);
		}
	}

	static void RunUntilSceneChanges(float seconds)
	{
		string scene = Application.loadedLevelName;
		// The loop ends at the frame limit or as soon as the loaded scene's name differs from the
		// one seen at the start.
		for (int frame = 0; frame < seconds * 30 && Application.loadedLevelName == scene; frame++)
		{
			EngineHost.Frame();
			if (scene == "Title" && frame % 10 == 0) Console.WriteLine("  title image alpha " + _titleImage.color.a.ToString("0.00"));
		}
		Console.WriteLine("Scene: " + Application.loadedLevelName + " (build index " + Application.loadedLevel + ") after " + Time.time.ToString("0.0") + " s");
		foreach (string error in EngineHost.Errors) Console.WriteLine("Script error: " + error);
		// Clearing the errors means the next call prints only the errors raised after this one.
		EngineHost.Errors.Clear();
	}

	static void ShowPrefs(string path)
	{
		// Saving first writes values set since the last write to the file, so the lines read back
		// match the current PlayerPrefs.
		PlayerPrefs.Save();
		Console.WriteLine("PlayerPrefs:");
		if (!File.Exists(path)) Console.WriteLine("  (none yet)");
		else foreach (string line in File.ReadAllLines(path)) Console.WriteLine("  " + line.Replace('\t', ' '));
	}

	static void BuildInput()
	{
		new GameObject("MouseEvents").AddComponent<MouseEvents>();
		new GameObject("KeyEvents").AddComponent<KeyEvents>();
		new GameObject("FontSelector").AddComponent<FontSelector>();
	}

	static void BuildTitle()
	{
		BuildInput();
		GameObject image = new GameObject("TitleImage");
		image.transform.position = new Vector3(0.5f, 0.5f, 0f);
		// With a zero scale, pixelInset alone sizes the texture: 1024 by 768 pixels, centred on
		// the screen point (0.5, 0.5).
		image.transform.localScale = Vector3.zero;
		GUITexture texture = image.AddComponent<GUITexture>();
		texture.pixelInset = new Rect(-512, -384, 1024, 768);
		image.AddComponent<Title>().ImageFaded = _titleImage = texture;
	}

	static void BuildMain()
	{
		BuildInput();
		GameObject menu = new GameObject("MainMenu");
		MainMenu main = menu.AddComponent<MainMenu>();
		main.IntroComics = "Comic1";
		main.SlidingMenu = menu.AddComponent<MenuSlider>();
		main.MusicSource = menu.AddComponent<AudioSource>();
		main.OptionsMenu = new GameObject("OptionsMenu");
		// The options menu starts hidden.
		main.OptionsMenu.SetActive(false);
		main.BtnPlay = _play = MakeButton(menu, "Play", 0);
		main.BtnLevels = MakeButton(menu, "Levels", 1);
		main.BtnOptions = MakeButton(menu, "Options", 2);
		main.BtnPlugins = MakeButton(menu, "Plugins", 3);
		main.BtnQuit = MakeButton(menu, "Quit", 4);
	}

	static Button MakeButton(GameObject menu, string caption, int row)
	{
		GameObject go = new GameObject("Btn" + caption);
		go.transform.parent = menu.transform;
		go.transform.localScale = Vector3.zero;
		Button button = go.AddComponent<Button>();
		button.Font = (Font)Resources.Load("Fonts/Font32", typeof(Font));
		button.Caption = caption;
		// Rows are 80 pixels apart: row 0 is at y 500 and row 4 at y 180, with 20 pixels between
		// the 60-pixel buttons.
		button.Location = new Rect(412, 500 - row * 80, 200, 60);
		return button;
	}
}
