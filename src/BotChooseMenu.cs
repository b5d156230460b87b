using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  Control logic for the Bot Choosing menu.
/// </summary>
public class BotChooseMenu : Menu
{
	private const float deg2Rad = Mathf.Deg2Rad;
	/// <summary>
	/// The frame slider is optional, but if populated, it will animate off.
	/// </summary>
	public FrameSlider FrameSlider;
	/// <summary>
	///  Audio clip to use to tell player what level to select.
	/// </summary>
	public AudioSource MusicSource;
	public Button DoneButton;
	public Button CancelButton;
	public Camera LevelChooseCamera;
	public TwirlControl TwirlControl;
	public GameObject Carousel;
	public BotButton3d[] BotButtons;
	public GUIText BotName;
	public GUIText[] BotDesc;
	public GUIText[] BotBio;
    public float CameraBackFromCarousel = 3;

    public static BotId SwivelToBotS = BotId.None;

    public static string ReturnLevelS = "Main";

	private int _bot;
	private bool _available;
	private string _basicDoneCaption;
	private bool _torkBuyOnDone;

	private void Awake()
	{
	}

	private void Start()
	{
		if (SwivelToBotS != BotId.None)
		{
			_bot = (int)SwivelToBotS;
			_available = GameStats.GetHasBotIdP(_bot);
			SwivelToBotS = BotId.None;
		}
		else
		{
			_bot = GameStats.CurrentBotIdP;
		}
		Debug.Log("Current bot is " + _bot);

		foreach (BotButton3d but in BotButtons)
		{
			if (but.BotNum == _bot)
			{
				Vector3 euler = but.transform.rotation.eulerAngles;
				euler.y = 360 - euler.y;
				Carousel.transform.rotation = Quaternion.Euler(euler);
			}
		}

		_basicDoneCaption = DoneButton.Caption;
		PopulateText();
	}

	float _lastVelocity;

	private void Update()
	{
		float velocity = TwirlControl.Velocity;
		if (velocity == 0 && _lastVelocity != 0)
		{
			// Just stopped. Find the dude that is closest.
			BotButton3d best = GetClosestButton();
			_bot = best.BotNum;
			_available = GameStats.GetHasBotIdP(_bot);
			if (_available && best.AnimController != null)
			{
				best.AnimController.DoPluginInsert();
			}
			
			// Last time it was moving, not it's not.
			PopulateText();
		}
		_lastVelocity = velocity;
	}

	/// <summary>
	///  Do the animation to slide the menu off the screen, then do the job. 
	/// </summary>
	/// <param name="button"></param>
	/// <param name="on"></param>
	private void OnDoneButtonClicked(Button button, bool on)
	{
        DoDone();
		if (_torkBuyOnDone)
		{
			PurchaseMenu.ReturnLevelS = Application.loadedLevel;
			StartCoroutine(LoadGuiLevelSoon("Purchase", 0.3f));
		}
		else
		{
			DoBotChoose();
			// Load the previous scene, which is statsmenu on the home gui.
			StartCoroutine(LoadGuiLevelSoon(ReturnLevelS, 0.3f));
		}
	}

	/// <summary>
	///  Do the animation to slide the menu off the screen, then do the job. 
	/// </summary>
	/// <param name="button"></param>
	/// <param name="on"></param>
	private void OnCancelButtonClicked(Button button, bool on)
	{
        DoDone();
		// Load the previous scene, which is statsmenu on the home gui.
		StartCoroutine(LoadGuiLevelSoon(ReturnLevelS, 0.3f));
	}

	private void PopulateText()
	{
		BotInfo info = BotsInfo.GetInfo(_bot);
		BotName.text = info.Name;
		if (GameStats.GetHasBotIdP(_bot))
		{
			DoneButton.ButtonEnabled = true;
			DoneButton.SetCaption(_basicDoneCaption);
			_torkBuyOnDone = false;
			// We want to populate the text with the bot info from the list
			PopulateText(BotDesc, info.Description);
			PopulateText(BotBio, info.Bio);
		}
		else
		{
			// We want to populate the text with the missing information for the botnum.
			switch ((BotId)_bot)
			{
				case BotId.Orbit:
					_torkBuyOnDone = false;
					Debug.LogError("Disabled Orbit - Should never happen.");
					break;
				case BotId.Tess:
					DoneButton.ButtonEnabled = false;
					DoneButton.SetCaption(_basicDoneCaption);
					_torkBuyOnDone = false;
					break;
				case BotId.Tork:
					DoneButton.ButtonEnabled = false;
					DoneButton.SetCaption(_basicDoneCaption);
					_torkBuyOnDone = false;
					break;
				default:
					break;
			}
			PopulateText(BotDesc, info.Description);
			PopulateText(BotBio, info.UnlockMessage);
		}
	}

