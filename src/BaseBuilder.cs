using UnityEngine;

/// <summary>
/// Base of the B* builders: each adds a copy of its prefab from Resources and fills it from its
/// entity.
/// </summary>
public abstract class BaseBuilder
{
    protected GameObject prefab;

    public abstract GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType = null);

    /// <summary>
    /// Adds a copy of the prefab at path under parent and keeps it in prefab. A copy made
    /// inactive stays hidden until its caller shows it.
    /// </summary>
    protected GameObject instancePrefab(GameObject parent, string path, bool active)
    {
        prefab = NGUITools.AddChild(parent, (GameObject)Resources.Load(path));
        prefab.SetActive(active);
        return prefab;
    }
}
