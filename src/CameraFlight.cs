using UnityEngine;

/// <summary>
/// The level's intro fly-over: moves the gameplay camera along the Waypoints in this object's family, in the order
/// of their times, with a WaypointEngine. A tap on the screen ends it early, at its last waypoint. Either way play
/// is then prepared by GameStateController.DoFlightEnded.
/// </summary>
public class CameraFlight : MonoBehaviour {

	public FollowMode FollowMode = FollowMode.Spline;
	public float Curviness = 1;

	WaypointEngine _engine;
	float _endTime;
	bool _flying;

	void Start() {
		WaypointList waypoints = new WaypointList();
		waypoints.AddRange(GoFamily.GetComponentsInFamily<Waypoint>(gameObject));
		waypoints.Sort(new WaypointComparer());
		_engine = new WaypointEngine(waypoints, MainCam.Camera.gameObject, FollowMode, Curviness, false, false);
		_engine.TimeDelta = Time.time - waypoints.FirstTime;
		_endTime = waypoints.LastTime;
		_flying = true;
		CameraBallFollow.TheCameraBallFollow.StopFollowing();
		_engine.ApplyTime(Time.time);
	}

	void Update() {
		if (!_flying) {
			return;
		}
		_engine.ApplyTime(Time.time);
		if (Time.time - _engine.TimeDelta >= _endTime) {
			Tutorial.Transition(GameEvent.FlightEnded);
			EndFlight();
		}
	}

	void OnEnable() {
		MouseEvents.NonGuiMouseDownEvent += OnTap;
	}

	void OnDisable() {
		MouseEvents.NonGuiMouseDownEvent -= OnTap;
	}

	void OnTap(MouseEventArgs args) {
		if (_flying && Tutorial.Transition(GameEvent.TapToEndFlight)) {
			_engine.ApplyTime(_endTime + _engine.TimeDelta);
			EndFlight();
		}
	}

	void EndFlight() {
		_flying = false;
		enabled = false;
		GameStateController.DoFlightEnded();
	}
}
