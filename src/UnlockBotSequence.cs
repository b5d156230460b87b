/*
 * End-of-hole sequence that offers a bot unlock. Both buttons are hidden at start and shown only
 * in Complete. Unlock finishes the hole through the special-bot path and, for the tess bot, sends
 * the transition through the second comic before returning. Continue finishes through the plain
 * special path.
 */
using UnityEngine;

public class UnlockBotSequence : InGameGuiSequence
{
	public Button unlock;
    public Button cont;
    public InTheHole holeScript;
    public enum botType { tess, TORK }
    public botType Bot;
	// Use this for initialization
	protected override void Start ()
	{
		unlock.ButtonClickedEvent += this.Btn_Bot;
        cont.ButtonClickedEvent += this.Btn_Cont;
        unlock.gameObject.ExtSetActiveRecursively(false);
        cont.gameObject.ExtSetActiveRecursively(false);
        StartCoroutine(initiate());
	}
	
	// Update is called once per frame
	protected override void Update() {
		
	}

    protected override void Complete(){
        // Both buttons are null-checked before they are shown.
        if (unlock != null)
        {
            unlock.gameObject.ExtSetActiveRecursively(true);
        }

        if (cont != null)
        {
            cont.gameObject.ExtSetActiveRecursively(true);
        }
	}

	private void Btn_Bot(Button button, bool on){
        StartCoroutine(holeScript.finishSpecialBot());
        // Only tess sets up the comic transition; a TORK unlock just finishes.
        if (Bot == botType.tess) {
            LevelTransition.ReturnToLevel = true;
            LevelTransition.NextLevel = "Comic_2";
            LevelTransition.ComicLoad = true;
            GameStateController.PostComicLevelP = "PostScene";
        }
    }
    private void Btn_Cont(Button button, bool on)
    {
        StartCoroutine(holeScript.finishSpecial());
    }
}
