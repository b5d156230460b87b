/*
 * Drives a laser turret through a small state machine: it sweeps between two yaw limits, tracks
 * the ball while it is inside the sphere trigger when Track is set, and returns to its start
 * rotation when tracking ends without sweeping. Start derives the reach and the sweep limits,
 * FixedUpdate moves the gun by state, and DoZap raycasts along the gun each step to damage the
 * ball and hand LaserGun the beam end.
 */
using UnityEngine;
using System.Collections.Generic;

public enum TurretState {
				Sleeping,
				Tracking,
				Returning,
				Sweeping
}
[RequireComponent(typeof(Collider))]
public class Turret : EffectorBase {
				public float RotationPerSecond = 45;
				public float DamagePerSecond = 50;
				public bool TraverseLimited = true;
				public float TraverseDegrees = 180;
				public bool Sweep = true;
				public bool Track = true;
				public LaserGun Gun;
				public GameObject HitFx;
				private TurretState _state;
				private float _radius;
				private Quaternion _startRot;
				private float _secondsToSweep;
				private Quaternion _qA;
				private Quaternion _qB;
				private Quaternion _qMid;
				private float _totalSweepAngle;
				public float HitFxInterval = 0.53f;
				public float HitFxDuration = 0.71f;
				public Vector3 ZapFrom {
								get {
												return Gun.GunCenter.transform.position;
								}
				}
				private float _lastHitFx;

				void Start() {
								Gun.Active = true;

								// Measures the world length of one local unit along z and along x,
								// so the collider's radius becomes a world-space reach that
								// follows the larger horizontal scale.
								Vector3 v1 = transform.TransformPoint(Vector3.zero);
								Vector3 v2 = transform.TransformPoint(Vector3.forward);
								float lenZ = (v1 - v2).magnitude;
								v1 = transform.TransformPoint(Vector3.zero);
								v2 = transform.TransformPoint(Vector3.left);
								float lenX = (v1 - v2).magnitude;
								// The cast needs the required Collider to be a SphereCollider.
								_radius = ((SphereCollider)GetComponent<Collider>()).radius * Mathf.Max(lenX, lenZ);
								_startRot = Gun.transform.localRotation;
								// Sweeping needs the yaw limits, so it forces TraverseLimited on.
								if (Sweep) {
												TraverseLimited = true;
								}
								if (TraverseLimited) {
												Quaternion qDelA = Quaternion.Euler(new Vector3(0, TraverseDegrees / 2, 0));
												Quaternion qDelB = Quaternion.Euler(new Vector3(0, -TraverseDegrees / 2, 0));
												_qA = qDelA * Gun.transform.localRotation;
												_qB = qDelB * Gun.transform.localRotation;
												_qMid = Gun.transform.localRotation;
												_totalSweepAngle = TraverseDegrees;
												// Seconds for one pass: TraverseDegrees 180 at 45
												// degrees per second gives 4, so a full
												// back-and-forth takes 8.
												_secondsToSweep = _totalSweepAngle / RotationPerSecond;
								}
								if (Sweep) {
												Gun.SetFiring(true);
												_state = TurretState.Sweeping;
								} else {
												Gun.SetFiring(false);
												_state = TurretState.Sleeping;
								}
								Gun.BeamLength = _radius;
								_ball = Ball.TheBall;

				}

				private void Update() {
								UpdateActive();
				}

				private void FixedUpdate() {
								switch(_state) {
								case TurretState.Tracking:
												DoTracking();
												break;

								case TurretState.Sweeping:
												DoSweeping();
												break;

								case TurretState.Returning:
												DoReturning();
												break;
								}
				}

				protected override void ChangeActive(bool active) {
								base.ChangeActive(active);
								Gun.Active = active;
				}

				private bool DoTracking() {
								Quaternion qCurr = Gun.transform.localRotation;
								// The look rotation toward the ball is converted into the gun
								// parent's space, then limited to RotationPerSecond per physics
								// step.
								Vector3 v = _ball.transform.position - ZapFrom;
								Quaternion qFrom = Quaternion.LookRotation(v);
								Quaternion qLocal = Quaternion.Inverse(Gun.transform.parent.rotation) * qFrom;
								Quaternion qBack = Quaternion.RotateTowards(qCurr, qLocal, RotationPerSecond * Time.fixedDeltaTime);
								if (TraverseLimited) {
												Vector3 eulersFromMid = Geometry.FromToEulers(qBack, _qMid);
												float angleFromMid = eulersFromMid.magnitude;
												// A step that would leave half the traverse angle
												// around the middle is skipped, so the gun holds at
												// the edge while still zapping.
												if (angleFromMid * 2 < _totalSweepAngle) {
																Gun.transform.localRotation = qBack;
												}
								} else {
												Gun.transform.localRotation = qBack;
								}
								DoZap();
								return true;
				}

