/*
 * Runs the same two-frame flip as Corner, but each AnimationCornerHalf moves in two steps, so one
 * page change takes two PlayForward or PlayReverse calls. The frames' step states, not the base
 * class index, decide whether a call can run. Only frame1 has checkSwipeAutomatic, so it alone
 * turns the PageScrollView after the second step. Both frames keep white as their start and end
 * color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CornerHalf : BaseContainerAnimation {

	private const int FRAMEA_ANGOLO_INTERMEDIO = 37;
	private const int FRAMEA_ANGOLO_FINALE = 64;
	
	private const int FRAMEB_ANGOLO_START = -38;
	private const int FRAMEB_ANGOLO_INTERMEDIO = -38;
	private const int FRAMEB_ANGOLO_FINALE = 0;
	
	private const float DURATION = 2f;
	
	private AnimationCornerHalf frame1;
	private AnimationCornerHalf frame2;
	
	private List<GameObject> frames;
	
	private int countPlay;
	
	private Color COLOR_SHADOWED = new Color(0.47843137f,0.47843137f,0.47843137f,1f);
	private Color COLOR_LIGHT = Color.white;
	
	// Use this for initialization
	void Start () {
		
		base.Start();
		
		frames = new List<GameObject>();
		
		float cw;
		
		Vector2 res = NGUITools.screenSize;
		
		// Width in NGUI screen units: a screenSize of (2048, 1536) with Screen.height 768 gives a
		// ratio of 2 and cw = 4096.
		float hostTexRatio = res.y / Screen.height;
		cw = Mathf.Ceil(res.x * hostTexRatio);
		
		
		
		foreach(Transform child in transform){
			
			frames.Add(child.gameObject);
			
			child.transform.localPosition = new Vector3(cw,0,0);
		}
		
		if(frames.Count < 2){
			throw new UnityException("il corner deve almeno 2 frame");
		}
		
		// These local names shadow the frame1 and frame2 fields, which SetFrameAnimation fills.
		GameObject frame1 = frames[current];
		GameObject frame2 = frames[current+1];
		
		SetFrameAnimation(frame1,frame2);
		
	}
	
	private void SetFrameAnimation(GameObject obj1, GameObject obj2){
		
		obj1.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Right;
		obj2.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
		
		AnimationCornerHalf ac1 = obj1.GetComponent<AnimationCornerHalf>();
		AnimationCornerHalf ac2 = obj2.GetComponent<AnimationCornerHalf>();
		
		if(ac1 != null){
			Destroy(ac1);
		}
		
		if(ac2 != null){
			Destroy(ac2);
		}
		
		frame1 = obj1.AddComponent<AnimationCornerHalf>();
		
		frame1.duration = 1.0f;
		frame1.angolo_intermedio = FRAMEA_ANGOLO_INTERMEDIO;
		frame1.angolo_finale = FRAMEA_ANGOLO_FINALE;
		
		
		frame1.color_start = COLOR_LIGHT;
		frame1.color_end = COLOR_LIGHT;
		
		// Only frame1 triggers the page swipe, so one completed flip causes one page change.
		frame1.checkSwipeAutomatic = true;
		
		frame2 = obj2.AddComponent<AnimationCornerHalf>();
		
		frame2.duration = 1.0f;
		frame2.angolo_start = FRAMEB_ANGOLO_START;
		frame2.angolo_intermedio = FRAMEB_ANGOLO_INTERMEDIO;
		frame2.angolo_finale = FRAMEB_ANGOLO_FINALE;
		
		
		frame2.color_start = COLOR_LIGHT;
		frame2.color_end = COLOR_LIGHT;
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
	
	private bool isFinish(){
		
		return frame1.isFinish() && frame2.isFinish();
		
	}
	
	private bool isPlaying(){
		return frame1.isPlaying() || frame2.isPlaying();
	}
	
	public override bool IsPlaying(){
		return isPlaying();
	}
	
	
	public override bool PlayForward(){
		
		if(isPlaying()){
			return true;
		}
		
		// Both frames at S2 means the flip is complete and there is nothing left to play forward.
		if(frame1.now == AnimationCornerHalf.STATUS.S2 && frame2.now == AnimationCornerHalf.STATUS.S2){
			return false;
		}
		
		// The pair is rebuilt only when a fresh flip starts; at S1 the halfway state must be kept.
		if(frame1.now == AnimationCornerHalf.STATUS.S0){
			SetFrameAnimation(frames[current], frames[current+1]);
		}
		
		frame1.PlayForward();
		frame2.PlayForward();
			
			return true;
			
	}
	
	IEnumerator Change(GameObject frame1, GameObject frame2) {
		
        yield return new WaitForSeconds(DURATION);
                
        SetFrameAnimation(frame1, frame2);
    }
	
	
	public override bool PlayReverse(){
		
		if(isPlaying()){
			return true;
		}
		
		if(frame1.now == AnimationCornerHalf.STATUS.S0 && frame2.now == AnimationCornerHalf.STATUS.S0){
			return false;
		}
		
		frame1.PlayReverse();
		frame2.PlayReverse();
			
		return true;
	}
	
	/// <summary>
	/// Plays forward only from the S0 end, so a half-done flip is not advanced from here.
	/// </summary>
	public override void ReadyForward(){
		
		if(frame1.now == AnimationCornerHalf.STATUS.S0){
			PlayForward();
		}
		
	}
	
	
	public override void ReadyBack(){
		
		Debug.Log("READY BACK");
		
		// Reverse starts only from the fully flipped S2 state.
		if(frame1.now == AnimationCornerHalf.STATUS.S2){
			PlayReverse();
		}
		
	}
	
}
