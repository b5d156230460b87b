/*
 * Declares the shared vocabulary of the game: state and mode enums, delegate signatures for
 * callbacks from buttons, dialogs, dragging, sliders, pinches and mouse input, and interfaces for
 * GUI components, show notifications, rewinding and timed waypoint paths. The waypoint interfaces
 * pair up: IWaypoint describes one timed point with location, orientation and attack mode, and
 * IWaypointList indexes a sequence of such points. Its GetListPosition outputs an index pair and a
 * fraction with the same shape as the a, b and t inputs of the two spline methods.
 */
using System.Collections.Generic;
using UnityEngine;

public enum AnchorType { None, Left, Right }
/// <summary>
/// Linear is the first member, so it is the default value of an uninitialised AttackMode field.
/// Unlike most enums here, there is no None member.
/// </summary>
public enum AttackMode { Linear, Quadratic, Cubic, AntiQuadratic }
public enum BlackHoleState { None, Waiting, Orbiting }
public enum BotId { None, Orbit, Tork, Tess }
public enum DialogResult { None, Ok, Cancel }
public enum DoorState { None, Closed, PlanningToOpen, Opening, Open, Closing }
public enum FLB { None, First, Last, Best }
public enum FlipperState { None, Waiting, Flipping, Returning }
internal enum FoldState { None, Folding, Folded, Unfolding, Unfolded }
public enum FollowMode { Linear, Spline, DirectedSpline }
public enum GameEvent { None, Any, TapToEndFlight, FlightEnded, TapToFold, FoldingEnded,
	DoPan, DoZoom, FingerOnBall, PullOnBall, ReleaseBallToHit, ReleaseBallToCancel,
	HitPickup, BallInHole }
public enum GameState { None, StartGame, StartLevel, Playing,
	Paused, PluginScreen, LevelEnding, BetweenLevels }
public enum HitState { None, BeforeSetup, Setup, Swinging, BallFlying }
public enum LevelEndState { None, Won, Lost, Quit }
public enum MedalLevel { None, Bronze, Silver, Gold }
public enum PluginClass { None, Electric, Force, Control, Game }
public enum PluginKind { None, PowerEffectors, PassShield, DeadEye, LongRoll,
	Brakes, Steering, Shields,  NullGrav, Jump, Mulligan, MagneticHole, Bonus }
public enum PurchaseItem { Tork, Coin, Game }
public enum PurchaseType { consumable, nonconsumable }
public enum ScoreMode { None, StrokesPar, TimePar, StrokesAttack, TimeAttack }
public enum SelectionTargets { Other, Quantum, Electric, Force }
public enum StrikerState { None, Waiting, Struck }
/// <summary>
/// None is explicitly -1 and Start is 0, so each later member counts up by one from there.
/// Inserting or reordering a member shifts the numeric value of every member after it.
/// </summary>
public enum TutorialState { None = -1, Start = 0, TapOnScreen, Panning, Zooming,
		FingerOnBall, ShootTheBall, Unused_AimingBall, GetToHole, InHole,
		Points_Start, Points_HitPickup, Points_MoreInfo, Points_Done, ShootTheBall2, GetToHole2,
		Whatever }


public delegate void ButtonClickedHandler (Button button, bool on);
public delegate bool ButtonPreClickHandler (Button button, bool on);
public delegate void DialogDoneHandler (ModalDialog dialog, DialogResult result);
public delegate void DoneHandler ();
public delegate void DragHandler (Draggable draggable);
public delegate void FloatChangedHandler (float val);
public delegate void IntChangedHandler (int count);
public delegate void ModeSelectHandler (LevelButton2d button, ScoreMode scoreMode);
internal delegate void MouseEvent (MouseEventArgs args);
internal delegate void PinchBeginEnd ();
internal delegate void PinchHandler (float ratio);
public delegate void PluginClickedHandler (PluginInfo info);
public delegate void SlideHandler (float t);


public interface IGuiComponent
{
	float Z { get; }
	bool IsModal { get; set; }
	IGuiComponent Parent { get; set; }
	string Name { get; }
}

public interface IOnShow
{
	void OnShow (bool isShowing);
}

public interface IRewindable
{
	void SetRewindMark ();
	void Rewind ();
}

public interface IWaypoint
{
	float Time { get; }
	Vector3 Location { get; }
	Quaternion Orientation { get; }
	AttackMode Attack { get; }

	float Speed { get; set; }
	bool Local { get; set; }

	void GetTime ();
}

public interface IWaypointList
{
	float FirstTime { get; }
	float LastTime { get; }
	int Count { get; }

	float GetTime (int index);
	Vector3 GetLocation (int index);
	Vector3 GetOrientation (int index);
	Quaternion GetRotation (int index);
	AttackMode GetAttackMode (int index);

	/// <summary>
	/// Outputs two indices, a and b, and a fraction t for the given time. These have the same shape
	/// as the a, b and t inputs of the spline methods below.
	/// </summary>
	void GetListPosition (float time, out int a, out int b, out float t);

	Vector3 GetLinearSpline (int a, int b, float t);
	/// <summary>
	/// Unlike GetLinearSpline, this also takes a list of velocities alongside the index pair and
	/// fraction.
	/// </summary>
	Vector3 GetCubicSplineWithDirections(List<Vector3> velocities,
	                                     int a, int b, float t);
}
