/*
 * Image panel that slides in from above the screen through its TweenPosition. Awake sizes the
 * texture to the screen width at a fixed aspect ratio and computes the off-screen start position.
 * Play toggles between shown and hidden. On the way back it swaps in the reverse curve at a third
 * of the duration, and a finished-callback restores the forward settings. While the panel is
 * active, a new Image is applied only when the running tween finishes.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(TweenPosition))]
public class Overlay : MonoBehaviour
{
	private Vector3 startPos;

	public UnityEngine.AnimationCurve animForw;
	public UnityEngine.AnimationCurve animRev;
	public UIWidget button;
	private EventDelegate callbackRefreshImage;
	private EventDelegate callbackReset;
	private bool active = false;
	private Texture2D image;

	private TweenPosition tweenPos;
	public float duration = 2;

	private float offsetHeight;


	private UITexture texture;
	private UIRoot root;


	private float ratio = 1.99f;

	[HideInInspector]
	public Texture2D Image
	{
		// When Active, the texture swap waits for the tween to finish, so the visible picture is
		// not replaced mid-slide. A null image disables the button either way.
		set
		{
			image = value;
			if (Active)
			{
				callbackRefreshImage = new EventDelegate(this, "refreshImage");
				tweenPos.AddOnFinished(callbackRefreshImage);
			}
			else{
				refreshImage();
			}
			
			if (image == null)
			{
				button.enabled = false;
			}
			else
			{
				button.enabled = true;
			}
		}
		
		get
		{
			return image;
		}
	}

	public bool Active
	{
		set
		{
			active = value;
			if (active)
			{
				button.color = new Color(0.83137256f, 0, 0, 1);
			}
			else
			{
				button.color = Color.white;
			}
		}
		get
		{
			return active;
		}
	}

	private void Awake()
	{
		root = GameObject.FindGameObjectWithTag ("UIRoot").GetComponent<UIRoot>();
		tweenPos = gameObject.GetComponent<TweenPosition> ();
		tweenPos.enabled = false;
		
		offsetHeight = (getWidth () / ratio) / 2 - 53;

		//Ratio
		texture = gameObject.GetComponent<UITexture> ();
		// Height follows from width through the aspect ratio, and startPos below uses
		// texture.height, so the aspect settings come before the dimensions. startPos puts the
		// picture fully above the screen.
		texture.aspectRatio = ratio;
		texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		texture.SetDimensions ((int)getWidth (), 0);
	
		//Posizioni nella viewport
		startPos = new Vector3 (0, (getHeight () / 2) + texture.height/2, 0);
	}
	
	// Use this for initialization
	void Start()
	{
		ResetTween ();
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void showButton(bool active)
	{
		if (active)
		{
			button.enabled = true;
		}
		else
		{
			button.enabled = false;
		}
	}
	
	private void ResetTween()
	{
		transform.localPosition = startPos;
		tweenPos.from = startPos;
		tweenPos.duration = duration;
		tweenPos.animationCurve = animForw;
		tweenPos.RemoveOnFinished (callbackReset);
	}
	
	/// <summary>
	/// When the tween is idle and the panel is shown, the faster reverse animation is set up before
	/// toggling. Example: duration 2 makes the hide take about 0.67 seconds.
	/// </summary>
	public void Play()
	{
		if (!tweenPos.enabled && Active )
			ChangeAnim ();
		Active = !Active;
		tweenPos.Toggle();
	}

	public void PlayForward()
	{
		tweenPos.PlayForward ();
	}

	public void PlayReverse()
	{
		tweenPos.PlayReverse ();
	}
	
	/// <summary>
	/// ResetTween, registered here, restores the forward curve, the full duration and the start
	/// position once the reverse run ends.
	/// </summary>
	private void ChangeAnim()
	{
		tweenPos.animationCurve = animRev;
		tweenPos.duration = duration/3;
		callbackReset = new EventDelegate (this, "ResetTween");
		tweenPos.AddOnFinished (callbackReset);
	}
	
	/// <summary>
	/// Hides with the same fast reverse animation as Play, but only when shown.
	/// </summary>
	public void Hidden()
	{
		if (Active)
		{
			Active = false;
			ChangeAnim ();
			PlayReverse ();
		}
	}
	
	private void refreshImage()
	{
		texture.mainTexture = image;
		tweenPos.RemoveOnFinished (callbackRefreshImage);
	}
	
	/// <summary>
	/// Converts pixels to NGUI virtual units through activeHeight / Screen.height. Example:
	/// activeHeight 720 on a 1920x1080 screen gives a width of 1280 and a height of 720. The
	/// texture then becomes about 643 high, and startPos.y comes to about 681.
	/// </summary>
	private float getWidth()
	{
		float scale = (float)root.activeHeight / Screen.height;
		return Mathf.Ceil(NGUITools.screenSize.x * scale);
	}
	
	private float getHeight()
	{
		float scale = (float)root.activeHeight / Screen.height;
		return Mathf.Ceil(Screen.height * scale);
	}
}
