/*
 * Moves a set of child pages through a fixed sequence of frames, driven by flick gestures. A
 * horizontal flick advances or rewinds every child PageScrollView together, updates the navigation
 * bar and dot grid for the shared `current` index, and may arm a SwipeTime for automatic advance.
 * A vertical flick is forwarded to each page's vertical step. Past either end, control passes to
 * the parent ControllerEpisode's NextStory or PrevStory, if one exists. Start must run before any
 * navigation, because it fills `list` and looks up `nav` and `navigationDotEpisodio`.
 */
using UnityEngine;
using System.Collections.Generic;
using TouchScript.Gestures;
using TouchScript.Events;

[RequireComponent(typeof (AudioSource))]
public class ControllerSwipe : MonoBehaviour {
	/// <summary>
	/// One PageScrollView per direct child, filled by Init; next, prev and the vertical steps call
	/// every entry in turn.
	/// </summary>
	private List<PageScrollView> list;
	private GameObject listeners;

	public GameObject navigationView;

	private NavigationViewScena nav;
	private bool vertical;
	
	private NavigationDotEpisodio navigationDotEpisodio;
	/// <summary>
	/// Shared frame index, kept between 0 and sleep.Length - 1 by next and prev; it indexes titles,
	/// descriptions, overlayers, sounds and sleep alike.
	/// </summary>
	private int current;
	
	/// <summary>
	/// Seconds to wait before advancing automatically from each frame, where 0 means no automatic
	/// advance. Its length is the frame count handed to every page.
	/// </summary>
	public float[] sleep;
    public string[] titles;
    public string[] descriptions;
    public Texture2D[] overlayers;
    public AudioClip[] sounds;

    public AudioClip pipedMusic;

    public bool playAutomatic = true;
    
    public GameObject[] helpers;
    
    /// <summary>
    /// Set true by pages while a non-culled scroll runs, and by stopSwipe. It only blocks
    /// horizontal flicks; vertical flicks pass regardless.
    /// </summary>
    private bool _isPlaying;
    private GameObject textButton;
	
    public bool IsPlaying {
    	get { return _isPlaying; }
    	set { _isPlaying = value; }
	}
	
	
	public void Awake(){
		listeners = GameObject.FindGameObjectWithTag("Listeners");	
		// Null when no ControllerEpisode is found in the parents; next and prev check for that
		// before handing over at the ends.
		controllerEpisode = NGUITools.FindInParents<ControllerEpisode>(gameObject);
	}
	
    /// <summary>
    /// Each direct child is expected to carry a PageScrollView, whose n is set to the frame count
    /// so that its index clamping matches `current`.
    /// </summary>
    public void Init(){
		list = new List<PageScrollView>();
        foreach (Transform t in transform) {
            PageScrollView p = t.GetComponent<PageScrollView>();
            p.setNumberElements(sleep.Length);
            list.Add(p);	
        }
        vertical = false;
	}
	
	/// <summary>
	/// On the first enable, `nav` is still null because Start has not run, so the refresh is
	/// skipped. Later re-enables resync the bar and dots with `current`. Subscribing here and
	/// unsubscribing in OnDisable keeps a single handler attached.
	/// </summary>
	public void OnEnable(){
		GetComponent<FlickGesture>().StateChanged += HandleFlick;
		_isPlaying = false;
		if (nav) {
       		 updateNavBar();
       		 navigationDotEpisodio.SetDotGrid(FrameNumber());
       		 NotifySwipeDotGrid();
        }
	}
	
	public void OnDisable(){
		GetComponent<FlickGesture>().StateChanged -= HandleFlick;
        
	}
	
    void Start() {
   	   Init();
   	   
       // Needs objects tagged NavigationView and NavigationDot in the scene, holding the named
       // components.
       nav = GameObject.FindGameObjectWithTag("NavigationView").GetComponent<NavigationViewScena>() ;
       
       nav.init();
       nav.setPlayAutomatic(playAutomatic);
       
	   updateNavBar();

       navigationDotEpisodio = GameObject.FindGameObjectWithTag("NavigationDot").GetComponent<NavigationDotEpisodio>();
       navigationDotEpisodio.SetDotGrid(FrameNumber());
   	   if (pipedMusic != null) {
       		// Uses the AudioSource guaranteed by RequireComponent.
       		audio.clip = pipedMusic;
       		audio.playOnAwake = true;
       		audio.Play();
   	   }
    }
	
    public void  disable (){
	   	gameObject.SetActive(false);
	}
		
	public void active() {
		 gameObject.SetActive(true);
	}

