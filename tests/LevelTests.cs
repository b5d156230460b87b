// A level as its scene holds it (camera, ball with its bot, hole, HUD, controller and the wrap-up
// prefab) and the PostScene after it, played as a player would: the level's start, a shot, the
// ball in the hole, the rating and the results. Level 3 (stage 1, par 3) is played, off the
// tutorial's level.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test registers scene builders with Scene, loads them through EngineHost and drives frames,
/// clicks and touches. IDisposable is implemented again explicitly, so disposing through the
/// interface runs this class's Dispose first, and that one then calls the base Dispose.
/// </summary>
public class LevelTests : GameTest, IDisposable
{
	/// <summary>
	/// A const, so it can also be passed in the InlineData attributes below, which accept only
	/// constants.
	/// </summary>
	const int Id = 3;
	/// <summary>
	/// Set as EngineHost.Log in the constructor. NoErrors searches the collected text for
	/// "Exception".
	/// </summary>
	readonly System.IO.StringWriter _log = new System.IO.StringWriter();

	// What a test looks at and acts on in the level.
	class Level
	{
		/// <summary>
		/// These fields are set inside the scene builder, so they stay null until EngineHost.Load
		/// runs that builder.
		/// </summary>
		public Camera Camera;
		public Ball Ball;
		public InTheHole Hole;
		public BotAnimController Bot;
		public GUIText Score, ScoreCaption, Strokes, Par, Timer;
	}

	// What the level holds beyond the plain one: a ball, its bot, the hole and the HUD.
	class Parts
	{
		/// <summary>
		/// Fold defaults to true, so a plain new Parts() gives a level with a bot but no intro
		/// flight, camera track or marks.
		/// </summary>
		public bool Flight, Fold = true, Track, Marks;
		public WinStyle Win = WinStyle.Normal;
	}

	/// <summary>
	/// Runs after the GameTest constructor, so PostScene is appended after Dev and comes last in
	/// the build list.
	/// </summary>
	public LevelTests()
	{
		EngineHost.BuildList.Add("PostScene");
		EngineHost.Log = _log;
		// Makes level 3 the current level for every test; Finish overwrites this with the level it
		// is given.
		GameStats.CurrentLevelIdP = Id;
	}

	// What the results hand on to the next screen, put back for the tests that come after these.
	void IDisposable.Dispose()
	{
		// The statics are restored before the base Dispose resets the engine, so the next test
		// starts from these values.
		BotChooseMenu.SwivelToBotS = BotId.None;
		BotChooseMenu.ReturnLevelS = "Main";
		WinScreen.FinishedLevelS = false;
		EngineHost.Log = null;
		Dispose();
	}

	/// <summary>
	/// MakeButton's row layout is replaced by an explicit 150 by 50 pixel rectangle at (x, y).
	/// </summary>
	static Button Btn(string name, GameObject parent, float x, float y)
	{
		Button button = MakeButton(name, 0, parent);
		button.Location = new Rect(x, y, 150, 50);
		return button;
	}