	private void PopulateText(IEnumerable<GUIText> guiTexts, List<string> lines)
	{
		int j = 0;
		foreach (GUIText gt in guiTexts)
		{
			if (gt != null)
			{
				if (lines != null && j < lines.Count)
				{
					gt.text = lines[j];
				}
				else
				{
					gt.text = string.Empty;
				}
				++j;
			}
		}
	}

	private BotButton3d GetClosestButton()
	{
		BotButton3d candidate = null;
		float shortest = float.MaxValue;
		for (int i = 0; i < BotButtons.Length; ++i)
		{
			float distance = Vector3.Distance(LevelChooseCamera.transform.position, BotButtons[i].transform.position);
			if (distance < shortest)
			{
				shortest = distance;
				candidate = BotButtons[i];
			}
		}
		return candidate;
	}

    private void DoDone()
    {
        DoneButton.ButtonClickedEvent -= OnDoneButtonClicked;
        CancelButton.ButtonClickedEvent -= OnCancelButtonClicked;
    }

	private void DoBotChoose()
	{
		if (_available)
		{
			GameStats.CurrentBotIdP = _bot;
			int slots = BotsInfo.GetInfo(_bot).PluginCount;
			foreach (PluginKind kind in Enum.GetValues(typeof(PluginKind)))
			{
				int plugSlot = PluginLookup.GetPluginSlotP(kind);
				if (plugSlot != -1)
				{
					if (plugSlot >= slots)
					{
						PluginLookup.SetPluginSlotP(kind, -1);
						PluginLookup.SetPluginActiveLevelP(kind, 0);
					}
				}
			}
		}
	}

	/// <summary>
	///  Checks every level button to see if it is enabled. If so, connect the ColliderButtonEvent.
	/// </summary>
	private void OnEnable()
	{
		DoneButton.ButtonClickedEvent += OnDoneButtonClicked;
		CancelButton.ButtonClickedEvent += OnCancelButtonClicked;

		Debug.Log("Bot Choose menu being enabled.");
		DisableConflictingThings();

		foreach (BotButton3d but in BotButtons)
		{
			ColliderButton cb = but.ColliderButton;
			if (cb != null && cb.enabled)
			{
				Debug.Log("Hooking ColliderButton on " + cb.name);
				cb.HitEvent += OnColliderButton;
			}
		}
	}

	/// <summary>
	/// See if there are any ColliderButtons in our family with a click handler. 
	/// If so, remove the event from their HitEvent so we don't get dual responses.
	/// </summary>
	private void OnDisable()
	{
		var items = GoFamily.GetComponentsInFamily<BotButton3d>(gameObject);
		foreach (BotButton3d item in items)
		{
			ColliderButton cb = item.ColliderButton;
			if (cb != null)
			{
				cb.HitEvent -= OnColliderButton;
			}
		}
	}

	/// <summary>
	///  Handle a button click.
	/// </summary>
	/// <param name="cbtn"></param>
	private void OnColliderButton(ColliderButton cbtn)
	{
		BotButton3d lb = cbtn.Memo as BotButton3d;
		if (lb == null)
		{
			Debug.LogError("Level3d button " + cbtn.name + " does not have a script as Memo");
			return;
		}

		Debug.Log("Bot button clicked, bot num = " + lb.BotNum);
	}

	private System.Collections.IEnumerator LoadGuiLevelSoon(string guiLevel, float seconds)
	{
		FrameSlider.DoEndSlide(seconds);
		yield return StartCoroutine(TaperOffMusic(seconds));
		GameStateController.LoadGuiLevel(guiLevel);
	}

	/// <summary>
	///  Fading out music sounds good when looking for a soft fade moving to the next level.
	/// </summary>
	/// <param name="seconds"></param>
	/// <returns></returns>
	private System.Collections.IEnumerator TaperOffMusic(float seconds)
	{
		float elapsed = 0;
		float startVolume = MusicSource.volume;
		MusicSource.loop = false;
		while(elapsed < seconds)
		{
			elapsed += Time.deltaTime;
			float t = Mathf.InverseLerp(seconds, 0, elapsed);
			t = Mathf.Clamp01(t);
			MusicSource.volume = startVolume * t;
			yield return null;
		}
		yield return null;
	}

}
