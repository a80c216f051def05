/*
 * Flips through its child frames two at a time with AnimationCorner components. The frame being
 * left hinges on its right edge and goes from white to grey, while the next frame hinges on its
 * left edge and goes from grey to white. Before each move, the pair at the current index gets
 * fresh components, then the base class index moves and both frames play. At least two children
 * are required, and a call made while a flip runs starts nothing and returns true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Corner : BaseContainerAnimation {

	private const int FRAMEA_ANGOLO_INTERMEDIO = 37;
	private const int FRAMEA_ANGOLO_FINALE = 64;
	
	private const int FRAMEB_ANGOLO_START = -38;
	private const int FRAMEB_ANGOLO_INTERMEDIO = -38;
	private const int FRAMEB_ANGOLO_FINALE = 0;
	
	private const float DURATION = 2f;
	
	private AnimationCorner frame1;
	private AnimationCorner frame2;
	
	private List<GameObject> frames;
	
	private Color COLOR_SHADOWED = new Color(0.47843137f,0.47843137f,0.47843137f,1f);
	private Color COLOR_LIGHT = Color.white;
	
	// Use this for initialization
	void Start () {
		
		base.Start();
		
		frames = new List<GameObject>();
		
		float cw = ObjectManager.Get().getWidth();
		
		foreach(Transform child in transform){
			
			frames.Add(child.gameObject);
			
			// Every frame starts one ObjectManager width to the right of the origin.
			child.transform.localPosition = new Vector3(cw,0,0);
		}
		
		if(frames.Count < 2){
			throw new UnityException("il corner deve almeno 2 frame");
		}
		
		GameObject frame1 = frames[current];
		GameObject frame2 = frames[current+1];
		
		SetFrameAnimation(frame1,frame2);
		
	}
	
	private void SetFrameAnimation(GameObject obj1, GameObject obj2){
		
		obj1.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Right;
		obj2.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
		
		AnimationCorner ac1 = obj1.GetComponent<AnimationCorner>();
		AnimationCorner ac2 = obj2.GetComponent<AnimationCorner>();
		
		// Old components are removed so each flip starts from a newly configured AnimationCorner.
		if(ac1 != null){
			Destroy(ac1);
		}
		
		if(ac2 != null){
			Destroy(ac2);
		}
		
		frame1 = obj1.AddComponent<AnimationCorner>();
		
		frame1.duration = 1.0f;
		frame1.angolo_intermedio = FRAMEA_ANGOLO_INTERMEDIO;
		frame1.angolo_finale = FRAMEA_ANGOLO_FINALE;
		
		frame1.color_start = COLOR_LIGHT;
		frame1.color_end = COLOR_SHADOWED;
		
		frame2 = obj2.AddComponent<AnimationCorner>();
		
		frame2.duration = 1.0f;
		frame2.angolo_start = FRAMEB_ANGOLO_START;
		frame2.angolo_intermedio = FRAMEB_ANGOLO_INTERMEDIO;
		frame2.angolo_finale = FRAMEB_ANGOLO_FINALE;
		
		frame2.color_start = COLOR_SHADOWED;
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
	
	private bool isPlaying(){
		return frame1.isPlaying() || frame2.isPlaying();
	}
	
	public override bool IsPlaying(){
		return isPlaying();
	}
	
	public override bool PlayForward(){
		
		// While either frame is busy this returns true without starting anything.
		if(isPlaying()){
			return true;
		}
		
		if(HasNext()){
			// The pair is chosen from current before Next() moves the index.
			SetFrameAnimation(frames[current], frames[current+1]);
		}
		
		if(Next()){
		
			frame1.PlayForward();
			frame2.PlayForward();
			
			return true;
		}
		
		return false;
	}
	
	IEnumerator Change(GameObject frame1, GameObject frame2) {
		
        yield return new WaitForSeconds(DURATION);
                
        SetFrameAnimation(frame1, frame2);
    }
	
	public override bool PlayReverse(){
		
		if(isPlaying()){
			return true;
		}
		
		if(HasPrev()){
			
			Debug.Log(current);
			
			// Reverse uses the pair ending at current, that is current-1 and current.
			SetFrameAnimation(frames[current-1], frames[current]);
			
		}
		
		if(Prev()){
			frame1.PlayReverse();
			frame2.PlayReverse();
			return true;
		}
		
		return false;
	}
	
}
