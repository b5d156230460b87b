/*
 * Shows the end-of-level results: the medal, status text, counters, star graphics and coin award,
 * plus the chain of hint, plugin and Tess dialogs. Start works out the medal and unlocks, then
 * either runs an animated tally after a level was just played, or fills in the final values at
 * once when the screen is reopened. The animated path commits the new coin total to GameStats
 * first, then EndOrchestration runs the counting coroutines in sequence. Those coroutines share
 * AudioSrcCounting, and each one resets its clip, loop and volume. Each dialog's done handler
 * opens the next dialog.
 */
using System;
using System.Collections;
using UnityEngine;

public class WinScreen : MonoBehaviour
{

	
	
	/// <summary>
	/// When true, Start runs the animated tally and the fail count; Start sets it back to false, so
	/// returning to this screen later only shows static values.
	/// </summary>
	public static bool FinishedLevelS = false;
	
	public Camera GuiCamera;
	
	public GUIText Time;
	public GUIText TimeNum;
	public GUIText Par;
	public GUIText ParNum;
	public GUIText Strokes;
	public GUIText StrokesNum;
	public GUIText Points;
	public GUIText PointsNum;
	
	public GUIText CoinsNum;
	public GUIText StatusCaption;
	public GUIText StatusText;
	public ModalDialog HintDialog;
	public GUIText HintText;
	
	
	public ModalDialog TessDialog;
	public ModalDialog PluginDialog;
	
	

	public GUITexture StarBronze;
	public GUITexture StarSilver;
	public GUITexture StarGold;
	public GUITexture RingBronze;
	public GUITexture RingSilver;
	public GUITexture RingGold;
	public GameObject StarsArea;
	
	public GameObject AttackWin;
	public GameObject AttackLose;
	public GUIText AttackBest;

	public Button NextButton;
	
	

	public ScoreMode ScoreModeDefault;
	public string StatusComplete = "Complete";
	public string StatusIncomplete = "Incomplete";
	public string StatusRecord = "New Record";
	public string StatusNoRecord = "No Record";
	
	
	
	/// <summary>
	/// At 2500 points per coin, a score of 2100 gives 0.84, which rounds to 1 coin.
	/// </summary>
	public int PointsPerCoin = 2500;
	public int CoinsForBronze = 1;
	public int CoinsForSilver = 2;
	public int CoinsForGold = 3;
	
	public AudioSource AudioSrcFanfare;
	public AudioSource AudioSrcCounting;
	public AudioClip CountingSound;
	public AudioClip CoinsSound;
	public AudioClip TickSound;
	public AudioClip[] Fanfares;
	public AudioClip[] MedalSounds;
	

	/// <summary>
	/// Resolved in Start: GameStats.ScoringModeS, or ScoreModeDefault when that is None.
	/// </summary>
	private ScoreMode _scoreMode;
	
	private int _levelCompleted;
	
	/// <summary>
	/// Coin totals: before, points-based share, medal share, their sum, and the final total that is
	/// written back to GameStats.CoinsP.
	/// </summary>
	private int _coinsBefore;
	private int _coinsAfter;
	private int _coinsForPoints;
	private int _coinsMedals;
	private int _coinsEarned;
	
	private MedalLevel _medal;
	/// <summary>
	/// True only when a StrokesPar run earns no medal on the current campaign level; it disables
	/// the Next button.
	/// </summary>
	private bool _mustRedoLevel;
	private string _statusText;
	
	/// <summary>
	/// Set when the failure count reaches a perfect square, so a hint is offered on failures 1, 4,
	/// 9 and so on.
	/// </summary>
	private bool _doHint = false;
	
	
	
	private WinScreenDebug _debugValues;
	
	private bool _doDebugPluginAvailPopup = false;
	
	private bool _doDebugHint = false;
	
	private bool _doTessAvailPopup = false;
	
	public PluginLookup PluginValues;


