using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  A small class describing methods that help hook buttons up to Menu controllers in a standard way.
/// </summary>
class ButtonHook
{
	/// <summary>
	///  Given a menu and a name, finds a child button if it exists and returns that Button type.
	/// </summary>
	/// <param name="menu">The parent menu.</param>
	/// <param name="buttonName">The name of a button in its hierarchy. </param>
	/// <returns></returns>
	public static Button GetButton(GameObject menu, string buttonName)
	{
		List<Button> buttons = GoFamily.GetComponentsInFamily<Button>(menu);
		foreach (Button bt in buttons)
		{
			if (bt.ButtonName == buttonName)
			{
				return bt;
			}
		}
		// Couldn't find it
		return null;
	}

	/// <summary>
	///  Given a menu and a button name, attach this method to it. (Probably in OnEnable).
	/// </summary>
	public static bool HookButtonClick(GameObject menu, string buttonName, ButtonClickedHandler buttonHandler)
	{
		if (menu == null)
		{
			Debug.LogWarning("Menu not found when hooking button " + buttonName);
			return false;
		}
		Button bt = GetButton(menu, buttonName);
		if (bt != null)
		{
			bt.ButtonClickedEvent += buttonHandler;
			return true;
		}
		else
		{
			Debug.LogWarning(menu.name + " did not have button called " + buttonName + " to hook into.");
			return false;
		}
	}


	public static void UnhookButton(GameObject menu, ButtonClickedHandler buttonHandler)
	{
		if (menu == null)
		{
			Debug.LogWarning("Menu not found when unhooking button ");
			return;
		}
		var buttons = GoFamily.GetComponentsInFamily<Button>(menu);
		foreach (Button bt in buttons)
		{
			bt.ButtonClickedEvent -= buttonHandler;
		}

	}

}
