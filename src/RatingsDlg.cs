/*
 * Asks the player to rate the level's fun through a radio group. OK stays disabled until a rating
 * is picked, so ButtonChosen is set by the time OnOk reads it.
 */
using UnityEngine;

public class RatingsDlg : MonoBehaviour
{
	#region Unity functions
	private void Start()
	{
		OkButton.ButtonClickedEvent += OnOk;
		RatingGroup.ButtonClickedEvent += OnRadioClicked;
		
		OkButton.ButtonEnabled = OkButton.InitiallyEnabled = false;
		ThanksText.enabled = false;
	}
	#endregion 

	#region Event handlers
	void OnRadioClicked(Button button, bool on)
	{
		OkButton.ButtonEnabled = true;
		ThanksText.enabled = true;
	}
	
	void OnOk(Button button, bool on)
	{
		// Get the rating from the button the user clicked.
		//
		string b = RatingGroup.ButtonChosen.name;
		// Example: a button named "Rating4" gives 4; if what remains is not an integer, int.Parse
		// throws.
		b = b.Replace("Rating", string.Empty);

		int i = int.Parse(b);

		GameStats.SetLevelFunP(Application.loadedLevel, i);

		Wrapup.Proceed();

		Destroy(gameObject);
	}
	#endregion
	#region Serialized
	public RadioButtonGroup RatingGroup;
	public Button OkButton;
	public GUIText ThanksText;
	#endregion
	
	#region Public
	public GameWrapup Wrapup { get; set; }
	#endregion
}