	void Awake()
	{
		
	}

	
	void Start () 
	{
		
		// DEBUG values.
		if(GameStats.DebugScoreModeS)
		{
			GameStats.DebugScoreModeS = false;
			
			// Debug values overwrite the level stats before anything reads them, and forcing
			// FinishedLevelS makes the animated path run.
			_debugValues = (WinScreenDebug)FindObjectOfType(typeof(WinScreenDebug));
			if(_debugValues != null)
			{
				GameStats.DebugSetTime(_debugValues.Time);
				GameStats.DebugSetPoints(_debugValues.Points);
				GameStats.DebugSetStrokes(_debugValues.Strokes);
				GameStats.DebugSetPar(_debugValues.Par);
				
				
				FinishedLevelS = true;
				
				_doDebugHint = _debugValues.DoHintDlg;
				_doDebugPluginAvailPopup = _debugValues.DoPluginBuyableDlg;
				_doTessAvailPopup = _debugValues.DoTessDlg;
			}
			else
			{
				Debug.LogWarning("No debug values found for win screen.");
			}
			
		}
		
		
		
		
		_levelCompleted = GameStats.CurrentLevelIdP;
		
		// Zero stars sets every star to the dim background alpha and hides all rings before any
		// tally begins.
		SetMedalGraphics(0.0f);
		
		
		_scoreMode = GameStats.ScoringModeS;
		if (_scoreMode == ScoreMode.None)
			_scoreMode = ScoreModeDefault;	
		
		// This has to run before the Next button and the colour switch below, because it sets
		// _medal and _mustRedoLevel. It also reads FinishedLevelS, so that flag is cleared only
		// after this call.
		SetMedalsPassLevel(_scoreMode);
		
		NextButton.ButtonEnabled = !_mustRedoLevel;
		
		
		switch(_scoreMode)
		{
		case ScoreMode.StrokesPar:
			if(_medal == MedalLevel.None)
				GuiUtil.SetFontColor(StrokesNum, Color.red);
			else if(_medal == MedalLevel.Bronze)
				GuiUtil.SetFontColor(StrokesNum, Color.yellow);
			else
				GuiUtil.SetFontColor(StrokesNum, Color.green);
			break;
		
		case ScoreMode.StrokesAttack:
			if(_medal == MedalLevel.Gold)
				GuiUtil.SetFontColor(StrokesNum, Color.green);
			else
				GuiUtil.SetFontColor(StrokesNum, Color.red);
			break;
			
		case ScoreMode.TimeAttack:
			if(_medal == MedalLevel.Gold)
				GuiUtil.SetFontColor(TimeNum, Color.green);
			else
				GuiUtil.SetFontColor(TimeNum, Color.red);
			break;
		}
		
		
		if(FinishedLevelS)
		{
			FinishedLevelS = false;
			DoAfterPlayWinScreen();
		}
		else
		{
			DoBackToWinScreen();
		}
		
	}
	
	
	private void DoAfterPlayWinScreen()
	{
		// The values start blank; DoCounting writes them only after their start times pass, so
		// each number appears as it begins counting.
		StatusText.text = PointsNum.text = StrokesNum.text = ParNum.text = TimeNum.text = String.Empty;
		
		_coinsBefore = GameStats.CoinsP;
		
		// Coins are committed to GameStats now, before the animation runs, so leaving the screen
		// early does not lose them.
		_coinsForPoints = (int)Mathf.Round( ((float)GameStats.PointsS) / PointsPerCoin);
		CoinsNum.text = String.Empty + _coinsBefore;
		
		AudioClip fanfare = null;
		switch(_medal)
		{
		case MedalLevel.None:
			// Fanfares needs four clips, one per medal outcome from None to Gold.
			fanfare = Fanfares[0];
			_coinsMedals = 0;
			break;
		case MedalLevel.Bronze:
			fanfare = Fanfares[1];
			_coinsMedals = CoinsForBronze;
			break;
		case MedalLevel.Silver:
			fanfare = Fanfares[2];
			_coinsMedals = CoinsForSilver;
			break;
		case MedalLevel.Gold:
			fanfare = Fanfares[3];
			_coinsMedals = CoinsForGold;
			break;
		}
		AudioSrcFanfare.clip = fanfare;
		// Scales the volume set in the inspector by the user's sound setting.
		AudioSrcFanfare.volume = SoundSettings.SoundsVolume * AudioSrcFanfare.volume;
		
		
		AudioSrcCounting.loop = true;
		AudioSrcCounting.volume = AudioSrcCounting.volume * SoundSettings.SoundsVolume;
		
		
		_coinsEarned = _coinsForPoints + _coinsMedals;
		_coinsAfter = _coinsBefore + _coinsEarned;
		GameStats.CoinsP = _coinsAfter;
		
		
		// Completion progress.
		Achievements achievements = Achievements.TheAchievements;
		if(achievements != null)
		{
			achievements.RecordPoints(GameStats.UserTotalPointsP);
			achievements.RecordMedals(_medal);
			achievements.RecordHours(GameStats.UserTotalTimeP / 3600);
			achievements.RecordLevelCompleted(_levelCompleted);
			achievements.RecordStrokes(GameStats.StrokesS);
			
			// A single stroke counts as a hole in one; the stored counter is increased before the
			// achievement check sees it.
			if(GameStats.StrokesS == 1)
			{
				int holesinone = GameStats.UserHolesInOneP;
				++holesinone;
				GameStats.UserHolesInOneP = holesinone;
				achievements.CheckHolesInOne(holesinone);
			}
			
			achievements.RecordGameMode(_scoreMode);
		}
		
		
		
		// kick off.
		StartCoroutine( EndOrchestration(1.0f) );
	}
	
	
	
