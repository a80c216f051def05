/*
 * Builds a cover for the menu flow. It loads the cover texture by name from the shared asset
 * bundle and wraps the whole texture in a centred sprite. It then instantiates the view cover
 * prefab, whose CViewCover controller gets that sprite and the preview object.
 */
using UnityEngine;

public class BViewCover : BaseBuilder
{
    public string SrcCover { get; set; }

    private Sprite Cover { get; set;}

    private GameObject preview;

    private CViewCover cViewCover;

    private const string PATH_PREFAB = "DataDriven/Menu/ViewCover";

    public BViewCover(string srcCover, GameObject preview)
    {
        this.SrcCover = srcCover;
        this.preview = preview;
    }

    public override GameObject CreatePrefab(GameObject parent, string name, int depth = 1, AnchorType anchorType=null)
    {
        Debug.Log(SrcCover);
        var cover = ObjectManager.Get().assetBundle.Load(SrcCover) as Texture2D;

        Debug.Log(cover.width);
        // The rect spans the full texture and the pivot (.5, .5) is its centre, so a 512x256
        // texture gives Rect(0, 0, 512, 256).
        Cover = Sprite.Create(cover, new Rect(0, 0, cover.width, cover.height), new Vector2(.5f, .5f));
        instancePrefab(parent, PATH_PREFAB, false);

        prefab.name = name;
        cViewCover = prefab.GetComponent<CViewCover>();
        cViewCover.Cover = Cover;
        cViewCover.Preview = preview;


        return prefab;
    }

}
