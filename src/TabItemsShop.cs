/*
 * A TabItems whose OnShow only passes the call on to the base behaviour.
 */
using UnityEngine;

public class TabItemsShop : TabItems
{
    public override void OnShow(bool showing)
    {
        base.OnShow(showing);
    }
}