	/// <summary>
	/// Calling this again replaces the builder under the same scene name, because Scene assigns by
	/// key; the later tests rely on that when they reload a rebuilt level.
	/// </summary>
	Level BuildLevel(Parts parts)
	{
		Level level = new Level();
		Scene("Level" + Id, () => {
			MakeInput();
			// A single LongRoll plugin with two power levels.
			Make<PluginDatas>("PluginDatas").Datas = new[] {
				new PluginData { Kind = PluginKind.LongRoll, PowerLevels = new[] { 1f, 1.5f } } };
			Make<GameStats>("GameStats");
			// Only the Tess style gets an Achievements object. Each of its public AchievementID[]
			// fields is filled with an empty array through reflection, and fields of other types
			// are left unset.
			if (parts.Win == WinStyle.Tess)
			{
				Achievements achievements = Make<Achievements>("Achievements");
				foreach (var field in typeof(Achievements).GetFields())
					if (field.FieldType == typeof(AchievementID[])) field.SetValue(achievements, new AchievementID[0]);
			}

			// The ball on its tee, its model and the bot that folds into it.
			Ball ball = level.Ball = Make<Ball>("Ball");
			// The ball is kinematic on its tee. The hole test later checks that it is kinematic
			// again once the ball is in.
			ball.GetComponent<Rigidbody>().isKinematic = true;
			ball.gameObject.AddComponent<SphereCollider>();
			ball.Sound = ball.gameObject.AddComponent<AudioSource>();
			ball.gameObject.AddComponent<TrailRenderer>();
			ball.Trails = new[] { new Texture2D(1, 1) };
			// The model is a child of the ball, so it moves with the ball.
			ball.BallMesh = Make<LoadBall>("BallModel", ball.gameObject).gameObject;
			BallHit hit = ball.gameObject.AddComponent<BallHit>();
			hit.AccelerationPerSecond = 100;
			// EngineHost.Prefab receives a factory that makes a fresh HitPointer object holding a
			// LineRenderer.
			hit.HitPointerPrefab = EngineHost.Prefab(() => new GameObject("HitPointer").AddComponent<LineRenderer>().gameObject);
			if (parts.Fold)
			{
				// The bot hangs under BotFold, which in turn is a child of the ball.
				level.Bot = Make<BotAnimController>("Bot", Make<BotFold>("BotFold", ball.gameObject).gameObject);
				level.Bot.gameObject.AddComponent<LoadBot>();
			}

			// The hole, 10 ahead and down where a straight shot drops, in its tube.
			GameObject green = new GameObject("Green");
			InTheHole hole = level.Hole = Make<InTheHole>("Hole", green);
			// The hole is 10 ahead of the tee and 1.5 below it. ShootIntoTheHole's straight drag
			// is expected to land the ball here.
			hole.transform.position = new Vector3(0, -1.5f, 10);
			hole.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			hole.gameObject.AddComponent<AudioSource>();
			hole.WinStyle = parts.Win;
			hole.NormalHoleEffects = new GameObject("NormalHoleEffects");
			hole.MadeItEffects = new GameObject("MadeItEffects");
			hole.TeeTube = new GameObject("TeeTube");
			hole.TeeTube.transform.parent = green.transform;
			hole.SpecialCameraLookAt = new GameObject("LookAt").transform;
			hole.SpecialCameraLookFrom = new GameObject("LookFrom").transform;
			// EachWinStylePlays checks that in the Tess style the camera ends at this point, (5,
			// 5, 5).
			hole.SpecialCameraLookFrom.position = new Vector3(5, 5, 5);
			// Only the Tess style has a comic. EachWinStylePlays expects ComicLevelP to be
			// "Comic1" afterwards.
			hole.SpecialWinComics = parts.Win == WinStyle.Tess ? "Comic1" : null;

			// The gameplay camera, behind and above the ball, and its intro flight down to there.
			Camera camera = level.Camera = Make<Camera>("Camera");
			camera.gameObject.tag = "MainCamera";
			// The camera's resting place. The first test checks the camera is exactly here once a
			// click ends the intro.
			camera.transform.position = new Vector3(0, 3, -3);
			camera.gameObject.AddComponent<MainCam>();
			camera.gameObject.AddComponent<CameraBallFollow>();
			camera.gameObject.AddComponent<CameraShake>();
			if (parts.Flight)
			{
				CameraFlight flight = Make<CameraFlight>("CameraFlight");
				// The flight starts at y = 20, so one second in, the camera is still above y = 5.
				Make<Waypoint>("From", flight.gameObject).transform.position = new Vector3(0, 20, 20);
				Waypoint to = Make<Waypoint>("To", flight.gameObject);
				to.transform.position = new Vector3(0, 3, -3);
				// The last waypoint is set at a time of 3.
				to.Debug_Time = 3;
			}
			if (parts.Marks)
			{
				// The look-at mark is (12, 0, 10) and the start mark is (2, 0, 0). Their
				// difference, (10, 0, 10), gives the facing (1, 0, 1).normalized that the first
				// test checks.
				CameraWaypoints marks = Make<CameraWaypoints>("CameraWaypoints");
				marks.BallStart = new GameObject("BallStart").transform;
				marks.BallStart.position = new Vector3(2, 0, 0);
				marks.CameraLookAt = new GameObject("CameraLookAt").transform;
				marks.CameraLookAt.position = new Vector3(12, 0, 10);
			}
			if (parts.Track)
			{
				// The two track points both lie at x = -5 and run from z = -20 to z = 20, so the
				// camera can only be placed near that line.
				CameraTrack track = Make<CameraTrack>("CameraTrack");
				track.Path = new[] { new GameObject("Track0"), new GameObject("Track1") };
				track.Path[0].transform.position = new Vector3(-5, 6, -20);
				track.Path[1].transform.position = new Vector3(-5, 6, 20);
			}

			// The HUD.
			HitGaugeAC gauge = Make<HitGaugeAC>("HitGauge");
			gauge.HitGaugeDisplay = gauge.gameObject.AddComponent<AlphaCutout>();
			gauge.gameObject.AddComponent<MeshRenderer>();
			Make<GUITexture>("HitReticle").gameObject.AddComponent<HitReticle>();
			level.Score = Make<GUIText>("Score");
			level.ScoreCaption = Make<GUIText>("ScoreCaption");
			// ScoreDisplay is given its caption object; the shot test checks that the caption
			// reads "Score".
			level.Score.gameObject.AddComponent<ScoreDisplay>().Caption = level.ScoreCaption;
			level.Strokes = Make<GUIText>("Strokes");
			level.Strokes.gameObject.AddComponent<StrokesDisplay>().Caption = Make<GUIText>("StrokesCaption");
			level.Par = Make<GUIText>("Par");
			level.Par.gameObject.AddComponent<SetPar>().ParCaption = Make<GUIText>("ParCaption");
			level.Timer = Make<GUIText>("Timer");
			level.Timer.gameObject.AddComponent<TimerDisplay>();

			// The controller, and the rating dialog that it makes when the level ends.
			GameStateController controller = Make<GameStateController>("GameStateController");
			// The Score object is in the list to disable on end. That is why
			// GameObject.Find("Score"), which finds only active objects, returns null once the
			// level is ending.
			controller.DisableOnEnd = new[] { level.Score.gameObject };
			// The wrap-up prefab holds a GameWrapup root, a ratings dialog, a radio group of five
			// checkbox buttons, an OK button and a thanks text.
			controller.Wrapup = EngineHost.Prefab(() => {
				GameObject wrapup = new GameObject("Wrapup");
				wrapup.AddComponent<GameWrapup>();
				RatingsDlg ratings = Make<RatingsDlg>("RatingsDlg", wrapup);
				RadioButtonGroup group = ratings.RatingGroup = Make<RadioButtonGroup>("RatingGroup", wrapup);
				group.ButtonsControlled = new GameObject[5];
				for (int i = 0; i < 5; i++)
				{
					// Buttons sit at x = 100, 260, 420, 580 and 740, all at y = 400; for example,
					// "Rating4" is i = 3, at x = 580.
					Button rating = Btn("Rating" + (i + 1), wrapup, 100 + i * 160, 400);
					rating.IsCheckbox = true;
					group.ButtonsControlled[i] = rating.gameObject;
				}
				ratings.OkButton = Btn("RatingOk", wrapup, 437, 200);
				ratings.ThanksText = Make<GUIText>("Thanks", wrapup);
				return wrapup;
			});
		});
		return level;
	}