	private void DoBackToWinScreen()
	{
	
		// Static display for a return visit: final values and full stars, with no counting or
		// sounds.
		TimeNum.text = String.Format("{0:f2}", GameStats.LevelTimeS);
		ParNum.text = String.Empty + GameStats.StrokesParS;
		StrokesNum.text = String.Empty + GameStats.StrokesS;
		PointsNum.text = String.Empty + GameStats.PointsS;
		CoinsNum.text = String.Empty + GameStats.CoinsP;
		SetMedalGraphics((int)_medal);
		
		SetStatusText();
	}
	
	
	
	/// <summary>
	/// Fades the volume linearly from its start value to zero. With seconds 0.1 and elapsed 0.05,
	/// InverseLerp(0.1, 0, 0.05) gives 0.5, so the volume is half. The volume is left at zero;
	/// later users of the source set it again.
	/// </summary>
	private IEnumerator TaperOffSound(AudioSource source, float seconds)
	{
		float elapsed = 0;
		var startVolume = source.volume;
		while(elapsed < seconds)
		{
			elapsed += UnityEngine.Time.deltaTime;
			
			var t = Mathf.InverseLerp(seconds, 0, elapsed);
			t = Mathf.Clamp01( t );
			
			source.volume = startVolume * t;
			
			yield return null;
		}
		
		source.loop = false;
		
		yield return null;
	}
	
	
	
