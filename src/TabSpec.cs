/*
 * Pairs a tab button with its contents and a front flag. Moving a tab to the front or back shifts
 * every object in its family by 100 on z and shows or hides the contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TabSpec
{
    public Button Button;
    public TabItems Tab;
    public bool IsTop;

    public void MakeFront()
    {
        // The shifts are relative, so MakeFront and MakeBack must alternate. Two fronts in a row
        // would leave an offset of +200.
        AddZ(Tab.gameObject, 100);
        IsTop = true;
        Tab.OnShow(true);
    }

    public void MakeBack()
    {
        AddZ(Tab.gameObject, -100);
        IsTop = false;
        Tab.OnShow(false);
    }

    public void AddZ(GameObject goParent, float z)
    {
        List<GameObject> objects = goParent.GetFamilyOfGameObjects();
        Vector3 v = new Vector3(0, 0, z);
        foreach (GameObject go in objects)
        {
            go.transform.localPosition += v;
        }
    }
}
