/*
 * Shows or hides a tab's contents. HideOrShow follows the given state, HideWhenShown is hidden
 * only when showing, and every IOnShow script in the object family gets the same call.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabItems : MonoBehaviour
{
    public GameObject[] HideOrShow;
    public GameObject[] HideWhenShown;

    public virtual void OnShow(bool showing)
    {
        foreach (var go in HideOrShow)
        {
            go.ExtSetActiveRecursively(showing);
        }

        if (showing)
        {
            foreach (var go in HideWhenShown)
            {
                go.ExtSetActiveRecursively(false);
            }
        }

        List<IOnShow> scripts = gameObject.GetScriptsInFamily<IOnShow>();
        foreach (var script in scripts)
        {
            script.OnShow(showing);
        }
    }
}
