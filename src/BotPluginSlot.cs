using UnityEngine;

/// <summary>
/// This is one of the slots in the bot equip menu, where plugins are either brought together 
/// or shuttled back.
/// </summary>
public class BotPluginSlot : MonoBehaviour
{
	public Vector2 SizeRatio = new Vector2(1, 1);
	public Vector2 PosAdjust = new Vector2(0, 0);
    public Draggable CurrentItem;

	private PluginEquipMenu _parentMenu;

	public PluginInfo PluginInfo
	{
		get;
		set;
	}

	public int WhichSlot
	{
		get;
		set;
	}

	private void Awake()
	{
		_parentMenu = GoFamily.GetScriptInParent<PluginEquipMenu>(gameObject);
	}

    // If it is dragged to us, we start a flight.
    public void AcceptDrag(Draggable draggable)
    {
        AcceptDrag(draggable, true);
    }

	public void AcceptDrag(Draggable draggable, bool doFlight)
	{
	    Draggable oldItem = CurrentItem;
		CurrentItem = draggable;
		Vector3 size = draggable.transform.localScale;
		Vector3 mysize = transform.localScale;
		Vector3 goalScale = new Vector3(size.x*SizeRatio.x/mysize.x, size.y*SizeRatio.y/mysize.y, 1);
		Vector3 newPlace = new Vector3(0, 0, transform.localPosition.z + 1);
		newPlace += (Vector3)PosAdjust;
	    if (doFlight)
	    {
            CurrentItem.FlyTo(transform, newPlace, goalScale);
	    }
	    else
	    {
            CurrentItem.GoTo(transform, newPlace, goalScale);
	    }
		PluginTag pt = draggable.GetComponent<PluginTag>();
		pt.Installed = true;
		pt.InstalledP = pt.Installed;
		PluginLookup.SetPluginSlotP(pt.Info.Kind, WhichSlot);
		AttachEvents(draggable);
        // If there was an item here previously (removing the item), we fly it away.
        if (oldItem != null)
        {
            DetachEvents(oldItem);
            _parentMenu.AcceptReturn(oldItem);
        }
	}

	private void AttachEvents(Draggable draggable)
	{
		DetachEvents(draggable);
		draggable.DragBeginEvent += OnDragOutBegin;
		draggable.DragEndEvent += OnDragOutEnd;
	}

	private void DetachEvents(Draggable draggable)
	{
		draggable.DragBeginEvent -= OnDragOutBegin;
		draggable.DragEndEvent -= OnDragOutEnd;
	}

	private void OnDragOutBegin(Draggable dragged)
	{
        _parentMenu.SetInfoText(dragged);
		dragged.SetStart();
    }

	private void OnDragOutEnd(Draggable dragged)
	{
		float dist = Vector2.Distance(dragged.transform.position, transform.position);
		if (dist > 0.1f || dragged.transform.position.x < 0.55f)
		{
			// We don't need these events anymore.
			DetachEvents(dragged);
			_parentMenu.Animate(false);
			_parentMenu.AcceptReturn(CurrentItem);
			CurrentItem = null;
		}
		else
		{
			// Went back in.
			 dragged.GoStart();
		}
	}
}
