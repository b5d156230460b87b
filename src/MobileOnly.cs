/*
 * Removes this component, not its GameObject, when it starts.
 */
using UnityEngine;

public class MobileOnly : MonoBehaviour {
				public void Start() {
                    Destroy(this);
				}
}
