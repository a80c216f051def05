/*
 * Controller for a card's background: SetInfo puts the given texture on the public background
 * UITexture and the depth on the card's own UIWidget.
 */
using UnityEngine;

public class CCard : BaseController {

    public UITexture background;

    /* VARIABILI TEMPORANEE */
    private Texture2D background2D;

    private int depth;

    // DYNAMIC PROPERTY //
    private Texture2D Background2D
    {
        // Setting this property also updates the UITexture, so the cached field and the drawn
        // texture stay in step.
        get { return background2D; }
        set
        {
            background2D = value;
            background.mainTexture = value;
        }
    }

    //************************//
    private int Depth
    {
        // Depth is not stored here; reads and writes go straight to the UIWidget on the same
        // object.
        get { return GetComponent<UIWidget>().depth; }
        set { GetComponent<UIWidget>().depth = value; }
    }
    

    //METODI PER INIZIALIZZARE LE VARIABILI DI BASE///
    public void SetInfo(Texture2D background, int depth)
    {
        Background2D = background;
        Depth = depth;
    }

    public void Awake(){
    }
}
