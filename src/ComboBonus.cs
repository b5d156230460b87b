/*
 * Raises a shared score multiplier when an object with a Ball component hits or enters this one,
 * plays an optional clip at its position, and spawns optional floating text showing the new value.
 */
using UnityEngine;

public class ComboBonus : MonoBehaviour
{
	public GameObject InstantiateOnBonus;
	public AudioClip CollideSound;
	public float AddToComboMultiplier = 1f;

	/// <summary>
	/// Static, so all bonuses share one value; Pickup multiplies its points by it.
	/// </summary>
	public static float CurrentComboMultiplier = 1f;

	void OnCollisionEnter(Collision other)
	{		
		var ball = other.gameObject.GetComponent<Ball>();
		if (ball != null)
		{
			Debug.Log("Collision with Combo Bonus of " + AddToComboMultiplier + " at  " + name);
			PlaySound();
			// A zero add still plays the sound but skips the multiplier and the floating text.
			if (AddToComboMultiplier != 0) DoComboAdd();
		}
	}
	
	// Not a trigger.  Help plays tutorial level, which uses a trigger.
	void OnTriggerEnter(Collider other)
	{
		var ball = other.gameObject.GetComponent<Ball>();
		if (ball != null)
		{
			Debug.Log("Collision with Combo Bonus of " + AddToComboMultiplier + " at  " + name);
			PlaySound();
			if (AddToComboMultiplier != 0) DoComboAdd();
		}
	}
	
	void PlaySound()
	{
		if (CollideSound != null)
		{
			AudioSource.PlayClipAtPoint(CollideSound, transform.position);
		}
	}
	
	void DoComboAdd()
	{
		// Example: 4.5 plus an add of 1 gives 5.5, which the cap below lowers to 5.
		CurrentComboMultiplier += AddToComboMultiplier;
		
		// Cap the combo multiplier at 5.
		if (CurrentComboMultiplier > 5)
		{
			CurrentComboMultiplier = 5;
		}
		
		if (InstantiateOnBonus != null)
		{
			GameObject go = Instantiate(InstantiateOnBonus) as GameObject;
			TextMesh tm = go.GetComponent<TextMesh>();
			if (tm != null)
			{
				// Set combo fonts to a blend of red and yellow.
				tm.GetComponent<Renderer>().material.color = Color.Lerp(Color.red, Color.yellow, 0.5f);
				tm.text = "x " + CurrentComboMultiplier;
			}
			else
			{
				Debug.LogWarning("ComboBonus floating text has no text mesh?");
			}
			
			go.transform.position = transform.position;
		}
	}
}
