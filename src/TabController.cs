/*
 * Runs a set of tabs in which one is meant to be in front. At start, tabs flagged IsTop are
 * brought forward and the rest are hidden, and each tab button carries its TabSpec in Memo. A
 * click on a back tab brings it forward and sends the tab that was on top to the back.
 */
using UnityEngine;

public class TabController : MonoBehaviour
{
    public TabSpec[] Tabs;

    void Start()
    {
        foreach (TabSpec spec in Tabs)
        {
            spec.Button.Memo = spec;
            spec.Button.ButtonClickedEvent += OnTabButtonClicked;

            if (spec.IsTop)
            {
                spec.MakeFront();
            }
            else
            {
                spec.Tab.OnShow(false);
            }
        }
    }

    private void OnTabButtonClicked(Button button, bool on)
    {
        TabSpec tabClicked = button.Memo as TabSpec;

        // Clicking the front tab again does nothing, so its z offset is not added a second time.
        if (tabClicked.IsTop)
        {
            // Already topmost.
            return;
        }

        foreach (TabSpec spec in Tabs)
        {
            if (spec == tabClicked)
            {
                spec.MakeFront();
            }
            else if (spec.IsTop)
            {
                spec.MakeBack();
            }
        }
    }
}
