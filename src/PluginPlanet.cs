/*
 * Fills in defaults across its family. Each LookAt without a target gets LookedAt, and each
 * ColliderButton without a camera gets ViewCamera; values already set are kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class PluginPlanet : MonoBehaviour
{
	public GameObject LookedAt;
	public Camera ViewCamera;
	
	void Start ()
	{
		List<LookAt> lkAts = GoFamily.GetComponentsInFamily<LookAt>(gameObject);
		foreach (LookAt sc in lkAts) {
			if (sc.LookedAt == null) {
				sc.LookedAt = LookedAt;
			}
		}
		
		List<ColliderButton> btns = GoFamily.GetComponentsInFamily<ColliderButton>(gameObject);
		foreach (ColliderButton btn in btns) {
			if (btn.ViewCamera == null) {
				btn.ViewCamera = ViewCamera;
			}
		}
	}
	
}
