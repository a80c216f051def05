using UnityEngine;

/// <summary>
/// Builds one level of a scroll view, drawn at the depth it is given.
/// </summary>
public class BLevel : BaseBuilder
{
    private const string PATH_PREFAB = "DataDriven/Episode/Scrollview/Level";

    private Level level;
    private string path;

    public BLevel(Level level) : this(level, PATH_PREFAB)
    {
    }

    protected BLevel(Level level, string path)
    {
        this.level = level;
        this.path = path;
    }

    public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType = null)
    {
        prefab = instancePrefab(parent, path, true);
        prefab.name = name;
        prefab.GetComponent<UIWidget>().depth = depth;
        return prefab;
    }
}
