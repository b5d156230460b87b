/*
 * Folds the bot into a ball when its collider is tapped and unfolds it on the next tap, or on its
 * own once FoldUnfoldTime plus BackIntoBotDelay has passed. _isBall and _intoBallTime carry the
 * state between OnHit and Update. Idle animation is off while the bot is folded and back on once
 * it unfolds. The Tork bot gets a small y rotation of the opposite sign in each direction.
 */
using UnityEngine;

public class TapBotToFold: MonoBehaviour
{
    public BotAnimController AnimController;
    public ColliderButton ColliderButton;

    public float FoldUnfoldTime = 1;
    public float BackIntoBotDelay = 2;
    /// <summary>
    /// True from a fold until the next unfold, whether by tap or by timeout.
    /// </summary>
    private bool _isBall;
    private float _intoBallTime;

	// Use this for initialization
	void Awake()
    {
        ColliderButton.HitEvent += OnHit;
	}

    private void Start()
    {
    }

    // Update is called once per frame
	void Update()
    {
        // With the default values, the bot unfolds itself 1 + 2 = 3 seconds after the tap that
        // folded it.
        if (_isBall && Time.time > _intoBallTime + FoldUnfoldTime + BackIntoBotDelay)
        {
            Debug.Log("Automatically making ball back into bot.");
            // Cleared first so the unfold runs only once, and a later tap folds again.
            _isBall = false;
            float rotY = 0;
            if (GameStats.CurrentBotIdP == (int)BotId.Tork)
            {
                // He is facing the other direction.
                rotY = 5;
            }
            AnimController.DoIntoBot(FoldUnfoldTime, rotY);
            AnimController.IsIdleEnabled = true;
        }
    }

    private void OnHit(ColliderButton colliderButton)
    {
        if (!_isBall)
        {
            _isBall = true;
            Debug.Log("Tap making bot into ball.");
            _intoBallTime = Time.time;
            AnimController.IsIdleEnabled = false;
            float rotY = 0;
            if (GameStats.CurrentBotIdP == (int)BotId.Tork)
            {
                // He is facing the other direction.
                rotY = -5;
            }
            AnimController.DoIntoBall(FoldUnfoldTime, rotY);
        }
        else
        {
            _isBall = false;
            Debug.Log("Tap making ball into bot.");
            float rotY = 0;
            if (GameStats.CurrentBotIdP == (int)BotId.Tork)
            {
                // He is facing the other direction.
                rotY = 5;
            }
            AnimController.DoIntoBot(FoldUnfoldTime, rotY);
            AnimController.IsIdleEnabled = true;
        }
    }
}
