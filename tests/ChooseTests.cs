// The bot on the main screen, choosing a bot, a stage and a level (tiles and carousel), loading
// and comics (jobs 7-12), then the rules they rest on: locks and unlocks, level order, the bot table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its scenes in code: the builder handed to Scene runs when EngineHost.Load names
/// that scene, which is how locals such as menu are filled in before the asserts read them.
/// </summary>
public class ChooseTests : GameTest
{
	/// <summary>
	/// These menu fields are static, so a value one test sets (SwivelToBotS = Tork, say) would
	/// carry into the next test unless it is reset here. xUnit makes a new instance for each test,
	/// so this runs before every one.
	/// </summary>
	public ChooseTests()
	{
		BotChooseMenu.SwivelToBotS = BotId.None;
		BotChooseMenu.ReturnLevelS = "Main";
	}

	// The frame a menu slides out before it leaves.
	static FrameSlider MakeFrame()
	{
		FrameSlider frame = Make<FrameSlider>("Frame");
		// The slider sits on the frame's own object and is wired into Slider, which the menus move
		// to slide the frame out.
		frame.Slider = frame.gameObject.AddComponent<MenuSlider>();
		return frame;
	}

	// A screen area on a zero-scale object, as the scenes lay out controls in pixels.
	static T MakeArea<T>(string name, Rect inset, GameObject parent = null) where T : Component
	{
		T area = Make<T>(name, parent);
		area.transform.localScale = Vector3.zero;
		// Reuses a GUITexture the object already has, or else adds one. pixelInset then holds the
		// area's rectangle in screen pixels.
		GUITexture texture = area.GetComponent<GUITexture>() ?? area.gameObject.AddComponent<GUITexture>();
		texture.pixelInset = inset;
		return area;
	}

