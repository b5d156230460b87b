/*
 * Shows a splash for a set time, then creates the instructions menu from a prefab, and loads the
 * play level once that menu reports done.
 */
using System.Collections;
using UnityEngine;

public class InstructionsScene : MonoBehaviour {
	public GameObject InstructionsSplash;
	public GameObject InstructionsPrefab;
	public float InstructionsSplashTime = 2.0f;
	
	private Instructions _instructions;

	void Start() {
		StartCoroutine(ShowInstructionsSoon(InstructionsSplashTime));
	}
	
	/// <summary>
	/// This runs through the Instructions DoneEvent subscription made in ShowInstructionsSoon.
	/// </summary>
	void OnInstructionsDone() {
		Destroy(_instructions.gameObject);
		GameStateController.LoadPlayLevel();
	}

	IEnumerator ShowInstructionsSoon(float waitSeconds) {
		yield return new WaitForSeconds(waitSeconds);
		Destroy(InstructionsSplash);
		// A missing prefab, or a prefab without Instructions, only logs an error and leaves the
		// scene waiting.
		if (InstructionsPrefab != null) {
			GameObject go = (GameObject)Instantiate(InstructionsPrefab);
			_instructions = go.GetComponent<Instructions>();
			if (_instructions != null) {
				_instructions.DoneEvent += OnInstructionsDone;
			} else {
				Debug.LogError(go.name + " has no Instructions.");
			}
		} else {
			Debug.LogError("Missing Instructions prefab");
		}
	}
}
