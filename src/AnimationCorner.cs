using UnityEngine;


/**
 * Script per fare l'animazione degli angoli laterali della pagina del libro.
 */
[RequireComponent(typeof(TweenRotation))]
[RequireComponent(typeof(OffsetPosition))]
[RequireComponent(typeof(TweenPosition))]
[RequireComponent(typeof(TweenColor))]
public class AnimationCorner : MonoBehaviour {
	private Vector3 pos_start; //posizione di start
	private Vector3 pos_intermedia; // posizione intermedia tra start e finish (in cui ho il massimo sviluppo della curva)
	private Vector3 pos_finale; // posizione finale
	
	
	private TweenPosition pos;
	private TweenRotation rot;
	private TweenColor col;
	private EventDelegate callback;
	
	private UIGrid grid; // riferimento alla griglia di questo pannello
	
	public float angolo_start;
	public float angolo_intermedio;
	public float angolo_finale;
	public float duration;
	public Color color_start, color_end;
	
	void Start () {
		Init ();
	}
	
	private void Init(){
		// Setup runs once, and a non-null grid marks it as done. It throws if no parent has a
		// UIGrid.
		if (grid == null) {
			grid = NGUITools.FindInParents<UIGrid>(gameObject);
			if (grid == null){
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
			// Colour runs 1.5 times longer than the movement, so a duration of 0.4 gives 0.6.
			col.duration = duration*1.5f;
			col.from = color_start;
			col.to = color_end;
			
			// Disabling and then enabling makes the component run its enable handling again.
			GetComponent<OffsetPosition>().enabled = false;
			GetComponent<OffsetPosition>().enabled = true;
			
		}
	}
	
	private void InitPointInterpolation(){
		// With cellWidth 200, the corner moves from x=100 through 0 to -100.
		pos_start = new Vector3(grid.cellWidth / 2, 0, 0); //posizione di start
		pos_intermedia = Vector3.zero; // posizione intermedia tra start e finish (in cui ho il massimo sviluppo della curva)
		pos_finale = new Vector3(-grid.cellWidth / 2, 0, 0); // posizione finale
	}

	private void InitPointInterpolationReverse(){
		pos_start = new Vector3(-grid.cellWidth / 2, 0, 0); //posizione di start
		pos_intermedia = Vector3.zero; // posizione intermedia tra start e finish (in cui ho il massimo sviluppo della curva)
		pos_finale = new Vector3(grid.cellWidth / 2, 0, 0); // posizione finale
	}
	
	/**
	 * Prepara la prima fase dell'animazione in avanti
	 */
	private void BeforeForwardAnimation1(){
		InitPointInterpolation ();
		pos.from = pos_start;
		pos.to = pos_intermedia;
		
		rot.from = new Vector3(0, angolo_start, 0);
		rot.to = new Vector3(0, angolo_intermedio, 0);

		col.from = color_start;
		col.to = color_end;

	}
	
	private void BeforeForwardAnimation2(){
		// Phase two starts exactly where phase one stopped.
		pos.from = pos.to;
		rot.from = rot.to;
		
		pos.to = pos_finale;
		rot.to = new Vector3(0, angolo_finale, 0);
	}
	

	
	private void BeforeReverseAnimation1(){
		InitPointInterpolation ();
		// Reverse starts at the left edge, mirroring where forward ends.
		pos.from = new Vector3(-grid.cellWidth / 2, 0, 0); //posizione di start
		rot.from = rot.to;
		
		pos.to = pos_intermedia;
		rot.to = new Vector3(0, angolo_intermedio, 0);

		col.from = color_end;
		col.to = color_start;
	}
	
	private void BeforeReverseAnimation2(){
		pos.from = pos.to;
		rot.from = rot.to;
		
		// Angles at or below -38 are replaced by -65 for this and every later reverse, because the
		// field itself is changed.
		if(angolo_start <= -38){ //condizione angolo a 38 per evitare il lampo di ritorno, vista la sua posizione sulla texture
			angolo_start = -65;
		}
		
		pos.to = pos_start;
		rot.to = new Vector3(0, angolo_start, 0);
	}
	
	
	
	
	public void PlayForward(){
		Init ();
		BeforeForwardAnimation1 ();
		// Removes the previous finish handler before a new one is attached, so each phase-end
		// handler fires only once.
		ResetAnimation ();
		callback = new EventDelegate (this, "ForwardAnimation1Finished");
		pos.SetOnFinished(callback);
		pos.PlayForward ();
		rot.PlayForward ();
		col.ResetToBeginning ();
		col.PlayForward ();
	}
	
	public void PlayReverse(){
		Init ();
		BeforeReverseAnimation1 ();
		ResetAnimation ();
		callback = new EventDelegate (this, "ReverseAnimation1Finished");
		pos.SetOnFinished(callback);
		// Play runs in the tween's current direction, not always forward.
		pos.Play ();
		rot.Play ();
		col.ResetToBeginning ();
		col.PlayForward ();
	}
	
	public void ForwardAnimation1Finished(){
		BeforeForwardAnimation2 ();
		ResetAnimation ();
		pos.Play ();
		rot.Play ();
	}

	public void ReverseAnimation1Finished(){
		BeforeReverseAnimation2 ();
		ResetAnimation ();
		pos.Play ();
		rot.Play ();
	}

	 public bool isPlaying(){
		Init ();
		// Counts as playing while either tween is enabled, because tweens disable themselves when
		// they finish.
		return (rot.enabled == true || pos.enabled == true);
	}

	private void ResetAnimation(){
		pos.RemoveOnFinished (callback);
		pos.ResetToBeginning ();
		rot.ResetToBeginning ();
	}
}