	private void SetMedalsPassLevel(ScoreMode scoreMode)
	{

		switch(scoreMode)
		{
		
			
		case ScoreMode.StrokesPar:
		
			// Example: with par 3, four strokes gives parDiff 1, which is Bronze; three strokes is
			// Silver; one or two is Gold unless the level is 1 or 2.
			int parDiff = GameStats.StrokesS - GameStats.StrokesParS;
			// Levels 1 and 2 cannot give Gold; their best result is Silver.
			if(_levelCompleted == 1 || _levelCompleted == 2)
			{
				if(parDiff <= 0)
					_medal = MedalLevel.Silver;
				else if(parDiff <= 2)
					_medal = MedalLevel.Bronze;
				else
					_medal = MedalLevel.None;
			}
			else
			{
				// A hole in one gives Gold whatever the par.
				if(parDiff <= -2 || GameStats.StrokesS == 1)
					_medal = MedalLevel.Gold;
				else if(parDiff <= 0)
					_medal = MedalLevel.Silver;
				else if(parDiff <= 2)
					_medal = MedalLevel.Bronze;
				else
					_medal = MedalLevel.None;
			}
			
			
			// Failing an earlier level that is replayed never blocks progress; only the current
			// campaign level must be redone.
			_mustRedoLevel = _medal == MedalLevel.None && _levelCompleted == GameStats.CampaignLevelIdP;
			
			
			// User is going to be that level now.
			if(!_mustRedoLevel)
			{
				// Passing with any medal, or replaying a past level, unlocks both attack modes for
				// that level.
				LockSettings.SetLevelModeUnlockedP(_levelCompleted, ScoreMode.StrokesAttack);
				LockSettings.SetLevelModeUnlockedP(_levelCompleted, ScoreMode.TimeAttack);

				int nextStage;
				int nextLevel;
				if(LevelsInfo.GetNextLevel(_levelCompleted, out nextLevel, out nextStage))
				{
					// A next level in the bonus stage is not unlocked here, and the campaign
					// pointer does not move onto it.
					if(nextStage != LevelsInfo.BonusStage)
					{
						LockSettings.SetStageUnlockedP(nextStage); // safe if already unlocked.
						LockSettings.SetLevelModeUnlockedP(nextLevel, ScoreMode.StrokesPar); // may just leave it alone if already unlocked.
						
						// The campaign advances only when the level just finished is the current
						// campaign level.
						if(_levelCompleted == GameStats.CampaignLevelIdP)
							GameStats.CampaignLevelIdP = nextLevel;
					}
					
				}
			}
			
			
			
			break;
		
		
		
		
		
		
		case ScoreMode.StrokesAttack:
		
			_mustRedoLevel = false;
		
			// Attack modes give only Gold for beating the previous best, or None otherwise; a tie
			// counts as no record.
			if(GameStats.StrokesS < GameStats.PreviousBestStrokesS)
			{
				_medal = MedalLevel.Gold;
			}
			else
			{
				_medal = MedalLevel.None;
			}
			break;
		
		
		
		
		
		case ScoreMode.TimeAttack:
		
			_mustRedoLevel = false;
			
			if(GameStats.LevelTimeS < GameStats.PreviousBestTimeS)
			{
				_medal = MedalLevel.Gold;
			}
			else
			{
				_medal = MedalLevel.None;
			}
			break;
		
		
		}
		
		
		
		
		
		// The stored best medal for this level and mode only ever goes up.
		int prevMedal = GameStats.GetPreviousBestMedal(_levelCompleted, _scoreMode);
		if((int)_medal > prevMedal)
		{
			GameStats.SetPreviousBestMedal(_levelCompleted, _scoreMode, (int)_medal);
		}
		
		
		
		// Only fresh plays count as failures, and Bronze or below counts. A hint fires when the
		// count is a perfect square: for 4, sqrt is 2 and matches its integer part; for 5, sqrt
		// 2.236 does not.
		if(FinishedLevelS && _medal <= MedalLevel.Bronze)
		{
			int failcount = GameStats.GetFailCount(_levelCompleted);
			failcount += 1;
			GameStats.SetFailCount(_levelCompleted, failcount);
			
			float sqrt = Mathf.Sqrt(failcount);
			if(sqrt == (int)sqrt)
			{
				_doHint = true;
			}
		}

	}
	

	
	
	private void DisableStars()
	{
		StarsArea.ExtSetActiveRecursively(false);
	}
	
	
	
	private void PlaySoon(AudioSource audio, float secondsDelay)
	{
		StartCoroutine( PlayWithDelay(audio, secondsDelay) );
	}
	private IEnumerator PlayWithDelay(AudioSource source, float secondsDelay)
	{
		yield return new WaitForSeconds(secondsDelay);
		source.Play();
	}
	
	
	
	

	
	/// <summary>
	/// Timeline after the wait: time counts from 0.5 to 1.0 s, and strokes from 1.3 to 1.8 s. Then
	/// the score, the points coins, the stars and the medal coins follow one after another, because
	/// each step is yielded.
	/// </summary>
	private IEnumerator EndOrchestration(float wait)
	{
		yield return new WaitForSeconds(wait);
		
		
		var start = UnityEngine.Time.time;
		var startCountingTime = start + 0.5f;
		var endCountingTime = startCountingTime + 0.5f;
		
		var startPointsTime = endCountingTime;
		var endPointsTime = startPointsTime + 0.5f;
		
		var startStrokesTime = endPointsTime + 0.3f;
		var endStrokesTime = startStrokesTime + 0.5f;
		
		
		yield return null;
		
		// DoCounting uses absolute times, so the strokes count idles with t at 0 until its start,
		// 0.3 s after the time count ends.
		yield return StartCoroutine(DoCounting(startCountingTime, endCountingTime, 0, GameStats.LevelTimeS, false, String.Empty, TimeNum));
		ParNum.text = String.Empty + GameStats.StrokesParS;
		yield return StartCoroutine(DoCounting(startStrokesTime, endStrokesTime, 0, GameStats.StrokesS, true, String.Empty, StrokesNum));
		
		// Longer scores count for longer, on a log scale: 2100 points gives about 0.3 + 3.32/3,
		// which is 1.41 s, and 0 points gives about 0.63 s.
		float scoreTime = 0.3f + (Mathf.Log10(GameStats.PointsS + 10) / 3.0f);
		yield return StartCoroutine(DoScoreCounting(0.1f, scoreTime));
		
		// Coins earned from points are shown before the stars; the medal coins are added after the
		// stars appear.
		yield return StartCoroutine(DoCoinsCounting(0.1f, 0.1f, _coinsBefore, _coinsBefore + _coinsForPoints));
		
		var starCount = (int)_medal;
		yield return StartCoroutine(DoMedalsLerp(0.2f, 0.5f, starCount));
		
		yield return StartCoroutine(DoCoinsCounting(0.3f, 0.1f, _coinsBefore + _coinsForPoints, _coinsBefore + _coinsEarned));
		
		SetStatusText();
		
		
		
		if(_doHint || _doDebugHint)
		{
			// With no hint text for the level, the chain goes straight on to the plugin dialog.
			var levelHint = LevelsInfo.GetLevel(_levelCompleted).Hint;
			if(!String.IsNullOrEmpty(levelHint))
			{
				HintText.text = LevelsInfo.GetLevel(_levelCompleted).Hint;
				HintDialog.gameObject.ExtSetActiveRecursively(true);
				// The handler is attached after activation; the dialog chain goes on only when
				// this dialog reports done.
				HintDialog.DialogDoneEvent += HintDialogDone;
			}
			else
			{
				HintDialogDone(HintDialog, DialogResult.Cancel);
			}
		}
		else
		{
			HintDialogDone(HintDialog, DialogResult.Cancel);
		}
	}
	
	
	private void HintDialogDone(ModalDialog hintDialog, DialogResult dr)
	{
		MaybeDoPluginsAvailDialog();
		
	}
	

