using UnityEngine;

/// <summary>
/// Changes the _Cutoff value on a Sprite/Alpha Cutout shader.
/// </summary>
[ExecuteInEditMode]
public class AlphaCutout : MonoBehaviour
{
	public float StartVisibility;
	public float MinCutoff;
	public float MaxCutoff = 1;

	private float _cutoffLevel;

	public float Visibility
	{

		set
		{
			_cutoffLevel = Mathf.Clamp01(1 - value);
			float cutoff = Mathf.Lerp(MinCutoff, MaxCutoff, _cutoffLevel);
			this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Cutoff", cutoff);
		}
	}

	private void Awake() 
	{
		Visibility = StartVisibility;
	}
}
