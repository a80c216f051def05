/*
 * Controller for a cover flow: it keeps the FlowView from its own object, looks up the
 * NavigationView by tag when enabled, and lets callers add view cover objects to the flow's Views
 * list.
 */
using UnityEngine;
using ca.NorsaVik.CoverFlow;


public class CCoverflow : BaseController
{

    private NavigationView nav;
    private FlowView flowView;


    public void Awake()
    {

        flowView = GetComponent<FlowView>();
    }

    public void Start()
    {
       
    }

    public void init()
    {
        nav = GameObject.FindGameObjectWithTag("NavigationView").GetComponent<NavigationView>();
        if (nav == null)
        {
            Debug.LogError("Navigationview non trovata");
        }
    }



    private void OnEnable()
    {

        // init runs on each enable until a NavigationView has been found.
        if (!nav) init();
    }

    public void AddReferenceViewCover(GameObject viewCover){
        flowView.Views.Add(viewCover);
    }

 }
