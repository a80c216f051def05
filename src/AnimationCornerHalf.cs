/*
 * Plays one page half of a two-step corner flip, where each PlayForward or PlayReverse call moves
 * now one step among S0, S1 and S2 using position, Y-rotation and color tweens. A step fills the
 * tweens' from/to values, rewinds them in ResetAnimation, then plays them. The second step
 * continues from the first by copying each to value into from. Positions depend on the parent
 * UIGrid's cell width, which Init finds. With checkSwipeAutomatic set, the end of the S1 step also
 * turns the enclosing PageScrollView.
 */
using UnityEngine;


[RequireComponent(typeof(OffsetPosition))]
[RequireComponent(typeof(TweenColor))]
[RequireComponent(typeof(TweenRotation))]
[RequireComponent(typeof(TweenPosition))]
public class AnimationCornerHalf : MonoBehaviour {
	
	/// <summary>
	/// Offsets set by InitPointInterpolation: a cellWidth of 200 gives x = 100, 0 and -100.
	/// </summary>
	private Vector3 pos_start;
	private Vector3 pos_intermedia;
	private Vector3 pos_finale;
	
	private TweenPosition pos;
	private TweenRotation rot;
	private TweenColor col;
	
	private EventDelegate callback;
	
	private UIGrid grid;
	
	private PageScrollView page;
	
	private int countPlayForward;
	private int countPlayReverse;
	
	public float angolo_start;
	public float angolo_intermedio;
	public float angolo_finale;
	
	public float duration;
	
	public Color color_start;
	public Color color_end;
	
	public bool checkSwipeAutomatic;
	
	public STATUS now;
	
	public enum STATUS {S0,S1,S2};
	
	private void Start(){
		
		Init();

		page = NGUITools.FindInParents<PageScrollView>(gameObject);
	}
	
	private void Init(){
		
		// grid doubles as a done-once flag, so repeated Init calls skip setup; Init throws when no
		// UIGrid parent exists.
		if(grid == null){
			
			grid = NGUITools.FindInParents<UIGrid>(gameObject);
			
			if(grid == null){
				throw new UnityException("Impossibile trovare l'oggetto UIGRID come parent");
			}
			
			pos = GetComponent<TweenPosition>();
		
			pos.ignoreTimeScale = false;
			pos.enabled = false;
			
			pos.duration = duration;
			
			rot = GetComponent<TweenRotation>();
			
			rot.ignoreTimeScale = false;
			rot.enabled = false;
			
			rot.duration = duration;
			
			col = GetComponent<TweenColor>();
			
			col.ignoreTimeScale = false;
			col.enabled = false;
			
			// Color runs 1.5 times longer than the motion tweens, e.g. 1.5 s for a duration of 1.
			col.duration = duration * 1.5f;
			
			col.from = color_start;
			col.to = color_end;
			
			GetComponent<OffsetPosition>().enabled = false;
			GetComponent<OffsetPosition>().enabled = true;
		}
		
	}
	
	private void InitPointInterpolation(){
	
			pos_start = new Vector3(grid.cellWidth/2,0,0);
			pos_intermedia = Vector3.zero;
			pos_finale = new Vector3(-grid.cellWidth/2,0,0);
			
	}
	
	
	private void InitPointInterpolationReverse(){
	
			pos_start = new Vector3(-grid.cellWidth/2,0,0);
			pos_intermedia = Vector3.zero;
			pos_finale = new Vector3(grid.cellWidth/2,0,0);
			
	}
	
	private void BeforePlayForwardS0(){
		
		InitPointInterpolation();
		
		pos.from = pos_start;
		pos.to = pos_intermedia;
	
		rot.from = new Vector3(0f,angolo_start,0f);
		rot.to = new Vector3(0f, angolo_intermedio, 0f);
		
		col.from = color_start;
		col.to = color_end;
		
	}
	
