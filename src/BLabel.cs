/*
 * Builds a text label from its prefab, sets the text and depth, and anchors each side that has a
 * target to that target's matching edge: left and bottom at relative 0, right and top at relative
 * 1. Sides without a target keep the prefab's own anchors, and ResetAndUpdateAnchors applies the
 * new ones at once rather than on a later update.
 */
using UnityEngine;

/// <summary>
/// Builds a text label; each side whose target is set lies on the same side of that target.
/// </summary>
public class BLabel : BaseBuilder
{
    private const string PATH_PREFAB = "DataDriven/Episode/Matrix/Cards/Label";

    private Entity.Label label;

    public BLabel(Entity.Label label)
    {
        this.label = label;
    }

    public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType = null)
    {
        prefab = instancePrefab(parent, PATH_PREFAB, true);
        prefab.name = name;
        UILabel text = prefab.GetComponent<UILabel>();
        text.text = label.Description;
        text.depth = depth;
        Targets targets = label.TargetsAnchor;
        if (targets.left) text.leftAnchor.Set(targets.left.transform, 0, 0);
        if (targets.right) text.rightAnchor.Set(targets.right.transform, 1, 0);
        if (targets.bottom) text.bottomAnchor.Set(targets.bottom.transform, 0, 0);
        if (targets.top) text.topAnchor.Set(targets.top.transform, 1, 0);
        text.ResetAndUpdateAnchors();
        return prefab;
    }
}