	// The results: the win screen and the post-level menu with its buttons.
	class Post
	{
		public WinScreen Win;
		public PostLevelMenu Menu;
	}

	/// <summary>
	/// Like BuildLevel, this registers the builder under "PostScene" and returns a holder whose
	/// fields are filled only when that scene loads.
	/// </summary>
	Post BuildPostScene()
	{
		Post post = new Post();
		Scene("PostScene", () => {
			MakeInput();
			WinScreen win = post.Win = Make<WinScreen>("WinScreen");
			// Every public GUIText or GUITexture field of WinScreen gets its own child object,
			// named after the field. Fields of other types are set by hand below.
			foreach (var field in typeof(WinScreen).GetFields())
			{
				if (field.FieldType == typeof(GUIText)) field.SetValue(win, Make<GUIText>(field.Name, win.gameObject));
				if (field.FieldType == typeof(GUITexture)) field.SetValue(win, Make<GUITexture>(field.Name, win.gameObject));
			}
			win.StarsArea = new GameObject("StarsArea");
			win.AudioSrcFanfare = Make<AudioSource>("Fanfare");
			win.AudioSrcCounting = Make<AudioSource>("Counting");
			// The arrays have fixed lengths, but their clip slots are left null.
			win.Fanfares = new AudioClip[4];
			win.MedalSounds = new AudioClip[3];
			win.HintDialog = Dialog("HintDialog");
			win.PluginDialog = Dialog("PluginDialog");
			win.TessDialog = Dialog("TessDialog");
			win.PluginValues = Make<PluginLookup>("PluginLookup");
			// Every PluginKind except None gets a Game-class entry costing 10, 20 and 30.
			PluginKind[] kinds = Array.FindAll((PluginKind[])Enum.GetValues(typeof(PluginKind)), kind => kind != PluginKind.None);
			win.PluginValues.PluginInfos = Array.ConvertAll(kinds, kind =>
				new PluginInfo { Kind = kind, Class = PluginClass.Game, Cost = new[] { 10, 20, 30 } });

			PostLevelMenu menu = post.Menu = Make<PostLevelMenu>("PostLevelMenu");
			menu.PluginsButton = Btn("Plugins", menu.gameObject, 40, 40);
			menu.MainButton = Btn("Main", menu.gameObject, 240, 40);
			menu.RetryButton = Btn("Retry", menu.gameObject, 440, 40);
			// The same Next button is given to both the menu and the win screen.
			menu.NextButton = win.NextButton = Btn("Next", menu.gameObject, 640, 40);
			menu.Title = Make<GUIText>("Title", menu.gameObject);
			menu.FrameSlider = menu.gameObject.AddComponent<FrameSlider>();
			menu.FrameSlider.Slider = menu.gameObject.AddComponent<MenuSlider>();
			menu.WinScreen = win;
		});
		return post;
	}

	// A dialog as the win screen holds them: hidden until it is shown.
	static ModalDialog Dialog(string name)
	{
		ModalDialog dialog = Make<ModalDialog>(name);
		dialog.ButtonOk = Btn(name + "Ok", dialog.gameObject, 300, 300);
		dialog.ButtonCancel = Btn(name + "Cancel", dialog.gameObject, 600, 300);
		// The dialog starts inactive, so GameObject.Find cannot reach its buttons until the win
		// screen shows it.
		dialog.gameObject.SetActive(false);
		return dialog;
	}

	// Scripts' exceptions, and those that MouseEvents catches and logs.
	void NoErrors()
	{
		// Both exceptions thrown in scripts and those written to the log count as failures.
		Assert.Empty(EngineHost.Errors);
		Assert.DoesNotContain("Exception", _log.ToString());
	}

	Vector2 BallOnScreen(Level level)
	{
		// The screen x and y of the ball are kept; the depth in z is dropped.
		Vector3 p = level.Camera.WorldToScreenPoint(level.Ball.transform.position);
		return new Vector2(p.x, p.y);
	}

