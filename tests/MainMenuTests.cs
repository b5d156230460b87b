/*
 * Drives the front-end menus through a scripted engine host. Each test hands Scene a builder for a
 * named scene, loads that scene, presses buttons, keys or the mouse, and lets frames or seconds
 * pass. It then checks the loaded level name, which objects are active and the saved game values.
 * Builders store the components they make in fields, so BuildMain or BuildSettings must be called
 * before their scenes are loaded and pressed. Most tests end by requiring an empty host error
 * list, so anything the host records as an error fails the test.
 */
using System;
using Prime31;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
	/// <summary>
	/// Filled in by BuildMain's scene builder and null until a Main scene has been built; the tests
	/// press and inspect the menus through these fields.
	/// </summary>
	MainMenu _main;
	OptionsMenu _options;
	ModalDialog _dialog;
	LoadBot _bot;

	// The Main scene: the main menu, the options panel it opens (hidden), the New Game dialog
	// (hidden) and the bot shown beside the menus.
	void BuildMain()
	{
		Scene("Main", () => {
			MakeInput();
			GameObject menus = new GameObject("Menus");
			_main = Make<MainMenu>("MainMenu", menus);
			_main.IntroComics = "Comic1";
			// The menu slider and music source live on the shared Menus object, and the options
			// menu below is given the very same two.
			_main.SlidingMenu = menus.AddComponent<MenuSlider>();
			_main.MusicSource = menus.AddComponent<AudioSource>();
			GameObject m = _main.gameObject;
			_main.BtnPlay = MakeButton("Play", 0, m);
			_main.BtnLevels = MakeButton("Levels", 1, m);
			_main.BtnOptions = MakeButton("Options", 2, m);
			_main.BtnPlugins = MakeButton("Plugins", 3, m);
			_main.BtnQuit = MakeButton("Quit", 4, m);
			_main.BtnUnlock = MakeButton("Unlock", 5, m);
			_main.BtnUnlockBots = MakeButton("UnlockBots", 6, m);
			// As a checkbox, the unlock-bots button switches on and off, which the first test uses
			// for two presses in a row.
			_main.BtnUnlockBots.IsCheckbox = true;

			_options = Make<OptionsMenu>("OptionsMenu", menus);
			_options.SlidingMenu = _main.SlidingMenu;
			_options.MusicSource = _main.MusicSource;
			// Listing the main menu's object here is what the first test relies on when it expects
			// the main menu to be inactive once options are open.
			_options.ThingsToDisable = new[] { m };
			GameObject o = _options.gameObject;
			_options.BtnNewGame = MakeButton("NewGame", 0, o);
			_options.BtnSettings = MakeButton("Settings", 1, o);
			_options.BtnCredits = MakeButton("Credits", 2, o);
			_options.BtnStats = MakeButton("Stats", 3, o);
			_options.BtnBack = MakeButton("Back", 4, o);
			// The main menu reaches the options panel through this object, and the panel starts
			// inactive, so it can only appear by pressing Options.
			_main.OptionsMenu = o;
			o.SetActive(false);

			// The dialog is built apart from Menus and starts hidden; New Game shows it, and Ok,
			// Cancel or the Return and Escape keys close it.
			_dialog = Make<ModalDialog>("NewGameDialog");
			_dialog.ButtonOk = MakeButton("Ok", 8, _dialog.gameObject);
			_dialog.ButtonCancel = MakeButton("Cancel", 9, _dialog.gameObject);
			_dialog.gameObject.SetActive(false);
			_options.NewGameDialog = _dialog;

			// The options menu holds the bot so that New Game can hide it while the dialog shows
			// and show it again afterwards.
			_bot = Make<LoadBot>("Bot");
			_bot.gameObject.AddComponent<BotAnimController>();
			_options.Bot = _bot;
		});
	}

	/// <summary>
	/// Loads Main and runs a single frame, so the scene has had one update before the caller
	/// presses anything; tests call it again to start from a fresh menu.
	/// </summary>
	void LoadMain()
	{
		EngineHost.Load("Main");
		EngineHost.Frame();
	}

	/// <summary>
	/// Presses Options and lets a second pass before the caller checks the panel or presses its
	/// buttons.
	/// </summary>
	void OpenOptions()
	{
		Press(_main.BtnOptions);
		EngineHost.RunFor(1f);
	}

	// A press of OptionsMenu's Google button, drawn by OnGUI at the bottom right.
	static void PressGoogleButton()
	{
		// The click lands at 90% of the width and 5% of the height from the bottom; on a 1280×720
		// screen that is (1152, 36).
		EngineHost.Click(Screen.width * 0.9f, Screen.height * 0.05f);
	}

	/// <summary>
	/// Presses the mouse at the centre of the thumb's screen rect, moves to toX on the same row,
	/// then releases. A frame follows each step, so the press, the move and the release land in
	/// separate frames.
	/// </summary>
	static void Drag(Component thumb, float toX)
	{
		Rect r = thumb.GetComponent<GUITexture>().GetScreenRect();
		float y = r.y + r.height / 2;
		EngineHost.MouseAt(r.x + r.width / 2, y);
		EngineHost.MouseButton(0, true);
		EngineHost.Frame();
		EngineHost.MouseAt(toX, y);
		EngineHost.Frame();
		EngineHost.MouseButton(0, false);
		EngineHost.Frame();
	}

	/// <summary>
	/// Walks every main menu button, reloading Main before each check that leaves the scene.
	/// </summary>
	[Fact]
	public void MainMenuPlaysIntroComicFirstThenCampaignLevelAndButtonsLeadOn()
	{
		BuildMain();
		LoadMain();
		// With no campaign level set by this test, Play is expected to go through the comic
		// loader: LoadingComics, the menu's IntroComics name, and level 1 queued after the comic.
		Press(_main.BtnPlay);
		EngineHost.RunFor(1f);
		Assert.Equal("LoadingComics", Application.loadedLevelName);
		Assert.Equal("Comic1", GameStateController.ComicLevelP);
		Assert.Equal("1", GameStateController.PostComicLevelP);
		Assert.Equal(1, GameStats.CurrentLevelIdP);

		// Once the campaign has reached level 12, Play skips the comic, loads the Loading scene
		// for level 12 and sets stage 2.
		GameStats.CampaignLevelIdP = 12;
		LoadMain();
		Press(_main.BtnPlay);
		EngineHost.RunFor(1f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(12, GameStats.CurrentLevelIdP);
		Assert.Equal(2, GameStateController.CurrentStageP);

		// Each entry reads its field through a lambda, so the button is looked up after LoadMain
		// rather than when the array is built.
		var buttons = new (Func<Button>, string)[] {
			(() => _main.BtnLevels, "ChooseStage"), (() => _main.BtnPlugins, "Plugins"), (() => _main.BtnUnlock, "Dev") };
		foreach (var (button, scene) in buttons)
		{
			LoadMain();
			Press(button());
			EngineHost.RunFor(1f);
			Assert.Equal(scene, Application.loadedLevelName);
		}

		LoadMain();
		// No time runs between the presses. The first grants Tork and Tess with the just-got-Tess
		// flag, the second takes all three back, and Orbit stays owned throughout.
		Press(_main.BtnUnlockBots);
		Assert.True(GameStats.GetHasBotIdP(BotId.Tork) && GameStats.GetHasBotIdP(BotId.Tess) && GameStats.JustGotTessP);
		Press(_main.BtnUnlockBots);
		Assert.False(GameStats.GetHasBotIdP(BotId.Tork) || GameStats.GetHasBotIdP(BotId.Tess) || GameStats.JustGotTessP);
		Assert.True(GameStats.GetHasBotIdP(BotId.Orbit));

		// Options opens without a reload, right after the checkbox presses; the scene stays Main
		// because options is a panel, not a level.
		OpenOptions();
		Assert.True(_options.gameObject.activeInHierarchy);
		Assert.False(_main.gameObject.activeInHierarchy);
		Assert.Equal("Main", Application.loadedLevelName);

		LoadMain();
		// Quit is checked only through the host's QuitRequested flag, with no time run after the
		// press.
		Press(_main.BtnQuit);
		Assert.True(EngineHost.QuitRequested);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Covers the options panel: New Game with its dialog, the Google button, Back, and the three
	/// buttons that change scene.
	/// </summary>
	[Fact]
	public void OptionsNewGameAsksThenWipesProgressAndResetsBot()
	{
		// Progress is stored before the scene is built, so the bot can be seen showing Tess on
		// load and the wipe below has values to undo.
		GameStats.CurrentBotIdP = (int)BotId.Tess;
		GameStats.SetHasBotIdP(BotId.Tess, true);
		GameStats.CoinsP = 300;
		GameStats.CampaignLevelIdP = 12;
		LockSettings.SetStageUnlockedP(2);
		BuildMain();
		LoadMain();
		Assert.Equal((int)BotId.Tess, _bot.BotId);
		OpenOptions();
		// Half a second after New Game only the dialog has appeared: the bot is hidden and the
		// coins are still 300.
		Press(_options.BtnNewGame);
		EngineHost.RunFor(0.5f);
		Assert.True(_dialog.gameObject.activeInHierarchy);
		Assert.False(_bot.gameObject.activeInHierarchy);
		Assert.Equal(300, GameStats.CoinsP);

		// Ok is expected to wipe the coins, set the campaign level back to 1, and remove Tess and
		// the stage 2 unlock. It also puts Orbit back as both the stored bot and the shown bot.
		Press(_dialog.ButtonOk);
		EngineHost.RunFor(0.5f);
		Assert.False(_dialog.gameObject.activeInHierarchy);
		Assert.True(_bot.gameObject.activeInHierarchy);
		Assert.Equal(0, GameStats.CoinsP);
		Assert.Equal(1, GameStats.CampaignLevelIdP);
		Assert.False(GameStats.GetHasBotIdP(BotId.Tess));
		Assert.False(LockSettings.IsStageUnlocked(2));
		Assert.Equal((int)BotId.Orbit, GameStats.CurrentBotIdP);
		Assert.Equal((int)BotId.Orbit, _bot.BotId);

		// With SignInAnswer set, each press of the Google button must flip the signed-in state, so
		// the check holds whichever state it starts from.
		PlayGameServices.SignInAnswer = true;
		bool signedIn = PlayGameServices.isSignedIn();
		PressGoogleButton();
		Assert.NotEqual(signedIn, PlayGameServices.isSignedIn());
		PressGoogleButton();
		Assert.Equal(signedIn, PlayGameServices.isSignedIn());

		// Back reverses OpenOptions: the options panel is hidden and the main menu is active
		// again.
		Press(_options.BtnBack);
		EngineHost.RunFor(1f);
		Assert.False(_options.gameObject.activeInHierarchy);
		Assert.True(_main.gameObject.activeInHierarchy);

		var buttons = new (Func<Button>, string)[] {
			(() => _options.BtnSettings, "Settings"), (() => _options.BtnCredits, "Credits"), (() => _options.BtnStats, "Stats") };
		foreach (var (button, scene) in buttons)
		{
			LoadMain();
			OpenOptions();
			Press(button());
			EngineHost.RunFor(1f);
			Assert.Equal(scene, Application.loadedLevelName);
		}

		// A dialog set not to slide opens again in its place after a Cancel.
		LoadMain();
		// DoSlide is cleared after the load, so it acts on this scene's dialog. No time runs after
		// the second New Game press, so a zero local position shows the dialog reopened at once.
		_dialog.DoSlide = false;
		OpenOptions();
		Press(_options.BtnNewGame);
		Press(_dialog.ButtonCancel);
		EngineHost.RunFor(0.5f);
		Press(_options.BtnNewGame);
		Assert.Equal(Vector3.zero, _dialog.transform.localPosition);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Set by BuildSettings's builders; the sound settings test also reuses _music for its own Main
	/// scene.
	/// </summary>
	SettingsMenu _settings;
	AudioSource _music;

	// The Settings scene, and a Main scene that holds just its music and listener setting.
	void BuildSettings()
	{
		Scene("Settings", () => {
			MakeInput();
			_settings = Make<SettingsMenu>("SettingsMenu");
			GameObject s = _settings.gameObject;
			_settings.ButtonMute = MakeButton("Mute", 0, s);
			_settings.ButtonMute.IsCheckbox = true;
			_settings.ButtonMain = MakeButton("Main", 1, s);
			_settings.ButtonPlugins = MakeButton("Plugins", 2, s);
			// Sound and Music sit at viewport heights 0.4 and 0.3, on separate rows.
			_settings.SoundSlider = MakeSlider("Sound", 0.4f);
			_settings.MusicSlider = MakeSlider("Music", 0.3f);
			// The frame lies on a raised panel and rises from a unit below into its place.
			GameObject panel = new GameObject("Panel");
			panel.transform.position = new Vector3(0f, 0.2f, 0f);
			_settings.FrameSlider = Make<FrameSlider>("Frame", panel);
			_settings.FrameSlider.Slider = _settings.FrameSlider.gameObject.AddComponent<MenuSlider>();
			_settings.FrameSlider.Slider.LerpMode = MenuSlider.LerpType.MaxAtEnd;
		});
		Scene("Main", () => {
			// This Main holds only music and a listener setting, enough to check the mute once
			// Settings hands back to Main.
			_music = Make<AudioSource>("Music");
			_music.volume = 0.8f;
			_music.gameObject.AddComponent<MusicPlay>().muzak = new[] { new AudioClip { length = 60f } };
			Make<ListenerSetting>("Listener");
		});
	}

	// A slider from 0 at 30% of the screen's width to 1 at 70%, its thumb in front of its track.
	static SliderWThumb MakeSlider(string name, float y)
	{
		SliderWThumb slider = Make<SliderWThumb>(name);
		// With zero scale, the GUITexture's size comes from its pixel inset alone: the track is
		// 440×20 pixels centred on the transform, and the thumb is 32×32.
		slider.transform.position = new Vector3(0.5f, y, 0f);
		slider.transform.localScale = Vector3.zero;
		slider.gameObject.AddComponent<GUITexture>().pixelInset = new Rect(-220, -10, 440, 20);
		slider.Thumb = Make<SliderThumb>(name + "Thumb");
		slider.Thumb.transform.position = new Vector3(0.3f, y, 1f);
		slider.Thumb.transform.localScale = Vector3.zero;
		slider.Thumb.gameObject.AddComponent<GUITexture>().pixelInset = new Rect(-16, -16, 32, 32);
		// The ends lie at viewport x 0.3 and 0.7 with ValueB 1. A thumb at x 0.5 therefore reads
		// (0.5−0.3)/0.4 = 0.5, and one at 0.4 reads 0.25, as the settings test expects.
		slider.LocalPosA = new Vector2(0.3f, y);
		slider.LocalPosB = new Vector2(0.7f, y);
		slider.ValueB = 1f;
		return slider;
	}

	[Fact]
	public void SettingsSaveSlidersAndMuteForTheMusicAndListener()
	{
		// Mute is cleared first so that the first press of the checkbox turns it on.
		SoundSettings.MutedP = false;
		BuildSettings();
		EngineHost.Load("Settings");
		EngineHost.RunFor(1f);
		// After one second the frame is expected at world y 0, down from the raised panel's 0.2.
		Assert.Equal(0f, _settings.FrameSlider.transform.position.y, 3);
		// The drags end at 50% and 40% of the screen width, which the slider's 0.3 to 0.7 span
		// turns into 0.5 and 0.25.
		Drag(_settings.SoundSlider.Thumb, Screen.width * 0.5f);
		Drag(_settings.MusicSlider.Thumb, Screen.width * 0.4f);
		Assert.Equal(0.5f, SoundSettings.SoundsLoudness, 3);
		Assert.Equal(0.25f, SoundSettings.MusicLoudness, 3);
		Press(_settings.ButtonMute);
		Assert.True(SoundSettings.Muted);

		// Back in Main with mute on, the music source must be muted and the listener volume 0.
		Press(_settings.ButtonMain);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(_music.mute);
		Assert.Equal(0f, AudioListener.volume);

		// After Restart the values are read straight from PlayerPrefs under SoundsVolume,
		// MusicVolume and Muted. The reloaded Settings scene must then show them on its controls.
		Restart();
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundsVolume"), 3);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"), 3);
		Assert.Equal(1, PlayerPrefs.GetInt("Muted"));
		EngineHost.Load("Settings");
		EngineHost.Frame();
		Assert.True(_settings.ButtonMute.ButtonOn);
		Assert.Equal(0.5f, _settings.SoundSlider.Value, 3);
		Press(_settings.ButtonMute);
		Assert.False(SoundSettings.Muted);
		Press(_settings.ButtonPlugins);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Plugins", Application.loadedLevelName);
		// The plugins screen stores the Settings scene's build index as the level to return to.
		Assert.Equal(EngineHost.BuildList.IndexOf("Settings"), PluginsMainMenu.ReturnLevelS);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Builds small Credits and EndGame scenes in place. Done is checked with no time run after it,
	/// while the end screen's buttons get half a second.
	/// </summary>
	[Fact]
	public void CreditsShowTextAndEndScreenLeadsToMainOrCredits()
	{
		GUIText credits = null, end = null;
		CreditsMenu creditsMenu = null;
		EndGameMenu endMenu = null;
		Scene("Credits", () => {
			MakeInput();
			credits = Make<Credits>("Credits").GetComponent<GUIText>();
			creditsMenu = Make<CreditsMenu>("CreditsMenu");
			creditsMenu.DoneButton = MakeButton("Done", 0, creditsMenu.gameObject);
		});
		Scene("EndGame", () => {
			MakeInput();
			end = Make<GUIText>("EndText");
			end.gameObject.AddComponent<EndGame>();
			endMenu = Make<EndGameMenu>("EndGameMenu");
			endMenu.MainButton = MakeButton("Main", 0, endMenu.gameObject);
			endMenu.CreditsButton = MakeButton("Credits", 1, endMenu.gameObject);
		});
		EngineHost.Load("Credits");
		EngineHost.Frame();
		Assert.StartsWith("Executive Producers", credits.text);
		Press(creditsMenu.DoneButton);
		Assert.Equal("Main", Application.loadedLevelName);

		EngineHost.Load("EndGame");
		EngineHost.Frame();
		Assert.Contains("Nice job!", end.text);
		Press(endMenu.CreditsButton);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Credits", Application.loadedLevelName);
		EngineHost.Load("EndGame");
		Press(endMenu.MainButton);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StatsShowARowPerLevelWithMedalBestsAndPar()
	{
		// A Level3 run of 4 strokes over about 2.5 s is written, and a silver best is recorded for
		// level 3 in strokes-par mode. Both happen before Restart, and the Stats page must then
		// read them back.
		Scene("Level3", () => Make<GameStats>("GameStats"));
		EngineHost.Load("Level3");
		GameStats run = GameStats.TheGameStats;
		run.StartClock();
		for (int i = 0; i < 4; i++) run.AddStroke();
		EngineHost.RunFor(2.5f);
		run.StopClock();
		run.Write();
		GameStats.SetPreviousBestMedal(3, ScoreMode.StrokesPar, (int)MedalLevel.Silver);
		Restart();

		StatsPage page = null;
		Scene("Stats", () => {
			page = Make<StatsPage>("StatsPage");
			// Four medal textures: level 1, never played, shows Medals[0], and level 3's silver
			// shows Medals[2].
			page.Medals = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
			// The page is expected to produce one StatsRow per level, MaxLevel in all, each laid
			// out like SampleRow with its five parts.
			page.SampleRow = Make<StatsRow>("Row", new GameObject("Table"));
			GameObject row = page.SampleRow.gameObject;
			page.SampleRow.Level = Make<GUIText>("Level", row);
			page.SampleRow.Medal = Make<GUITexture>("Medal", row);
			page.SampleRow.BestTime = Make<GUIText>("BestTime", row);
			page.SampleRow.BestStrokes = Make<GUIText>("BestStrokes", row);
			page.SampleRow.Par = Make<GUIText>("Par", row);
		});
		EngineHost.Load("Stats");
		EngineHost.Frames(2);
		StatsRow[] rows = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(StatsRow)), o => (StatsRow)o);
		Assert.Equal(LevelsInfo.MaxLevel, rows.Length);
		StatsRow first = Array.Find(rows, r => r.Level.text == "1");
		// An unplayed level shows '--' for time and strokes but still shows its par, 2 for level
		// 1.
		Assert.Equal(new[] { "--", "--", "2" }, new[] { first.BestTime.text, first.BestStrokes.text, first.Par.text });
		Assert.Same(page.Medals[0], first.Medal.texture);
		StatsRow third = Array.Find(rows, r => r.Level.text == "3");
		// Level 3 shows the saved clock with two decimals, its 4 strokes and a par of 3.
		Assert.Equal(new[] { GameStats.LevelTimeS.ToString("f2"), "4", "3" }, new[] { third.BestTime.text, third.BestStrokes.text, third.Par.text });
		Assert.Same(page.Medals[2], third.Medal.texture);
		// Rows run down the screen in level order, so level 3 lies below level 1.
		Assert.True(third.transform.localPosition.y < first.transform.localPosition.y);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SoundSettingsSetListenerVolumeAndFadeMusicIn()
	{
		SoundSettings.MutedP = false;
		// Expected results: a listener volume of 0.25 for sounds at 0.5, and a music volume of 0.8
		// × 0.36 = 0.288 for music at 0.6 on the source's base of 0.8.
		SoundSettings.SoundsLoudnessP = 0.5f;
		SoundSettings.MusicLoudnessP = 0.6f;
		AudioSource silent = null;
		Scene("Main", () => {
			_music = Make<AudioSource>("Music");
			_music.volume = 0.8f;
			_music.gameObject.AddComponent<MusicPlay>().muzak = new[] { new AudioClip { length = 60f } };
			silent = Make<AudioSource>("NoMusic");
			silent.gameObject.AddComponent<MusicPlay>().muzak = new AudioClip[0];
			Make<ListenerSetting>("Listener");
		});
		EngineHost.Load("Main");
		EngineHost.Frame();
		Assert.Equal(0.25f, AudioListener.volume, 3);
		// Because the music source ignores the listener volume, the sounds level does not also
		// scale it; a MusicPlay with no clips mutes its own source.
		Assert.True(_music.isPlaying && _music.ignoreListenerVolume && !_music.mute);
		Assert.True(silent.mute);
		// After 2 s the fade is still under way, between 0.01 and 0.278; by 4 s it reaches 0.288.
		EngineHost.RunFor(2f);
		Assert.InRange(_music.volume, 0.01f, 0.8f * 0.36f - 0.01f);
		EngineHost.RunFor(2f);
		Assert.Equal(0.8f * 0.36f, _music.volume, 3);

		// With Muted stored before the reload, the listener volume is 0 and the music is muted.
		SoundSettings.MutedP = true;
		EngineHost.Load("Main");
		EngineHost.Frame();
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(_music.mute);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EscapeQuitsMainMenuAndReturnOrEscapePressDialogOkOrCancel()
	{
		// Coins are set so the two key presses can be told apart: Escape keeps them and Return
		// wipes them.
		GameStats.CoinsP = 300;
		BuildMain();
		LoadMain();
		OpenOptions();
		Press(_options.BtnNewGame);
		EngineHost.RunFor(0.5f);
		// Escape on the open dialog acts as Cancel and does not ask to quit.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFor(0.5f);
		Assert.False(_dialog.gameObject.activeInHierarchy);
		Assert.Equal(300, GameStats.CoinsP);
		Assert.False(EngineHost.QuitRequested);

		Press(_options.BtnNewGame);
		EngineHost.RunFor(0.5f);
		// Return on the dialog acts as Ok, so the coins drop to 0.
		EngineHost.PressKey(KeyCode.Return);
		EngineHost.RunFor(0.5f);
		Assert.False(_dialog.gameObject.activeInHierarchy);
		Assert.Equal(0, GameStats.CoinsP);

		Press(_options.BtnBack);
		EngineHost.RunFor(1f);
		// With only the main menu showing, Escape requests quit, and the scene stays Main.
		EngineHost.PressKey(KeyCode.Escape);
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
