using UnityEngine;
using System.Collections;

/// <summary>
/// In the ball's family: the bot that stands on the tee as a level starts. StartFolding folds it into its ball over
/// FoldUnfoldTime, then play begins (GameStateController.DoBotFoldingEnded); StartUnfolding turns the ball back into
/// the bot in the hole.
/// </summary>
public class BotFold : MonoBehaviour {

	public float FoldUnfoldTime = 1;

	// Looked up when needed: the intro may ask for folding before this object's Awake.
	BotAnimController AnimController {
		get { return GoFamily.GetComponentInFamily<BotAnimController>(gameObject); }
	}

	public void StartFolding() {
		StartCoroutine(Fold());
	}

	public void StartUnfolding() {
		AnimController.DoIntoBot(FoldUnfoldTime, 0);
		AnimController.IsIdleEnabled = true;
	}

	IEnumerator Fold() {
		AnimController.IsIdleEnabled = false;
		AnimController.DoIntoBall(FoldUnfoldTime, 0);
		yield return new WaitForSeconds(FoldUnfoldTime);
		GameStateController.DoBotFoldingEnded();
	}
}