				private void DoReturning() {
								Quaternion qAngle = Gun.transform.localRotation;
								Gun.transform.localRotation = Quaternion.RotateTowards(qAngle, _startRot, RotationPerSecond * Time.fixedDeltaTime);
								// The angle is measured before this step's move, so Sleeping is
								// set once the rotation at the start of a step is within 0.1
								// degree of the start rotation.
								float ang = Quaternion.Angle(qAngle, _startRot);
								if (Mathf.Abs(ang) < 0.1f) {
												_state = TurretState.Sleeping;
								}
				}

				private void DoSweeping() {
								// Fraction of the full cycle, 8 s in the example above: ratio 0
								// and 1 give frac 0 at _qA, and ratio 0.5 gives frac 1 at _qB,
								// while RotateTowards still caps the speed.
								float zTime = Time.fixedTime / (_secondsToSweep * 2);
								float ratio = zTime - (int)zTime;
								float frac = Geometry.GetLerpHalfwayCos(0, 1, ratio);
								Quaternion qGoal = Quaternion.Slerp(_qA, _qB, frac);
								Gun.transform.localRotation = Quaternion.RotateTowards(Gun.transform.localRotation, qGoal, RotationPerSecond * Time.fixedDeltaTime);
								DoZap();
				}

				private void DoZap() {
								if (!_isActive) {
												return;
								}
								Vector3 direction = Gun.transform.rotation * Vector3.forward;
								// Triggers are excluded on this GetRaycastHits path; the first
								// sorted hit whose object has a Renderer ends the beam.
								List<RaycastHit> hits = Geometry.GetRaycastHits(ZapFrom, direction, _radius, ~0);
								GameObject go = null;
								Vector3 vHit = Vector3.zero;
								for(int i = 0; i < hits.Count; i++) {
												RaycastHit hit = hits[i];
												if (hit.collider.gameObject.GetComponent<Renderer>() != null) {
																go = hit.collider.gameObject;
												} else {
																continue;
												}
												vHit = hit.point;
												break;
								}
								if (go == null) {
												Gun.ZapTarget = Vector3.zero;
								} else {
												// Pushes the hit point 0.2 units further out along
												// the line from the turret's own position.
												Vector3 toVHit = vHit - transform.position;
												float mag = toVHit.magnitude + 0.2f;
												toVHit = toVHit.normalized * mag;
												vHit = transform.position + toVHit;
												Ball ball = go.GetComponent<Ball>();
												if (ball != null) {
																if (HitFx != null) {
																				// Effects are throttled to one per HitFxInterval,
																				// destroyed after HitFxDuration and parented to the
																				// turret.
																				if (Time.fixedTime > _lastHitFx + HitFxInterval) {
																								_lastHitFx = Time.fixedTime;
																								GameObject fx = (GameObject)Object.Instantiate(HitFx);
																								Object.Destroy(fx, HitFxDuration);
																								fx.transform.position = vHit;
																								fx.transform.parent = transform;
																				}
																}
																ball.TakeDamage(DamagePerSecond * Time.fixedDeltaTime);
												}
												// LaserGun draws to this point; a zero value, set
												// when nothing was hit, tells it to use BeamLength.
												Gun.ZapTarget = vHit;
								}
				}

				/// <summary>
				/// The ball is remembered even when Track is off; only tracking switches firing on.
				/// </summary>
				private void OnTriggerEnter(Collider other) {
								Ball ball = other.gameObject.GetComponent<Ball>();
								if (ball != null) {
												_ball = ball;
												if (Track) {
																_state = TurretState.Tracking;
																Gun.SetFiring(true);
												}
								}
				}

				/// <summary>
				/// Without Track the state is left unchanged; otherwise the gun keeps firing into a
				/// sweep, or stops and returns.
				/// </summary>
				private void OnTriggerExit(Collider other) {
								Ball ball = other.gameObject.GetComponent<Ball>();
								if (ball != null) {
												_ball = null;
												if (Track) {
																if (Sweep) {
																				_state = TurretState.Sweeping;
																} else {
																				_state = TurretState.Returning;
																				Gun.SetFiring(false);
																}
												}
								}
				}
}
