using UnityEngine;

public class Pickup : MonoBehaviour, IRewindable
{
	GameObject scoreGO;
	public GameObject explosionEfx;
	public GameObject scoreFloater; // Floater contains the score
	
	public int spinSpeed;
	public int SpinSpeedZ;	// include for a "3d" pickup effect (steeper angle to turn)
	public GameObject spinThingy;	// GameObject to spin.  Usually not the root. 
	public int GetScore;		// How many points does it get you?
	public int GetLevel;		// Fill this in to enable levels on getting it.
	
	// Doesn't appear that there is really much to reset to do here.
	// Leaving it enabled is fine because levels can't be replayed without
	// closing pickup, which happens anyway when hit.
	private bool _rewindIsActive = true;

    void Start()
    {
		spinSpeed = (int)(spinSpeed * Random.Range(0.9f, 1.1f));
		SpinSpeedZ = (int)(SpinSpeedZ * Random.Range(0.9f, 1.1f));
		if(spinThingy != null)
		{
			spinThingy.transform.Rotate(Vector3.up * Random.Range(0,60) * spinSpeed, Space.World);
			spinThingy.transform.Rotate(Vector3.forward * Random.Range(0,60) * SpinSpeedZ);
		}
    }

    void Update()
    {
		if(spinThingy != null)
		{
        	spinThingy.transform.Rotate(Vector3.up * Time.deltaTime * spinSpeed, Space.World);
			spinThingy.transform.Rotate(Vector3.forward * Time.deltaTime * SpinSpeedZ);
		}
    }
	
	void OnTriggerEnter(Collider other)
	{
		Ball ball = other.gameObject.GetComponentInFamily<Ball>();
		if (ball != null)
		{
			// Count all time total.
			GameStats.TheGameStats.AddPickup();

			// Could be bonus for something else.
			if (GetScore > 0 && Tutorial.Transition(GameEvent.HitPickup))
			{
				float score = GetScore * ComboBonus.CurrentComboMultiplier * PluginDatas.GetPower(PluginKind.Bonus);
				int int_score = (int) score;

				// Store floats and cast for display.
				GameStats.TheGameStats.AddPoints(score);
				
				//get the scoreFloat into the scene with the value
				GameObject scoreFloatInst = Instantiate(scoreFloater,transform.position,transform.rotation) as GameObject;
				scoreFloatInst.GetComponent<TextMesh>().text = int_score.ToString();
			}
			
			if (GetLevel != 0)
			{
				LockSettings.SetLevelModeUnlockedP(GetLevel, ScoreMode.StrokesPar);
				LockSettings.SetStageUnlockedP(LevelsInfo.BonusStage);
				
				// Get and check for achievement of hidden level count, 
				// which is different than the current level number.
				var count = LockSettings.UnlockedHiddenLevelCount;
				Debug.Log("Hidden level count unlocked is now " + count);
				Achievements.TheAchievements.RecordHiddenLevelsUnlocked(count);
				
				
				string title = LevelsInfo.GetTitle(GetLevel);
				
				//get the scoreFloat into the scene with the message
				GameObject scoreFloatInst = Instantiate(scoreFloater,transform.position,transform.rotation) as GameObject;
				scoreFloatInst.GetComponent<TextMesh>().text = "Bonus Level " + title + " Unlocked!!!";  
			}
			
			if (explosionEfx != null)
			{
				GameObject go = Instantiate(explosionEfx, transform.position, Quaternion.Euler(-90,0,0)) as GameObject;
				Destroy (go, 2f);
			}
			
			gameObject.ExtSetActiveRecursively(false);
		}
	}

	public void SetRewindMark()
	{
		_rewindIsActive = gameObject.active;
	}
	
	public void Rewind()
	{
		gameObject.ExtSetActiveRecursively(_rewindIsActive);
	}

}
