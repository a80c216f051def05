using UnityEngine;

public class ChangeTitleNavBar : MonoBehaviour
{    
    public string title;
    public string description;
    public AudioClip audio;
    private NavigationView nav;

    public bool alwaysActiveSound = true;
    
    public string Title
    {
        get
        {
            return title;
        }
        set
        {
            title = value;
            nav.setTitle(value);
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
            nav.setDescription(value);
        }
    }

    public AudioClip Audio
    {
        get {
            return audio;        
        }
        set {
            audio = value;
            // With alwaysActiveSound true, the clip is stored but not sent to the navigation view
            // here.
            if (!alwaysActiveSound)
                nav.setSourceSound (audio);
        } 
    }

    void Awake(){
        /* 
		 * Alla prima activazione viene restituito un errore durante la callbackFuture()
		 * nel metodo ImageButton.cs.
		 * Il seguente metodo previene l'errore disabilitando prima dell'esecuzione dello
		 * Start() il gameobject ad ogni istanza della scena.
         */
        gameObject.SetActive (false);
    }

    void Start()
    {
        init();
    }

    private void init(){
        GameObject navObject = GameObject.FindGameObjectWithTag("NavigationView");
        if(navObject)
            nav = navObject.GetComponent<NavigationView>();

        //Debug in caso non sia stato trovato l'elemento con il tag "NavigationView"
        //Probabile errore: La tag presente nel prefabs non è presente nel human editor
        if(nav == null)
            Debug.LogError ("Navigationview non trovata");
    }

    void OnEnable()
    {		
        // OnEnable can run before Start, so the view is looked up here when it is still missing.
        if(!nav)
            init();

        // Re-assigning through the properties pushes the stored values to the view on each
        // activation. Description goes before Audio because an empty description hides the sound
        // button, and setSourceSound shows it again.
        Description = description;
        Title = title;
        Audio = audio;
    }	
}