	// A finger pressed at from, dragged to to and lifted there.
	static void Drag(Vector2 from, Vector2 to)
	{
		// The press, the midpoint, the end point and the release each get a frame of their own, so
		// the input code sees a drag rather than a jump.
		EngineHost.MouseAt(from.x, from.y);
		EngineHost.MouseButton(0, true);
		EngineHost.Frame();
		EngineHost.MouseAt((from.x + to.x) / 2, (from.y + to.y) / 2);
		EngineHost.Frame();
		EngineHost.MouseAt(to.x, to.y);
		EngineHost.Frame();
		EngineHost.MouseButton(0, false);
		EngineHost.Frame();
	}

	// Starts the level, waits for the bot to fold and shoots straight into the hole.
	Level ShootIntoTheHole(Parts parts)
	{
		// The sequence is: build, load, wait 1.5 s for the bot to fold, then pull 150 px straight
		// down from the ball.
		Level level = BuildLevel(parts);
		EngineHost.Load("Level" + Id);
		EngineHost.RunFor(1.5f);
		Vector2 ball = BallOnScreen(level);
		Drag(ball, new Vector2(ball.x, ball.y - 150));
		// The loop stops at the first frame the hole reports the ball in, or after 60 frames.
		// Callers then check or use that outcome.
		for (int i = 0; i < 60 && !level.Hole.IsInTheHole; i++) EngineHost.Frame();
		return level;
	}

	/// <summary>
	/// Because GameObject.Find returns only active objects, the named button must be showing when
	/// this is called.
	/// </summary>
	static void PressNamed(string name) { Press(GameObject.Find(name).GetComponent<Button>()); }

	// ---- one test a job ----

	[Fact]
	public void LevelStartFliesInFoldsTheBotThenTheCameraFollowsTheBallOnItsTrack()
	{
		// In order: the intro flight, a click that skips it, the bot folding, then play, the start
		// marks and following on the track.
		Level level = BuildLevel(new Parts { Flight = true, Track = true, Marks = true });
		EngineHost.Load("Level" + Id);
		EngineHost.RunFor(1f);
		Assert.Equal(GameState.StartLevel, GameStateController.State);
		Assert.True(level.Camera.transform.position.y > 5, "the camera flies in from above");
		// The click ends the flight at once: the camera jumps to its resting place while the bot
		// is still folded.
		EngineHost.Click(500, 300);
		Assert.Equal(new Vector3(0, 3, -3), level.Camera.transform.position);
		Assert.False(level.Bot.IsIdleEnabled);
		// At 0.5 s after the click the level is still starting; by 1.2 s play has begun.
		EngineHost.RunFor(0.5f);
		Assert.Equal(GameState.StartLevel, GameStateController.State);
		EngineHost.RunFor(0.7f);
		Assert.Equal(GameState.Playing, GameStateController.State);
		// The ball on its start mark, facing the look-at mark.
		Assert.Equal(new Vector3(2, 0, 0), level.Ball.transform.position);
		Assert.InRange(Vector3.Distance(new Vector3(1, 0, 1).normalized, level.Ball.Facing), 0f, 0.001f);
		// The ball is moved by hand to z = 8, so the follow camera has to catch up within the next
		// 2 s.
		level.Ball.transform.position = new Vector3(2, 0, 8);
		EngineHost.RunFor(2f);
		// Behind the ball as it faces, as near to there as the track at x = -5 allows.
		Vector3 camera = level.Camera.transform.position;
		// The ball faces +x and +z. The place straight behind it would have x below 2 and z below
		// 8, but the track holds x at -5, so the camera settles near x = -4.45 and z = 3.
		Assert.InRange(camera.z, 2.95f, 3.15f);
		Assert.InRange(camera.x, -4.5f, -4.4f);
		NoErrors();
	}

	[Fact]
	public void AShotSendsTheBallCountsAStrokeAndRunsTheClock()
	{
		Level level = BuildLevel(new Parts());
		EngineHost.Load("Level" + Id);
		EngineHost.RunFor(1.5f);
		Assert.Equal("Score", level.ScoreCaption.text);
		// The par text is expected with a leading space.
		Assert.Equal(" 3", level.Par.text);
		Assert.False(level.Timer.gameObject.activeInHierarchy, "the timer shows in time attack only");
		// Pulled back and to the right, the ball flies forward and to the left.
		Vector2 ball = BallOnScreen(level);
		// The drag goes 100 px right and 150 px down from the ball.
		Drag(ball, new Vector2(ball.x + 100, ball.y - 150));
		EngineHost.RunFor(0.5f);
		Vector3 v = level.Ball.GetComponent<Rigidbody>().velocity;
		Assert.True(v.z > 20 && v.x < -10, "velocity " + v);
		Assert.Equal(HitState.BallFlying, BallHit.TheBallHit.HitState);
		Assert.Equal("1", level.Strokes.text);
		// The clock counts the drag's frames plus the 0.5 s wait that follows.
		Assert.InRange(GameStats.TheGameStats.LevelTime, 0.55f, 0.7f);
		NoErrors();
	}

