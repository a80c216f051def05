/*
 * Holds the data of one episode preview. On CreatePrefab it instantiates the menu preview prefab,
 * names it and passes the title, description, cover source, asset and episode id to its CPreview
 * controller in one SetInfo call.
 */
using UnityEngine;

public class BPreview : BaseBuilder{

    public string Title { get; set; }
    public string Description { get; set; }
    public string SrcCover { get; set; }
    public string Asset { get; set; }
    public string Idepisodio { get; set; }


    private Texture2D texture;
    private const string PATH_PREFAB = "DataDriven/Menu/Preview";
    private CPreview cPreview;
    
    
    /// <summary>
    /// The constructor only stores the values. Nothing is built until CreatePrefab runs, and the
    /// public setters let the values change in between.
    /// </summary>
    public BPreview(string title, string description, string srcCover, string asset, string idepisodio)
    {
        this.Title = title;
        this.Description = description;
        this.SrcCover = srcCover;
        this.Asset = asset;
        this.Idepisodio = idepisodio;

    }

	public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType=null)
    {
        prefab = instancePrefab(parent, PATH_PREFAB, true);
        prefab.name = name;
        cPreview = prefab.GetComponent<CPreview>();
        
        cPreview.SetInfo(Title, Description, SrcCover, Asset, Idepisodio);
        
        return prefab;
    }
}