	/// <summary>
	/// Offers the plugin dialog once, the first time the player can afford the first cost tier of
	/// any plugin; the PlayerPrefs flag stops it from showing again. If it is not shown, the chain
	/// goes straight to the Tess check.
	/// </summary>
	private void MaybeDoPluginsAvailDialog()
	{
		bool done = false;

		// show only if unlocking more popUps
		if(PlayerPrefs.GetString("PluginPopUp","FALSE") == "FALSE" || _doDebugPluginAvailPopup)
		{
			foreach(PluginInfo pInfo in PluginValues.PluginInfos )
			{
				// just tell them about the first one they can buy
				if(GameStats.CoinsP >= (pInfo.Cost[0]))
				{
					PlayerPrefs.SetString("PluginPopUp","TRUE");

					PluginDialog.DialogDoneEvent += OnPluginPopupDone;
					PluginDialog.gameObject.ExtSetActiveRecursively(true);

					done = true;
					break;
				}
			}
		}
		
		if(!done)
		{
			OnPluginPopupDone(PluginDialog, DialogResult.Cancel);
		}
	}
	private void OnPluginPopupDone(ModalDialog dialog, DialogResult dr)
	{
		if(dr == DialogResult.Ok)
		{
			// Stores the current scene so the Plugins menu can return to this screen.
			PluginsMainMenu.ReturnLevelS = Application.loadedLevel;
			GameStateController.LoadGuiLevel("Plugins");
		}
		else
		{
			MaybeDoTessDialog();
		}
		
	}
	
	private void MaybeDoTessDialog()
	{
		if(_doTessAvailPopup || GameStats.JustGotTessP)
		{
			// The flag is cleared before showing, so the Tess dialog appears only once per grant.
			GameStats.JustGotTessP = false;
			
			if(TessDialog != null)
			{
				TessDialog.gameObject.ExtSetActiveRecursively(true);
				TessDialog.DialogDoneEvent += OnTessDialogDone;
			}
			
		}
	}
	
	private void OnTessDialogDone(ModalDialog tessDoneDialog, DialogResult dr)
	{
		if(dr == DialogResult.Ok)
		{
			BotChooseMenu.SwivelToBotS = BotId.Tess;
			BotChooseMenu.ReturnLevelS = Application.loadedLevelName;
			GameStateController.LoadGuiLevel("ChooseBot");
		}
	}
	
	