	// A horizontal drag, a few pixels each frame, then the finger lifts.
	static void Drag(float x, float y, float toX)
	{
		// Drag(600, 350, 300) presses at x 600, then moves 30 pixels left each frame for ten
		// frames, so the last move lands exactly on 300. The release comes one frame later.
		EngineHost.MouseAt(x, y);
		EngineHost.MouseButton(0, true);
		EngineHost.Frame();
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.MouseAt(x + (toX - x) * i / 10, y);
			EngineHost.Frame();
		}
		EngineHost.MouseButton(0, false);
		EngineHost.Frame();
	}

	// A finished run of the level: its strokes and seconds become the level's bests.
	void RecordRun(int level, int strokes, float seconds)
	{
		// The level scene holds only a GameStats, which is all a recorded run needs.
		Scene("Level" + level, () => Make<GameStats>("GameStats"));
		EngineHost.Load("Level" + level);
		GameStats run = GameStats.TheGameStats;
		run.StartClock();
		for (int i = 0; i < strokes; i++) run.AddStroke();
		// The clock runs over game time between StartClock and StopClock. Later asserts read the
		// stored best through GetLevelTimeP rather than assuming it equals seconds.
		EngineHost.RunFor(seconds);
		run.StopClock();
		// Write stores the run, so its strokes and time become the level's bests that the tile and
		// PreScene texts show.
		run.Write();
	}

	[Fact]
	public void MainScreenShowsTheBotTapFoldsItAndButtonsLeadOn()
	{
		// Tork must be owned as well as current for the main screen to load him.
		GameStats.SetHasBotIdP(BotId.Tork, true);
		GameStats.CurrentBotIdP = (int)BotId.Tork;
		MainBotMenu menu = null;
		LoadBot bot = null;
		Scene("Main", () => {
			MakeInput();
			Camera cam = Make<Camera>("Camera");
			cam.transform.position = new Vector3(0, 0, -5);
			bot = Make<LoadBot>("Bot");
			BotAnimController anim = bot.gameObject.AddComponent<BotAnimController>();
			TapBotToFold tap = bot.gameObject.AddComponent<TapBotToFold>();
			tap.AnimController = anim;
			tap.ColliderButton = bot.gameObject.AddComponent<ColliderButton>();
			tap.ColliderButton.ViewCamera = cam;
			bot.gameObject.AddComponent<SphereCollider>();
			menu = Make<MainBotMenu>("BotMenu");
			menu.MusicSource = menu.gameObject.AddComponent<AudioSource>();
			menu.BtnPickBot = MakeButton("PickBot", 0, menu.gameObject);
			menu.BtnPurchase = MakeButton("Purchase", 1, menu.gameObject);
		});
		EngineHost.Load("Main");
		EngineHost.Frame();
		// Tork is bot 2, so the loaded prefab is a clone named Bot2(Clone). It sits between the
		// LoadBot and the model in bot.Bot.
		Assert.Equal("Bot2(Clone)", bot.Bot.transform.parent.name);
		Assert.Same(bot.transform, bot.Bot.transform.parent.parent);
		BotAnimController controller = bot.GetComponent<BotAnimController>();

		// Tork turns a little as he folds into his ball, and back as he unfolds: by a tap, or by himself.
		EngineHost.Click(512, 384);
		EngineHost.RunFor(1.2f);
		Assert.False(controller.IsIdleEnabled);
		// Folded, the model has turned to 355 degrees about y, which is five degrees back from its
		// start.
		Assert.Equal(355f, bot.Bot.transform.localEulerAngles.y, 2);
		EngineHost.Click(512, 384);
		EngineHost.RunFor(1.2f);
		Assert.True(controller.IsIdleEnabled);
		// The modulo turns an angle read back as 360 into 0, so a full return counts as zero.
		Assert.Equal(0f, bot.Bot.transform.localEulerAngles.y % 360f, 2);
		// The third tap folds him again and no tap follows. He is still folded after 2.5 seconds
		// and has unfolded on his own after 1.5 more.
		EngineHost.Click(512, 384);
		EngineHost.RunFor(2.5f);
		Assert.False(controller.IsIdleEnabled);
		EngineHost.RunFor(1.5f);
		Assert.True(controller.IsIdleEnabled);

		Press(menu.BtnPickBot);
		EngineHost.RunFor(0.5f);
		Assert.Equal("ChooseBot", Application.loadedLevelName);
		// The bot chooser is told to come back to Main.
		Assert.Equal("Main", BotChooseMenu.ReturnLevelS);
		foreach (bool demo in new[] { false, true })
		{
			GameStats.IsDemo = demo;
			EngineHost.Load("Main");
			EngineHost.Frame();
			Press(menu.BtnPurchase);
			EngineHost.RunFor(0.5f);
			// Cleared straight after the press and before the asserts, so a failing assert can't
			// leave the static demo flag on for other tests.
			GameStats.IsDemo = false;
			Assert.Equal(demo ? "PurchaseGame" : "Purchase", Application.loadedLevelName);
			// Purchase's return level is an index, and it is 0 whether or not the game is a demo.
			Assert.Equal(0, PurchaseMenu.ReturnLevelS);
		}
		// Any error logged during the test, even one that didn't stop it, fails it here.
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Set by BuildChooseBot's scene builder each time ChooseBot loads, and read by the test after
	/// the load.
	/// </summary>
	BotChooseMenu _chooser;

	// The ChooseBot scene: Orbit, Tork and Tess a third of a turn apart on the carousel, the camera
	// in front of it, and the twirl area across the middle of the screen.
	void BuildChooseBot()
	{
		Scene("ChooseBot", () => {
			MakeInput();
			_chooser = Make<BotChooseMenu>("BotChooseMenu");
			_chooser.ThingsToDisable = new GameObject[0];
			_chooser.FrameSlider = MakeFrame();
			_chooser.MusicSource = _chooser.gameObject.AddComponent<AudioSource>();
			_chooser.DoneButton = MakeButton("Done", 0, _chooser.gameObject);
			_chooser.CancelButton = MakeButton("Cancel", 1, _chooser.gameObject);
			_chooser.Carousel = new GameObject("Carousel");
			_chooser.LevelChooseCamera = Make<Camera>("Camera");
			_chooser.LevelChooseCamera.transform.position = new Vector3(0, 0, -5);
			GameObject crate = EngineHost.Prefab(() => new GameObject("Crate"));
			_chooser.BotButtons = new BotButton3d[3];
			for (int i = 0; i < 3; i++)
			{
				BotButton3d button = Make<BotButton3d>("Bot" + (i + 1), _chooser.Carousel);
				button.BotNum = i + 1;
				button.RobotCratePrefab = crate;
				// Bot i stands i × 120 degrees round the carousel, two units out. Bot1 is at (0,
				// 0, -2), nearest the camera at z -5. Bot2 is turned 120 degrees to about (-1.73,
				// 0, 1).
				button.transform.localRotation = Quaternion.Euler(0, i * 120, 0);
				button.transform.localPosition = button.transform.localRotation * new Vector3(0, 0, -2);
				button.AnimController = Make<BotAnimController>("Robot", button.gameObject);
				// The animation controller sits on a child named Robot and takes that child as the
				// robot it moves.
				button.AnimController.Robot = button.AnimController.gameObject;
				_chooser.BotButtons[i] = button;
			}
			_chooser.TwirlControl = MakeArea<TwirlControl>("Twirl", new Rect(0, 200, 900, 300));
			_chooser.TwirlControl.ThingToTwirl = _chooser.Carousel;
			// The notches match the bots' angles, so a twirl settles with one bot facing the
			// camera.
			_chooser.TwirlControl.Notches = new[] { 0f, 120f, 240f };
			_chooser.BotName = Make<GUIText>("Name");
			_chooser.BotDesc = new[] { Make<GUIText>("Desc1"), Make<GUIText>("Desc2") };
			_chooser.BotBio = new[] { Make<GUIText>("Bio1"), Make<GUIText>("Bio2"), Make<GUIText>("Bio3") };
		});
	}

	// The carousel turned on by a third, to the bot after the one in front.
	static void SpinToNextBot()
	{
		// A 300-pixel drag to the left, then two seconds for the carousel to settle on a notch. In
		// these tests this turns Tork (Bot2) to Orbit (Bot1), and Orbit round to Tess.
		Drag(600, 350, 300);
		EngineHost.RunFor(2f);
	}

	[Fact]
	public void ChooseBotFromALockedBotSpinToAnOwnedOneDoneSetsItAndClearsSlotsItLacks()
	{
		// Tess is owned and Tork is not. Steering sits in slot 0 at level 1 and Jump in slot 2 at
		// level 2, so choosing a bot can show which of these plugin slots it keeps.
		GameStats.SetHasBotIdP(BotId.Tess, true);
		GameStats.CurrentBotIdP = (int)BotId.Tess;
		PluginLookup.SetPluginSlotP(PluginKind.Steering, 0);
		PluginLookup.SetPluginActiveLevelP(PluginKind.Steering, 1);
		PluginLookup.SetPluginSlotP(PluginKind.Jump, 2);
		PluginLookup.SetPluginActiveLevelP(PluginKind.Jump, 2);
		// The chooser opens on Tork, a bot not owned.
		BotChooseMenu.SwivelToBotS = BotId.Tork;
		BuildChooseBot();
		EngineHost.Load("ChooseBot");
		EngineHost.Frame();
		Assert.Equal("Tork", _chooser.BotName.text);
		// For a locked bot the first two bio lines show its unlock message instead of its bio.
		Assert.Equal(BotsInfo.GetInfo(2).UnlockMessage.Take(2), _chooser.BotBio.Take(2).Select(t => t.text));
		Assert.False(_chooser.DoneButton.ButtonEnabled);
		Press(_chooser.DoneButton);
		EngineHost.RunFor(0.5f);
		// Done is disabled for a locked bot, so pressing it leaves the scene as it is.
		Assert.Equal("ChooseBot", Application.loadedLevelName);

		SpinToNextBot();
		Assert.Equal("Orbit", _chooser.BotName.text);
		Assert.Equal(BotsInfo.GetInfo(1).Bio[0], _chooser.BotBio[0].text);
		Assert.True(_chooser.DoneButton.ButtonEnabled);
		Press(_chooser.DoneButton);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal((int)BotId.Orbit, GameStats.CurrentBotIdP);
		// Orbit keeps the Steering slot and level but loses Jump, which becomes slot -1 at level
		// 0.
		Assert.Equal(0, PluginLookup.GetPluginSlotP(PluginKind.Steering));
		Assert.Equal(1, PluginLookup.GetPluginActiveLevelP(PluginKind.Steering));
		Assert.Equal(-1, PluginLookup.GetPluginSlotP(PluginKind.Jump));
		Assert.Equal(0, PluginLookup.GetPluginActiveLevelP(PluginKind.Jump));

		// Cancel leaves the bot as it was.
		EngineHost.Load("ChooseBot");
		EngineHost.Frame();
		SpinToNextBot();
		Assert.Equal("Tess", _chooser.BotName.text);
		Press(_chooser.CancelButton);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal((int)BotId.Orbit, GameStats.CurrentBotIdP);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ChooseStageEnablesUnlockedStagesWithTheirTitlesAndLeadsOn()
	{
		// Stage 2 is unlocked here; stage 1 is open from the start, as the lock test checks.
		LockSettings.SetStageUnlockedP(2);
		StageChooseMenu menu = null;
		Scene("ChooseStage", () => {
			MakeInput();
			menu = Make<StageChooseMenu>("StageChooseMenu");
			menu.FrameSlider = MakeFrame();
			menu.StageButtons = new Button[3];
			for (int i = 0; i < 3; i++)
			{
				menu.StageButtons[i] = MakeButton("Stage" + (i + 1), i, menu.gameObject);
				StageTag tag = menu.StageButtons[i].gameObject.AddComponent<StageTag>();
				tag.Stage = i + 1;
				tag.Caption = Make<GUIText>("Title" + (i + 1));
			}
			menu.Main = MakeButton("Main", 4, menu.gameObject);
			menu.Plugins = MakeButton("Plugins", 5, menu.gameObject);
		});
		EngineHost.Load("ChooseStage");
		EngineHost.Frame();
		Assert.Equal(new[] { true, true, false }, menu.StageButtons.Select(b => b.ButtonEnabled));
		Assert.Equal(new[] { "Launch Bay", "Engine Rooms", "Hazard Deck" },
			menu.StageButtons.Select(b => b.GetComponent<StageTag>().Caption.text));
		Press(menu.StageButtons[2]);
		EngineHost.RunFor(0.5f);
		// Stage 3 is locked, so its disabled button leads nowhere.
		Assert.Equal("ChooseStage", Application.loadedLevelName);
		Press(menu.StageButtons[1]);
		EngineHost.RunFor(0.5f);
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
		Assert.Equal(2, GameStateController.CurrentStageP);

		EngineHost.Load("ChooseStage");
		Press(menu.Main);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		EngineHost.Load("ChooseStage");
		Press(menu.Plugins);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Plugins", Application.loadedLevelName);
		// Plugins is given the build index of ChooseStage, so its Done comes back here.
		Assert.Equal(EngineHost.BuildList.IndexOf("ChooseStage"), PluginsMainMenu.ReturnLevelS);
		Assert.Empty(EngineHost.Errors);
	}

	// A level tile as the ChooseLevel scene's prefab holds it: picture and caption, texts, medal
	// caps, the tap areas (picture: close, below it: open) and the drawer of mode buttons and Play.
	static GameObject MakeTile()
	{
		LevelButton2d tile = Make<LevelButton2d>("Tile");
		tile.gameObject.AddComponent<GUITexture>();
		tile.gameObject.AddComponent<GUIText>();
		GameObject t = tile.gameObject;
		tile.ImageMask = Make<GUITexture>("Mask", t);
		tile.BestStrokes = Make<GUIText>("BestStrokes", t);
		tile.BestTime = Make<GUIText>("BestTime", t);
		tile.BestScore = Make<GUIText>("BestScore", t);
		tile.Par = Make<GUIText>("Par", t);
		tile.Par.text = "Par";
		tile.CapStrokesPar = Make<GUITexture>("CapSp", t);
		tile.CapStrokesAttack = Make<GUITexture>("CapSa", t);
		tile.CapTimeAttack = Make<GUITexture>("CapTa", t);
		// Twelve separate textures, so Assert.Same can tell exactly which medal a cap shows.
		Texture2D[] medals = Enumerable.Range(0, 12).Select(i => new Texture2D(1, 1)).ToArray();
		tile.MedalSpBlack = medals[0]; tile.MedalSpBronze = medals[1]; tile.MedalSpSilver = medals[2]; tile.MedalSpGold = medals[3];
		tile.MedalSaBlack = medals[4]; tile.MedalSaBronze = medals[5]; tile.MedalSaSilver = medals[6]; tile.MedalSaGold = medals[7];
		tile.MedalTaBlack = medals[8]; tile.MedalTaBronze = medals[9]; tile.MedalTaSilver = medals[10]; tile.MedalTaGold = medals[11];
		// The open area covers the picture, from 0 to 80 pixels up. The close area is the 60
		// pixels below it.
		tile.TapToSlideUp = MakeArea<TapArea>("TapUp", new Rect(-100, 0, 200, 80), t);
		tile.TapToSlideDown = MakeArea<TapArea>("TapDown", new Rect(-100, -60, 200, 60), t);
		tile.Slider = Make<MenuSlider>("Drawer", t);
		tile.Slider.LerpMode = MenuSlider.LerpType.MaxAtEnd;
		tile.SlideAmount = new Vector3(0, -0.1f, 0);
		GameObject d = tile.Slider.gameObject;
		tile.BtnStrokesPar = MakeButton("StrokesPar", 0, d);
		tile.BtnStrokesAttack = MakeButton("StrokesAttack", 0, d);
		tile.BtnTimeAttack = MakeButton("TimeAttack", 0, d);
		tile.BtnPlay = MakeButton("Play", 0, d);
		Button[] buttons = { tile.BtnStrokesPar, tile.BtnStrokesAttack, tile.BtnTimeAttack, tile.BtnPlay };
		for (int i = 0; i < 4; i++)
		{
			buttons[i].IsCheckbox = i < 3;
			// The three mode buttons form a row at y -120, at x -120, -40 and 40. i % 3 puts Play
			// at x -120 again, on its own row at y -170. Only the mode buttons are checkboxes.
			buttons[i].Location = new Rect(-120 + (i % 3) * 80, i < 3 ? -120 : -170, 70, 40);
		}
		return t;
	}

	[Fact]
	public void ChooseLevelShowsTheStageTilesSlideOneOpenPickAModeAndPlay()
	{
		// Level 1 gets a best of 3 strokes, taken over 1.5 seconds.
		RecordRun(1, 3, 1.5f);
		GameStats.SetPreviousBestMedal(1, ScoreMode.StrokesPar, (int)MedalLevel.Gold);
		// Level 1 is open up to TimeAttack, and so in all three modes. Level 2 is open only in
		// StrokesPar, and level 3 not at all.
		LockSettings.SetLevelModeUnlockedP(1, ScoreMode.TimeAttack);
		LockSettings.SetLevelModeUnlockedP(2, ScoreMode.StrokesPar);
		GameStats.CurrentLevelIdP = 2;
		GameStateController.CurrentStageP = 1;
		LevelChoose2dMenu menu = null;
		Scene("ChooseLevel", () => {
			MakeInput();
			menu = Make<LevelChoose2dMenu>("LevelChooseMenu");
			menu.ThingsToDisable = new GameObject[0];
			menu.FrameSlider = MakeFrame();
			menu.CancelButton = MakeButton("Cancel", 0, menu.gameObject);
			menu.PluginsUseButton = MakeButton("Plugins", 1, menu.gameObject);
			menu.StageCaption = Make<GUIText>("StageCaption");
			GameObject strip = new GameObject("Strip");
			// The strip's centre is at x 0.5, where the current level's tile ends up.
			strip.transform.position = new Vector3(0.5f, 0.5f, 0);
			menu.Carousel = new GameObject("Carousel");
			menu.Carousel.transform.parent = strip.transform;
			menu.TwiddleControl = MakeArea<TwiddleControl>("Twiddle", new Rect(0, 470, 1024, 120));
			menu.TwiddleControl.ThingToTwiddle = menu.Carousel;
			menu.LevelButton2dPrefab = EngineHost.Prefab(MakeTile);
		});
		EngineHost.Load("ChooseLevel");
		EngineHost.Frame();
		Assert.Equal("Launch Bay", menu.StageCaption.text);
		LevelButton2d[] tiles = menu.Carousel.GetComponentsInFamily<LevelButton2d>().ToArray();
		// Stage 1 holds levels 1 to 9, one tile each, in order.
		Assert.Equal(Enumerable.Range(1, 9), tiles.Select(t => t.LevelId));
		LevelButton2d one = tiles[0], two = tiles[1], three = tiles[2];
		Assert.Equal("1: First Shot", one.Caption.text);
		// "Par" is the template text, with level 1's par added to it. A level with no recorded run
		// shows " --".
		Assert.Equal(new[] { "Par 2", " 3", " --" }, new[] { one.Par.text, one.BestStrokes.text, two.BestStrokes.text });
		Assert.Equal(GameStats.GetLevelTimeP(FLB.Best, 1).ToString("f2"), one.BestTime.text.Trim());
		Assert.Same(one.MedalSpGold, one.CapStrokesPar.texture);
		Assert.Same(one.MedalSaBlack, one.CapStrokesAttack.texture);
		// Only level 3, which has no unlocked mode, shows its lock mask.
		Assert.Equal(new[] { false, false, true }, tiles.Take(3).Select(t => t.ImageMask.gameObject.active));
		Assert.Equal(0.5f, two.transform.position.x, 3);

		// The tile in the middle opens by itself, with the modes its level has unlocked.
		EngineHost.RunFor(3f);
		// CurrentT 1 means the drawer has slid fully open.
		Assert.Equal(1f, two.Slider.CurrentT);
		Assert.Equal(new[] { true, false, false },
			new[] { two.BtnStrokesPar, two.BtnStrokesAttack, two.BtnTimeAttack }.Select(b => b.ButtonEnabled));

		// A locked tile doesn't open; a tap below the first one's picture slides it to the middle, in
		// the slide's time at eight frames a second too, and open.
		Press(three.TapToSlideDown);
		EngineHost.RunFor(1f);
		Assert.Equal(0f, three.Slider.CurrentT);
		Press(one.TapToSlideDown);
		// The second argument sets the frame step to 0.125 seconds, eight frames a second, so the
		// slide must also reach its end with coarse frames.
		EngineHost.RunFor(0.8f, 0.125f);
		Assert.Equal(0.5f, one.transform.position.x, 3);
		EngineHost.RunFor(0.7f);
		// With tile one open, tile two's drawer has closed again.
		Assert.Equal(0f, two.Slider.CurrentT);
		Assert.True(one.BtnTimeAttack.ButtonEnabled);
		Press(one.BtnTimeAttack);
		Press(one.BtnPlay);
		EngineHost.RunFor(1f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(1, GameStats.CurrentLevelIdP);
		// The mode picked on the tile is stored for the level before Play moves on to Loading.
		Assert.Equal(ScoreMode.TimeAttack, GameStats.GetScoreModeP(1));

		EngineHost.Load("ChooseLevel");
		Press(menu.CancelButton);
		EngineHost.RunFor(0.5f);
		Assert.Equal("ChooseStage", Application.loadedLevelName);
		EngineHost.Load("ChooseLevel");
		Press(menu.PluginsUseButton);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Plugins", Application.loadedLevelName);
		Assert.Equal(EngineHost.BuildList.IndexOf("ChooseLevel"), PluginsMainMenu.ReturnLevelS);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LevelCarouselTwirlToALevelDoneShowsItBeforePlayThenPlayOrMain()
	{
		// Level 2 gets a best of 4 strokes over 2 seconds, a bronze StrokesPar medal and
		// TimeAttack as its stored mode.
		RecordRun(2, 4, 2f);
		GameStats.SetPreviousBestMedal(2, ScoreMode.StrokesPar, (int)MedalLevel.Bronze);
		GameStats.SetScoreModeP(2, ScoreMode.TimeAttack);
		GameStats.CurrentLevelIdP = 1;
		LevelChooseMenu menu = null;
		Scene("ChooseLevel", () => {
			MakeInput();
			menu = Make<LevelChooseMenu>("LevelChooseMenu");
			menu.ThingsToDisable = new GameObject[0];
			menu.DoneButton = MakeButton("Done", 0, menu.gameObject);
			menu.CancelButton = MakeButton("Cancel", 1, menu.gameObject);
			menu.PluginsUseButton = MakeButton("Plugins", 2, menu.gameObject);
			menu.ButtonInfos = Enumerable.Range(1, 4).Select(n => new LevelButtonInfo { LevelNum = n }).ToArray();
			menu.LevelChooseCamera = Make<Camera>("Camera");
			menu.Carousel = new GameObject("Carousel");
			menu.TwirlControl = MakeArea<TwirlControl>("Twirl", new Rect(0, 200, 1024, 300));
			menu.TwirlControl.ThingToTwirl = menu.Carousel;
			menu.LevelButton3dPrefab = EngineHost.Prefab(() => {
				LevelButton3d button = Make<LevelButton3d>("LevelButton");
				button.gameObject.AddComponent<MeshRenderer>();
				button.gameObject.AddComponent<ColliderButton>();
				Make<TextMesh>("Title", button.gameObject).gameObject.AddComponent<MeshRenderer>();
				return button.gameObject;
			});
		});
		PreLevelMenu pre = null;
		PlayModeButtons modes = null;
		GUITexture pic = null;
		Scene("PreScene", () => {
			MakeInput();
			pre = Make<PreLevelMenu>("PreLevelMenu");
			pre.PlayButton = MakeButton("Play", 0, pre.gameObject);
			pre.MainButton = MakeButton("Main", 1, pre.gameObject);
			pre.Title = Make<GUIText>("Title");
			pre.Best = Make<GUIText>("Best");
			// The template takes the best strokes as {0} and the best time as {1}.
			pre.Best.text = "Best: {0} strokes, {1} s";
			modes = Make<PlayModeButtons>("Modes");
			modes.BtnStrokesPar = MakeButton("StrokesPar", 3, modes.gameObject);
			modes.BtnStrokesAtk = MakeButton("StrokesAttack", 4, modes.gameObject);
			modes.BtnTimeAtk = MakeButton("TimeAttack", 5, modes.gameObject);
			pic = Make<GUITexture>("LevelPic");
			pic.gameObject.AddComponent<LevelPic>();
		});
		EngineHost.Load("ChooseLevel");
		EngineHost.Frame();
		Assert.Equal(new[] { "First Shot", "Aim Again" }, menu.Carousel.GetComponentsInFamily<TextMesh>().Take(2).Select(t => t.text));
		// A 256-pixel drag, which in this scene moves the carousel on to level 2.
		Drag(600, 350, 344);
		EngineHost.RunFor(2f);
		Press(menu.DoneButton);
		EngineHost.Frame();
		Assert.Equal("PreScene", Application.loadedLevelName);
		Assert.Equal(2, GameStats.CurrentLevelIdP);
		EngineHost.Frame();
		Assert.Equal("Aim Again", pre.Title.text);
		Assert.Equal("Best: 4 strokes, " + GameStats.GetLevelTimeP(FLB.Best, 2).ToString("f2") + " s", pre.Best.text);
		// The stub Resources caches each file's object, so the same texture instance comes back
		// and Assert.Same can compare them.
		Assert.Same(Resources.Load("LevelImages/Level2"), pic.texture);
		// The mode buttons start from the stored mode, TimeAttack.
		Assert.Equal(new[] { false, false, true }, new[] { modes.BtnStrokesPar, modes.BtnStrokesAtk, modes.BtnTimeAtk }.Select(b => b.ButtonOn));
		Press(modes.BtnStrokesAtk);
		Assert.Equal(ScoreMode.StrokesAttack, GameStats.GetScoreModeP(2));
		Press(pre.PlayButton);
		// Here Play loads the level straight away, with no frames run.
		Assert.Equal("Level2", Application.loadedLevelName);

		EngineHost.Load("PreScene");
		Press(pre.MainButton);
		Assert.Equal("Main", Application.loadedLevelName);
		EngineHost.Load("ChooseLevel");
		Press(menu.CancelButton);
		Assert.Equal("Main", Application.loadedLevelName);
		// Plugins' Done comes back here, not to the level a pause menu last went from.
		PluginsMainMenu.ReturnLevelS = 2;
		EngineHost.Load("ChooseLevel");
		Press(menu.PluginsUseButton);
		Assert.Equal("Plugins", Application.loadedLevelName);
		Assert.Equal(EngineHost.BuildList.IndexOf("ChooseLevel"), PluginsMainMenu.ReturnLevelS);
		Assert.Empty(EngineHost.Errors);
	}

	// The persistent Achievements object, with the comic's achievement set up.
	static void MakeAchievements()
	{
		Achievements achievements = Make<Achievements>("Achievements");
		// Every public AchievementID[] field gets an empty array so that none is left null. Comics
		// then gets the one entry this test needs.
		foreach (var field in typeof(Achievements).GetFields().Where(f => f.FieldType == typeof(AchievementID[])))
			field.SetValue(achievements, new AchievementID[0]);
		achievements.Comics = new[] { new AchievementID { Type = AchievementTypes.Comic_1_Stowed, AndroidID = "comic1" } };
	}

	[Fact]
	public void LoadingLoadsTheLevelByIdWithProgressAndAComicRecordsItsAchievementThenGoesOn()
	{
		GameStats.CurrentLevelIdP = 5;
		Loading loading = null;
		Scene("Loading", () => {
			loading = Make<Loading>("Loading");
			loading.LoadingBar = Make<AlphaCutout>("Bar", loading.gameObject);
			loading.LoadingBar.gameObject.AddComponent<MeshRenderer>();
			loading.ProgressPercent = Make<GUIText>("Percent", loading.gameObject);
			loading.ProgressButtonHolder = new GameObject("Holder");
			loading.ProgressButtonHolder.transform.parent = loading.transform;
		});
		EngineHost.Load("Loading");
		// After two frames the percentage reads 90 and the holder has turned to -275 × 0.9 + 2 =
		// -245.5 degrees, which eulerAngles reports as 114.5.
		EngineHost.Frames(2);
		Assert.Equal("90%", loading.ProgressPercent.text);
		Assert.Equal(-275f * 0.9f + 2f + 360f, loading.ProgressButtonHolder.transform.eulerAngles.z, 2);
		Assert.Equal("Level5", Application.loadedLevelName);
		EngineHost.Frames(2);
		Assert.Equal("100%", loading.ProgressPercent.text);
		// The Loading object compares equal to null once the level load has finished, because it
		// has been destroyed.
		Assert.True(loading == null);

		// A number is loaded as that Level scene, and any other name, such as Stats, as a scene of
		// that name.
		GameStateController.CurrentMiniLoadLevelP = "7";
		Scene("LoadingMini", () => Make<LoadingMini>("LoadingMini"));
		EngineHost.Load("LoadingMini");
		EngineHost.Frames(3);
		Assert.Equal("Level7", Application.loadedLevelName);
		GameStateController.CurrentMiniLoadLevelP = "Stats";
		EngineHost.Load("LoadingMini");
		EngineHost.Frames(3);
		Assert.Equal("Stats", Application.loadedLevelName);

		// The comic: loaded through LoadingComics, its achievement recorded; a double tap zooms in, the next out.
		Scene("Main", MakeAchievements);
		// Main is loaded first so the Achievements object exists before the comic records its
		// achievement.
		EngineHost.Load("Main");
		ComicsMenu comic = null;
		Camera cam = null;
		Scene("LoadingComics", () => Make<LoadingComics>("LoadingComics"));
		Scene("Comic1", () => {
			MakeInput();
			comic = Make<ComicsMenu>("ComicsMenu");
			comic.DoneButton = MakeButton("Done", 0, comic.gameObject);
			comic.Achievement = AchievementTypes.Comic_1_Stowed;
			cam = Make<Camera>("ComicsCamera");
			cam.gameObject.AddComponent<doubleTapZoom>();
		});
		GameStateController.PostComicLevelP = "1";
		GameStateController.LoadComicScene("Comic1");
		EngineHost.Frames(5);
		Assert.Equal("Comic1", Application.loadedLevelName);
		// The comic's AndroidID is reported to the play services, and a PlayerPrefs flag named
		// after the achievement type is set.
		Assert.Contains("comic1", Prime31.PlayGameServices.UnlockedAchievements);
		Assert.NotEqual(0, PlayerPrefs.GetInt("Achieved_Comic_1_Stowed"));
		foreach (float fov in new[] { 33f, 60f })
		{
			// The final 2 is the tap count. The first double tap zooms the camera to 33 degrees
			// and the second takes it back to 60.
			EngineHost.Touch(0, TouchPhase.Began, new Vector2(100, 100), 2);
			EngineHost.Frame();
			EngineHost.Touch(0, TouchPhase.Ended, new Vector2(100, 100), 2);
			EngineHost.Frame();
			Assert.Equal(fov, cam.fieldOfView);
		}
		Press(comic.DoneButton);
		Assert.Equal("Loading", Application.loadedLevelName);
		// PostComicLevelP "1" sends Done through Loading with level 1 as the current level.
		Assert.Equal(1, GameStats.CurrentLevelIdP);
		GameStateController.PostComicLevelP = "ChooseStage";
		EngineHost.Load("Comic1");
		Press(comic.DoneButton);
		Assert.Equal("ChooseStage", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LocksUnlockModesUpToTheOneSetNeverLowerAndStagesUpToTheLastPlayStage()
	{
		LockSettings.SetLevelModeUnlockedP(3, ScoreMode.StrokesAttack);
		// Setting a lower mode after a higher one leaves the higher one in force.
		LockSettings.SetLevelModeUnlockedP(3, ScoreMode.StrokesPar);
		Assert.Equal(new[] { true, true, false }, new[] { ScoreMode.StrokesPar, ScoreMode.StrokesAttack, ScoreMode.TimeAttack }
			.Select(mode => LockSettings.IsLevelModeUnlocked(3, mode)));
		LockSettings.SetLevelLockedP(3);
		Assert.False(LockSettings.IsLevelModeUnlocked(3, ScoreMode.StrokesPar));

		// Stage 1 and stage -1 count as unlocked without being set.
		Assert.True(LockSettings.IsStageUnlocked(1) && LockSettings.IsStageUnlocked(-1));
		Assert.False(LockSettings.IsStageUnlocked(2));
		foreach (int stage in new[] { 2, 5, 6 }) LockSettings.SetStageUnlockedP(stage);
		// Stage 6 stays locked because it lies past MaxPlayStage, which is 5 in the full game.
		Assert.Equal(new[] { true, true, false }, new[] { 2, 5, 6 }.Select(LockSettings.IsStageUnlocked));
		LockSettings.SetStageLockedP(2);
		Assert.False(LockSettings.IsStageUnlocked(2));

		// A campaign level unlocked is no hidden level; the first hidden one also frees Tork.
		LockSettings.SetLevelModeUnlockedP(35, ScoreMode.StrokesPar);
		Assert.Equal(0, LockSettings.UnlockedHiddenLevelCount);
		Assert.False(GameStats.GetHasBotIdP(BotId.Tork));
		LockSettings.SetLevelModeUnlockedP(52, ScoreMode.StrokesPar);
		Assert.Equal(1, LockSettings.UnlockedHiddenLevelCount);
		Assert.True(GameStats.GetHasBotIdP(BotId.Tork));
	}

	[Fact]
	public void NextLevelFollowsItsStageThenTheNextUpToTheBonusStageEndAndInTheDemoItsTwoStages()
	{
		int[] Next(int level)
		{
			int nextLevel, nextStage;
			bool more = LevelsInfo.GetNextLevel(level, out nextLevel, out nextStage);
			// A third element, -1, marks the end of the order, where GetNextLevel returns false.
			return more ? new[] { nextLevel, nextStage } : new[] { nextLevel, nextStage, -1 };
		}
		Assert.Equal(new[] { 2, 1 }, Next(1));
		Assert.Equal(new[] { 10, 2 }, Next(9));
		// After level 35 comes level 51 in the bonus stage, and after 64 comes level 50 in stage
		// 5. Level 50 is last, so it gives zeros.
		Assert.Equal(new[] { 51, LevelsInfo.BonusStage }, Next(35));
		Assert.Equal(new[] { 50, 5 }, Next(64));
		Assert.Equal(new[] { 0, 0, -1 }, Next(50));

		// The demo's list: DemoControl reloads the levels; its last stage ends the order and bounds the stages.
		Scene("Title", () => Make<DemoControl>("Demo"));
		// The finally block clears the demo flag and rebuilds the full level list, so later tests
		// see the whole game even if an assert here fails.
		try
		{
			EngineHost.Load("Title");
			Assert.Equal(2, LevelsInfo.MaxPlayStage);
			Assert.Equal(new[] { 10, 2 }, Next(9));
			// Level 18 ends the demo's order, and stage 3 can't be unlocked because the demo has
			// only two stages.
			Assert.Equal(new[] { 0, 0, -1 }, Next(18));
			LockSettings.SetStageUnlockedP(3);
			Assert.False(LockSettings.IsStageUnlocked(3));
		}
		finally
		{
			GameStats.IsDemo = false;
			LevelsInfo.Initialize();
		}
		Assert.Equal(5, LevelsInfo.MaxPlayStage);
		Assert.True(LockSettings.IsStageUnlocked(3));
	}

	[Fact]
	public void TheBotTableKeepsUnlockLinesOnlyUnderTheIdOfABotItHolds()
	{
		// The files BotsInfo reads at its first use, in a fresh load of the game: a blank and a
		// stray line before the first id, and the id of a bot whose line failed to parse.
		string dir = Directory.CreateTempSubdirectory().FullName, resources = EngineHost.ResourcesPath;
		// "5,Zed" is the line that fails to parse, so id 5 names no bot the table holds.
		File.WriteAllText(Path.Combine(dir, "Bots.txt"), "1,Orbit,2,Steady\n5,Zed");
		File.WriteAllText(Path.Combine(dir, "BotBio_1.txt"), "Bio");
		File.WriteAllText(Path.Combine(dir, "BotUnlockMessages.txt"), "\nStray\n5\nZed is locked.\n1\nOrbit is locked.");
		EngineHost.ResourcesPath = dir;
		try
		{
			// A new collectible load context loads the game's assembly again, so this BotsInfo has
			// fresh statics and reads the files above. Its result is used through dynamic because
			// its types aren't the test's own BotsInfo types.
			Type bots = new AssemblyLoadContext(null, true).LoadFromAssemblyPath(typeof(BotsInfo).Assembly.Location).GetType("BotsInfo");
			dynamic orbit = bots.GetMethod("GetInfo").Invoke(null, new object[] { 1 });
			// Only Orbit's line survives. The blank line, "Stray" and Zed's message are all
			// dropped.
			Assert.Equal(new[] { "Orbit is locked." }, (List<string>)orbit.UnlockMessage);
		}
		finally
		{
			// The game's resource folder is restored and the temporary folder removed even when
			// the assert fails.
			EngineHost.ResourcesPath = resources;
			Directory.Delete(dir, true);
		}
	}
}
