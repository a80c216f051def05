using UnityEngine;

[RequireComponent(typeof(TweenAlpha))]
public class AnimationFade : MonoBehaviour
{
    private TweenAlpha tweenAplha;
	
	public float duration;
	
	public float fadeStart;
	public float fadeEnd = 1;
	
	public float alpha;
		
	private UIWidget widget;
	
	public bool enableOnstart;
	
    void Awake()
    {
        tweenAplha = gameObject.GetComponent<TweenAlpha>();
		widget = gameObject.GetComponent<UIWidget>();
    }
	
	public void InitAnim(){
		
		tweenAplha.duration = duration;
		tweenAplha.from = fadeStart;
		tweenAplha.to = fadeEnd;
		
		// Sets the alpha to fadeStart right away so the widget starts at its faded value. The tint
		// is forced to white. A UIWidget is required.
		widget.color = new Color(1f,1f,1f,fadeStart);
		
	}
	
	private void ResetAnim(){
        tweenAplha.ResetToBeginning();
    }
	
    // Use this for initialization
    void Start()
    {
		InitAnim();

		// Only the frame flagged enableOnstart plays at startup. The others stay at fadeStart
		// until played.
		if(enableOnstart){
			tweenAplha.enabled = true;
		}else{
			tweenAplha.enabled = false;
		}
    }
	
    // Update is called once per frame
    void Update()
    {

    }
	
	public void PlayForward(){
		tweenAplha.PlayForward();
	}
	
	public void PlayReverse(){
		tweenAplha.PlayReverse();
	}
	
	public bool isPlaying(){
		// The NGUI tween disables itself when finished.
		return tweenAplha.enabled;
	}
	
}
