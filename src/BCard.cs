using UnityEngine;

/// <summary>
/// Builds the base card with its background image; subclasses put their content inside it.
/// </summary>
public class BCard : BaseBuilder
{
    private const string PATH_PREFAB = "DataDriven/Episode/Matrix/Cards/Card";

    private Entity.Card card;
    protected CCard controller;

    public BCard(Entity.Card card)
    {
        this.card = card;
    }

    public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType = null)
    {
        prefab = instancePrefab(parent, PATH_PREFAB, true);
        prefab.name = name;
        controller = prefab.GetComponent<CCard>();
        controller.background.SetAnchor(prefab, 0, 0, 0, 0);
        controller.SetInfo(card.Background.Texture, depth);
        return prefab;
    }
}
