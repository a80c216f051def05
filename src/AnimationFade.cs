/*
 * Fades a widget's alpha from fadeStart to fadeEnd with a TweenAlpha, and reports that it is
 * playing while that tween is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(TweenAlpha))]
public class AnimationFade : MonoBehaviour
{
    private TweenAlpha tweenAlpha;
	
	public float duration;
	
	public float fadeStart;
	public float fadeEnd = 1;
	
	public float alpha;
		
	private UIWidget widget;
	
	public bool enableOnstart;
	
    void Awake()
    {
        tweenAlpha = gameObject.GetComponent<TweenAlpha>();
		widget = gameObject.GetComponent<UIWidget>();
    }
	
	public void InitAnim(){
		
		tweenAlpha.duration = duration;
		tweenAlpha.from = fadeStart;
		tweenAlpha.to = fadeEnd;
		
		// Sets the widget to white at fadeStart alpha right away, so it shows the start value
		// before the tween runs.
		widget.color = new Color(1f,1f,1f,fadeStart);
		
	}
	
	private void ResetAnim(){
        tweenAlpha.ResetToBeginning();
    }
	
    // Use this for initialization
    void Start()
    {
		InitAnim();

		// enableOnstart decides whether the fade plays as soon as Start runs.
		if(enableOnstart){
			tweenAlpha.enabled = true;
		}else{
			tweenAlpha.enabled = false;
		}
    }
	
    // Update is called once per frame
    void Update()
    {

    }
	
	public void PlayForward(){
		tweenAlpha.PlayForward();
	}
	
	public void PlayReverse(){
		tweenAlpha.PlayReverse();
	}
	
	public bool isPlaying(){
		return tweenAlpha.enabled;
	}
	
}
