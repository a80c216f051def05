/*
 * Controller for a comics point that shows a label. init finds the first child's UILabel and the
 * PuntoInteresse component, and SetInfo copies the entity's description into that label. The
 * two-argument SetInfo also hands a UIPlayTween to PuntoInteresse, and SetAnchor ties the widget's
 * bottom and top edges to target objects.
 */
using UnityEngine;


	public class CComicsPoint:BaseController {
        //GameObject Childs
            private UILabel label;
        //
        private int depth;
        private PuntoInteresse puntoInteresse;
    //

    // CACHED //
        private string description;
    ////////////
    
    // DYNAMIC PROPERTY //
    private string Description
    {
        get { return description; }
        set
        {
            description = value;
            label.text = value;
        }
    }
    
    private int Depth
    {
        get { return GetComponent<UIWidget>().depth; }
        set { GetComponent<UIWidget>().depth = value; }
    }
    //************************//
    
    //METODI PER INIZIALIZZARE LE VARIABILI DI BASE///
    public void SetAnchor(Targets targets, Position pos){
        UIWidget widget=GetComponent<UIWidget>();
        widget.bottomAnchor.Set(targets.bottom.transform, 0, 0);
        // The top edge is offset by pos.Top from the top target, while the bottom edge sits on the
        // bottom target with no offset. The left and right anchors are left as they are.
        widget.topAnchor.Set(targets.top.transform, pos.Top, 0);
        
    }

    public void SetInfo(Entity.Label label)
    {  
        
        // init is called here as well as in Awake, so SetInfo finds its components even if Awake
        // has not run yet.
        init();
        Description = label.Description;

    }
   

    public void SetInfo(Entity.Label label, UIPlayTween playTween)
    {
        SetInfo(label);
        this.puntoInteresse.tween = playTween;
    }
    
    /////
    

    
    public void Awake(){
        init();
    }

    public void init()
    {
        // The null check on label guards both lookups, so the components are fetched only once.
        if (label == null)
        {
            label = transform.GetChild(0).GetComponent<UILabel>();
            puntoInteresse = GetComponent<PuntoInteresse>();

        }
    }
}
