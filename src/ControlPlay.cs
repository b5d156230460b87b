/*
 * Empty component: Start and Update do nothing when attached.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;


public class ControlPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
