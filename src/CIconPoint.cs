/*
 * Controller for an icon point. Awake caches the child icon sprite, the widget and the
 * UIPlayTween. SetInfo then picks the sprite by the entity's type name and anchors all four widget
 * edges to the parent.
 */
using UnityEngine;



public class CIconPoint: BaseController {
     
    int depth;

    private UISprite icon;
    private UIWidget widget;


    ////// COMPONENTI///////
    public UIPlayTween playTween;

    // DYNAMIC PROPERTY //
    private int Depth
    {
        get { return GetComponent<UIWidget>().depth; }
        set { GetComponent<UIWidget>().depth = value; }
    }
    //////////////////////
    //METODI PER INIZIALIZZARE LE VARIABILI DI BASE///
    public void SetInfo(Entity.IconPoint iconPoint)
    {
        icon.spriteName = iconPoint.Type;
        // Each edge uses the Position value as a relative anchor with no pixel offset, so Left 0.1
        // and Right 0.2 put the edges at 10% and 20% of the parent's width. ResetAndUpdateAnchors
        // then applies all four at once.
        widget.leftAnchor.Set(transform.parent, iconPoint.Position.Left, 0);
        widget.rightAnchor.Set(transform.parent, iconPoint.Position.Right,0);
        widget.bottomAnchor.Set(transform.parent, iconPoint.Position.Bottom, 0);
        widget.topAnchor.Set(transform.parent, iconPoint.Position.Top, 0);
        widget.ResetAndUpdateAnchors();
        
    }

    public void Awake(){
        icon = transform.GetChild(0).GetComponent<UISprite>();
        widget = GetComponent<UIWidget>();
        playTween = GetComponent<UIPlayTween>();
    }

    public void DestroyPointButton()
    {
        // Removes the PointButton component from this object and leaves the rest of it in place.
        Destroy(GetComponent<PointButton>());
    }
}
