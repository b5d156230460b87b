/*
 * A sliding popup whose two buttons stay hidden until the slide-in finishes. Unlock stores the
 * current level as the return point and opens the Plugins GUI level. Continue just destroys the
 * popup.
 */
using UnityEngine;

public class FirstPluginPopup : InGameGuiSequence{
	
	public Button unlock;
	public Button cont;
	
	/// <summary>
	/// This replaces the base Start rather than calling it, so it repeats the base steps: set the
	/// children's parent, go modal, and start the slide.
	/// </summary>
	protected override void Start() {
		unlock.ButtonClickedEvent += Btn_Plugin;
		cont.ButtonClickedEvent += Btn_Cont;
		
		unlock.gameObject.ExtSetActiveRecursively(false);
		cont.gameObject.ExtSetActiveRecursively(false);
        SetChildrensParent();

        IsModal = true;
		StartCoroutine(initiate());
	}
	
	/// <summary>
	/// The inherited coroutine calls this half a second after the slide ends.
	/// </summary>
	protected override void Complete()
	{
		unlock.gameObject.ExtSetActiveRecursively(true);
		cont.gameObject.ExtSetActiveRecursively(true);
	}
	
	private void Btn_Plugin(Button button, bool on) {
		PluginsMainMenu.ReturnLevelS = Application.loadedLevel;
		GameStateController.LoadGuiLevel("Plugins");
	}
	
	private void Btn_Cont(Button button, bool on) {
		Destroy(gameObject) ;
	}

}
