// Play on a level: pickups and combos, hazards, plugins, the pause menu, the tutorial and the
// small scene parts. Each test builds a level as its scene holds it (camera, stats, plugins, a
// floor, the ball with its bot, the club, the HUD gauge, reticle and score, the hole) plus the
// parts it tries, then plays it: the ball is touched, dragged and let go, frames pass.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// Set by BuildLevel on each Play; the shot helpers and the Body and Score properties read
	/// them.
	/// </summary>
	Ball _ball;
	BallHit _club;
	InTheHole _hole;
	GUIText _score;
	GUITexture _reticle;

	/// <summary>
	/// Creates a named object under an optional parent; the position given is in world space even
	/// when there is a parent.
	/// </summary>
	static GameObject Go(string name, Vector3 position, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	// On the ball's path, z metres ahead of it.
	static Vector3 Z(float z) { return new Vector3(0, 0.5f, z); }

	/// <summary>
	/// Adds component T to a new object named after the type, with a sphere trigger of the given
	/// radius at that point.
	/// </summary>
	static T Trigger<T>(Vector3 position, float radius = 1f) where T : Component
	{
		GameObject go = Go(typeof(T).Name, position);
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = radius;
		return go.AddComponent<T>();
	}

	// A plain box collider (the transform's size), solid or a trigger.
	static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false)
	{
		GameObject go = Go(name, position);
		go.transform.localScale = size;
		go.AddComponent<Collider>().isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// Hands the host a factory that builds an object with the listed component types in order;
	/// tests find its copies later by their '(Clone)' names.
	/// </summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		return EngineHost.Prefab(() => {
			GameObject go = new GameObject(name);
			foreach (Type type in components) go.AddComponent(type);
			return go;
		});
	}

	// The text floater that a pickup, a combo and damage show.
	static GameObject Floater() { return Prefab("Floater", typeof(TextMesh), typeof(MeshRenderer), typeof(scoreFloat)); }

	/// <summary>
	/// Places a pickup trigger on the ball's path at z, worth score points. A nonzero level makes
	/// it a hidden key, as the pickup test shows with level 51.
	/// </summary>
	static Pickup MakePickup(float z, int score, int level = 0)
	{
		Pickup pickup = Trigger<Pickup>(Z(z));
		pickup.GetScore = score;
		pickup.GetLevel = level;
		pickup.scoreFloater = Floater();
		pickup.spinThingy = Go("Spinner", Z(z), pickup.gameObject);
		return pickup;
	}

	/// <summary>
	/// Collects the text of every TextMesh in the scene, so a test can look for a floater's message
	/// without holding the floater.
	/// </summary>
	static List<string> Floaters()
	{
		List<string> texts = new List<string>();
		foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))) texts.Add(mesh.text);
		return texts;
	}

	/// <summary>
	/// PowerLevels holds one value per plugin level, starting at level 0. For example, Bonus 1,
	/// 1.5, 2, 3 gives 1.5 at level 1, the factor the pickup test multiplies in.
	/// </summary>
	static PluginData Data(PluginKind kind, params float[] levels)
	{
		return new PluginData { Kind = kind, PowerLevels = levels };
	}

	// The level as its scene holds it; the ball rests at (0, 0.5, 0) and a straight shot rolls it
	// along +z, to the hole 30 m ahead.
	void BuildLevel()
	{
		MakeInput();
		GameObject cam = Go("MainCamera", new Vector3(0, 4, -7));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<MainCam>();
		cam.AddComponent<CameraBallFollow>().LookAtAboveBall = 0.5f;
		cam.AddComponent<CameraShake>();
		Make<GameStats>("GameStats");
		List<PluginInfo> infos = new List<PluginInfo>();
		// Every plugin kind except None is registered as a game plugin, so any kind a test
		// switches on has lookup info.
		foreach (PluginKind kind in Enum.GetValues(typeof(PluginKind)))
			if (kind != PluginKind.None) infos.Add(new PluginInfo { Kind = kind, Class = PluginClass.Game });
		Make<PluginLookup>("PluginLookup").PluginInfos = infos.ToArray();
		// The tests rely on these values: Shields 50 at level 1 halves the damage, LongRoll 2 at
		// level 2 doubles the top hit speed, and NullGrav 0 at level 3 cancels the gravity field.
		Make<PluginDatas>("PluginDatas").Datas = new[] {
			Data(PluginKind.LongRoll, 1, 1.5f, 2, 3), Data(PluginKind.Bonus, 1, 1.5f, 2, 3),
			Data(PluginKind.Jump, 0, 8, 12, 16), Data(PluginKind.Mulligan, 0, 1, 2, 3),
			Data(PluginKind.Brakes, 0, 200, 300, 400), Data(PluginKind.Steering, 0, 90, 180, 270),
			Data(PluginKind.Shields, 0, 50, 75, 90), Data(PluginKind.NullGrav, 100, 50, 25, 0) };
		// The floor's top face is at y 0.05 (centre −0.45, height 1), spanning x ±20 and z from
		// −20 to 60.
		Box("Floor", new Vector3(0, -0.45f, 20), new Vector3(40, 1, 80));

		GameObject ball = Go("Ball", Z(0));
		ball.layer = 8;
		ball.AddComponent<Rigidbody>().useGravity = false;
		ball.AddComponent<SphereCollider>();
		ball.AddComponent<TrailRenderer>();
		_ball = ball.AddComponent<Ball>();
		_ball.Sound = ball.AddComponent<AudioSource>();
		_ball.Trails = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		_ball.scoreFloater = Floater();
		_ball.BallMesh = Go("BallMesh", Z(0), ball);
		Make<LoadBall>("BallHolder", ball).gameObject.layer = 8;
		// The bot rides as a child of the ball. A fold time of 0.2 s stays well inside the one
		// second that Play runs before it expects the Playing state.
		GameObject bot = Go("Bot", Z(0), ball);
		bot.AddComponent<BotFold>().FoldUnfoldTime = 0.2f;
		bot.AddComponent<BotAnimController>().Robot = bot;

		// The DeadEye test raises this rate to 1000 before it expects the hardest hit.
		_club = Make<BallHit>("Club");
		_club.AccelerationPerSecond = 20;
		_club.HitPointerPrefab = Prefab("HitPointer", typeof(LineRenderer));
		GameObject gauge = new GameObject("HitGauge");
		gauge.AddComponent<MeshRenderer>();
		gauge.AddComponent<HitGaugeAC>().HitGaugeDisplay = gauge.AddComponent<AlphaCutout>();
		_reticle = Make<GUITexture>("Reticle");
		_reticle.gameObject.AddComponent<HitReticle>();
		_score = Make<GUIText>("Score");
		_score.gameObject.AddComponent<ScoreDisplay>().Caption = Make<GUIText>("ScoreCaption");

		// The hole sits 30 m ahead under HoleTee, so moving the tee moves the hole with its
		// effects and tube; tests do this to change the course.
		GameObject tee = Go("HoleTee", new Vector3(0, 0, 30));
		_hole = Trigger<InTheHole>(Z(30));
		_hole.transform.parent = tee.transform;
		_hole.gameObject.AddComponent<AudioSource>();
		_hole.MadeItEffects = Go("MadeIt", Z(30), tee);
		_hole.TeeTube = Go("TeeTube", Z(30), tee);
		// An empty DisableOnEnd list gives the state controller nothing to switch off when the
		// level ends.
		Make<GameStateController>("GameState").DisableOnEnd = new GameObject[0];
	}

	// Loads the level with the parts of the test and plays its intro: the bot folds, play begins.
	void Play(Action parts = null, string level = "Level2")
	{
		// The level is built before the test's parts, so the parts can change or refer to its
		// objects, such as the club, the hole's tee and the ball.
		Scene(level, () => { BuildLevel(); if (parts != null) parts(); });
		EngineHost.Load(level);
		// One second of intro must end in the Playing state, or the test stops here.
		EngineHost.RunFor(1f);
		Assert.Equal(GameState.Playing, GameStateController.State);
	}

	/// <summary>
	/// Score parses the score text, so it throws on an empty text, which the tutorial shows before
	/// any points are scored.
	/// </summary>
	Rigidbody Body { get { return _ball.GetComponent<Rigidbody>(); } }
	int Score { get { return int.Parse(_score.text); } }

	// Where the player's finger goes to touch the ball: a little below its centre.
	Vector2 OnBall()
	{
		Vector3 p = MainCam.Camera.WorldToScreenPoint(_ball.transform.position);
		// Screen y grows upward, so subtracting 5 puts the touch 5 pixels below the ball's centre.
		return new Vector2(p.x, p.y - 5);
	}

	/// <summary>
	/// Puts the finger down and runs one frame so the touch is seen; Release lifts it and runs one
	/// frame as well.
	/// </summary>
	void Touch(Vector2 at)
	{
		EngineHost.MouseAt(at.x, at.y);
		EngineHost.MouseButton(0, true);
		EngineHost.Frame();
	}

	void Release()
	{
		EngineHost.MouseButton(0, false);
		EngineHost.Frame();
	}

	// The player touches the ball, drags down by pixels (to dx from the screen's middle) and lets
	// go; a drag of 155 pixels sends it at about 10 m/s.
	void Shoot(float pixels = 155, float dx = 0, Action aiming = null)
	{
		Vector2 from = OnBall();
		Touch(from);
		// The finger moves to the screen's middle plus dx and 'pixels' below where it started. A
		// nonzero dx pulls off centre and sends the shot sideways, as the play zone test does with
		// 150.
		EngineHost.MouseAt(Screen.width / 2 + dx, from.y - pixels);
		EngineHost.Frame();
		// aiming runs while the finger is still down, so checks there see the aiming state, such
		// as the reticle or the hit strength text.
		if (aiming != null) aiming();
		Release();
	}

	/// <summary>
	/// Runs frames until the ball passes z, at most 300 of them, so a ball that stops short cannot
	/// hang the test; the caller's checks then see it short of z.
	/// </summary>
	void RollTo(float z)
	{
		for (int i = 0; i < 300 && _ball.transform.position.z < z; i++) EngineHost.Frame();
	}

	// ---- 17 Pickups and combos ----

	[Fact]
	public void PickupScoresPointsTimesComboTimesBonusAndAHiddenOneUnlocksItsLevel()
	{
		// Bonus at level 1 takes its factor of 1.5 from PluginDatas.
		PluginLookup.SetPluginActiveLevelP(PluginKind.Bonus, 1);
		Pickup coin = null;
		Play(() => {
			// Every achievement list is set to an empty array rather than left null.
			Achievements achievements = Make<Achievements>("Achievements");
			achievements.Comics = achievements.Hours = achievements.Strokes = achievements.HoleInOnes = achievements.Medals =
				achievements.Plugins = achievements.Levels = achievements.Points = achievements.UnlockBots =
				achievements.HiddenKeysFound = achievements.GameModes = new AchievementID[0];
			// Combo triggers sit at z 3 and z 5. Only the first has a floater, which is where the
			// 'x 2' text is expected from, and the second adds 9.
			ComboBonus combo = Trigger<ComboBonus>(Z(3));
			combo.InstantiateOnBonus = Floater();
			Trigger<ComboBonus>(Z(5)).AddToComboMultiplier = 9;
			coin = MakePickup(8, 100);
			// A pickup worth 0 at level 51 acts as a hidden key. It must unlock level 51 in
			// strokes-par mode and the bonus stage, and count one hidden level found.
			MakePickup(11, 0, 51);
			// The MustNotEnter pit at z 14 lies past RollTo(12), so the ball only reaches it
			// during the half second that follows.
			Box("Pit", Z(14), new Vector3(4, 4, 1), true).AddComponent<PlayZone>().TypeOfZone = PlayZone.ZoneType.MustNotEnter;
		});
		Shoot();
		RollTo(12);
		Assert.Empty(EngineHost.Errors);
		// 100 points, the combo of 1 + 1 + 9 capped at 5, the Bonus plugin's 1.5.
		Assert.Equal(750, Score);
		Assert.Contains("750", Floaters());
		Assert.Contains("x 2", Floaters());
		Assert.Contains("Bonus Level Side Door Unlocked!!!", Floaters());
		Assert.False(coin.gameObject.activeInHierarchy);
		Assert.True(LockSettings.IsLevelModeUnlocked(51, ScoreMode.StrokesPar));
		Assert.True(LockSettings.IsStageUnlocked(LevelsInfo.BonusStage));
		Assert.Equal(1, LockSettings.UnlockedHiddenLevelCount);
		// The ball falls in the pit and is put back; the next shot starts the combo over.
		EngineHost.RunFor(0.5f);
		// The combo outlasts the pit and the put-back; only the next hit brings it back to 1.
		Assert.Equal(5f, ComboBonus.CurrentComboMultiplier);
		Shoot();
		EngineHost.RunFor(0.4f);
		Assert.Equal(HitState.BallFlying, _club.HitState);
		Assert.Equal(1f, ComboBonus.CurrentComboMultiplier);
	}

	// ---- 18 Hazards and effectors ----

	[Fact]
	public void EffectorsActOnTheRollingBall()
	{
		Striker striker = null;
		Play(() => {
			// The striker aims from z 4 toward (10, 0.5, 4), straight along +x. Three frames after
			// reaching it, the ball must move at about 50 m/s in x.
			striker = Trigger<Striker>(Z(4));
			striker.StrikeDirection = Go("Aim", new Vector3(10, 0.5f, 4));
		});
		Shoot();
		RollTo(3.5f);
		EngineHost.Frames(3);
		Assert.InRange(Body.velocity.x, 49f, 51f);
		Assert.Equal(StrikerState.Struck, striker.State);

		// The impeller sits 2 m to the right with a 3 m reach. Its positive acceleration must send
		// the ball toward −x, away from it.
		Play(() => Trigger<Impeller>(new Vector3(2, 0.5f, 6), 3).AccelerationPerSecond = 200);
		Shoot();
		RollTo(8);
		Assert.True(Body.velocity.x < -0.5f, "pushed away: " + Body.velocity);

		// The teleporter moves the ball to x 10, z 20 and turns its motion toward the indicator at
		// x 11, so the speed passes from z to x.
		Play(() => {
			Teleporter porter = Trigger<Teleporter>(Z(4));
			porter.TeleportDestination = Go("Exit", new Vector3(10, 0.5f, 20)).AddComponent<TeleportDestination>();
			porter.TeleportDestination.DirectionIndicator = Go("Onward", new Vector3(11, 0.5f, 20));
		});
		Shoot();
		RollTo(3.5f);
		EngineHost.Frames(3);
		Assert.InRange(_ball.transform.position.x, 10f, 12f);
		Assert.True(Body.velocity.x > 9 && Math.Abs(Body.velocity.z) < 0.01f, "sent onward: " + Body.velocity);

		Transform room = null;
		// flipRoom must turn the room to 90° about x within a second. The dragging pad, parented
		// to a frame at the origin, must cut the ball's speed below 60% between z 6 and z 10.
		Play(() => {
			room = Go("Room", Z(20)).transform;
			Trigger<flipRoom>(Z(4)).theRoom = room;
			// A pad with a body of its own, on a frame whose pivot lies off the pad.
			GameObject pad = Box("DragPad", Z(8), new Vector3(4, 1, 2));
			pad.transform.parent = Go("PadFrame", Vector3.zero).transform;
			pad.AddComponent<Rigidbody>().useGravity = false;
			pad.AddComponent<DragBody>();
		});
		Shoot();
		RollTo(6);
		float speed = Body.velocity.magnitude;
		RollTo(10);
		Assert.True(Body.velocity.magnitude < speed * 0.6f, "dragged: " + speed + " -> " + Body.velocity.magnitude);
		EngineHost.RunFor(1f);
		Assert.InRange(Quaternion.Angle(room.rotation, Quaternion.Euler(90, 0, 0)), 0f, 0.5f);

		// While time runs at half speed, the ball's velocity is expected to double, so 10 m/s
		// before means 20 during the 1 s spell and 10 after it. stop == null uses Unity's
		// destroyed-object check, so it shows the trap has removed itself.
		TimeStop stop = null;
		Play(() => { stop = Trigger<TimeStop>(Z(4)); stop.SlowTimeDuration = 1; });
		Shoot();
		RollTo(2);
		speed = Body.velocity.z;
		RollTo(3);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.InRange(Body.velocity.z, speed * 1.99f, speed * 2.01f);
		Assert.True(stop == null);
		EngineHost.RunFor(1.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.InRange(Body.velocity.z, speed * 0.99f, speed * 1.01f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void FlipperArmSwingsIntoTheBall()
	{
		Play(() => {
			// The flipper sits 1.2 m right of the path at z 5, turned 90° about y. A ball passing
			// within its 1.5 m reach must be knocked sideways by the 3 m arm.
			GameObject flipper = Go("Flipper", new Vector3(1.2f, 0.5f, 5));
			flipper.transform.rotation = Quaternion.Euler(0, 90, 0);
			SphereCollider reach = flipper.AddComponent<SphereCollider>();
			reach.isTrigger = true;
			reach.radius = 1.5f;
			GameObject arm = Box("Arm", flipper.transform.position, new Vector3(3, 0.3f, 0.3f), true);
			arm.transform.parent = flipper.transform;
			arm.transform.localRotation = Quaternion.identity;
			arm.AddComponent<Rigidbody>().useGravity = false;
			arm.AddComponent<FlipperArm>();
			flipper.AddComponent<Flipper>().ArmToRotate = arm;
		});
		Shoot();
		RollTo(4.5f);
		Assert.Empty(EngineHost.Errors);
		Assert.True(Math.Abs(Body.velocity.x) > 1, "flipped: " + Body.velocity);
	}

	[Fact]
	public void OnTheFloorTheBallsDecelerationDampsItsSpinToAStop()
	{
		Play(() => _ball.Deceleration = 100);
		Shoot();
		// A spin as a bounce gives it; 100 a second takes 2 off it each 0.02 s step.
		Body.angularVelocity = new Vector3(5, 0, 0);
		EngineHost.Frames(3);
		// Three steps of 2 take 6 off a spin of 5, so the spin must be clamped at zero rather than
		// reversed.
		Assert.Equal(Vector3.zero, Body.angularVelocity);
	}

	// Damage costs points (Shields take off their share); the points first come from a pickup.
	int PointsLostToHazards(int shields)
	{
		// The same course is played with the given Shields level, so two calls can be compared.
		PluginLookup.SetPluginActiveLevelP(PluginKind.Shields, shields);
		Play(() => {
			// A 1000-point pickup at z 2 is followed by fire at z 6, a turret 2.5 m to the side at
			// z 10 reaching 3 m, and spikes at z 15.
			MakePickup(2, 1000);
			Trigger<FireTrap>(Z(6), 1.5f).DamagePerSecond = 300;
			Turret turret = Trigger<Turret>(new Vector3(2.5f, 0.5f, 10), 3);
			turret.Sweep = false;
			turret.RotationPerSecond = 720;
			turret.DamagePerSecond = 300;
			turret.Gun = Go("Gun", turret.transform.position, turret.gameObject).AddComponent<LaserGun>();
			turret.Gun.gameObject.AddComponent<LineRenderer>();
			turret.Gun.GunCenter = Go("GunCenter", turret.transform.position, turret.Gun.gameObject);
			turret.Gun.LaserZap = Go("Zap", turret.transform.position, turret.Gun.gameObject);
			GameObject spikes = Box("Spikes", Z(15), new Vector3(2, 2, 0.2f));
			// A kinematic body is not moved by physics, so the spikes stay put when the ball hits
			// them.
			spikes.AddComponent<Rigidbody>().isKinematic = true;
			spikes.AddComponent<HitDamage>();
		});
		Shoot();
		RollTo(3);
		Assert.Equal(1000, Score);
		RollTo(8);
		int afterFire = Score;
		RollTo(14);
		int afterTurret = Score;
		RollTo(16);
		Assert.Empty(EngineHost.Errors);
		// Fire must cost 10 to 200, and the turret at least 10 more. The spikes cost 100 times one
		// minus half the Shields level: 100 at level 0 and 50 at level 1.
		Assert.InRange(afterFire, 800, 990);
		Assert.InRange(afterTurret, 600, afterFire - 10);
		Assert.Equal(afterTurret - (int)(100 * (1 - shields * 0.5f)), Score, 1f);
		Assert.Contains(Floaters(), text => text.StartsWith("-"));
		// Returns the total lost since the pickup, which the next test compares between Shields
		// levels.
		return 1000 - Score;
	}

	[Fact]
	public void HazardsCostPointsAndShieldsTakeOffTheirShare()
	{
		// Level 1, Shields 50, must halve the loss within 2 points: for example, 400 lost at level
		// 0 allows 198 to 202.
		int lost = PointsLostToHazards(0);
		Assert.InRange(PointsLostToHazards(1), lost / 2 - 2, lost / 2 + 2);
	}

	[Fact]
	public void LeavingThePlayZoneCountsADeathAndPutsTheBallBack()
	{
		PlayZone zone = null;
		Play(() => {
			// The zone spans x −3 to 3, y −1 to 3 and z −6 to 60. The ball starts inside it, and
			// the hole at z 30 is inside as well.
			zone = Box("Zone", new Vector3(0, 1, 27), new Vector3(6, 4, 66), true).AddComponent<PlayZone>();
			zone.ShowOnDeath = Prefab("Boom");
		});
		// Burst on its start, the one place it may be put back, the ball is put back there; the
		// camera, at its place already, keeps facing it.
		EngineHost.RunFor(2f);
		Quaternion facing = MainCam.Camera.transform.rotation;
		_ball.Explode();
		EngineHost.Frame();
		Assert.Equal(Z(0), _ball.transform.position);
		Assert.InRange(Quaternion.Angle(facing, MainCam.Camera.transform.rotation), 0f, 0.1f);
		// A pull 150 pixels off centre sends the ball out through the side. A second later it must
		// be back at rest at Z(0) with the club waiting for setup, and a Boom copy must exist.
		Shoot(155, 150);
		EngineHost.RunFor(1f);
		Assert.Equal(Z(0), _ball.transform.position);
		Assert.Equal(Vector3.zero, Body.velocity);
		Assert.Equal(HitState.BeforeSetup, _club.HitState);
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
		// A 250-pixel pull carries the ball the 30 m to the hole; the saved death total is
		// expected to be 1.
		Shoot(250);
		RollTo(28.5f);
		EngineHost.Frames(2);
		Assert.True(_hole.IsInTheHole);
		Assert.Equal(1, PlayerPrefs.GetInt("UserTotalDeaths"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ShieldGateOpensOnlyWithPassShield()
	{
		// For levels 0 and then 1, the shield at z 8 must stay enabled without PassShield and be
		// switched off by the trigger at z 5 with it.
		foreach (int level in new[] { 0, 1 })
		{
			PluginLookup.SetPluginActiveLevelP(PluginKind.PassShield, level);
			Collider shield = null;
			Play(() => {
				shield = Box("Shield", Z(8), new Vector3(4, 2, 0.2f)).GetComponent<Collider>();
				Trigger<ShieldTrigger>(Z(5)).TheShield = shield;
			});
			Shoot();
			RollTo(7);
			Assert.Equal(level == 0, shield.enabled);
		}
	}

	// ---- 19 Plugins in play ----

	[Fact]
	public void PluginHudShowsAnIconPerEquippedPluginAndJumpAndMulliganAct()
	{
		// Mulligan is made available, switched on and put in slot 1.
		PluginLookup.SetPluginAvailLevelP(PluginKind.Mulligan, 1);
		PluginLookup.SetPluginActiveLevelP(PluginKind.Mulligan, 1);
		PluginLookup.SetPluginSlotP(PluginKind.Mulligan, 1);
		PluginHud hud = null;
		Play(() => {
			MakePickup(2, 100);
			hud = Make<PluginHud>("PluginHud");
			hud.HelpText = Make<GUIText>("Help", hud.gameObject);
			// Three icons, each on its own Slot parent, with a spacer between each pair; an unused
			// slot shows as its parent being inactive.
			hud.Icons = new Button[3];
			hud.Spacers = new GameObject[2];
			for (int i = 0; i < 3; i++)
			{
				hud.Icons[i] = MakeButton("Icon" + i, i, Go("Slot" + i, Vector3.zero, hud.gameObject));
				if (i < 2) hud.Spacers[i] = Go("Spacer" + i, Vector3.zero, hud.gameObject);
			}
		});
		Button[] icons = hud.Icons;
		// Orbit's two slots hold the Jump it starts with and the Mulligan; its third is hidden.
		Assert.True(icons[0].ButtonEnabled && icons[1].ButtonEnabled);
		Assert.False(icons[2].transform.parent.gameObject.activeInHierarchy);
		Shoot();
		EngineHost.RunFor(0.5f);
		// Jump must set the vertical speed to 8 at once, the Jump entry's level-1 value.
		Press(icons[0]);
		Assert.Equal(8f, Body.velocity.y, 3);
		Rect r = icons[1].GetComponent<GUITexture>().GetScreenRect();
		// While the finger rests on the mulligan icon its help text shows; lifting the finger
		// takes the shot back.
		Touch(new Vector2(r.x + 10, r.y + 10));
		Assert.Equal("Tap to take back the last shot.", hud.HelpText.text);
		Release();
		Assert.Equal(Z(0), _ball.transform.position);
		Assert.Equal(Vector3.zero, Body.velocity);
		// Its one mulligan is used up.
		Assert.False(icons[1].ButtonEnabled);
		Assert.Equal("", hud.HelpText.text);
		// The shot taken back gives back its points too: the coin, back in place, counts once.
		Shoot();
		RollTo(3);
		Assert.Equal(100, Score);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DeadEyeLongRollSteeringAndBrakesShapeTheShot()
	{
		// Tess is the current bot for her Steering. DeadEye 1, LongRoll 2 and Brakes 1 are
		// switched on.
		GameStats.CurrentBotIdP = (int)BotId.Tess;
		PluginLookup.SetPluginActiveLevelP(PluginKind.DeadEye, 1);
		PluginLookup.SetPluginActiveLevelP(PluginKind.LongRoll, 2);
		PluginLookup.SetPluginActiveLevelP(PluginKind.Brakes, 1);
		// A club rate of 1000 reaches full power within the drag, and the hole is moved to (30, 0,
		// 0), off the +z path.
		Play(() => { _club.AccelerationPerSecond = 1000; _hole.transform.parent.position = new Vector3(30, 0, 0); });
		// DeadEye must show the reticle only while aiming and move it from where it rested.
		Vector3 reticle = _reticle.transform.position;
		Shoot(aiming: () => {
			Assert.True(_reticle.gameObject.activeInHierarchy);
			Assert.NotEqual(reticle, _reticle.transform.position);
		});
		Assert.False(_reticle.gameObject.activeInHierarchy);
		EngineHost.RunFor(0.5f);
		// Long Roll's power 2 doubles the hardest hit.
		Assert.Equal(2 * BallHit.MaxHitForce, Body.velocity.magnitude, 1);
		// Tess starts with Steering: a finger sliding right turns the flying ball right.
		EngineHost.Touch(0, TouchPhase.Began, new Vector2(300, 300));
		// Ten moves of 20 pixels, 200 to the right in all and one frame apart, must turn the ball
		// 25° to 35° right of +z.
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.Frame();
			EngineHost.Touch(0, TouchPhase.Moved, new Vector2(300 + 20 * i, 300));
		}
		EngineHost.Touch(0, TouchPhase.Ended, new Vector2(500, 300));
		EngineHost.Frame();
		Assert.InRange(Mathf.Atan2(Body.velocity.x, Body.velocity.z) * Mathf.Rad2Deg, 25f, 35f);
		Assert.True(Body.velocity.x > 0);
		// Holding B for ten frames must brake the ball below the normal top hit speed.
		EngineHost.Key(KeyCode.B, true);
		EngineHost.Frames(10);
		Assert.True(Body.velocity.magnitude < BallHit.MaxHitForce, "braked to " + Body.velocity.magnitude);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GravityFieldPullsTheBallLessWithNullGrav()
	{
		// At NullGrav level 0 (value 100) the field must pull the ball toward +x faster than 0.5
		// m/s; at level 3 (value 0) it must not.
		foreach (int level in new[] { 0, 3 })
		{
			PluginLookup.SetPluginActiveLevelP(PluginKind.NullGrav, level);
			Play(() => {
				Impeller gravity = Trigger<Impeller>(new Vector3(2, 0.5f, 6), 3);
				gravity.AccelerationPerSecond = -200;
				gravity.IsGravity = true;
			});
			Shoot();
			RollTo(8);
			Assert.Equal(level == 0, Body.velocity.x > 0.5f);
		}
	}

	// ---- 20 Pause ----

	static GameObject WithButtons(GameObject menu, MonoBehaviour script, params string[] names)
	{
		// For each name, makes a button and stores it through reflection in the script's public
		// field named name plus 'Button'. If no such field exists, GetField returns null and
		// SetValue throws.
		foreach (string name in names)
		{
			// Array.IndexOf finds the first match, so buttons are numbered 1 upward in the order
			// given unless a name repeats.
			Button button = MakeButton(name, Array.IndexOf(names, name) + 1, menu);
			script.GetType().GetField(name + "Button").SetValue(script, button);
		}
		((Menu)script).ThingsToDisable = new GameObject[0];
		return menu;
	}

	/// <summary>
	/// A prefab of a two-page help screen with Prev, Next and Done buttons.
	/// </summary>
	static GameObject HelpPages()
	{
		return EngineHost.Prefab(() => {
			GameObject go = new GameObject("Instructions");
			Instructions help = go.AddComponent<Instructions>();
			help.InstructionScreens = new[] { Go("Page1", Vector3.zero, go), Go("Page2", Vector3.zero, go) };
			return WithButtons(go, help, "Prev", "Next", "Done");
		});
	}

	PauseMenu BuildPause()
	{
		GameObject menu = new GameObject("PauseMenu");
		PauseMenu pause = menu.AddComponent<PauseMenu>();
		WithButtons(menu, pause, "Help", "Done", "Restart", "Quit", "PowerUp");
		pause.MenuButton = MakeButton("Menu", 0);
		// MenuButton is made outside the menu object and listed in ThingsToDisable; the pause test
		// expects it hidden while the menu is open.
		pause.ThingsToDisable = new[] { pause.MenuButton.gameObject };
		pause.InstructionsPrefab = HelpPages();
		menu.AddComponent<DisableOnAwake>();
		return pause;
	}

	[Fact]
	public void PauseStopsTimeShowsHelpPagesAndResumes()
	{
		PauseMenu pause = null;
		Play(() => pause = BuildPause());
		Shoot();
		EngineHost.RunFor(0.2f);
		Press(pause.MenuButton);
		// Pausing sets timeScale to 0, so a second later neither the level clock nor the ball has
		// moved.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.DoneButton.gameObject.activeInHierarchy);
		Assert.False(pause.MenuButton.gameObject.activeInHierarchy);
		float clock = GameStats.TheGameStats.LevelTime;
		Vector3 at = _ball.transform.position;
		EngineHost.RunFor(1f);
		Assert.Equal(clock, GameStats.TheGameStats.LevelTime);
		Assert.Equal(at, _ball.transform.position);

		// Help hides the pause buttons and shows page 1. Next on the last page disables Next, and
		// Done destroys the help and brings the pause buttons back.
		Press(pause.HelpButton);
		Instructions help = (Instructions)UnityEngine.Object.FindObjectOfType(typeof(Instructions));
		Assert.False(pause.DoneButton.gameObject.activeInHierarchy);
		Assert.True(help.InstructionScreens[0].activeInHierarchy && !help.InstructionScreens[1].activeInHierarchy);
		Press(help.NextButton);
		Assert.True(help.InstructionScreens[1].activeInHierarchy && !help.InstructionScreens[0].activeInHierarchy);
		Assert.False(help.NextButton.ButtonEnabled);
		Press(help.DoneButton);
		Assert.True(help == null);
		Assert.True(pause.DoneButton.gameObject.activeInHierarchy);

		Press(pause.DoneButton);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pause.DoneButton.gameObject.activeInHierarchy);
		Assert.True(pause.MenuButton.gameObject.activeInHierarchy);
		EngineHost.RunFor(0.5f);
		Assert.True(GameStats.TheGameStats.LevelTime > clock);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PauseMenuRestartsQuitsOrGoesToPluginsWithTimeRunning()
	{
		// Each pair is a pause button name and the scene expected after it; time must run again
		// after each.
		foreach (string[] leave in new[] { new[] { "Restart", "Loading" }, new[] { "Quit", "Main" }, new[] { "PowerUp", "Plugins" } })
		{
			PauseMenu pause = null;
			Play(() => pause = BuildPause());
			Press(pause.MenuButton);
			Press((Button)typeof(PauseMenu).GetField(leave[0] + "Button").GetValue(pause));
			Assert.Equal(leave[1], Application.loadedLevelName);
			Assert.True(Time.timeScale == 1, leave[0] + " leaves the time stopped");
		}
		// The last pass is PowerUp from Level2, so the return level is checked as 2 once the loop
		// ends.
		Assert.Equal(2, PluginsMainMenu.ReturnLevelS);
	}

	[Fact]
	public void InstructionsSceneShowsHelpAfterItsSplashThenLoadsTheLevel()
	{
		GameObject splash = null;
		Scene("Instructions", () => {
			MakeInput();
			InstructionsScene scene = Make<InstructionsScene>("InstructionsScene");
			scene.InstructionsSplash = splash = new GameObject("Splash");
			scene.InstructionsPrefab = HelpPages();
		});
		EngineHost.Load("Instructions");
		// The splash must still exist at 1.5 s and be destroyed by 2.5 s; the help's Done then
		// loads the Loading scene.
		EngineHost.RunFor(1.5f);
		Assert.True(splash != null);
		EngineHost.RunFor(1f);
		Assert.True(splash == null);
		Press(((Instructions)UnityEngine.Object.FindObjectOfType(typeof(Instructions))).DoneButton);
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	// ---- 21 Tutorial ----

	// A first run, on level 1: the tutorial has not been done.
	static void FirstRun()
	{
		// PlayerPrefs are wiped after MarkAsDone, so no TutorialDone value survives into the run;
		// level 1 is set because the tutorial runs on that level only.
		Tutorial.MarkAsDone();
		PlayerPrefs.DeleteAll();
		GameStats.CurrentLevelIdP = 1;
	}

	/// <summary>
	/// A scroll-wheel value of 1 for one frame and then 0; once zooming is allowed, one tick must
	/// take the view's Zoom from 1 to 0.5.
	/// </summary>
	void Pinch()
	{
		EngineHost.Axis("Mouse ScrollWheel", 1);
		EngineHost.Frame();
		EngineHost.Axis("Mouse ScrollWheel", 0);
		EngineHost.Frame();
	}

	[Fact]
	public void TutorialLetsEachStepsActionThroughInTurnUntilTheBallIsInTheHole()
	{
		FirstRun();
		// A pickup at z 6 and the hole moved to z 12 give the tutorial a short course.
		Play(() => { MakePickup(6, 100); _hole.transform.parent.position = new Vector3(0, 0, 12); }, "Level1");
		CameraBallFollow view = CameraBallFollow.TheCameraBallFollow;
		// First the pan: a touch on the ball is refused and is no pan, so a pinch is still refused.
		Touch(OnBall());
		Release();
		Pinch();
		Assert.Equal(1f, view.Zoom);
		// Dragging 200 pixels right from (300, 600) pans the view and turns the ball's facing;
		// moving back to the start comes before the release.
		Touch(new Vector2(300, 600));
		EngineHost.MouseAt(500, 600);
		EngineHost.Frame();
		Assert.NotEqual(Vector3.forward, _ball.Facing);
		EngineHost.MouseAt(300, 600);
		EngineHost.Frame();
		Release();
		// Then the zoom: touching the ball is refused.
		Touch(OnBall());
		Release();
		Assert.Equal(HitState.BeforeSetup, _club.HitState);
		Pinch();
		Assert.Equal(0.5f, view.Zoom);
		// Then the ball: touch, pull and let go; pickups count on the way to the hole.
		Shoot();
		Assert.Equal(HitState.Swinging, _club.HitState);
		RollTo(8);
		Assert.Equal(100, Score);
		RollTo(10.5f);
		EngineHost.Frames(2);
		Assert.True(_hole.IsInTheHole);
		Assert.Empty(EngineHost.Errors);
		// Done, and kept: on level 1 again the ball answers at once.
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
		// Level 1 is played again, now with TutorialDone saved, so a touch on the ball starts
		// setup at once.
		Play(null, "Level1");
		Touch(OnBall());
		Assert.Equal(HitState.Setup, _club.HitState);
	}

	[Fact]
	public void TutorialGivesNoPointsBeforeItsShotAndRunsOnLevelOneOnly()
	{
		FirstRun();
		Pickup early = null;
		// A pickup at z 0, where the ball rests, must be switched off before the shot, and the
		// score text stays empty.
		Play(() => early = MakePickup(0, 100), "Level1");
		Assert.False(early.gameObject.activeInHierarchy);
		Assert.Equal("", _score.text);
		// On level 2 the tutorial is not run even though it is not done; MarkAsDone then leaves
		// the tutorial done for later tests.
		GameStats.CurrentLevelIdP = 2;
		Play();
		Touch(OnBall());
		Assert.Equal(HitState.Setup, _club.HitState);
		Tutorial.MarkAsDone();
	}

	// ---- 26 Small scene parts ----

	[Fact]
	public void SmallLevelPartsShowAndTurnAsTheirNamesSay()
	{
		// Each text part is stored by name so that its shown text can be checked after play
		// starts.
		Dictionary<string, GUIText> shown = new Dictionary<string, GUIText>();
		Func<string, GameObject> text = name => (shown[name] = Make<GUIText>(name)).gameObject;
		Transform sign = null, head = null, steady = null, page = null;
		GameObject chase = null, blimp = null;
		doEfx efx = null;
		// The host's log is captured only while the level is built and its intro runs; the hole's
		// path must appear in it.
		StringWriter log = new StringWriter();
		EngineHost.Log = log;
		Play(() => {
			text("levelName").AddComponent<levelName>();
			text("pinDist").AddComponent<pinDist>();
			text("hitStrength").AddComponent<hitStrength>();
			text("ballSpeed").AddComponent<ballSpeed>();
			text("getUDID").AddComponent<getUDID>();
			text("versionSet").AddComponent<versionSet>().VersionControl = Make<VersionControl>("Version");
			text("versionGet").AddComponent<versionGet>();
			sign = Make<LookAt>("Sign").transform;
			sign.position = new Vector3(5, 1, 5);
			// Head is a BallBot child of the ball, and Steady is a Stabilize child of Head. After
			// the shot, Head must face the ball's way while Steady keeps its rotation.
			head = Go("Head", Z(0), _ball.gameObject).transform;
			head.gameObject.AddComponent<BallBot>();
			steady = Go("Steady", Z(0), head.gameObject).transform;
			steady.gameObject.AddComponent<Stabilize>();
			BotLines lines = Make<BotLines>("Lines");
			lines.gameObject.AddComponent<LineRenderer>();
			lines.anchor = sign;
			lines.botAnchor = head;
			CamSwitcher switcher = Make<CamSwitcher>("CamSwitcher");
			// The chase camera is the level's MainCamera. Each C press swaps it with the blimp
			// camera, and BallHit.MainCamera follows the swap.
			switcher.ChaseCam = chase = GameObject.Find("MainCamera");
			switcher.BlimpCam = blimp = Go("BlimpCam", new Vector3(0, 30, 0));
			blimp.AddComponent<Camera>();
			Make<AudioSnoop>("AudioSnoop");
			page = Go("Page", new Vector3(0, 2, 3)).transform;
			page.gameObject.AddComponent<SphereCollider>();
			// The page at (0, 2, 3) has a collider to be touched; levelToLoad 3 matches the Level3
			// expected after the final click near the top right.
			page.gameObject.AddComponent<touch2DragTai>().levelToLoad = 3;
			efx = Make<doEfx>("Efx");
			efx.moveThis = new GameObject("Marker");
			efx.writeThis = Make<GUIText>("EfxName");
			// Two effect prefabs: at load the marker names the first as 'Efx #0 - Spark', and a
			// click near the top left moves on to '#1 - Smoke'.
			efx.createThis = new[] { Prefab("Spark"), Prefab("Smoke") };
		});
		EngineHost.Log = null;
		Assert.Equal("Level: Level2", shown["levelName"].text);
		// 30 is the straight distance from the ball at Z(0) to the hole at Z(30).
		Assert.Equal("3D Distance to Pin: 30", shown["pinDist"].text);
		Assert.Equal("Hit Strength: 0", shown["hitStrength"].text);
		Assert.Equal("Ball Velocity: " + Vector3.zero, shown["ballSpeed"].text);
		Assert.Equal(SystemInfo.deviceModel + " - " + SystemInfo.deviceUniqueIdentifier, shown["getUDID"].text);
		Assert.Equal("Build: 1.0", shown["versionSet"].text);
		Assert.Equal("Build: 1.0", shown["versionGet"].text);
		Assert.Contains("/HoleTee/InTheHole: ", log.ToString());
		// A dot product above 0.999 between unit vectors allows about 2.6° between the sign's
		// forward and the way to the camera.
		Vector3 toCamera = (MainCam.Camera.transform.position - sign.position).normalized;
		Assert.True(Vector3.Dot(sign.forward, toCamera) > 0.999f);
		Assert.Equal("Efx #0 - Spark", efx.writeThis.text);

		// The page follows a drag up; the effects marker follows the mouse and spawns the effect.
		Vector3 onPage = MainCam.Camera.WorldToScreenPoint(page.position);
		// A touch on the page moves the effects marker there and spawns a Spark at the same point;
		// a 100-pixel drag up then lifts the page above y 2.5.
		Touch(new Vector2(onPage.x, onPage.y));
		Assert.NotEqual(Vector3.zero, efx.moveThis.transform.position);
		Assert.Equal(efx.moveThis.transform.position, GameObject.Find("Spark(Clone)").transform.position);
		EngineHost.MouseAt(onPage.x, onPage.y + 100);
		EngineHost.Frame();
		Release();
		Assert.True(page.position.y > 2.5f);
		EngineHost.Click(60, Screen.height - 40);
		Assert.Equal("Efx #1 - Smoke", efx.writeThis.text);

		Quaternion still = steady.rotation;
		// During the aim, the hit strength text must already differ from 0.
		Shoot(155, 150, () => Assert.NotEqual("Hit Strength: 0", shown["hitStrength"].text));
		EngineHost.RunFor(0.5f);
		Assert.Equal("Ball Velocity: " + Body.velocity, shown["ballSpeed"].text);
		Assert.True(Vector3.Dot(head.forward, _ball.Facing) > 0.99f);
		Assert.Equal(still, steady.rotation);
		// C switches to the blimp camera and a second C switches back.
		EngineHost.PressKey(KeyCode.C);
		Assert.True(blimp.activeInHierarchy && !chase.activeInHierarchy);
		Assert.Equal(blimp.GetComponent<Camera>(), BallHit.MainCamera);
		EngineHost.PressKey(KeyCode.C);
		Assert.True(chase.activeInHierarchy && !blimp.activeInHierarchy);
		Assert.Empty(EngineHost.Errors);
		EngineHost.Click(Screen.width - 70, Screen.height - 25);
		Assert.Equal("Level3", Application.loadedLevelName);
	}

	[Fact]
	public void SmallScreenPartsFitTurnSpawnAndFilterAsTheirNamesSay()
	{
		// Resets the host to a 1280×720 screen, which is 16:9, and poses as a particular device
		// model. The finally block restores the model, the demo flag and the level info this test
		// changes.
		EngineHost.Reset(PrefsPath, 1280, 720);
		string model = SystemInfo.deviceModel;
		SystemInfo.deviceModel = "samsung GT-P5113";
		GUITexture panel = null;
		Camera cam43 = null, gui43 = null;
		GUIText demo = null, toggled = null;
		Transform wheel = null, wheelX = null, rocket = null;
		Button toggle = null;
		GameObject a = null, lowOnly = null, highOnly = null, platform = null;
		Rigidbody kicked = null;
		try
		{
			Scene("Main", () => {
				MakeInput();
				panel = Make<GUITexture>("Panel");
				AspectMaintain aspect = panel.gameObject.AddComponent<AspectMaintain>();
				aspect.AspectWidth = 4;
				aspect.AspectHeight = 3;
				cam43 = Make<Camera>("Cam43");
				cam43.gameObject.AddComponent<AspectMaintainCam>();
				gui43 = Make<Camera>("GuiCam");
				gui43.gameObject.layer = 30;
				gui43.gameObject.AddComponent<GuiCam43>();
				Make<GUIText>("Title").gameObject.AddComponent<DropShadow>();
				TextBlock block = Make<TextBlock>("Block");
				block.Caption = "Hello";
				block.Font = (Font)Resources.Load("Fonts/Font24", typeof(Font));
				demo = Make<GUIText>("Demo");
				demo.gameObject.AddComponent<DemoControl>();
				wheel = Make<SpinSelect>("Wheel").transform;
				wheel.GetComponent<SpinSelect>().totalItems = 4;
				wheelX = Make<SpinSelectX>("WheelX").transform;
				wheelX.eulerAngles = new Vector3(20, 0, 0);
				rocketEng engine = Make<rocketEng>("Rocket");
				engine.flames = Make<ParticleSystem>("Flames", engine.gameObject);
				engine.scaleSpeed = 2;
				rocket = engine.transform;
				Make<PlayPrefab>("Player").animthing = Prefab("Anim");
				ToggleGOs toggler = Make<ToggleGOs>("Toggler");
				toggler.BtnToggle = toggle = MakeButton("Toggle", 0);
				toggler.ToggledText = toggled = Make<GUIText>("Toggled");
				toggler.ThingsToToggle = new[] { a = new GameObject("A"), new GameObject("B") };
				kicked = Make<killSphere>("Kicked").gameObject.AddComponent<Rigidbody>();
				kicked.useGravity = false;
				kicked.GetComponent<killSphere>().maxForce = 10;
				makeMoveKill maker = Make<makeMoveKill>("Maker");
				maker.thingToCreate = Prefab("Thing");
				maker.createFreq = 0.5f;
				maker.lifetime = 1;
				maker.xSpeed = 2;
				lowOnly = Make<KillOnSelectedDevices>("LowKilled").gameObject;
				highOnly = Make<KillOnSelectedDevices>("HighKilled").gameObject;
				highOnly.GetComponent<KillOnSelectedDevices>().KillIfHigh = true;
				highOnly.GetComponent<KillOnSelectedDevices>().KillIfLow = false;
				platform = Make<platformSpecific>("Platform").gameObject;
				Make<MobileOnly>("Mobile");
			});
			EngineHost.Load("Main");
			EngineHost.Frame();
			// A 4:3 design on a 16:9 screen.
			Assert.Equal(0.75f, panel.transform.localScale.x, 3);
			// 4:3 on 16:9 keeps a width fraction of (4/3)/(16/9) = 0.75, centred with 0.125 on
			// each side.
			Assert.Equal(new Rect(0.125f, 0, 0.75f, 1), cam43.rect);
			Assert.Equal(new Rect(0.125f, 0, 0.75f, 1), gui43.rect);
			// DropShadow must add a copy named 'Drop Shadow Title' with its own colour; TextBlock
			// must add its caption as a button text.
			GUIText shadow = GameObject.Find("Drop Shadow Title").GetComponent<GUIText>();
			Assert.Equal(new Color(0, 0.3f, 0.4f, 0.9f), shadow.material.color);
			Assert.Equal("Hello", GameObject.Find("ButtonText_Block").GetComponent<GUIText>().text);
			// With this device model the test expects a demo: IsDemo set, the demo text enabled
			// and play capped at stage 2. LowKilled and Platform must be removed, while HighKilled
			// stays.
			Assert.True(GameStats.IsDemo && demo.enabled);
			Assert.Equal(2, LevelsInfo.MaxPlayStage);
			Assert.True(lowOnly == null && platform == null && highOnly != null);
			// MobileOnly must remove itself but leave its object in place.
			Assert.Null(GameObject.Find("Mobile").GetComponent<MobileOnly>());
			Assert.True(kicked.velocity.magnitude > 0);

			// After Right arrow, a click at (300, 360), and Up with Space held for 0.6 s, the
			// rocket must stretch past 1.05 in z with its flames above 2. An Anim copy must appear
			// and a Thing must move right.
			EngineHost.PressKey(KeyCode.RightArrow);
			EngineHost.Click(300, 360);
			EngineHost.Key(KeyCode.UpArrow, true);
			EngineHost.Key(KeyCode.Space, true);
			EngineHost.RunFor(0.6f);
			EngineHost.Key(KeyCode.UpArrow, false);
			EngineHost.Key(KeyCode.Space, false);
			Assert.True(rocket.localScale.z > 1.05f && rocket.GetComponent<rocketEng>().flames.emissionRate > 2);
			Assert.NotNull(GameObject.Find("Anim(Clone)"));
			GameObject thing = GameObject.Find("Thing(Clone)");
			Assert.True(thing.transform.position.x > 0);
			// By 3.1 s the wheel of four items has turned 90°, and the X wheel likewise in y while
			// keeping its 20° tilt. The Anim copy and the Thing, with its 1 s lifetime, must be
			// gone.
			EngineHost.RunFor(2.5f);
			Assert.Equal(90f, wheel.eulerAngles.y, 1);
			Assert.Equal(90f, wheelX.eulerAngles.y, 0);
			Assert.Equal(20f, wheelX.eulerAngles.x, 0);
			Assert.Null(GameObject.Find("Anim(Clone)"));
			Assert.True(thing == null);

			// Each press switches off the next object in turn and names it: A first, then B, with
			// A back on.
			Press(toggle);
			Assert.Equal("OFF: A", toggled.text);
			Assert.False(a.activeInHierarchy);
			Press(toggle);
			Assert.Equal("OFF: B", toggled.text);
			Assert.True(a.activeInHierarchy);
			Assert.Empty(EngineHost.Errors);
		}
		finally
		{
			// Restoring these here keeps the device model, the demo flag and the stage cap from
			// leaking into other tests, even when an assert fails.
			SystemInfo.deviceModel = model;
			GameStats.IsDemo = false;
			LevelsInfo.Initialize();
		}
	}
}
