/*
 * Cross-fades among its UITexture children, each of which gets an AnimationFade with this
 * component's settings. Moving to another frame fades the outgoing frame back while the incoming
 * one plays forward. Only the current frame's fade decides whether a move is still running.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fade : BaseContainerAnimation {

	public float fadeStart;
	
	private List<AnimationFade> frames;
	
	public float fadeEnd = 1;
	
	public float duration = 1f;

	
	
	// Use this for initialization
	private void Awake () {
		base.Awake();	
	}
	
	// Use this for initialization
	void Start () {
		
		base.Start();
		
		frames = new List<AnimationFade>();
		
		foreach(Transform child in transform){
			
			if(child.GetComponent<UITexture>()){
				
				child.transform.localPosition = Vector3.zero;
			
				AnimationFade a = child.gameObject.AddComponent<AnimationFade>();
				
				a.duration = duration;
				a.fadeStart = fadeStart;
				a.fadeEnd = fadeEnd;
				
				frames.Add(a);
			
			}
			
		}
		
		// Needs at least one UITexture child; setting this flag after AddComponent still takes
		// effect because the added component's Start runs later.
		frames[0].enableOnstart = true;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown("f")) {
			PlayReverse();
		}
		
		if (Input.GetKeyDown("d")) {
			PlayForward();
		}
	}
	
	
	public override bool PlayForward(){
		
		if(IsPlaying()){
			return true;
		}
		
		if(Next()){
			
			//prev
			frames[current-1].PlayReverse();
			// After Next(), the frame just left is read at current-1.
			frames[current].PlayForward();
			
			return true;
		}
		
		return false;
	}
	
	public override bool PlayReverse(){
		
		if(IsPlaying()){
			return true;
		}
		
		if(Prev()){
			
			frames[current+1].PlayReverse();
			frames[current].PlayForward();

			return true;
		}
		
		return false;
	}
	
	
	public override bool IsPlaying(){
		return frames[current].isPlaying();
	}
	
}
