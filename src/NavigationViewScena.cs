using UnityEngine;

public class NavigationViewScena : NavigationView 
{
	void Start()
	{
		init ();
	}

	/// <summary>
	/// This hides the base init rather than overriding it. Base methods such as Push still call
	/// NavigationView.init.
	/// </summary>
	public new void init(){
		//Necessaria in caso di ritorno scena iniziale
		if(!playTweenNav) {
			playTweenNav = GetComponent<UIPlayTween>();
			audioSource = GetComponent<AudioSource> ();			
			GameObject header = transform.GetChild(0).gameObject;
			tweenHeader = header.GetComponent<UIPlayTween>();
			descriptionTweenPosition = description.GetComponent<TweenPosition>();
			descriptionUIWidget = description.GetComponent<UIWidget>();
			descriptionLabel = description.GetComponent<UILabel>();
			refreshHeightTweenDescription();
		}
	}

	/// <summary>
	/// This hides the base Pop, so calls through a NavigationView reference run the base version.
	/// </summary>
	public new void Pop()
	{
		//Necessario per non cancellare la vista iniziale 
		if (list.Count==1)
		{
			Debug.Log("RICARICO LA SCENA INIZIALE");
			Application.LoadLevel(0);
			ObjectManager.Get().assetBundle.Unload(false);
		}
		else if (((Time.time - lastTimeOperation > countdown)) && !blockPop)
		{
			lastTimeOperation = Time.time;
			refreshHeightTweenDescription();	
			//Necessario per non cancellare la vista iniziale 
			if (list.Count>1)	
			{
				GameObject top = Top ();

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
		}
	}
}
