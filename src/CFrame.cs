/*
 * Controller for one frame image: Awake caches the UITexture on the same object, and SetInfo shows
 * the image's texture through the Sprite property and sets the widget depth.
 */
using UnityEngine;



public class CFrame:BaseController {
    private UITexture texture;
    private Texture2D sprite;
    
    /* VARIABILI TEMPORANEE */
    private int depth;

    //METODI PER INIZIALIZZARE LE VARIABILI DI BASE///
    public void SetInfo(Image img, int depth)
    {
        // Awake must have run first, since the Sprite setter writes to the cached UITexture.
        Sprite = img.Texture;
        Depth = depth;

    }

    // DYNAMIC PROPERTY //
    private int Depth
    {
        get { return GetComponent<UIWidget>().depth; }
        set { GetComponent<UIWidget>().depth = value; }
    }

    public Texture2D Sprite
    {
        get { return sprite; }
        set
        {
            sprite = value;
            texture.mainTexture = value;
        }
    }


    public void Awake()
    {
        texture = GetComponent<UITexture>();
    }
    
}
