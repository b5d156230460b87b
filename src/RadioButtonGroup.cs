/*
 * Makes a set of checkbox buttons act as radio buttons. A click records the button in
 * ButtonChosen, turns the matching buttons on and the rest off, then re-raises the click on the
 * group's own event.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadioButtonGroup : MonoBehaviour
{
	public event ButtonClickedHandler ButtonClickedEvent;
	
	#region Serialized
	public GameObject[] ButtonsControlled;
	#endregion
	
	#region Public
	public Button ButtonChosen { get; private set; }
	#endregion


	#region Unity functions
	private void Start()
	{
		if (ButtonsControlled != null)
		{
			for (int i = 0; i < ButtonsControlled.Length; ++i)
			{
				Button button = ButtonsControlled[i].GetComponent<Button>();
				if (button == null)
				{
					Debug.LogError("Gameobject " + gameObject.name + " isn't (has no) button.");
				}
				else if (button.IsCheckbox)
				{
					// Buttons that are not checkboxes are left out of the group without any
					// message.
					button.ButtonClickedEvent += RadioButtonClicked;
					_radioButtons.Add(button);
				}
			}
		}
	}
	#endregion
	


	#region Event handlers
	public void RadioButtonClicked(Button button, bool on)
	{
		string buttonName = button.ButtonName;
		ButtonChosen = button;
		
		foreach (Button b in _radioButtons)
		{
			// Matching is by ButtonName, so buttons that share a name turn on together.
			if (b.ButtonName == buttonName)
			{
				b.ButtonOn = true;
			}
			else
			{
				b.ButtonOn = false;
			}
		}
		
		if (ButtonClickedEvent != null)
		{
			ButtonClickedEvent(button, on);
		}
	}
	#endregion
	
	#region
	#endregion

	#region PRIVATE
	List<Button> _radioButtons = new List<Button>();
	#endregion
	
	#region Events
	#endregion
}
