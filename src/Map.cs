/*
 * Turns horizontal flicks on this object into page moves of its BaseContainerAnimation, tracking
 * the page index itself and keeping NavigationDotEpisodio in step. A tap pushes the preview for
 * the current page to the NavigationView. Press and release scale the pressed object up and back
 * with a spring ease. The index only changes while the animation is idle, so it stays matched to
 * the animation.
 */
using UnityEngine;
using TouchScript.Gestures;
using System.Collections.Generic;


[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof (FlickGesture))]
public class Map : MonoBehaviour {

	BaseContainerAnimation containerAnim;
	
	int current;
	
	public NavigationDotEpisodio navDot;
	
	public List<GameObject> previews;
	
	public float Scale = 1.1f;
	
	public float Time = .333f;
	
	private Vector3 _originalScale;
	
	private int _tweenUp = 0;
	
	private int _tweenDown = 0;
	
	private GameObject nav;
	
	private void Awake() {
		
		_originalScale = gameObject.transform.localScale;
		
		nav = GameObject.FindGameObjectWithTag("NavigationView");
		if(nav == null){
			Debug.LogError("Componente Navigationview non trovata");
		}
	}
	
	public void OnEnable () {
				
		// Tap, Press and Release gestures must also be on the object, since the attributes only
		// require BoxCollider and FlickGesture.
		GetComponent<FlickGesture>().StateChanged += Swipe;
		GetComponent<TapGesture>().StateChanged += HandleTap;
		GetComponent<PressGesture>().StateChanged += HandlePress;
		GetComponent<ReleaseGesture>().StateChanged += HandleRelease;
		
	}
	
	/// <summary>
	/// Unsubscribes so that re-enabling the object does not add the handlers twice.
	/// </summary>
	public void OnDisable () {
		GetComponent<FlickGesture>().StateChanged -= Swipe;
		GetComponent<TapGesture>().StateChanged -= HandleTap;
		GetComponent<PressGesture>().StateChanged -= HandlePress;
		GetComponent<ReleaseGesture>().StateChanged -= HandleRelease;
	}
	
	// Use this for initialization
	void Start () {
		containerAnim = GetComponent<BaseContainerAnimation>();
		
		if(containerAnim == null){
			Debug.LogError("Animazione non definita");
		}
		
		
		// Two children are left out of the dot count, so 6 children give 4 dots.
		navDot.SetDotGrid(transform.childCount - 2);
		
		nav.GetComponent<NavigationView>().Push(gameObject, false, false);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	private void Swipe(object sender, TouchScript.Events.GestureStateChangeEventArgs e){
		
		if (e.State == Gesture.GestureState.Recognized){
		
				float change;
					
				FlickGesture gesture = sender as FlickGesture;
				change = gesture.ScreenFlickVector.x;
				
				// A positive x flick goes back a page; a negative or zero flick goes forward.
				if(change > 0){
					
					if(current > 0){
						
						if(!containerAnim.IsPlaying()){
							
							current--;
							
							navDot.ChangePosition(current);
							
							containerAnim.PlayReverse();
							
						}
					}
					
				}else{
					
					// With 6 children, current can reach at most 3, which matches the 4 dots.
					if(current < transform.childCount-3){
						
						if(!containerAnim.IsPlaying()){
							
							current++;
							
							navDot.ChangePosition(current);
							
							containerAnim.PlayForward();
							
						}
					}
					
				}
		}
		
	}

	private void HandleTap(object sender, TouchScript.Events.GestureStateChangeEventArgs e) {
		
		if (e.State == Gesture.GestureState.Recognized){
			
			// previews needs an entry for each page index.
			nav.GetComponent<NavigationView>().PushDisableView(previews[current]);
			
		}
		
	}
	
	private void HandlePress(object sender, TouchScript.Events.GestureStateChangeEventArgs e){
		
		if (e.State == Gesture.GestureState.Recognized) {
			
			PressGesture gesture = sender as PressGesture;
			ScaleUp(gesture.gameObject);
			
		}
		
	}
	
	private void HandleRelease(object sender, TouchScript.Events.GestureStateChangeEventArgs e){
		
		if (e.State == Gesture.GestureState.Recognized) {
			
			ReleaseGesture gesture = sender as ReleaseGesture;
			ScaleDown(gesture.gameObject);
			
		}
		
	}
	
	private void ScaleDown(GameObject o){
		
		_tweenDown = LeanTween.scale (o, this._originalScale, this.Time).setEase (LeanTweenType.easeSpring).id;
	}
	
	private void NextNavPoint(){
		
	}
	
	private void PrevNavPoint(){
		
	}
	
	private void ScaleUp(GameObject o) {
		
		// Both earlier tweens are cancelled so a running release spring does not fight the new
		// press.
		LeanTween.cancel(o, _tweenUp);
		
		LeanTween.cancel(o, _tweenDown);
		
		// Scales x and y only: an original scale of (1, 1, 1) with Scale 1.1 gives (1.1, 1.1, 1).
		Vector3 scale = Vector3.Scale(_originalScale, new Vector3(Scale, Scale, 1f));
		_tweenUp = LeanTween.scale (o, scale, this.Time).setEase (LeanTweenType.easeSpring).id;
		
	}

}