	/// <summary>
	/// Animates guiText from startVal to endVal between two absolute times with a looping tick
	/// sound. The do-while runs at least one frame, and it ends with the tick stopped and the final
	/// value shown.
	/// </summary>
	private IEnumerator DoCounting(float startTime, float endTime, float startVal, float endVal, bool isInt, string caption, GUIText guiText)
	{
		float t = 0;
		
		AudioSrcCounting.Stop();
		AudioSrcCounting.clip = TickSound;
		AudioSrcCounting.volume = SoundSettings.SoundsVolume;
		
		AudioSrcCounting.loop = true;	// the 'tick' loops.
		
		
		do
		{
	
			t = Geometry.GetLerp(startTime, endTime, UnityEngine.Time.time);
			t = Mathf.Clamp01(t);
			
			
			float val = Geometry.DoLerp(startVal, endVal, t);
			
			// Until the start time, nothing is written and no sound plays.
			if(t > 0)
			{
				if(!AudioSrcCounting.isPlaying)
					AudioSrcCounting.Play();
					
			
				if(isInt)
				{
					guiText.text = caption + " " + ((int)val);
				}
				else
				{
					guiText.text = caption + " " + String.Format("{0:f2}", val);
				}	
			}

			yield return null;
		}
		while(t < 1);
			
		
		AudioSrcCounting.Stop();
	}
	
	
	
	
	private IEnumerator DoScoreCounting(float secondsDelay, float secondsTaken)
	{
		yield return new WaitForSeconds(secondsDelay);
		// Resumes the tick clip and loop left set by the preceding DoCounting.
		AudioSrcCounting.Play();  	// was set before.
		
		
		float startTime = UnityEngine.Time.time;
		var endTime = startTime + secondsTaken;

		
		float t = 0;
		do
		{
	
			t = Geometry.GetLerp(startTime, endTime, UnityEngine.Time.time);
			t = Mathf.Clamp01(t);
			
			if(t >= 1)
			{
				PointsNum.text = String.Empty + GameStats.PointsS;
				StartCoroutine( TaperOffSound(AudioSrcCounting, 0.1f));
			}
			else
			{
				float inter = Mathf.Lerp(0, GameStats.PointsS, t);
				// Intermediate values are floored to hundreds: 1234.5 shows as 1200. The exact
				// total appears only on the final frame.
				PointsNum.text = String.Empty + ((int)(inter / 100) * 100);
			}
			

			yield return null;
		}
		while(t < 1);
		
		
		
	}
	
	
	
	/// <summary>
	/// Takes secondsPerCoin for each coin, so 3 coins at 0.1 take 0.3 s. A clip plays each time the
	/// shown integer changes. With zero or negative counts it does nothing and leaves CoinsNum as
	/// it was.
	/// </summary>
	private IEnumerator DoCoinsCounting(float secondsDelay, float secondsPerCoin, int coinsBefore, int coinsAfter)
	{
		yield return new WaitForSeconds(secondsDelay);
		
		var coinsCount = coinsAfter - coinsBefore;
		
		if(coinsCount > 0)
		{
			
			AudioSrcCounting.loop = false;  // 'cha-ching' only.
			
			AudioSrcCounting.clip = CoinsSound;
			AudioSrcCounting.volume = SoundSettings.SoundsVolume;
			
			int prevCoinNum = coinsBefore;
			
			float startTime = UnityEngine.Time.time;
			var endTime = startTime + (secondsPerCoin * coinsCount);
			
			
			float t = 0;
			do
			{
		
				t = Geometry.GetLerp(startTime, endTime, UnityEngine.Time.time);
				t = Mathf.Clamp01(t);
				
				
				int coinNum = (int)Geometry.DoLerp(coinsBefore, coinsAfter, t);
				
				CoinsNum.text = String.Empty + coinNum;
				
				if(coinNum != prevCoinNum)
				{
					AudioSrcCounting.Stop();
					AudioSrcCounting.clip = CountingSound;
					AudioSrcCounting.Play();
					
					prevCoinNum = coinNum;
				}
				
				yield return null;
			}
			while(t < 1);
			
		}
		
	}
	
	
	/// <summary>
	/// Fades stars in over secondsPerStar each, passing fractional counts to SetMedalGraphics.
	/// Crossing an integer plays MedalSounds[index - 1], so MedalSounds needs at least starCount
	/// clips. If one frame jumps over an integer, only the sound for the later integer plays.
	/// </summary>
	private IEnumerator DoMedalsLerp(float secondsDelay, float secondsPerStar, int starCount)
	{
		yield return new WaitForSeconds(secondsDelay);
		
		float prevStarIndex = 0;
		
		if(starCount > 0)
		{

			float startTime = UnityEngine.Time.time;
			var endTime = startTime + (secondsPerStar * starCount);
			
			
			float t = 0;
			do
			{
		
				t = Geometry.GetLerp(startTime, endTime, UnityEngine.Time.time);
				t = Mathf.Clamp01(t);
				
				
				float starNum = Geometry.DoLerp(0, starCount, t);
				
				SetMedalGraphics(starNum);
				
				int starIndex = (int)starNum;
				
				if(starIndex != prevStarIndex)
				{
					AudioSrcCounting.Stop();
					AudioSrcCounting.clip = MedalSounds[starIndex - 1];
					AudioSrcCounting.Play();
					
					prevStarIndex = starIndex;
				}
				
				yield return null;
			}
			while(t < 1);
			
		}
		
		
	}
	
	
	
