using UnityEngine;

/// <summary>
/// The first level's tutorial: a state machine over TutorialState that the game's actions (GameEvents) go through.
/// Each step lets through the actions taught up to it, and its own action moves it on to the next step; an action
/// not taught yet is refused. It runs on level 1 until MarkAsDone, which is kept in PlayerPrefs; on other levels,
/// or once done, every action goes through. Its steps:
///   Start         the intro (flight and fold), until play begins (FoldingEnded)
///   Panning       drag to turn (DoPan)
///   Zooming       pinch to zoom (DoZoom)
///   FingerOnBall  touch the ball (FingerOnBall); a short release puts it back (ReleaseBallToCancel)
///   ShootTheBall  pull and release (ReleaseBallToHit)
///   GetToHole     pickups on the way (HitPickup), into the hole (BallInHole)
/// </summary>
public static class Tutorial {

	const int FirstLevel = 1;

	static TutorialState _state = TutorialState.None;

	static bool IsDoneP {
		get { return PlayerPrefs.GetInt("TutorialDone", 0) == 1; }
		set { PlayerPrefs.SetInt("TutorialDone", value ? 1 : 0); }
	}

	/// <summary>
	/// Whether the action may happen; the tutorial moves on when it is the current step's own action.
	/// </summary>
	public static bool Transition(GameEvent gameEvent) {
		if (IsDoneP || GameStats.CurrentLevelIdP != FirstLevel) {
			return true;
		}
		if (_state == TutorialState.None) {
			_state = TutorialState.Start;
		}
		TutorialState step = GetStep(gameEvent);
		if (step > _state) {
			Debug.Log("Tutorial at " + _state + " refuses " + gameEvent);
			return false;
		}
		TutorialState next = GetNextStep(gameEvent);
		if (step == _state && next != TutorialState.None) {
			_state = next;
			Debug.Log("Tutorial step: " + _state);
		}
		return true;
	}

	public static void MarkAsDone() {
		IsDoneP = true;
		_state = TutorialState.None;
	}

	// The step from which an action is let through.
	static TutorialState GetStep(GameEvent gameEvent) {
		switch (gameEvent) {
		case GameEvent.DoPan:
			return TutorialState.Panning;
		case GameEvent.DoZoom:
			return TutorialState.Zooming;
		case GameEvent.FingerOnBall:
		case GameEvent.ReleaseBallToCancel:
			return TutorialState.FingerOnBall;
		case GameEvent.PullOnBall:
		case GameEvent.ReleaseBallToHit:
			return TutorialState.ShootTheBall;
		case GameEvent.HitPickup:
		case GameEvent.BallInHole:
			return TutorialState.GetToHole;
		default:
			return TutorialState.Start;
		}
	}

	// The step that follows when the action is its step's own; None for the other actions.
	static TutorialState GetNextStep(GameEvent gameEvent) {
		switch (gameEvent) {
		case GameEvent.FoldingEnded:
			return TutorialState.Panning;
		case GameEvent.DoPan:
			return TutorialState.Zooming;
		case GameEvent.DoZoom:
			return TutorialState.FingerOnBall;
		case GameEvent.FingerOnBall:
			return TutorialState.ShootTheBall;
		case GameEvent.ReleaseBallToHit:
			return TutorialState.GetToHole;
		case GameEvent.BallInHole:
			return TutorialState.InHole;
		default:
			return TutorialState.None;
		}
	}
}
