/*
 * Damages the ball on contact: a one-off DamagePerHit on the first collision, optionally spawning
 * an effect at the first contact point, and DamagePerSecond for each physics step the contact
 * lasts.
 */
using UnityEngine;

class HitDamage : MonoBehaviour
{
				public GameObject InstantiateOnHit;
				public float DamagePerSecond;
				public float DamagePerHit = 100;
				void Start()
				{
								// Collision callbacks need a Rigidbody on at least one side, so a
								// missing one is only reported, not added.
								if (this.GetComponent<Rigidbody>() == null) {
												Debug.LogError(gameObject.name + " should have a Rigidbody for HitDamage to work.");
								}
				}
				void OnCollisionEnter(Collision collision)
				{
								if (DamagePerHit == 0) {
												return;
								}
								Ball ball = collision.gameObject.GetComponent<Ball>();
								if (ball != null) {
												ball.TakeDamage(DamagePerHit);
												if (InstantiateOnHit != null) {
														GameObject hit = (GameObject)Object.Instantiate(InstantiateOnHit);
														hit.transform.position = collision.contacts[0].point;
												}
								}
				}

				void OnCollisionStay(Collision collision)
				{
								if (DamagePerSecond == 0) {
												return;
								}
								Ball ball = collision.gameObject.GetComponent<Ball>();
								if (ball != null) {
												ball.TakeDamage(DamagePerSecond * Time.fixedDeltaTime);
								}
				}

}