	/// <summary>
	/// Splits the count into three one-star segments: 1.5 gives t1 = 1, t2 = 0.5 and t3 = 0. Rings
	/// show only for full segments.
	/// </summary>
	private void SetMedalGraphics(float starCount)
	{
		
		float t1 = Mathf.InverseLerp(0.0f, 1.0f, starCount);
		float t2 = Mathf.InverseLerp(1.0f, 2.0f, starCount);
		float t3 = Mathf.InverseLerp(2.0f, 3.0f, starCount);
		
		// SetAlpha rewrites each t to 1 or 0.25, and the ring checks below read those rewritten
		// values.
		SetAlpha(StarBronze, ref t1);
		SetAlpha(StarSilver, ref t2);
		SetAlpha(StarGold,   ref t3);
		
		RingBronze.enabled = (t1 >= 1.0f);
		RingSilver.enabled = (t2 >= 1.0f);
		RingGold.enabled   = (t3 >= 1.0f);
		
	}
	
	
	private void SetStatusText()
	{
		switch(_scoreMode)
		{
			
	
		
		case ScoreMode.StrokesPar:
		
			
			
			// In StrokesPar, any medal counts as complete.
			if(_medal > MedalLevel.None)
			{
				GuiUtil.SetFontColor(StatusText, Color.green);
				StatusText.text = StatusComplete;
			}
			else
			{
				GuiUtil.SetFontColor(StatusText, Color.red);
				StatusText.text = StatusIncomplete;
			}
			
			break;
		
		
		

		
		case ScoreMode.StrokesAttack:
		
			
			
			if(GameStats.StrokesS < GameStats.PreviousBestStrokesS)
			{
				GuiUtil.SetFontColor(StatusText, Color.yellow);
				StatusText.text = StatusRecord;
			}
			else
			{
				GuiUtil.SetFontColor(StatusText, Color.green);
				StatusText.text = StatusNoRecord;
			}
			
			break;
		
		
		
		

		
		
		case ScoreMode.TimeAttack:

			
			if(GameStats.LevelTimeS < GameStats.PreviousBestTimeS)
			{
				GuiUtil.SetFontColor(StatusText, Color.yellow);
				StatusText.text = StatusRecord;
			}
			else
			{
				GuiUtil.SetFontColor(StatusText, Color.green);
				StatusText.text = StatusNoRecord;
			}
			break;
		
		
		}
		
		
	}

	
	
	
	/// <summary>
	/// Any partial or zero value becomes 0.25, shown as alpha 0.125, and a full value becomes alpha
	/// 0.5. Stars therefore switch between dim and lit; they do not fade gradually.
	/// </summary>
	private void SetAlpha(GUITexture texture, ref float alpha)
	{
		if(alpha > 1) alpha = 1;
		if(alpha < 1) alpha = 0.25f;  // still show the grey background texture
		
		Color c = texture.color;
		c.a = alpha / 2;
		texture.color = c;
	}
	
	
	private void AlignWithCaption(GUIText caption, GUIText text)
	{
		
		Rect rect = caption.GetScreenRect(GuiCamera);
		// Dividing the caption's right edge in pixels by the screen width gives the 0 to 1
		// viewport x that GUIText positions use.
		float x = rect.xMax / Screen.width;
		
		// I want to set left edge of text with the right edge of caption.
		float fixZ = text.transform.localPosition.z;
		Vector3 newPos = text.transform.position;
		newPos.x = x;
		text.transform.position = newPos;
		
		Vector3 newLocalPos = text.transform.localPosition;
		newLocalPos.z = fixZ;
		text.transform.localPosition = newLocalPos;
	}
	
	
	
	
}
