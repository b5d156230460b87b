using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a bot's Robot (the model that LoadBot loaded, or the one on a bot button): folding into its ball and back,
/// idling, and its answer to a plugin going in or out. There are no animation clips for these, so a move is a turn
/// of the Robot about its up axis by rotY degrees over the given seconds, and the controller keeps whether the bot
/// is folded. Turns add up, so folding and unfolding by opposite angles bring the Robot back to where it faced.
/// </summary>
public class BotAnimController : MonoBehaviour {

	public GameObject Robot;
	public float PluginTurnTime = 0.5f;

	bool _isBall;

	public bool IsIdleEnabled { get; set; }

	/// <summary>
	/// Starts over on a newly loaded Robot, standing as a bot.
	/// </summary>
	public void Initialize() {
		StopAllCoroutines();
		_isBall = false;
		IsIdleEnabled = true;
	}

	public void DoIntoBall(float seconds, float rotY) {
		_isBall = true;
		StartCoroutine(Turn(seconds, rotY));
	}

	public void DoIntoBot(float seconds, float rotY) {
		_isBall = false;
		StartCoroutine(Turn(seconds, rotY));
	}

	/// <summary>
	/// A standing bot spins round once as a plugin goes in.
	/// </summary>
	public void DoPluginInsert() {
		if (!_isBall) {
			StartCoroutine(Turn(PluginTurnTime, 360));
		}
	}

	/// <summary>
	/// A standing bot spins round the other way as a plugin comes out.
	/// </summary>
	public void DoPluginRemove() {
		if (!_isBall) {
			StartCoroutine(Turn(PluginTurnTime, -360));
		}
	}

	IEnumerator Turn(float seconds, float rotY) {
		float startTime = Time.time;
		float turned = 0;
		float t = 0;
		while (t < 1) {
			yield return null;
			t = seconds > 0 ? Mathf.Clamp01((Time.time - startTime) / seconds) : 1;
			float step = rotY * t - turned;
			Robot.transform.Rotate(Vector3.up * step);
			turned += step;
		}
	}
}
