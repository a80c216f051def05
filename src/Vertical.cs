/*
 * Stacks its children as equal-height frames inside a created child named grid and scrolls that
 * container vertically with SpringScrollView, one frame per step. Frame height comes from the
 * screen width divided by ratio. frame_start is 1-based and sets the starting offset. After each
 * step, the parent ControllerSwipe's IsPlaying is set false at the start frame and true elsewhere.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Vertical : BaseContainerAnimation {

	private List<GameObject> frames;
	
	public float ratio = 1.99f;
	public float factor_moviment = 1;
	public int frame_start = 1;
	public float duration = 1.5f;

	private float height_image;
	
	private GameObject container;
	
	private ControllerSwipe controllerSwipe;
	
	void Awake() {
		
		base.Awake();
		
	}
	
	private void Init(){


		frames = new List<GameObject>();
		
		float cw;
		
		if(Application.isPlaying){
			cw = ObjectManager.Get().getWidth();
		}else{
			// Outside play mode, for example from the Execute menu, a width of 1063 is used.
			cw = 1063;
		}
		
		// A width of 1063 with ratio 1.99 gives 1063 / 1.99 - 1, about 533.2 per frame.
		height_image = cw / ratio - 1;
		
		ExtractFrames();
		
		ResetPosFrames();
		
		ChangeParentFrames();
		
		// factor_moviment is a float, so 5 children with a factor of 2 give ceil(2.5) = 3.
		numFrames = (int) Math.Ceiling(container.transform.childCount / factor_moviment);
		
		current = frame_start-1;
		
		// Frames sit at y = i * height, so shifting the container down by current heights puts
		// frame current at 0; frame_start 3 gives about -1066.3.
		float y = -(current * height_image); 
		container.transform.localPosition = new Vector3 (0f, y, 0f);
		
		controllerSwipe = NGUITools.FindInParents<ControllerSwipe>(gameObject);
		
	}
	
	
	private void Start () {
		
		base.Start();
		
		Init();
	}
	
	private void ExtractFrames(){
		foreach(Transform child in transform){
			frames.Add(child.gameObject);
		}
	}
	
	private void ChangeParentFrames(){
		
		if(container == null){
			
			container = NGUITools.AddChild(transform.gameObject);
			container.name ="grid";
		}
		
		foreach(GameObject frame in frames){
		
			frame.transform.parent = container.transform;
		}
		
	}
	
	[ContextMenu ("Execute") ]
	public void ResetPosFrames(){
		
		float y = 0f;
		
		if(frames == null){
			Init();
		}
		
		foreach(GameObject frame in frames){
			
			// Each frame sits one height above the previous one, starting at 0.
			frame.transform.localPosition = new Vector3 (0f, y, 0f);
			
			y += height_image;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown("f")) {
			PlayVerticalForward();
		}
		
		if (Input.GetKeyDown("d")) {
			PlayVerticalReverse();
		}
	}
	
	private bool isPlaying(){
		return false;
	}
	
	public override bool IsPlaying(){
		return isPlaying();
	}
	
	
	public override bool PlayVerticalForward(){
		
		if(isPlaying()){
			return true;
		}
		
		if(HasNext()){
			
			// The target is computed from current, not from the container's present y.
			SpringScrollView.Begin(container, new Vector3(0f,-((current+1) * height_image * factor_moviment) ,0f),duration,UIGrid.Arrangement.Vertical);
		}
		
		
		if(Next()){
			
			if(controllerSwipe && current+1 == frame_start){ // se è il primo nella lsita degli /Corner freeze l'animazione cosi non può tornare indietro
				controllerSwipe.IsPlaying = false;
			}else if(controllerSwipe){
				controllerSwipe.IsPlaying = true;
			}
			
			return true;
			
		}
		
		return false;
		
	}
	
	public override bool PlayForward(){
		// Starts nothing; it only reports whether current is past the first frame.
		return current != 0;
	}
	
	public override bool PlayVerticalReverse(){
	 
		if(isPlaying()){
			return true;
		}
		
		if(HasPrev()){
		
			// The target is taken from current - 1 before Prev() moves the index.
			SpringScrollView.Begin(container, new Vector3(0f,-((current-1) * height_image * factor_moviment),0f),duration,UIGrid.Arrangement.Vertical);
		}
		
		if(Prev()){
			
			
			
			if(controllerSwipe && current+1 == frame_start){ // se è il primo nella lsita degli /Corner freeze l'animazione cosi non può tornare indietro
				controllerSwipe.IsPlaying = false;
			}else if(controllerSwipe){
				controllerSwipe.IsPlaying = true;
			}
			
			return true;
			
		}
		
		return false;
		
	}
	
	
}
