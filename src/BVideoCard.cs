/*
 * Builds a video card. The base card is created first, then the video prefab is instantiated
 * inside it, named "VIDEO", filled with the preview texture, file name and depth, and stretched
 * over the card.
 */
using UnityEngine;

public class BVideoCard : BCard {

    private const string PATH_PREFAB = "DataDriven/Episode/Matrix/Cards/Video";

    private Entity.Video card;
    private CVideoCard controller;

    public BVideoCard(Entity.Video card): base(card)
    {
        this.card = card;
    }

    public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType = null)
    {
        GameObject _parent = base.CreatePrefab(parent, name,  depth);
        prefab = instancePrefab(_parent, PATH_PREFAB, true);
        prefab.name = "VIDEO";
       
        controller = prefab.GetComponent<CVideoCard>();

        controller.SetInfo(card.Preview.Texture, card.FileName, depth);

        var widget = prefab.GetComponent<UIWidget>();
        // Zero offsets on all four sides make the video widget cover the whole card. Its anchors
        // are then recalculated only when the widget is enabled.
        widget.SetAnchor(_parent,0,0,0,0);
        widget.updateAnchors = UIRect.AnchorUpdate.OnEnable;

        return prefab;
    }
}
