/*
 * Lays out a tech tree for one plugin class. Configure looks up the class's title and icon and
 * destroys branches built by an earlier call. It then clones a hidden branch template for each
 * plugin of that class and spaces the clones evenly, centred on the template's x. The horizontal
 * bar is scaled to span from the first branch to the last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PluginClassInfo
{
    public PluginClass PluginClass;
    public string Title;
    public Texture2D Icon;
}

public class TechTree : MonoBehaviour
{
    public GUIText Caption;
    public GUITexture MainIcon;
    public TechTreeBranch TreeBranchTemplate;
    public PluginClassInfo[] PluginClassInfos;
    public GUITexture HorizontalBar;
    public float SpaceBetweenBranches = 0.08f;

    /// <summary>
    /// Clones made by the last Configure, kept so the next call can destroy them.
    /// </summary>
    List<GameObject> _branches = new List<GameObject>();

    public void Configure(PluginClass pluginClass)
    {
        PluginClassInfo classInfo = null;
        foreach (var info in PluginClassInfos)
        {
            if (info.PluginClass == pluginClass)
            {
                classInfo = info;
                break;
            }
        }

        Caption.text = classInfo.Title;
        MainIcon.texture = classInfo.Icon;
        // The template is hidden so only its clones appear.
        TreeBranchTemplate.gameObject.ExtSetActiveRecursively(false);

        foreach (GameObject branch in _branches)
        {
            Destroy(branch);
        }
        _branches.Clear();

        List<PluginInfo> infos = PluginLookup.ThePluginLookup.GetInfos(pluginClass);
        float startX = TreeBranchTemplate.transform.localPosition.x;
        float dx = SpaceBetweenBranches;
        // Example: four plugins with spacing 0.08 give width 0.24, so the branches sit at startX
        // -0.12, -0.04, +0.04 and +0.12.
        float width = ((float)infos.Count - 1) * dx;
        float nextX = startX - width / 2;
        Vector3 scale = HorizontalBar.transform.localScale;
        scale.x = width;
        HorizontalBar.transform.localScale = scale;

        for (int i = 0; i < infos.Count; i++)
        {
            // Create branch.
            GameObject go = (GameObject)Instantiate(TreeBranchTemplate.gameObject);
            go.ExtSetActiveRecursively(true);
            _branches.Add(go);
            // Parented to the tree before the template's local position is copied, so all clones
            // share the template's frame.
            go.transform.parent = transform;
            go.transform.localPosition = TreeBranchTemplate.gameObject.transform.localPosition;
            Vector3 pos = go.transform.localPosition;
            pos.x = nextX + i * dx;
            go.transform.localPosition = pos;
            // Build the branch.
            TechTreeBranch branch = go.GetComponent<TechTreeBranch>();
            branch.Configure(infos[i]);
        }
    }
}