	[Fact]
	public void InTheHoleWritesTheStatsUnfoldsTheBotAndStartsTheWrapup()
	{
		Level level = ShootIntoTheHole(new Parts());
		Assert.True(level.Hole.IsInTheHole);
		Assert.True(level.Ball.GetComponent<Rigidbody>().isKinematic);
		// One stroke, par 3: 1000 for the hole and 500 for each stroke under par.
		Assert.Equal("2000", level.Score.text);
		Assert.Equal(1, GameStats.GetLevelStrokesP(FLB.First, Id));
		Assert.Equal(2000, GameStats.GetLevelPointsP(FLB.Best, Id));
		// The stored last time for the level must equal the static LevelTimeS.
		Assert.Equal(GameStats.GetLevelTimeP(FLB.Last, Id), GameStats.LevelTimeS);
		Assert.InRange(GameStats.LevelTimeS, 0.3f, 1f);
		// 2 s after the ball drops, the effects and the unfolded bot are showing and the HUD is
		// still there; 3 s later the level is ending, the HUD is gone and the ratings dialog is
		// up.
		EngineHost.RunFor(2f);
		Assert.True(level.Hole.MadeItEffects.activeInHierarchy, "a hole in one");
		Assert.True(level.Bot.IsIdleEnabled, "the bot unfolds");
		Assert.NotNull(GameObject.Find("Score"));
		EngineHost.RunFor(3f);
		Assert.Equal(GameState.LevelEnding, GameStateController.State);
		Assert.Null(GameObject.Find("Score"));
		Assert.NotNull(GameObject.Find("RatingsDlg"));
		NoErrors();
	}

	[Fact]
	public void TheRatingThenTheResultsGiveAMedalCoinsAndTheNextLevel()
	{
		// The post scene must be registered before the rating's OK loads it. CampaignLevelIdP is
		// set so the advance to 4 can be checked.
		Post post = BuildPostScene();
		GameStats.CampaignLevelIdP = Id;
		ShootIntoTheHole(new Parts());
		EngineHost.RunFor(5f);
		PressNamed("Rating4");
		PressNamed("RatingOk");
		// The rating is stored under "LevelFun_" plus the level id.
		Assert.Equal(4, PlayerPrefs.GetInt("LevelFun_" + Id));
		EngineHost.Frame();
		Assert.Equal("PostScene", Application.loadedLevelName);
		Assert.Equal("3: Gentle Slope", post.Menu.Title.text);
		EngineHost.RunFor(10f);
		// A hole in one is gold; 2000 points make 1 coin, gold 3 more.
		Assert.True(post.Win.RingGold.enabled);
		Assert.Equal("4", post.Win.CoinsNum.text);
		Assert.Equal(4, GameStats.CoinsP);
		Assert.Equal("Complete", post.Win.StatusText.text);
		Assert.Equal((int)MedalLevel.Gold, GameStats.GetPreviousBestMedal(Id, ScoreMode.StrokesPar));
		Assert.True(LockSettings.IsLevelModeUnlocked(Id, ScoreMode.TimeAttack));
		Assert.True(LockSettings.IsLevelModeUnlocked(Id + 1, ScoreMode.StrokesPar));
		Assert.Equal(Id + 1, GameStats.CampaignLevelIdP);
		// A second press while the menu slides out changes nothing, with the level after open too.
		LockSettings.SetLevelModeUnlockedP(Id + 2, ScoreMode.StrokesPar);
		Press(post.Menu.NextButton);
		Press(post.Menu.NextButton);
		EngineHost.RunFor(0.5f);
		Assert.Equal(Id + 1, GameStats.CurrentLevelIdP);
		Assert.Equal("Loading", Application.loadedLevelName);
		NoErrors();
	}

	// A run as GameStats counts it, ended as InTheHole ends it, then the results.
	Post Finish(int level, ScoreMode mode, int strokes, float seconds = 1, int points = 0)
	{
		GameStats.CurrentLevelIdP = level;
		GameStats.SetScoreModeP(level, mode);
		// The level scene holds nothing but GameStats.
		Scene("Level" + level, () => Make<GameStats>("GameStats"));
		Post post = BuildPostScene();
		EngineHost.Load("Level" + level);
		// TheGameStats is read only after the load, once the scene's GameStats object exists.
		GameStats stats = GameStats.TheGameStats;
		stats.StartClock();
		for (int i = 0; i < strokes; i++) stats.AddStroke();
		stats.AddPoints(points);
		EngineHost.RunFor(seconds);
		stats.StopClock();
		stats.AddHolePoints();
		stats.Write();
		WinScreen.FinishedLevelS = true;
		EngineHost.Load("PostScene");
		EngineHost.RunFor(10f);
		return post;
	}

