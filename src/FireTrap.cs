/*
 * Damages the ball while it is inside this trap's trigger and the trap is active, and switches the
 * fire particles on and off with the active state.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireTrap : EffectorBase {
				public int DamagePerSecond;
				public GameObject FireEffects;

				private void Update() {
								UpdateActive();
								if(_ball != null && _isActive) {
												// Damage is scaled by frame time, so DamagePerSecond
												// 10 at a 0.02 s frame deals 0.2.
												_ball.TakeDamage(DamagePerSecond * Time.deltaTime);
								}
				}

				public void OnTriggerEnter(Collider other) {
								DetectBallEnter(other);
				}

				public void OnTriggerExit(Collider other) {
								if(DetectBallExit(other)) {
												_ball = null;
								}
				}

				protected override void ChangeActive(bool isActive) {
								base.ChangeActive(isActive);
								if (FireEffects != null) {
												List<ParticleEmitter> particles = GoFamily.GetComponentsInFamily<ParticleEmitter>(FireEffects);
												foreach(ParticleEmitter p in particles) {
																p.emit = isActive;
												}
								}
				}

}
