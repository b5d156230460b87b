/*
 * Builds a ring of 3D level buttons around a carousel object, puts the camera in front of the ring
 * and turns the ring so the current level faces the camera. Awake creates and configures one
 * button per entry in ButtonInfos and hands the button angles to TwirlControl as notches. OnEnable
 * attaches the Done, Cancel and Plugins handlers, and DoDone detaches them; each handler detaches
 * them before it changes scene. Done takes whichever button is nearest the camera, stores its
 * level as the current level and loads the pre-level scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelChooseMenu : Menu
{
	public GameObject Carousel;	
	public Button DoneButton;
	public Button CancelButton;
	public Button PluginsUseButton;
	public LevelButtonInfo[] ButtonInfos;
	public Camera LevelChooseCamera;
	public float CameraBackFromCarousel = 3f;
	public TwirlControl TwirlControl;
	public GameObject LevelButton3dPrefab;
	
	const float deg2Rad = Mathf.PI / 180f;
	
	List<LevelButton3d> _levelButtons = new List<LevelButton3d>();
	
	
	void Awake()
	{
		Debug.Log("Level Choose Menu awake");
		
		// The ring allows 1.2 units of circumference per button, the radius is that circumference
		// over π, and the buttons sit at half the radius. With 5 buttons: circumference 6, radius
		// about 1.91, button distance about 0.955, spacing 72 degrees.
		int numButtons = ButtonInfos.Length;
		float targetDistance = 1.2f * numButtons;
		float carouselRadius = targetDistance / Mathf.PI;
		float distanceOfLevelButtons = carouselRadius / 2f;

		// amount to rotation of carousel per button
		float deltaButtonAngle = 360f / numButtons;
		
		// Position the camera
		float initialCarouselAngle = 0f;
		// The camera sits on the carousel's -Z side, CameraBackFromCarousel beyond the buttons, so
		// the button at angle 0, at local (0,0,-distance), is nearest the camera while the
		// carousel is unrotated.
		LevelChooseCamera.transform.position = Carousel.transform.position + new Vector3(0, 0f,
																			  -distanceOfLevelButtons - CameraBackFromCarousel);
		
		List<float> notches = new List<float>();
		
		for (int ix = 0; ix < numButtons; ix++) {
			GameObject go = Instantiate(LevelButton3dPrefab) as GameObject;
			
			LevelButton3d btn = go.GetComponent<LevelButton3d>();
			
			string title = LevelsInfo.GetTitle(ButtonInfos[ix].LevelNum);
			btn.Configure(ButtonInfos[ix], LevelChooseCamera, title);
			
			go.transform.parent = Carousel.transform;
			float degs = ix * deltaButtonAngle; // angle around the carousel
			float x = Mathf.Sin(degs * deg2Rad);
			float z = Mathf.Cos(degs * deg2Rad);
			// Angle d maps to (sin d, -cos d) times the distance. With 5 buttons, ix 1 at 72
			// degrees lands at about (0.908, 0, -0.295).
			float posZ = -z * distanceOfLevelButtons;
			float posX = x * distanceOfLevelButtons;
			go.transform.localPosition = new Vector3(posX, 0, posZ);
						
			// Face the button outwards
			go.transform.localRotation = Quaternion.Euler(0f, -degs + 180, 0f);
			
			// Each notch equals a button's angle, and using that angle as the carousel's Y
			// rotation brings the button to (0,0,-distance), facing the camera.
			notches.Add(degs);
		
			_levelButtons.Add(btn);
			
			// If several entries match the current level, the last one wins. If none match, the
			// angle stays 0 and the first button faces the camera.
			if (ButtonInfos[ix].LevelNum == GameStats.CurrentLevelIdP) {
				initialCarouselAngle = degs;
			}
		}
		
		// Rotate to show the last level selected
		Carousel.transform.rotation = Quaternion.Euler(0f, initialCarouselAngle, 0f);

		this.TwirlControl.Notches = notches.ToArray();
	}

	
	void Start()
	{
	}
	
	/// <summary>
	/// Linear scan by world distance to the camera. It returns null when there are no buttons, and
	/// on equal distances it keeps the earlier button.
	/// </summary>
	LevelButton3d ClosestLevelButton {
		get {
			// Which of the 3D buttons is closest to the camera?
			LevelButton3d best = null;
			float dist = float.MaxValue;
			foreach (LevelButton3d btn in _levelButtons) {
				float d = (btn.transform.position - LevelChooseCamera.transform.position).magnitude;
				if (d < dist) {
					dist = d;
					best = btn;
				}
			}
			return best;
		}
	}
	
	void OnDoneButtonClicked(Button button, bool on)
	{
		// Done is accepted only while TwirlControl.Velocity is exactly zero; otherwise the click
		// is only logged.
		if (TwirlControl.Velocity == 0f) {

			LevelButton3d closest = ClosestLevelButton;
			WriteBackNextLevel(closest.LevelId);
			
			button.ButtonOn = false;
			DoDone();
			
			Application.LoadLevel("PreScene");
		} else {
			Debug.LogWarning("Twirl control velocity not zero; ignoring 'done'");
		}
	}
	
	void OnCancelButtonClicked(Button button, bool on)
	{
		button.ButtonOn = false;
		DoDone();
		
		GameStateController.LoadGuiLevel("Main");
	}
	
	void OnPluginsUseButtonClicked(Button button, bool on)
	{
		button.ButtonOn = false;
		// The current scene index is stored in PluginsMainMenu.ReturnLevelS before the Plugins
		// scene is loaded.
		PluginsMainMenu.ReturnLevelS = Application.loadedLevel;
		Application.LoadLevel("Plugins");
		DoDone();
	}
	
	/// <summary>
	/// Detaches the three handlers attached in OnEnable, so enabling the menu again does not leave
	/// them attached twice.
	/// </summary>
	void DoDone()
	{
		DoneButton.ButtonClickedEvent -= OnDoneButtonClicked;
		CancelButton.ButtonClickedEvent -= OnCancelButtonClicked;
		PluginsUseButton.ButtonClickedEvent -= OnPluginsUseButtonClicked;
	}
	
    void OnEnable()
	{
		// This is unique to this menu; other menus use the ok, off
		// button pattern
		DoneButton.ButtonClickedEvent += OnDoneButtonClicked;
		CancelButton.ButtonClickedEvent += OnCancelButtonClicked;
		PluginsUseButton.ButtonClickedEvent += OnPluginsUseButtonClicked;
		
		Debug.Log("Level Choose menu being enabled.");
		DisableConflictingThings();
	}
	
	void OnDisable()
	{
		DoDone();
		// OnColliderButton is detached only from buttons whose ColliderButton is set and enabled.
		List<LevelButton3d> buttons = GoFamily.GetComponentsInFamily<LevelButton3d>(gameObject);
		foreach (LevelButton3d btn3d in buttons) {
			ColliderButton btn = btn3d.ColliderButton;
			if (btn != null && btn.enabled) {
				btn.HitEvent -= OnColliderButton;
			}
		}
	}
	
	/// <summary>
	/// Logs an error when the hit button's Memo is not a LevelButton3d; a valid hit does nothing
	/// further.
	/// </summary>
	void OnColliderButton(ColliderButton cbtn)
	{
		LevelButton3d btn3d = cbtn.Memo as LevelButton3d;
		if (btn3d == null) {
			Debug.LogError("Level3d button " + cbtn.name + " does not have a script as Memo");
			return;
		}
	}
	
	/// <summary>
	/// Awake reads this value to choose the starting rotation, and PreLevelMenu reads it for its
	/// title and play target.
	/// </summary>
	void WriteBackNextLevel(int levelId)
	{
		GameStats.CurrentLevelIdP = levelId;
	}
}
