using UnityEngine;
using System;

[ExecuteInEditMode]
public class Loading : MonoBehaviour {
	private bool loaded = false;
	
	private AsyncOperation _op;
	public AlphaCutout LoadingBar;
	public GUIText ProgressPercent;
	public GameObject ProgressButtonHolder;
	
	public float WaitToLoad = 0.0f; // give the preloader LPs a chance to load 
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
		SetProgress (0.0f);
		
	}
	
	public float _debugProgress;
	
	void Update() {
		if (Application.isPlaying) {
			if (Time.time > WaitToLoad) {
				if (!loaded) {
					// begin loading
					loaded = true;
					System.GC.Collect(); // do garbage collection at a safe time
					int _level = GameStats.CurrentLevelIdP;
					_op = Application.LoadLevelAsync(_level);
				} else {
					// query loading completion
					float val = _op.progress;
					SetProgress(val);
					if(val == 1.0f) {
						Destroy(gameObject);
					}
				}
			}
		} else {
			SetProgress (_debugProgress);
		}
	}
	
		
	void SetProgress(float val) {
		float rot = -275.0f * val + 2;
		ProgressButtonHolder.transform.rotation = Quaternion.Euler(0.0f, 0.0f, rot);
		
		Debug.Log ("Load ratio is " + val);
		LoadingBar.Visibility = val;
		ProgressPercent.text = (int)(val * 100) + "%";
	}	
}
