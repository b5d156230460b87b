using UnityEngine;

public class getUDID : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		// Blocked on actual devices because the messages too long.
		if(SystemInfo.deviceModel != "iPad" && 
			SystemInfo.deviceModel != "iPhone" && 
			SystemInfo.deviceModel != "iPod Touch")
		{
			GetComponent<GUIText>().text = SystemInfo.deviceModel + " - " + SystemInfo.deviceUniqueIdentifier;
		}
		
		GetComponent<GUIText>().material.color = Color.white;
	}
}
