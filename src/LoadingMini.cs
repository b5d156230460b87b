using UnityEngine;
using System;

public class LoadingMini : MonoBehaviour {
	private bool _loading = false;
	
	private AsyncOperation _op;
	public float WaitToLoad = 0.0f; // give the preloader LPs a chance to load 
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
		// emergency trash dump
		System.GC.Collect(); // do garbage collection at a safe time
	}
	
	void Update() {
		if (Time.time > WaitToLoad) {
			if (!_loading) {
				// begin loading
				_loading = true;
				string _level = GameStateController.CurrentMiniLoadLevelP;
			    int intLevel;
				if (Int32.TryParse(_level, out intLevel))
				{
					_op = Application.LoadLevelAsync(intLevel);
				}
				else 
				{
					_op = Application.LoadLevelAsync(_level);
				}
			} else {
				// query loading completion
				float val = _op.progress;
				if(val == 1.0f) {
					Destroy(gameObject);
				}
			}
		}
	}
}
