/*
 * Slides a menu in from below after waiting a set number of frames, and slides it out downward
 * when asked.
 */
using UnityEngine;

public class FrameSlider : MonoBehaviour {
	public MenuSlider Slider;
	
	public float SlideIn = 0.5f;
	public float SlideOut = 0.5f;
	public int SlideFramesWait = 10;

	private int _frameCount = 0;
	private bool _slideStarted = false;

	void Start() {
		Slider.SetStart(new Vector3(0.0f, -1.0f, 0.0f));
	}
	
	void Update() {
		if (!_slideStarted) {
			// The count starts at 0, so with a wait of 10 the slide begins on the eleventh Update.
			if (_frameCount >= SlideFramesWait) {
				_slideStarted = true;
				Slider.StartSlide(SlideIn, new Vector3(0.0f, 1.0f, 0.0f));
			}
			_frameCount += 1;
		}
	}

	public void DoEndSlide(float seconds) {
		Slider.SetStart();
		Slider.StartSlide(seconds, new Vector3(0.0f, -1.0f, 0.0f));
	}
}