    /// <summary>
    /// Reduces the flick to one unit direction. Example: (-30, 10) has |x| &gt; y, giving v.x = 1,
    /// which calls next(). (20, -50) has |y| &gt; x, giving v.y = -1, which calls next_vertical().
    /// With both components non-negative, x &gt; y gives prev; otherwise, including a zero vector,
    /// v.y = 1 gives prev_vertical.
    /// </summary>
    private void HandleFlick(object sender, GestureStateChangeEventArgs e) {
        // Gesture waits for being sure that it's not a tap or other gesture.
        // Until then it stays in Possible state.
        // Gesture switches to Recognized when it's content is valid.
        if (e.State == Gesture.GestureState.Recognized) {
            // Get the gesture which triggered the event
            FlickGesture gesture = sender as FlickGesture;

            Vector2 flickscreen = gesture.ScreenFlickVector;

            Vector2 v = Vector2.zero;

            if (flickscreen.x < 0 && flickscreen.y > 0)
            {
                float val = Mathf.Abs(flickscreen.x);
                if (val > flickscreen.y)
                    v.x = 1;
                else
                    v.y = 1;
            }
            else if (flickscreen.x > 0 && flickscreen.y < 0)
            {
                float val = Mathf.Abs(flickscreen.y);
                if (val > flickscreen.x)
                    v.y = -1;
                else
                    v.x = -1;
            }
            else if (flickscreen.x < 0 || flickscreen.y < 0)
            {

                if (flickscreen.x < flickscreen.y && flickscreen.x != 0)
                    v.x = 1;
                else
                    v.y = -1;
            }
            else if (flickscreen.x > flickscreen.y && flickscreen.x != 0)
                v.x = -1;
            else
                v.y = 1;

            // Horizontal moves wait until IsPlaying is false; vertical moves do not.
            if (v.x == 1 && !IsPlaying)
                next();
            else if (v.x == -1 && !IsPlaying)
                prev();
            else if (v.y == -1)
                next_vertical();
            else if (v.y == 1)
                prev_vertical();
        }
	}
	
	
    /// <summary>
    /// Each array must have at least sleep.Length entries, since `current` can reach sleep.Length -
    /// 1.
    /// </summary>
    public void updateNavBar() {
    	

         nav.setTitle(titles[current]);
         nav.setDescription(descriptions[current]);
         nav.setOverlay(overlayers[current]);
         nav.refreshHeightTweenDescription();
         nav.setSourceSound(sounds[current]);
     }
	
	public void next_vertical() {
		foreach (PageScrollView p in list)
			p.NextPageVertical();
	}
	
	public void prev_vertical() {
		foreach (PageScrollView p in list)
			p.PrevPageVertical();
	}
	
	/// <summary>
	/// A pending SwipeTime is removed first, so a manual swipe replaces the timer instead of
	/// stacking a second one.
	/// </summary>
	public void next() {
        SwipeTime timeframe = GetComponent<SwipeTime>();
        
        if (timeframe != null)
        	Destroy(timeframe);
   		
        if (current < sleep.Length - 1)  {
            current+=1;
            NotifySwipeDotGrid();
            foreach (PageScrollView p in list)
                p.NextPage();
           
            // Arms the timer for the frame just reached, using its own sleep value.
            initSwipeAutomatico(true);
            
           updateNavBar();

            nav.GetComponent<NavMachine>().swipeLeft();
            
        }
        else if (controllerEpisode != null) {
            controllerEpisode.NextStory();
        }
    }
	
	private void disableObjs(GameObject[] objs) {
            for (int i = 0; i < objs.Length; i++) {
            	objs[i].SetActive(false);
          	}
    }

	
	public void stopSwipe () {
		_isPlaying = true;
	}
	
	
    /// <summary>
    /// Pages step back before `current` is decremented; each page tracks its own index, and the bar
    /// and dots read `current` afterwards.
    /// </summary>
    public void prev() {
        SwipeTime timeframe = GetComponent<SwipeTime>();
        
        if (timeframe != null)
        	Destroy(timeframe);
        	
        if (current > 0) {
            foreach (PageScrollView p in list)
                p.PreviousPage();
            current-=1;
            NotifySwipeDotGrid();
            initSwipeAutomatico(false);
            
           updateNavBar();
            nav.GetComponent<NavMachine>().swipeRight();
        }
        else if (controllerEpisode != null) {
            controllerEpisode.PrevStory();
        }

    }
	
	/// <summary>
	/// Example: with sleep = {3, 0, 5}, reaching frame 1 arms nothing, while reaching frame 2 arms
	/// a 5-second SwipeTime.
	/// </summary>
	public void initSwipeAutomatico(bool directionForward) {
        
   		if (sleep[current] != 0)
   			SwipeTime.Create(gameObject, this, sleep[current], directionForward);
   		
   	}
	
	/// <summary>
	/// The dot grid size comes from titles, not from sleep.
	/// </summary>
	public int FrameNumber() {
       return titles.Length;
	}
	
	private void NotifySwipeDotGrid() {
        navigationDotEpisodio.ChangePosition(current);
	}
	
	//0 left
	//1 right
	private void ActivateWarningBorder(int type) {
		// Any value other than 0 plays the right-hand tween.
		if (type == 0) {
			segnalatoreSX.Play(true);
		}
		else
		{
			segnalatoreDX.Play(true);
		}
	}
	private bool[] framesVisited;
	
	public UIPlayTween segnalatoreSX;
	public UIPlayTween segnalatoreDX;
	
	public Level mainLevel;
    private ControllerEpisode controllerEpisode;
}
