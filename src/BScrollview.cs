/*
 * Builds a scrollview from its entity. The prefab's CScrollview gets the whole entity, then one
 * BLevel child is built directly under the prefab for each level, named "01", "02" and so on, with
 * that level's own depth.
 */
using Entity;
using UnityEngine;

public class BScrollview : BaseBuilder
{

    private const string PATH_PREFAB = "DataDriven/Episode/Scrollview/Scrollview";
    private CScrollview controller;
    private Episode episode;
    private Scrollview scrollview ;


    public BScrollview(Scrollview scrollview)
    {
        this.scrollview = scrollview;
    }

    /// <summary>
    /// Levels added here change the shared entity, so a level only appears if it is added before
    /// CreatePrefab walks the list.
    /// </summary>
    public void AddLevel(Level level)
    {
        scrollview.Levels.Add(level);
    }

    public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType = null)
    {
        prefab = instancePrefab(parent, PATH_PREFAB, true);
        prefab.name = name;
        controller = prefab.GetComponent<CScrollview>();

        controller.SetInfo(scrollview);

        int i = 1;
        foreach (Level level in scrollview.Levels)
        {
            new BLevel(level).CreatePrefab(prefab, (i++).ToString("D2"), level.Depth);
        }

        return prefab;
        
    }


}
