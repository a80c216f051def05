/*
 * Keeps a stack of view GameObjects behind a header with a title, a back button, a sliding
 * description panel, a sound button driving this object's AudioSource, and an image overlay. Push
 * adds a view to the stack, optionally deactivating the ones below it. Pop deactivates the top
 * view and reactivates the one beneath, but never removes the first. Both are rate-limited through
 * lastTimeOperation and countdown. After each accepted Push or Pop, refreshHeightTweenDescription
 * recomputes the description tween and hides the panel again. The tint of the text and sound
 * buttons mirrors the isActiveTextButton and soundButtonPressed flags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[RequireComponent(typeof(UIPlayTween))]
public class NavigationView : MonoBehaviour
{
	public enum Days
	{
		Sat,
		Sun,
		Mon,
		Tue,
		Wed,
		Thu,
		Fri
	};

	/// <summary>
	/// Shown by Start, and restored by Pop when only the first view is left and credits is false.
	/// </summary>
	public string titoloIniziale = "SCEGLI IL TUO EPISODIO";
	

	//Graphical Componets

	protected float lastTimeOperation = -1;
	/// <summary>
	/// Minimum number of seconds between two accepted Push or Pop calls. lastTimeOperation holds
	/// the time of the last accepted one, and -1 means none has happened yet.
	/// </summary>
	protected float countdown = 0.2f;
	protected UIPlayTween tweenHeader;
	
	//Public property
	public GameObject backButton;
	public GameObject soundButton;
	public GameObject textButton;
	public GameObject creditsButton;
	public GameObject guidaButton;
	public GameObject action;
	protected AudioSource audioSource;
	public UILabel title;
	public GameObject description;
	protected UILabel descriptionLabel;
	public UIWidget header;
	public GameObject boxDescription;
	public Overlay overlay;
	/// <summary>
	/// Held true for the duration of Push, so a Pop triggered from inside it (for example by an
	/// OnEnable of a view being activated) is refused.
	/// </summary>
	protected bool blockPop;
	public bool isActiveTextButton;
	protected UIPlayTween playTweenNav;
	protected TweenPosition descriptionTweenPosition;
	protected UIWidget descriptionUIWidget;
	protected bool playAutomatic = false;

	private bool audioStopped = false;
	private bool textShowed = false;
	public bool credits = false ;
	/// <summary>
	/// Stack of views. Index 0 is the initial view, which Pop never removes.
	/// </summary>
	protected List<GameObject> list = new List<GameObject> ();
    private bool soundButtonPressed=false;
    private AudioTextBehaviour audioTextManager = null;

    private EventDelegate tmpCallback;
	
	/// <summary>
	/// Resolves the same components as init, but without its guard. The back button starts visible
	/// only when credits is true.
	/// </summary>
	void Start()
	{
		Debug.Log (NGUITools.screenSize);
		playTweenNav = GetComponent<UIPlayTween>();
		audioSource = GetComponent<AudioSource> ();
		GameObject header = transform.GetChild (0).gameObject;
		tweenHeader = header.GetComponent<UIPlayTween> ();
		descriptionTweenPosition = description.GetComponent<TweenPosition>();
		descriptionUIWidget = description.GetComponent<UIWidget>();
		descriptionLabel = description.GetComponent<UILabel>();
		refreshHeightTweenDescription ();
		setTitle (titoloIniziale);
		if (credits)
		{
			toogleActiveButtons (true);
		}
		else{
			toogleActiveButtons (false);
		}
    }	

	/// <summary>
	/// Resolves components only while playTweenNav is unset. Public methods that may run before
	/// Start (Push, refreshHeightTweenDescription) call this first.
	/// </summary>
	public void init(){
		//Necessaria in caso di ritorno scena iniziale
		if (!playTweenNav) {
			playTweenNav = GetComponent<UIPlayTween> ();
			audioSource = GetComponent<AudioSource> ();
			GameObject header = transform.GetChild (0).gameObject;
			tweenHeader = header.GetComponent<UIPlayTween> ();
			descriptionTweenPosition = description.GetComponent<TweenPosition> ();
			descriptionUIWidget = description.GetComponent<UIWidget> ();
			descriptionLabel = description.GetComponent<UILabel> ();
			refreshHeightTweenDescription ();
		}
	}

	void OnEnable(){
		audioTextManager = this.gameObject.GetComponent<AudioTextBehaviour> ();
	}
	
	/// <summary>
	/// Does nothing when the description label is empty. Showing plays the panel forward and tints
	/// the text button. Hiding plays it in reverse and clears the tint.
	/// </summary>
	public void ShowHideDescription(bool activate, EventDelegate callback = null)
	{
		if (descriptionLabel.text != null && descriptionLabel.text.Length > 0)
		{
			if (activate)
			{
				descriptionTweenPosition.PlayForward();
				textShowed = true;
				changeStatusColorTextButton(true);
			}
			else
			{
				// The callback is remembered so that the next hide detaches it. Otherwise it
				// would run on every later reverse finish.
				if(callback != null)
				{
                    descriptionTweenPosition.RemoveOnFinished(tmpCallback);
					descriptionTweenPosition.AddOnFinished(callback);
                    tmpCallback = callback;
				}
                else
                {
                    descriptionTweenPosition.RemoveOnFinished(tmpCallback);
                }
				descriptionTweenPosition.PlayReverse();
				textShowed = false;
				changeStatusColorTextButton(false);
			}
		}
	}

    /// <summary>
    /// Only flips the flag and the tint; the panel itself is not moved here. audioTextManager is
    /// looked up in OnEnable and is null if this object has no AudioTextBehaviour.
    /// </summary>
    public void ShwitchDescription()
    {
        if (textShowed)
        {
            textShowed = false;
            changeStatusColorTextButton(false);
            audioTextManager.AudioTextTouched(3); 
        }
        else
        {
            textShowed = true;
            changeStatusColorTextButton(true);
            audioTextManager.AudioTextTouched(1);             
        }
    }


	public bool IsDescriptionShowed()
	{
		return textShowed;
	}
	
	public void setTitle(string value)
	{
		title.text = value;
	}
	
	public void activeAction()
	{
		action.SetActive(true);
	}
	
	public void disableAction(){
		action.SetActive (false);
	}
	
	public void activeSoundButton()
	{
        changeStatusColorSoundButton(false);
        soundButton.SetActive(true);
	}	

    public void disableCreditsButton()
    {
        creditsButton.SetActive(false);
    }

    public void activateCreditsButton()
    {
        creditsButton.SetActive(true);
    }

	public void disableSoundButton()
	{
		soundButton.SetActive(false);
	}

	public void activeTextButton()
	{
		textButton.SetActive(true);
	}

	public void activeGuidaButton(bool active)
	{
        if (active == true)
        {
            guidaButton.SetActive(active);
        }
        else
            guidaButton.SetActive(false);
	}
	
	public void disableTextButton()
	{
		textButton.SetActive(false);
	}
	
	/// <summary>
	/// The tint is cleared first in both branches. Null or empty text hides both the text button
	/// and the sound button and clears the label, which also makes ShowHideDescription a no-op.
	/// </summary>
	public void setDescription(string value)
	{     
        changeStatusColorTextButton(false);
		if (value != null && value.Length > 0)
		{
          
			activeTextButton();
			descriptionLabel.text = value;
		}
		else
		{
			disableTextButton();
            disableSoundButton();
			descriptionLabel.text = null;
		}
	}
	
	/// <summary>
	/// activeSoundButton shows the button and resets its tint before the clip is checked. A null
	/// clip stops playback and hides the button again.
	/// </summary>
	public void setSourceSound(AudioClip audio)
	{
		activeSoundButton();
		if (audio != null)
		{
			// Clips are matched by name, so an incoming clip named like the current one is not
			// reassigned. With autoplay on, only the tint is synced to whether it is already
			// playing.
			if (audioSource.clip == null || (audioSource.clip != null && audioSource.clip.name != audio.name))
			{
				audioSource.clip = audio;
				if (playAutomatic)
					playAudio();
			}
			else if (playAutomatic)
			{
				changeStatusColorSoundButton(audioSource.isPlaying);
			}
		}
		else
		{
			stopAudio();
			disableSoundButton();
		}
	}

	public void setOverlay(Texture2D image)
	{
		if (image != null)
		{
			overlay.showButton(true);
			overlay.Image = image;
		}
		else
		{
			overlay.showButton(false);
		}
	}
	
	public void setPlayAutomatic(bool value)
	{
		playAutomatic = value;
	}

	/// <summary>
	/// Explicit form: true starts playback only if idle, false always stops. The parameterless
	/// overload toggles instead.
	/// </summary>
	public void playAudio(bool play)
	{
		if (play)
		{
			if (!audioSource.isPlaying)
			{
				audioSource.Play ();
				audioStopped = false;
				changeStatusColorSoundButton(true);
			}
		}
		else
		{
			stopAudio();
		}
	}

	/// <summary>
	/// Toggle used by the sound button: plays when idle, otherwise stops and rewinds.
	/// </summary>
	public void playAudio(){
		if (!audioSource.isPlaying) {
			audioSource.Play ();
			audioStopped = false;
			changeStatusColorSoundButton (true);
		}
        else 
        {
            stopAudio();     
        }
    }

	public void pauseAudio(){
		if (audioSource != null) {
			if (audioSource.isPlaying)
			{
				audioSource.Pause();
			}				
		}
	}

	/// <summary>
	/// Plays only when the clip position is past zero. A paused clip resumes, but one reset by
	/// stopAudio stays silent.
	/// </summary>
	public void resumeAudio(){
		if (audioSource != null) {
			if(audioSource.time > 0){
				audioSource.Play ();
			}
		}
	}

	/// <summary>
	/// Rewinding to 0 is what keeps resumeAudio from restarting a stopped clip.
	/// </summary>
	public void stopAudio(){
		audioSource.Stop ();
		audioSource.time = 0;
		changeStatusColorSoundButton (false);
		audioStopped = true;
	}

	/// <summary>
	/// The panel is parked above the view by its own height plus 50, and its target is just below
	/// the header. Example: height 200 and header height 80 give from y=250 and to y=-90.
	/// </summary>
	public void refreshHeightTweenDescription()
	{
		init();
		//Necessario attivare l'elemento prima di fare calcolare l'altezza a NGUI
		description.SetActive(true);
		//Sposto in alto. Esso sarà cosi calcolato e passato il giusto valore a UIWidget. Poi tolgo dalla visuale una volta calcolato.
		Vector3 tmpPos = new Vector3( description.transform.localPosition.x, descriptionUIWidget.height + 50, 0);
		description.transform.localPosition = tmpPos;
		//Imposto dinamicamente la posizione iniziale della descrizione
		descriptionTweenPosition.from = tmpPos;
		//Imposto dinamicamente la posizione finale della descrizione
		descriptionTweenPosition.to = new Vector3( description.transform.localPosition.x, (- header.height) - 10, 0);
		//Sposto nella giusta posizione pre-visuale
		if (descriptionTweenPosition.direction == AnimationOrTween.Direction.Forward)
		{
			descriptionTweenPosition.ResetToBeginning();
		}

		//Setting di base
		descriptionTweenPosition.PlayForward();
		descriptionTweenPosition.PlayReverse();
		textShowed = false;
		changeStatusColorTextButton(false);
	}

	public void PushNoDisableView(GameObject obj)
	{
		Push (obj, false);
	}
	
	public void PushDisableView(GameObject obj)
	{
		Push (obj, true);
	}

    public void Push_CreatePrefab_DisableView(string obj, GameObject parent)
    {
        Push((GameObject)Resources.Load(obj), true, true, parent);
    }

	/// <summary>
	/// The first call always passes, because lastTimeOperation is -1. Example: with countdown 0.2,
	/// a push at t=1.0 is accepted and one at t=1.1 is ignored.
	/// </summary>
	public void Push(GameObject obj, bool disable = false, bool createPrefab = false, GameObject parent = null)
	{		
		init ();
		if ((Time.time - lastTimeOperation > countdown) || lastTimeOperation == -1)
		{			
			blockPop = true;
			lastTimeOperation = Time.time;

			// With disable set, every view already on the stack is deactivated before the new one
			// is added.
			if (disable && list.Count != 0) {
				//Lo spengo :)
				for (int i = 0; i < list.Count; i++) {
					list [i].SetActive (false);
				}
			}

			if (list.Count > 0) {
				// The first view pushed is only recorded. Later ones either become the target of
				// the navigation tween and show the back button, or are instantiated as a child of
				// parent when createPrefab is set.
				if (!createPrefab) {
					playTweenNav.tweenTarget = obj;
					playTweenNav.Play (true);
					toogleActiveButtons (true);
				} else {
					GameObject prefabMano = NGUITools.AddChild (parent, obj);
					prefabMano.SetActive (true);
				}
			}
		
			//Aggiorno la pila
			list.Add(obj);

			//Abilitazione NavigationBar
			activationNavBar();
			refreshHeightTweenDescription();
			blockPop = false;
		}
	}
	
	/// <summary>
	/// Views are not destroyed, only deactivated. The guard below keeps index 0, so Top always has
	/// an element.
	/// </summary>
	public void Pop()
	{
		if (((Time.time - lastTimeOperation > countdown)) && !blockPop)
		{
			lastTimeOperation = Time.time;
			refreshHeightTweenDescription();	
			//Necessario per non cancellare la vista iniziale 
			if (list.Count>1)	
			{
				GameObject top = Top ();

				Debug.Log("POP" + top.name);
				//Spengo l'ultimo aggiunto
				top.SetActive(false);
				top = null;
				
				//Rimuovo dalla lista l'elemento
				list.RemoveAt(list.Count-1);
				
				//Attivo e Rollo la nuova vista
				top = Top();			
				top.SetActive(true);
	
				
				//Disabilitazione NavigationBar
				activationNavBar();
			}
			
			//Se è rimasto solo l'elemento iniziale disabilito i buttons 
			if (list.Count == 1 && !credits) {
				toogleActiveButtons (false);
				setTitle(titoloIniziale);
			}
		}
	}

	/// <summary>
	/// Throws on an empty stack. Callers only reach it once at least one view has been pushed.
	/// </summary>
	protected GameObject Top()
	{
		return  list [list.Count - 1];
	}

	/// <summary>
	/// The header tween is played only when something sits above the initial view.
	/// </summary>
	public void activationNavBar()
	{
		if (list.Count > 1)
		{
			tweenHeader.Play(true);
		}
	}

	public void toogleActiveButtons(bool active)
	{
		backButton.SetActive(active);
	}

    /// <summary>
    /// A true status gives the red tint and sets soundButtonPressed to false. A false status gives
    /// white and sets it to true.
    /// </summary>
    public void changeStatusColorSoundButton(bool status)
    {
        if (status)
        {
            soundButton.GetComponent<UIWidget>().color = new Color(0.83137256f, 0, 0, 1);
            soundButtonPressed = false;
        }            
        else
        {
            soundButton.GetComponent<UIWidget>().color = Color.white;
            soundButtonPressed = true;
        }
    }

    public bool IsSoundButtonPressed()
    {
        return soundButtonPressed;
    }

    public void changeStatusColorTextButton(bool status){
        if (status)
        {
            textButton.GetComponent<UIWidget>().color = new Color(0.83137256f, 0, 0, 1);
            isActiveTextButton = true;
            
        }
        else
        {
            textButton.GetComponent<UIWidget>().color = Color.white;
            isActiveTextButton = false;
        }
    }

    public void toogleTextButtonColor() 
    {
        changeStatusColorTextButton(!isActiveTextButton);
    }

	public bool IsActiveTextButton()
	{
		return isActiveTextButton;
	}

	/// <summary>
	/// Loads the scene at build index 0.
	/// </summary>
	public void LoadScena()
	{
		Application.LoadLevel (0);
	}

	public void showOverlay(bool direction)
	{
		if (direction)
		{
			overlay.PlayForward();
		}
		else
		{
			overlay.PlayReverse();
		}
	}
}
