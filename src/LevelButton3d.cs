/*
 * Wraps one 3D level-select button. Configure finds the ColliderButton in this object's family and
 * gives it the view camera, a back-reference to this script as its Memo, the level's thumbnail
 * texture and the title. It also records the level number as LevelId.
 */
using UnityEngine;

public class LevelButton3d : MonoBehaviour
{
	ColliderButton _btn;
	
	public ColliderButton ColliderButton {
		get { return _btn; }
	}
	
	public int LevelId { get; set; }
	
	void Awake()
	{
	}
	
	void Start()
	{
		// The Memo is set again only when Configure has already found the ColliderButton; an
		// unconfigured button keeps _btn null.
		if (_btn != null) {
			_btn.Memo = this;
		}
	}
	
	void Update()
	{
	}
	
	public void Configure(LevelButtonInfo info, Camera viewCamera, string title)
	{	
		_btn = GoFamily.GetComponentInFamily<ColliderButton>(gameObject);
		_btn.ViewCamera = viewCamera;
		_btn.Memo = this;
		_btn.Model.GetComponent<Renderer>().material.mainTexture = LevelsInfo.GetThumb(info.LevelNum);
		_btn.TextMesh.text = title;
		LevelId = info.LevelNum;
	}
}
