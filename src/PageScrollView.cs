/*
 * Scrolls a UIGrid of child cards one position at a time by starting a SpringScrollView tween to
 * an offset from startingScrollPosition. currentScrolledElements is the visible child's index,
 * clamped to between 0 and n - elementsPerPage; n comes from ControllerSwipe, and elementsPerPage
 * is 1 after Reset. Before scrolling, NextPage and PreviousPage let the current child's
 * BaseContainerAnimation play instead, and the grid moves only when it declines. With
 * occlusionCulling, only the current child stays active: the target is activated before the tween
 * and the one left behind is deactivated when it finishes. Otherwise, ControllerSwipe.IsPlaying
 * stays true until the tween ends.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]

[RequireComponent(typeof(UIGrid))]

public class PageScrollView : MonoBehaviour {

	public delegate void callback(); 

	public float duration = 1.5f;
	/// <summary>
	/// Per-index multiplier on the cell size for one step; a zero or missing entry falls back to
	/// factor_movement.
	/// </summary>
	public float[] factors;
	
	/// <summary>
	/// Per-index tween seconds; a zero or missing entry falls back to duration.
	/// </summary>
	public float[] duration_swipe;
	
	public int depth = 5;
	private bool isStart;

	private UIGrid.Arrangement orientamento;
	public bool fullscreen = true;
	public bool ratio = true;
	private UIPanel panel;

	private int elementsPerPage;
	public int currentScrolledElements;
	private int elementsPerPage2;
	
	private Vector3 startingScrollPosition;

	public bool level_principal = false;
	public bool disableLastFrameDissipationAnimation = false;

	/// <summary>
	/// Number of logical positions, used for clamping; ControllerSwipe.Init sets it to its frame
	/// count.
	/// </summary>
	public int n;
	private UIGrid grid;

    public bool occlusionCulling = true;
    public bool checkAnimation = true;

	private int n_figli;
	/// <summary>
	/// When left at 0, Start derives it as (children - 1) / (n - 1). Example: 7 children and n = 4
	/// give 2, so each step spans two cells.
	/// </summary>
	public float factor_movement;
	private Vector3 target;
	private float nextScroll;
	private int current;
	
	private List<GameObject> childs;
	
	private List<CFrameContainer> containers;
	
	private float widthTmp;
	
	private ControllerSwipe controllerSwipe;

	private int j;
	private GameObject subcard;
	
	void Awake() {
		
		// Keeps OnEnable from running Init before Start has; after Start, every re-enable runs
		// Init again.
		isStart = false;
	}

	// Use this for initialization
	void Start() {

		isStart = true;
 		Init();
		if (grid == null)
			grid = GetComponent<UIGrid>();
 		setChildCount(transform.childCount);
 		n_figli =getChildCount();
 		
 		if (factor_movement == 0)
	 		factor_movement = ((float) n_figli - 1) / (n - 1);
 		Reset();
	}

	private void Init() {
		// Removes any SpringScrollView left from an earlier move before new ones are started.
		SpringScrollView sp = GetComponent<SpringScrollView>();
 		if (sp != null)
 			Destroy(sp);
 		// Check for the required UI Scroll View (for horizontal only at the moment)
		if (panel  == null) {
 			
			containers = new List<CFrameContainer>();
			
			panel = NGUITools.FindInParents<UIPanel>(gameObject);
			
			controllerSwipe = NGUITools.FindInParents<ControllerSwipe>(gameObject);
			
			if (panel == null) {
				Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " object in order to work", this);
				enabled = false;
				return;
			}
	
			 if (level_principal) {
			 	foreach(Transform t in transform) {
			 		CFrameContainer mycontainer = t.GetComponent<CFrameContainer>();
			 		if (mycontainer) {
			 			containers.Add(mycontainer);
			 		}
			 		
			 	}
			 }
		}
	}

	/// <summary>
	/// Puts the grid back at its origin. Horizontal grids keep y and z; vertical ones keep only z.
	/// That position becomes the base of every MoveBy target. With culling, only the first child
	/// stays active, so at least one child must exist.
	/// </summary>
	public void Reset() {
		if (grid != null) {
			if (grid.arrangement == UIGrid.Arrangement.Horizontal)
				grid.transform.localPosition = new Vector3(0, grid.transform.localPosition.y, grid.transform.localPosition.z);
			else
				grid.transform.localPosition = new Vector3(0,0, grid.transform.localPosition.z);

			elementsPerPage = 1;
			currentScrolledElements = 0;
			startingScrollPosition = grid.transform.localPosition;
			if (occlusionCulling) {
                foreach (Transform t in transform)
				    t.gameObject.SetActive(false);
                transform.GetChild(0).gameObject.SetActive(true);
            }
			
		}
	}
	
   
	void OnEnable() {
		if (isStart)
			Init();
	}
	
	public void SetCurrentScrolledElements(int value) {
		currentScrolledElements = value;
	}
	
	// Update is called once per frame
	void Update() {
		changeWidth();
	}
	
   void changeWidth() {
		// Runs only in fullscreen mode and only on a width change. It rebases
		// startingScrollPosition on the grid's current position before repositioning the cells.
		if(panel.width != widthTmp && fullscreen){
			grid.cellWidth = (int) panel.width;
			if (ratio == false)
				grid.cellHeight = (int) panel.height;
			startingScrollPosition = grid.transform.localPosition;
			grid.Reposition();
			widthTmp = panel.width;
		}
	}
	
	/// <summary>
	/// The destination is startingScrollPosition minus target, so a positive target.x moves the
	/// grid left.
	/// </summary>
	void MoveBy(Vector3 target, SpringScrollView.OnFinished mycallback = null, float seconds=2) {
		if (panel != null){
			SpringScrollView.Begin(gameObject, startingScrollPosition-target ,seconds,grid.arrangement, mycallback);
		}
	}
	
	public int getIndex() {
		return currentScrolledElements;
	}
	
	/// <summary>
	/// Takes a 1-based index and jumps without a tween. Example: MoveGrid(3) sets x to -2 ×
	/// cellWidth and the index to 2, swapping which child is active.
	/// </summary>
	public void MoveGrid(int index) {
		getGameObjectActive().SetActive(false);
		index--;
		grid = GetComponent<UIGrid>();
		transform.localPosition = new Vector3(-grid.cellWidth*index,  transform.localPosition.y, 0);
		currentScrolledElements = index;
		getGameObjectActive().SetActive(true);
	}
	
	public CCard getCardActive() {
		return getGameObjectActive().GetComponent<CCard>();
	}
	
	public GameObject getGameObjectActive() {
		return transform.GetChild(currentScrolledElements).gameObject;
	}
	
	public bool canNextPage() {
		// Example: with n = 5 and one element per page, this holds while the index is at most 3.
		if (currentScrolledElements + elementsPerPage > n - elementsPerPage) {
			return false;
		}
		return true;
	}
	
	public bool canPreviousPage() {
		if (currentScrolledElements - elementsPerPage < 0) {
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// Plays subcard's tween in reverse, which needs playTransitionAnimation to have set it.
	/// EventDelegate.Set replaces any earlier onFinished handlers with callback_nextFinish.
	/// </summary>
	public void DisableElement() {
		
		subcard.GetComponent<UIPlayTween>().Play(false);
	    EventDelegate.Set(subcard.GetComponent<UIPlayTween>().onFinished, callback_nextFinish);
	}
	
	/// <summary>
	/// Releases ControllerSwipe and lets the newly current child prepare its forward animation.
	/// </summary>
	public void  callback_nextFinish() {
		if (controllerSwipe)
			controllerSwipe.IsPlaying = false;

		 if (currentScrolledElements < transform.childCount) {
            BaseContainerAnimation x = transform.GetChild(currentScrolledElements).GetComponent<BaseContainerAnimation>();
            if (x)
                x.ReadyForward();
        }
	}
	
	public void callback_prevFinish() {

        if (controllerSwipe)
			controllerSwipe.IsPlaying = false;

        if (currentScrolledElements < transform.childCount)
        {
            BaseContainerAnimation x = transform.GetChild(currentScrolledElements).GetComponent<BaseContainerAnimation>();
            if (x)
                x.ReadyBack();
        }
	}
	
	/// <summary>
	/// card2 is drawn one depth above card1, placed at the origin and tweened in, while card1 is
	/// tweened out.
	/// </summary>
	private void playTransitionAnimation(GameObject card1, GameObject card2, bool forward) {
		UIWidget first = card1.GetComponent<UIWidget>();
		UIWidget second = card2.GetComponent<UIWidget>();
		
		first.depth = depth;
		second.depth = depth + 1;
		card2.transform.localPosition = Vector3.zero;
		card2.GetComponent<UIPlayTween>().Play(forward);
		
		subcard = card1;
		DisableElement();
	}
	public void stopSwipe() {
		if (controllerSwipe)
			controllerSwipe.stopSwipe();
	}
	
	
	//Effettua uno swipe verticale, ritorna l'indice dell'elemento corrente
	public float NextPageVertical() {

		BaseContainerAnimation x = transform.GetChild(currentScrolledElements).GetComponent<BaseContainerAnimation>();
        if (x != null) {
			// When the child plays a vertical step, IsPlaying is left as it is; otherwise it is
			// cleared.
			bool ret = x.PlayVerticalForward();
			if (ret)
				return currentScrolledElements;
        }
		if (controllerSwipe)
			controllerSwipe.IsPlaying = false;

		return currentScrolledElements;

	}
	
	
	public float PrevPageVertical() {
		// Unlike NextPageVertical, this never touches IsPlaying.
		BaseContainerAnimation x = transform.GetChild(currentScrolledElements).GetComponent<BaseContainerAnimation>();
        if (x != null) {
			bool ret = x.PlayVerticalReverse();
			if (ret)
				return currentScrolledElements;
        }
		
		return currentScrolledElements;
	}

	
	/// <summary>
	/// The child's animation consumes the swipe when checkAnimation is set and PlayForward returns
	/// true; the index then stays unchanged.
	/// </summary>
	public float NextPage( SpringScrollView.OnFinished call = null) {

        if (currentScrolledElements < transform.childCount) {
            BaseContainerAnimation x = transform.GetChild(currentScrolledElements).GetComponent<BaseContainerAnimation>();
            if (x != null && checkAnimation) {
                bool ret = x.PlayForward();
                if (ret)
                    return currentScrolledElements;
            }

			if (controllerSwipe)
				controllerSwipe.IsPlaying = false;
		}

         //START NORMAL
         checkAnimation = true;
		if (panel != null && this.enabled){
			float factor;
			// Factor and duration use the index being left, before it is incremented.
			if (factors != null && currentScrolledElements < factors.Length && factors[currentScrolledElements] != 0)
				factor = factors[currentScrolledElements];
			else
				factor = factor_movement;
            float dur;
			if (duration_swipe != null && currentScrolledElements < duration_swipe.Length && duration_swipe[currentScrolledElements] != 0)
				dur = duration_swipe[currentScrolledElements];
			else
				dur = duration;

			if (grid.arrangement == UIGrid.Arrangement.Horizontal) {
				// The horizontal step is relative to the current x. Example: from x = -1024, with
				// cellWidth 1024, factor 1 and a base of 0, nextScroll is 2048 and the destination
				// is -2048. The vertical step is absolute: cellHeight × (index + 1) × factor.
				nextScroll = -transform.localPosition.x + grid.cellWidth * factor;
				target = new Vector3(nextScroll,0,0);
			}
			else {
				nextScroll = grid.cellHeight * (currentScrolledElements + 1) * factor;
				target = new Vector3(0,-nextScroll,0);
			}
			
			currentScrolledElements+=elementsPerPage;
			// Example: with n = 5 and index 4, the increment gives 5, which is clamped back to 4.
			if (currentScrolledElements > n - elementsPerPage)
				currentScrolledElements = n - elementsPerPage;
			
			// Culling deactivates the left card on finish. A null `call` holds IsPlaying until
			// callback_nextFinish. A caller's own callback leaves IsPlaying untouched.
			if (occlusionCulling) {
				getGameObjectActive().SetActive(true);
				MoveBy(target, callback_nextPage, dur);
			}
			else if (call == null) {
                if (controllerSwipe)
                    controllerSwipe.IsPlaying = true;
				MoveBy(target, callback_nextFinish, dur);	
				
			}
			else
			{
				MoveBy(target, call, dur);	
			}
		
		}
		return currentScrolledElements;
	}
	
	public void NextPage2() {
		NextPage();
	}
	
	public void PreviousPage2() {
		PreviousPage();
	}

	
	public float PreviousPage( SpringScrollView.OnFinished call = null) {
        // The child animation is consulted here only when level_principal is set.
        if (level_principal && checkAnimation) {
            BaseContainerAnimation x = transform.GetChild(currentScrolledElements).GetComponent<BaseContainerAnimation>();
            if (x != null) {
                bool ret = x.PlayReverse();
                if (ret) {
                    return currentScrolledElements;
                }
            }
        }

        //START NORMAL
        checkAnimation = true;
		if (panel != null && this.enabled){
            // The index is decremented before the factor is chosen, so stepping forward from 1 to
            // 2 and back from 2 to 1 both use factors[1], and the two steps are equal in size.
            currentScrolledElements-=elementsPerPage;
			if (currentScrolledElements < 0)
				currentScrolledElements = 0;
			
			float factor;
			if (factors != null && currentScrolledElements < factors.Length && factors[currentScrolledElements] != 0)
				factor = factors[currentScrolledElements];
			else
				factor = factor_movement;

            float dur;
			if (duration_swipe != null && currentScrolledElements < duration_swipe.Length && duration_swipe[currentScrolledElements] != 0)
				dur = duration_swipe[currentScrolledElements];
			else
				dur = duration;
				
			if (grid.arrangement == UIGrid.Arrangement.Horizontal) {
				nextScroll = -transform.localPosition.x - grid.cellWidth * factor;
				target = new Vector3(nextScroll,0,0);
			}
			else {
				// Absolute vertical offset of the destination index.
				nextScroll = grid.cellHeight * currentScrolledElements * factor;
				target = new Vector3(0,-nextScroll,0);				
			}

			if (occlusionCulling) {
				getGameObjectActive().SetActive(true);
				MoveBy(target, callback_prevPage, dur);
			}
			else if (call == null) {
                if (controllerSwipe)
                    controllerSwipe.IsPlaying = true;
				MoveBy(target, callback_prevFinish, dur);	
				
			}
			else
			{
				MoveBy(target, call, dur);	
			}

			
		}
		return currentScrolledElements;
	}
	
	public void setNumberElements(int value) {
		n = value;
	}
	
	
	public bool isLastItem() {
		// Reports false until Init has found a panel.
		if (panel != null && currentScrolledElements >= n - elementsPerPage) {
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// The parameter shadows the field n; only n_figli changes.
	/// </summary>
	private void setChildCount(int n) {
		n_figli = n;
	}
	
	public int getChildCount() {
		return transform.childCount;
	}
	
	private void callback_nextPage() {
		// Deactivates the card just left behind, one index below the new current.
		GameObject card_p = transform.GetChild(currentScrolledElements - 1).gameObject;
		card_p.SetActive(false);
	}
	
	private void callback_prevPage() {
		// Deactivates the card one index above the new current, the one just left.
		GameObject card_p = transform.GetChild(currentScrolledElements + 1).gameObject;
		card_p.SetActive(false);
	}
}
