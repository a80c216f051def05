using UnityEngine;

/// <summary>
/// Builds an image of a card, with its caption, when it has one, drawn just above it.
/// </summary>
public class BImage : BaseBuilder
{
    private const string PATH_PREFAB = "DataDriven/Episode/Matrix/Cards/Image";

    private Image image;

    public BImage(Image image)
    {
        this.image = image;
    }

    public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType = null)
    {
        prefab = instancePrefab(parent, PATH_PREFAB, true);
        prefab.name = name;
        prefab.GetComponent<CFrame>().SetInfo(image, depth);
        if (image.Caption != null)
            new BLabel(image.Caption).CreatePrefab(prefab, "Caption", depth + 1);
        return prefab;
    }
}
