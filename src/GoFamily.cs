/*
 * Hierarchy helpers for GameObjects. Most queries start from GetFamilyOfGameObjects, which lists
 * an object and all its descendants in depth-first pre-order, then filter by name, component or
 * script type. GetRoot, GetRootScale and GetScriptInParent walk upward through parents instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal static class GoFamily
{
	/// <summary>
	/// Only removes components on this object itself, not on its children; Destroy takes effect at
	/// the end of the frame, whereas the immediate variant removes them at once.
	/// </summary>
	public static void DestroyThisComponents<T>( GameObject go ) where T : Component
	{
		T[] components = go.GetComponents<T>();
		foreach (T component in components) {
			Object.Destroy(component);
		}
	}

	public static void DestroyImmediateThisComponents<T>(GameObject go) where T : Component {
		T[] components = go.GetComponents<T>();
		foreach (T component in components) {
			Object.DestroyImmediate(component);
		}
	}

	private class GoNameComparer : IComparer<GameObject>{

		public int Compare(GameObject x, GameObject y) {
			return string.Compare(x.name, y.name);
		}
	}

	public static void SortByName(List<GameObject> gos) {
		gos.Sort(new GoNameComparer());
	}

	public static GameObject GetRoot(GameObject gameObject)
	{
		if (gameObject.transform.parent == null) {
			return gameObject;
		} else {
			return GetRoot(gameObject.transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Product of the local scales from this object up to the root, own scale included: scale 2
	/// under a root of scale 3 gives 6.
	/// </summary>
	public static Vector3 GetRootScale(GameObject gameObject) {
		Vector3 scale = new Vector3(1, 1, 1);
		for (Transform t = gameObject.transform; t != null ; t = t.parent ) {
			scale.Scale(t.localScale);
		}
		return scale;
	}

	/// <summary>
	/// Gets all GameObjects in the hierarchy keyed off the given GameObject.
	/// </summary>
	/// <returns>The family of g os.</returns>
	public static List<GameObject> GetFamilyOfGameObjects(this GameObject goAncestor)
	{
		// Pre-order: the ancestor comes first and each child directly before its own descendants,
		// so callers taking the first match see the ancestor before any child.
		List<GameObject> result = new List<GameObject>();
		result.Add(goAncestor);
		foreach (Transform child in goAncestor.transform) {
			result.AddRange(GetFamilyOfGameObjects(child.gameObject));
		}
		return result;
	}

	/// <summary>
	/// Uses the same traversal as the family list but leaves out goAncestor itself.
	/// </summary>
	public static List<GameObject> GetDescendantsOfGameObject(GameObject goAncestor)
	{
		List<GameObject> result = new List<GameObject>();
		foreach (Transform child in goAncestor.transform) {
			result.AddRange(GetFamilyOfGameObjects(child.gameObject));
		}
		return result;
	}

	/// <summary>
	/// The ancestor itself is checked too; returns the first pre-order match, or null.
	/// </summary>
	public static GameObject GetDescendantCalled(GameObject goAncestor, string name) {
		List<GameObject> list = GetFamilyOfGameObjects(goAncestor);
		foreach (GameObject go in list) {
			if (go.name == name) { return go; }
		}
		return null;
	}

	/// <summary>
	/// Matches names that start with the given text, the ancestor's own name included.
	/// </summary>
	public static List<GameObject> GetDescendantsCalledLike(GameObject goAncestor, string name) {
		List<GameObject> list = GetFamilyOfGameObjects(goAncestor);
		List<GameObject> ret = new List<GameObject>();
		foreach (GameObject go in list) {
			if (go.name.StartsWith(name)) { ret.Add(go); }
		}
		return ret;
	}

	public static List<T> GetComponentsInFamily<T>(this GameObject goAncestor) where T : Component
	{
		List<GameObject> gos = GetFamilyOfGameObjects(goAncestor);
		List<T> result = new List<T>();
		foreach (GameObject go in gos) {
			result.AddRange(go.GetComponents<T>());
		}
		return result;
	}
	/// <summary>
	/// Returns the first component of type T in pre-order, or null when the family has none.
	/// </summary>
	public static T GetComponentInFamily<T>( this GameObject goAncestor ) where T : Component
	{
		List<T> list = GetComponentsInFamily<T>(goAncestor);
		if (list.Count > 0) {
			return list[0];
		} else {
			return null;
		}
	}

	/// <summary>
	/// Casting each MonoBehaviour with as lets T be an interface that the scripts implement.
	/// </summary>
	public static T GetScriptInFamily<T>( this GameObject goAncestor ) where T : class 
	{
		List<MonoBehaviour> list = GetComponentsInFamily<MonoBehaviour>(goAncestor);
		foreach (MonoBehaviour script in list) {
			T common = script as T;
			if (common != null) {
				return common;
			}
		}
		return null;
	}
	public static List<T> GetScriptsInFamily<T>( this GameObject goAncestor ) where T : class
	{
		List<T> result = new List<T>();
		List<MonoBehaviour> list = GetComponentsInFamily<MonoBehaviour>(goAncestor);
		foreach (MonoBehaviour script in list) {
			T common = script as T;
			if (common != null) {
				result.Add(common);
			}
		}
		return result;
	}

	/// <summary>
	/// Checks the object itself first, then each parent upward; returns null if nothing up to the
	/// root holds a T.
	/// </summary>
	public static T GetScriptInParent<T>( GameObject goChild ) where T : MonoBehaviour {
		T t = goChild.GetComponent<T>();
		if (t != null) { return t; }
		Transform parent = goChild.transform.parent;
		if (parent != null) {
			return GetScriptInParent<T>(parent.gameObject);
		}
		return null;
	}

	public static void SetActiveRecursively(GameObject goAncestor, bool active) {
		List<GameObject> family = GetFamilyOfGameObjects(goAncestor);
		foreach (GameObject go in family) {
			go.active = active;
		}
	}

	/// <summary>
	/// Leaves go itself untouched, and logs how many descendants it found before switching each
	/// one.
	/// </summary>
	public static void SetDescendantsActive(GameObject go, bool enabled) {
		List<GameObject> children = GetDescendantsOfGameObject(go);
		Debug.Log(go.name + " has " + children.Count + " children to en/dis able.");
		foreach (GameObject child in children) {
			GameObjectExtensions.ExtSetActiveRecursively(child, enabled);
		}
	}
	/// <summary>
	/// Sets enabled on every MonoBehaviour in the family, including those on the ancestor.
	/// </summary>
	public static void EnableScripts(GameObject goAncestor, bool enabled) {
		List<MonoBehaviour> scripts = GetComponentsInFamily<MonoBehaviour>(goAncestor);
		foreach (MonoBehaviour script in scripts) {
			script.enabled = enabled;
		}
	}
}
