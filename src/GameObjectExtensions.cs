/*
 * Adds a GameObject extension that sets the active flag on an object, then recursively on every
 * descendant, parent before children.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;

public static class GameObjectExtensions {
	public static void ExtSetActiveRecursively(this GameObject rootObject, bool active) {
		rootObject.SetActive(active);
		foreach (Transform childTransform in rootObject.transform)
		{
			childTransform.gameObject.ExtSetActiveRecursively(active);
		}
	}
}
