/*
 * Shows a plugin's levels as up to three icons with connectors and locks. Slots above MaxLevel are
 * destroyed, and each remaining icon gets that level's off image. Levels already available lose
 * their lock and are dimmed to alpha 0.6. A null info leaves the branch untouched.
 */
using UnityEngine;

public class TechTreeBranch : MonoBehaviour
{
    public GameObject[] Icons;
    public GameObject[] Connectors;
    public GameObject[] Locks;

    public void Configure(PluginInfo info)
    {
        if (info != null)
        {
            foreach (var go in Icons)
            {
                go.active = true;
            }
            foreach (var go in Connectors)
            {
                go.active = true;
            }

            // Checked from the highest level down; for example, MaxLevel 1 destroys slots 3 and 2.
            if (info.MaxLevel < 3)
            {
                HideLevel(3);
            }

            if (info.MaxLevel < 2)
            {
                HideLevel(2);
            }

            if (info.MaxLevel < 1)
            {
                HideLevel(1);
            }

            int availLevel = PluginLookup.GetPluginAvailLevelP(info.Kind);
            for (int level = 0; level < info.MaxLevel; level++)
            {
                // Off images sit at even indexes, so level index 1 (level 2) uses image 2.
                Icons[level].GetComponent<GUITexture>().texture = info.ButtonImages[level * 2];
                if (level < availLevel)
                {
                    Destroy(Locks[level]);
                    GuiUtil.SetAlpha(Icons[level], .6f);
                }
            }
        }
    }

    private void HideLevel(int level)
    {
        Destroy(Connectors[level-1]); 
        Destroy(Icons[level-1]);
        Destroy(Locks[level-1]);
    }
}
