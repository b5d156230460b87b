/*
 * Loads the ball prefab for the current bot from Resources and parents the new instance under this
 * object with an identity local transform. It then turns off light probes on every mesh renderer
 * in the ball. Every object in the ball's family is moved onto this object's layer, so the ball is
 * drawn and culled like its parent.
 */
#region using

using System.Collections.Generic;


using UnityEngine;


#endregion


public class LoadBall : MonoBehaviour {


  private GameObject _ballHolder;

  private GameObject _ball;


  #region Standard Unity lifecycle

  private void Awake() {
  
    // The bot id is read once, in Awake, so setting BotId later does not reload the ball.
    this.BotId = GameStats.CurrentBotIdP;

    _ballHolder = GetBall(this.BotId);

    _ballHolder.transform.parent = this.transform;

    AdoptParentTransform(_ballHolder);

    // The prefab root only holds the ball; its first child is the ball itself.
    _ball = _ballHolder.transform.GetChild(0).gameObject;

    List<SkinnedMeshRenderer> skinnedMeshRenderers = _ball.GetComponentsInFamily<SkinnedMeshRenderer>();

    foreach (SkinnedMeshRenderer sr in skinnedMeshRenderers) {

      sr.useLightProbes = false;

    }

    List<MeshRenderer> meshRenderers = _ball.GetComponentsInFamily<MeshRenderer>();

    foreach (MeshRenderer mr in meshRenderers) {

      mr.useLightProbes = false;

    }

    List<GameObject> family = _ball.GetFamilyOfGameObjects();

    foreach (GameObject go in family) {

      go.layer = this.gameObject.layer;

    }

  }

  #endregion


  #region Public API

  public int BotId { get; set; }

  #endregion


  #region Class API

  public static GameObject GetBall(int botId) {

    Debug.Log("Loading ball for bot # " + botId);

    // The path is "Bots/Ball" plus the id, so bot 3 loads Bots/Ball3 from a Resources folder.
    GameObject goBallPrefab = (GameObject)Resources.Load("Bots/Ball" + botId,typeof(GameObject));

    return (GameObject) GameObject.Instantiate(goBallPrefab);

  }

  #endregion


  #region API helper methods

  /// <summary>
  /// Resets local position, rotation and scale so the object sits exactly at its new parent's
  /// origin.
  /// </summary>
  public void AdoptParentTransform(GameObject goBot) {

    goBot.transform.localPosition = Vector3.zero;

    goBot.transform.localRotation = Quaternion.identity;

    goBot.transform.localScale = Vector3.one;

  }

  #endregion

}
