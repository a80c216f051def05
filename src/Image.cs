using UnityEngine;

/// <summary>
/// An image file in persistentDataPath, with an optional caption.
/// </summary>
public class Image
{
    public string Path;
    public Entity.Label Caption;

    public Texture2D Texture
    {
        get { return ObjectManager.Get().LoadLocalFileSync(Path); }
    }
}
