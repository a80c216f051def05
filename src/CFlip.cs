/*
 * Controller for a flip element with public back and front parent objects; SetInfo writes the
 * given depth to the UIWidget on the same object.
 */
using UnityEngine;


public class CFlip : BaseController
{

    private int depth;
    public GameObject parentBack, parentFront;

    //METODI PER INIZIALIZZARE LE VARIABILI DI BASE///
    public void SetInfo(Image img, int depth)
    {
        Depth = depth;
    }

    private int Depth
    {
        get { return GetComponent<UIWidget>().depth; }
        set { GetComponent<UIWidget>().depth = value; }
    }

    public void Awake()
    {
        
    }
}