	private void BeforePlayForwardS1(){
		
		// The second half starts from the first half's end values, so the S0 step must already
		// have set them.
		pos.from = pos.to;
		rot.from = rot.to;
		pos.to = pos_finale;
		rot.to = new Vector3(0f,angolo_finale,0f);
		
	}
	
	
	private void BeforePlayReverseS2(){
		
		InitPointInterpolation();
	
		pos.from = new Vector3(-grid.cellWidth/2,0,0);
		rot.from = rot.to;
	
		pos.to = pos_intermedia;
		rot.to = new Vector3(0f, angolo_intermedio, 0f);
		
		col.from = color_end;
		col.to = color_start;
	}
	
	private void BeforePlayReverseS1(){
		
		pos.from = pos.to;
		rot.from = rot.to;
		
		// A start angle at or below -38 is overwritten with -65 and stays that way for later
		// flips.
		if(angolo_start <= -38f){
			angolo_start = -65f;
		}
		
		pos.to = pos_start;
		rot.to = new Vector3(0f,angolo_start,0f);
	}
	
	
	private void playForwardS0(){
		
		Init();
		
		BeforePlayForwardS0();
		
		ResetAnimation();
		
		pos.PlayForward();
		rot.PlayForward();
		
		col.ResetToBeginning();
		col.PlayForward();
	
	}
	
	private void playForwardS1(){
		
		BeforePlayForwardS1();
	
		ResetAnimation();
	
		if(checkSwipeAutomatic){

			callback = new EventDelegate(this, "PlaySwipeForward");
			pos.SetOnFinished(callback);
		}

		pos.Play();
		rot.Play();
		
	}
	
	public void PlayForward(){
		
		// The state advances at once, before the tweens finish, and S2 ignores further forward
		// calls.
		switch(now){
			case STATUS.S0:
				playForwardS0();
				now = STATUS.S1;
			break;
			
			case STATUS.S1:
				playForwardS1();
				now = STATUS.S2;
			break;
			
			case STATUS.S2:
			break;
		}
		
	}
	
	public void PlayReverse(){
		
		switch(now){
		
			case STATUS.S0:
				//nothings to do
			break;
			
			case STATUS.S1:
				playReverseS1();
				now = STATUS.S0;
			break;
			
			case STATUS.S2:
				playReverseS2();
				now = STATUS.S1;
			break;
		}
		
		
	}
	
	
	public void playReverseS2(){
		Init();
		BeforePlayReverseS2();
		
		ResetAnimation();
		
		pos.Play();
		rot.Play();
		
		col.ResetToBeginning();
		col.PlayForward();
	}
	
	
	public void playReverseS1(){
		
		BeforePlayReverseS1();
		
		ResetAnimation();
	
		if(checkSwipeAutomatic){
		
			callback = new EventDelegate(this, "PlaySwipeBack");
			pos.SetOnFinished(callback);
		}
		
		pos.Play();
		rot.Play();
		
	}
	
	private void PlaySwipeBack(){
		
		// The handler removes itself after turning the page, so it fires once per flip.
		page.checkAnimation = false;
		page.PreviousPage();
		pos.RemoveOnFinished(callback);
	}
	
	private void PlaySwipeForward(){
		
		page.checkAnimation = false;
		page.NextPage();
		pos.RemoveOnFinished(callback);
	}
	
	public bool isPlaying(){
		Init();
		// Calls Init so rot and pos exist even before Start has run.
		return rot.enabled || pos.enabled;
	}
	
	
	public bool isFinish(){
		
		// True only when idle at S0 or S2, not while halfway at S1.
		return !isPlaying() && now != STATUS.S1;

	}
	
	private void ResetAnimation(){
		
		// Clears any leftover swipe callback so an old one cannot fire on the new step.
		pos.RemoveOnFinished(callback);
		pos.ResetToBeginning();
		rot.ResetToBeginning();
		
	}
	
}
