using UnityEngine;

/// <summary>
/// Video card controller: shows the preview texture at the given depth and keeps the video's file
/// name.
/// </summary>
public class CVideoCard : BaseController
{
    public string fileName;

    public void SetInfo(Texture2D preview, string fileName, int depth)
    {
        UITexture texture = GetComponent<UITexture>();
        texture.mainTexture = preview;
        texture.depth = depth;
        this.fileName = fileName;
    }
}