	/// <summary>
	/// Returns the number of enabled rings, from 0 to 3. Callers compare it with (int)MedalLevel,
	/// so None counts as 0 and Gold as 3.
	/// </summary>
	static int Rings(WinScreen win)
	{
		return (win.RingBronze.enabled ? 1 : 0) + (win.RingSilver.enabled ? 1 : 0) + (win.RingGold.enabled ? 1 : 0);
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void ALevelWithNeitherFlightNorFoldPlaysAtOnceEvenAfterALevelLeftInItsIntro()
	{
		// The first level is left at 0.5 s, still in its intro. The second load must not inherit
		// that StartLevel state.
		BuildLevel(new Parts { Flight = true });
		EngineHost.Load("Level" + Id);
		EngineHost.RunFor(0.5f);
		Assert.Equal(GameState.StartLevel, GameStateController.State);
		Level level = BuildLevel(new Parts { Fold = false });
		EngineHost.Load("Level" + Id);
		EngineHost.Frame();
		Assert.Equal(GameState.Playing, GameStateController.State);
		Vector2 ball = BallOnScreen(level);
		Drag(ball, new Vector2(ball.x, ball.y - 150));
		EngineHost.RunFor(0.5f);
		Assert.Equal("1", level.Strokes.text);
		NoErrors();
	}

	[Fact]
	public void AShortDragCancelsAPanTurnsAndAPinchZooms()
	{
		Level level = BuildLevel(new Parts());
		EngineHost.Load("Level" + Id);
		EngineHost.RunFor(1.5f);
		Vector2 ball = BallOnScreen(level);
		// A 5 px drag is too short for a shot: the ball stays unhit, still, and with no stroke.
		Drag(ball, new Vector2(ball.x, ball.y - 5));
		EngineHost.RunFor(0.5f);
		Assert.Equal(HitState.BeforeSetup, BallHit.TheBallHit.HitState);
		Assert.Equal(Vector3.zero, level.Ball.GetComponent<Rigidbody>().velocity);
		Assert.Equal("", level.Strokes.text);
		// A drag across the screen above the ball turns it left: a fifth of the
		// width, 230 px up, by 21 degrees.
		Drag(new Vector2(300, ball.y + 230), new Vector2(500, ball.y + 230));
		Vector3 facing = level.Ball.Facing;
		// Atan2(-x, z) gives the turn away from +z, positive to the left.
		Assert.InRange(Mathf.Atan2(-facing.x, facing.z) * Mathf.Rad2Deg, 19f, 23f);
		// Two fingers spread to twice their distance: the camera comes to half its distance.
		float before = Vector3.Distance(level.Camera.transform.position, level.Ball.transform.position);
		// The fingers start 200 px apart and end 400 px apart.
		EngineHost.Touch(0, TouchPhase.Began, new Vector2(400, 300));
		EngineHost.Touch(1, TouchPhase.Began, new Vector2(600, 300));
		EngineHost.Frame();
		EngineHost.Touch(0, TouchPhase.Moved, new Vector2(300, 300));
		EngineHost.Touch(1, TouchPhase.Moved, new Vector2(700, 300));
		EngineHost.Frame();
		EngineHost.Touch(0, TouchPhase.Ended, new Vector2(300, 300));
		EngineHost.Touch(1, TouchPhase.Ended, new Vector2(700, 300));
		EngineHost.RunFor(2f);
		float after = Vector3.Distance(level.Camera.transform.position, level.Ball.transform.position);
		Assert.InRange(after / before, 0.45f, 0.55f);
		Assert.Equal("", level.Strokes.text);
		NoErrors();
	}

	// The flight's path: waypoints at one time sort as equals; one under half a second resamples.
	[Fact]
	public void WaypointsAtOneTimeCompareEqualAndAShortPathResamplesToItsEnds()
	{
		// Waypoint2 takes a time, a position, a rotation and a flag. The copy made from the "to"
		// point keeps its time, so the comparer returns 0 for the two.
		Waypoint2 from = new Waypoint2(0, Vector3.zero, Quaternion.identity, false);
		Waypoint2 to = new Waypoint2(0.4f, new Vector3(0, 0, 4), Quaternion.identity, false);
		Assert.Equal(0, new WaypointComparer().Compare(to, new Waypoint2(to)));
		GameObject moved = new GameObject("Moved");
		// The path lasts 0.4 s and is sampled at 0.2 s, halfway along it, so the object moves
		// halfway from z = 0 to z = 4, landing at z = 2.
		new WaypointEngine(new WaypointList { from, to }, moved, FollowMode.Linear, 1, false, true).ApplyTime(0.2f);
		Assert.Equal(new Vector3(0, 0, 2), moved.transform.position);
	}

	[Fact]
	public void TheCameraRisesOverAWallBetweenItAndTheBall()
	{
		Level level = BuildLevel(new Parts());
		EngineHost.Load("Level" + Id);
		// A wall 2 high, 1.5 behind the ball, across its line to the camera's place 7 behind and 3 above.
		GameObject wall = new GameObject("Wall");
		// The wall is 3 high around y = 0.5, so its top is at y = 2. It stands at z = -1.5,
		// between the ball and the camera.
		wall.transform.position = new Vector3(0, 0.5f, -1.5f);
		wall.transform.localScale = new Vector3(6, 3, 0.2f);
		wall.AddComponent<Collider>();
		wall.AddComponent<MeshRenderer>();
		EngineHost.RunFor(2f);
		Vector3 camera = level.Camera.transform.position;
		// At its distance still, as low as it sees the ball over the wall.
		Assert.InRange(camera.magnitude, 7.6f, 7.65f);
		Assert.InRange(camera.y, 6f, 6.5f);
		NoErrors();
	}

	[Theory]
	[InlineData(WinStyle.Explosion)]
	[InlineData(WinStyle.Tess)]
	[InlineData(WinStyle.Tork)]
	public void EachWinStylePlays(WinStyle style)
	{
		Level level = ShootIntoTheHole(new Parts { Win = style });
		float shaken = 0;
		// The largest |x| over 15 frames measures the shake. The camera rests at x = 0, so only
		// the Explosion style pushes it past 0.05.
		for (int i = 0; i < 15; i++)
		{
			EngineHost.Frame();
			shaken = Mathf.Max(shaken, Mathf.Abs(level.Camera.transform.position.x));
		}
		Assert.Equal(style == WinStyle.Explosion, shaken > 0.05f);
		EngineHost.RunFor(9.5f);
		if (style == WinStyle.Tess)
		{
			// The camera has panned to the bot's stand and zoomed in on it.
			Assert.InRange(Vector3.Distance(new Vector3(5, 5, 5), level.Camera.transform.position), 0f, 0.01f);
			// The field of view is compared to 3 decimal places.
			Assert.Equal(10f, level.Camera.fieldOfView, 3);
		}
		EngineHost.RunFor(2f);
		// Each bot is granted only by its own win style.
		Assert.Equal(style == WinStyle.Tess, GameStats.GetHasBotIdP(BotId.Tess));
		Assert.Equal(style == WinStyle.Tork, GameStats.GetHasBotIdP(BotId.Tork));
		if (style == WinStyle.Tess)
		{
			// Then its comic loads.
			Assert.True(GameStats.JustGotTessP);
			Assert.Equal("LoadingComics", Application.loadedLevelName);
			Assert.Equal("Comic1", GameStateController.ComicLevelP);
			Assert.Equal("PostScene", GameStateController.PostComicLevelP);
		}
		else
		{
			// For the other styles the shake has died away and the wrap-up has started in the
			// level.
			Assert.Equal(0f, level.Camera.transform.position.x, 3);
			Assert.NotNull(GameObject.Find("RatingsDlg"));
		}
		NoErrors();
	}

	/// <summary>
	/// The rows cover level 3 (par 3) at 3, 5 and 6 strokes, 3 strokes with 4000 extra points, and
	/// level 1 in a single stroke. Each row gives the medal and the coins expected.
	/// </summary>
	[Theory]
	[InlineData(Id, 3, 0, MedalLevel.Silver, 2)]
	[InlineData(Id, 3, 4000, MedalLevel.Silver, 4)]
	[InlineData(Id, 5, 0, MedalLevel.Bronze, 1)]
	[InlineData(Id, 6, 0, MedalLevel.None, 0)]
	[InlineData(1, 1, 0, MedalLevel.Silver, 3)]
	public void StrokesParGivesAMedalByStrokesOverParAndCoinsForPointsAndMedal(int level, int strokes, int points, MedalLevel medal, int coins)
	{
		GameStats.CampaignLevelIdP = level;
		Post post = Finish(level, ScoreMode.StrokesPar, strokes, 1, points);
		Assert.Equal((int)medal, Rings(post.Win));
		Assert.Equal(coins, GameStats.CoinsP);
		bool passed = medal != MedalLevel.None;
		// Next is enabled, the following level opens and the campaign moves on only when a medal
		// is won.
		Assert.Equal(passed, post.Menu.NextButton.ButtonEnabled);
		Assert.Equal(passed, LockSettings.IsLevelModeUnlocked(level + 1, ScoreMode.StrokesPar));
		Assert.Equal(passed ? level + 1 : level, GameStats.CampaignLevelIdP);
		NoErrors();
	}

	[Fact]
	public void AttackModesGiveGoldForARecordOnly()
	{
		// The first StrokesAttack run sets the record, so it gets gold. The same four strokes
		// again earn no rings.
		Post post = Finish(Id, ScoreMode.StrokesAttack, 4);
		Assert.Equal(3, Rings(post.Win));
		Assert.Equal("New Record", post.Win.StatusText.text);
		post = Finish(Id, ScoreMode.StrokesAttack, 4);
		Assert.Equal(0, Rings(post.Win));
		Assert.Equal("No Record", post.Win.StatusText.text);
		// Bests are kept whatever the mode: the runs above took 1 s.
		post = Finish(Id, ScoreMode.TimeAttack, 4, 0.5f);
		Assert.Equal(3, Rings(post.Win));
		post = Finish(Id, ScoreMode.TimeAttack, 4, 0.8f);
		Assert.Equal(0, Rings(post.Win));
		// Coins gathered over all four runs.
		Assert.Equal(6, GameStats.CoinsP);
		Assert.Equal((int)MedalLevel.Gold, GameStats.GetPreviousBestMedal(Id, ScoreMode.TimeAttack));
		NoErrors();
	}

	[Fact]
	public void GameStatsKeepTheFirstTheLastAndTheBestRun()
	{
		// The first run takes 4 strokes over 2 s. The second takes 2 strokes over 3 s and adds 100
		// points: 1000 + 500 under par + 100 = 1600.
		Finish(Id, ScoreMode.StrokesPar, 4, 2f);
		Finish(Id, ScoreMode.StrokesPar, 2, 3f, 100);
		Assert.Equal(4, GameStatsP(FLB.First).Item1);
		Assert.Equal(2f, GameStatsP(FLB.First).Item2, 1);
		Assert.Equal((2, 3f, 1600), Round(GameStatsP(FLB.Last)));
		// Best takes its strokes and points from the second run but its time from the first. Each
		// value is kept on its own.
		Assert.Equal((2, 2f, 1600), Round(GameStatsP(FLB.Best)));
		// These previous bests are what the first run stored before the second.
		Assert.Equal(4, GameStats.PreviousBestStrokesS);
		Assert.Equal(2f, GameStats.PreviousBestTimeS, 1);
		// 1600 from the second run plus 1000 from the first.
		Assert.Equal(2600, GameStats.UserTotalPointsP);
	}

	static (int, float, int) GameStatsP(FLB flb)
	{
		return (GameStats.GetLevelStrokesP(flb, Id), GameStats.GetLevelTimeP(flb, Id), GameStats.GetLevelPointsP(flb, Id));
	}

	/// <summary>
	/// The time is rounded to tenths, since the clock advances in frame steps.
	/// </summary>
	static (int, float, int) Round((int, float, int) run) { return (run.Item1, (float)Math.Round(run.Item2, 1), run.Item3); }

	[Fact]
	public void TheResultsOfferTheHintThenAPluginThenTess()
	{
		// The run adds to the 100 coins set here. That sum is what opens the plugin offer after
		// the hint.
		GameStats.CoinsP = 100;
		GameStats.JustGotTessP = true;
		Post post = Finish(4, ScoreMode.StrokesPar, 5);
		Assert.Equal("A soft shot keeps the ball on the ramp.", post.Win.HintText.text);
		Assert.True(post.Win.HintDialog.gameObject.activeInHierarchy);
		PressNamed("HintDialogOk");
		EngineHost.RunFor(0.5f);
		Assert.False(post.Win.HintDialog.gameObject.activeInHierarchy);
		Assert.True(post.Win.PluginDialog.gameObject.activeInHierarchy, "101 coins buy a plugin");
		PressNamed("PluginDialogCancel");
		EngineHost.RunFor(0.5f);
		Assert.True(post.Win.TessDialog.gameObject.activeInHierarchy);
		// JustGotTessP is cleared once the Tess dialog shows.
		Assert.False(GameStats.JustGotTessP);
		PressNamed("TessDialogOk");
		EngineHost.RunFor(0.5f);
		Assert.Equal("ChooseBot", Application.loadedLevelName);
		Assert.Equal(BotId.Tess, BotChooseMenu.SwivelToBotS);
		NoErrors();
	}

	[Fact]
	public void ThePluginPopupWaitsForItsButtonsAndTheUnlockBotSequenceLeadsToChooseBot()
	{
		Level level = BuildLevel(new Parts());
		// The builder is captured before Scene replaces it. The new builder calls the captured one
		// rather than looking itself up.
		Action build = EngineHost.Scenes["Level" + Id];
		Scene("Level" + Id, () => {
			build();
			FirstPluginPopup popup = Make<GUITexture>("FirstPluginPopup").gameObject.AddComponent<FirstPluginPopup>();
			popup.transTime = 0.3f;
			popup.unlock = Btn("PopupPlugins", popup.gameObject, 300, 600);
			popup.cont = Btn("PopupContinue", popup.gameObject, 600, 600);
			// A panel that slides in, its buttons on it.
			UnlockBotSequence unlock = Make<GUITexture>("UnlockBotSequence").gameObject.AddComponent<UnlockBotSequence>();
			unlock.transTime = 0.3f;
			unlock.holeScript = level.Hole;
			unlock.unlock = Btn("UnlockTess", unlock.gameObject, 300, 300);
			unlock.cont = Btn("UnlockContinue", unlock.gameObject, 600, 300);
		});
		EngineHost.Load("Level" + Id);
		EngineHost.Frame();
		// One frame after load, the popup's continue button cannot yet be found.
		Assert.Null(GameObject.Find("PopupContinue"));
		EngineHost.RunFor(1.5f);
		// The popup holds every touch until it is closed.
		PressNamed("UnlockTess");
		EngineHost.RunFor(2.5f);
		Assert.Equal("Level" + Id, Application.loadedLevelName);
		PressNamed("PopupContinue");
		EngineHost.Frame();
		Assert.Null(GameObject.Find("FirstPluginPopup"));
		// After the popup is closed, the same press leads on to ChooseBot.
		PressNamed("UnlockTess");
		EngineHost.RunFor(2.5f);
		Assert.Equal("ChooseBot", Application.loadedLevelName);
		Assert.Equal("PostScene", GameStateController.PostComicLevelP);
		NoErrors();
	}
}
