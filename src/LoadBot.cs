
/*
 * Spawns the current bot's model from Resources the same way LoadBall spawns the ball, then hands
 * the model to a BotAnimController on this object. Initialize can run again after Awake: it
 * destroys the previous holder before loading, so it picks up a new bot id from GameStats.
 */
using UnityEngine;


using System.Collections.Generic;

public class LoadBot : MonoBehaviour {

  /// <summary>
  /// The model child, not the holder; Initialize replaces it each time.
  /// </summary>
  public GameObject Bot {
    get {
      return _bot;
    }
  }

  private GameObject _botHolder;

  private GameObject _bot;

  public int BotId { get; set; }

  private void Awake() {
  
    Initialize();

  }

  public void Initialize() {

    // Removes the old holder so only one bot stays under this object. Unity finishes the Destroy
    // at the end of the frame.
    if (_botHolder != null) {

      Destroy(_botHolder);

    }

    this.BotId = GameStats.CurrentBotIdP;

    _botHolder = GetBot(this.BotId);

    _botHolder.transform.parent = this.transform;

    AdoptParentTransform(_botHolder);

    // The holder's first child is the model that the animation controller drives.
    _bot = _botHolder.transform.GetChild(0).gameObject;

    List<SkinnedMeshRenderer> skinnedMeshRenderers = _bot.GetComponentsInFamily<SkinnedMeshRenderer>();

    foreach (SkinnedMeshRenderer sr in skinnedMeshRenderers) {

      sr.useLightProbes = false;

    }

    List<MeshRenderer> meshRenderers = _bot.GetComponentsInFamily<MeshRenderer>();

    foreach (MeshRenderer mr in meshRenderers) {
    
      mr.useLightProbes = false;

    }

    List<GameObject> family = _bot.GetFamilyOfGameObjects();

    foreach (GameObject go in family) {

      go.layer = this.gameObject.layer;

    }

    // The controller must be on this same GameObject. It is pointed at the new model and
    // re-initialized so it reads from it.
    BotAnimController bac = this.gameObject.GetComponent<BotAnimController>();

    if (bac != null) {

      bac.Robot = _bot;

      // Tell the Anim Controller to grab everything off the new _robot.

      bac.Initialize();

    }

    else {

      Debug.LogError("Robot animation controller not found.");

    }

  }

  public static GameObject GetBot(int botId) {

    Debug.Log("Loading bot for bot # " + botId);

    // The path is "Bots/Bot" plus the id, so bot 2 loads Bots/Bot2.
    GameObject goBotPrefab = (GameObject) Resources.Load("Bots/Bot" + botId, typeof(GameObject));

    return (GameObject) GameObject.Instantiate(goBotPrefab);

  }

  public void AdoptParentTransform(GameObject goBot) {

    goBot.transform.localPosition = Vector3.zero;

    goBot.transform.localRotation = Quaternion.identity;

    goBot.transform.localScale = Vector3.one;

  }

}
