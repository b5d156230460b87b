/*
 * Draws a two-point laser beam with a LineRenderer from the gun center to a target point while
 * firing. Activity and firing state combine: the zap object is shown only when both hold, and
 * Update redraws the beam each frame from the current ZapTarget.
 */
using UnityEngine;

enum GunState {
				NotFiring,
				Firing
}

public class LaserGun : MonoBehaviour
{
				public GameObject GunCenter;
				public GameObject LaserZap;
				public Transform ZapStart;
				public Vector3 ZapTarget { get; set; }
				public float BeamLength { get; set; }
				private GunState _state;
				private bool _isActive;
				private LineRenderer _zapRenderer;
				private float _rescale = 1;
				/// <summary>
				/// This setter also fetches the renderer, so it must be set before Update runs in
				/// the Firing state.
				/// </summary>
				public bool Active {
								set {
												_isActive = value;
												GameObjectExtensions.ExtSetActiveRecursively(LaserZap, _isActive && _state == GunState.Firing);
												_zapRenderer = GoFamily.GetComponentInFamily<LineRenderer>(gameObject);
												_zapRenderer.SetVertexCount(2);
												_zapRenderer.useWorldSpace = true;
												_zapRenderer.SetPosition(0, transform.position);
								}
				}
				void Start() {
								Vector3 v = GoFamily.GetRootScale(this.gameObject);
								// Reciprocal of the accumulated z scale: a root z scale of 2 gives
								// 0.5.
								_rescale = 1 / v.z;
								Debug.Log("Rescale for laser zap on " + name + " is " + _rescale);
				}
				void SetPoints(Vector3 pointA, Vector3 pointB) {
								_zapRenderer.SetPosition(0, pointA);
								_zapRenderer.SetPosition(1, pointB);
				}
				void Update() {
								if (_state == GunState.Firing) {
												_zapRenderer.SetPosition(0, GunCenter.transform.position);
												// A zero target means nothing was hit, so the beam
												// runs BeamLength along the gun's forward axis
												// instead.
												if (ZapTarget != Vector3.zero) {
																_zapRenderer.SetPosition(1, ZapTarget);
												} else {
																Vector3 direction = GunCenter.transform.TransformDirection(Vector3.forward);
																direction = direction.normalized * BeamLength;
																_zapRenderer.SetPosition(1, GunCenter.transform.position + direction);
												}
								}
				}
				
				public void SetFiring(bool isFiring) {
								if (isFiring) {
												_state = GunState.Firing;
												GameObjectExtensions.ExtSetActiveRecursively(LaserZap, _isActive && _state == GunState.Firing);
								} else {
												GameObjectExtensions.ExtSetActiveRecursively(LaserZap, false);
												_state = GunState.NotFiring;
								}
				}
}
