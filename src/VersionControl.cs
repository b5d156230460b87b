using UnityEngine;

/// <summary>
/// Holds the build's version, which versionSet shows and stores.
/// </summary>
public class VersionControl : MonoBehaviour {

	public string Version = "1.0";
}
