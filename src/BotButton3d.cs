using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents a bot button, which links to a bot. 
/// </summary>
public class BotButton3d : MonoBehaviour
{
	public int BotNum;
	public BotAnimController AnimController;
	public ColliderButton ColliderButton;
    public GameObject RobotCratePrefab;

	public int LevelId
	{
		get;
		set;
	}

	/// <summary>
	///  If this bot is not unlocked, swap out the bot animation for a crate object.
	/// </summary>
	private void Awake()
	{
		if (ColliderButton == null)
		{
			ColliderButton = GoFamily.GetComponentInFamily<ColliderButton>(gameObject);
		}
		if (!GameStats.GetHasBotIdP(BotNum))
		{
			Vector3 position = AnimController.transform.localPosition;
		    Quaternion rotation = AnimController.transform.localRotation;
		    Destroy(AnimController.gameObject);
            GameObject crateGo = Instantiate(RobotCratePrefab) as GameObject;
		    crateGo.transform.parent = transform.parent;
            crateGo.transform.localPosition = position;
		    crateGo.transform.localRotation = rotation;
            List<GameObject> family = GoFamily.GetFamilyOfGameObjects(crateGo);
            foreach (GameObject childGo in family)
            {
                childGo.layer = gameObject.layer;
            }
		}
		
	}


	private void Start()
	{
		if (ColliderButton != null)
		{
			ColliderButton.Memo = this;
		}
	}

	private void Update()
	{
		
	}
}
