/*
 * On Awake, puts the current level's thumb texture from LevelsInfo on this object's GUITexture.
 */
using UnityEngine;

internal class LevelPic : MonoBehaviour {

	#region Standard Unity lifecycle

	private void Awake() {

    // Get a thumbnail from LevelsInfo.

    GUITexture screen = this.GetComponent<GUITexture>();

    Texture thumb = LevelsInfo.GetCurrentThumb();

    screen.texture = thumb;

  }

  #endregion

}
