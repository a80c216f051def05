/*
 * On click, finds the child of the object tagged Points that has this button's name, pushes it as
 * a view on the NavigationView, and tints the button's first child sprite red.
 */
using UnityEngine;

public class PointButton : MonoBehaviour {
	
	GameObject listPoints;
	NavigationViewScena nav;
	string name;
	
	Color clickedColor = Color.red;
	
	// Use this for initialization
	void Start () {
		
		listPoints = GameObject.FindGameObjectWithTag("Points");
		if(!listPoints){
			Debug.LogError("Non è stato trovato l'oggetto Points");
		}
		
		nav = GameObject.FindGameObjectWithTag("NavigationView").GetComponent<NavigationViewScena>();
		
		name = gameObject.name;
		
	}
	
	
	void OnClick()
	{
		
		Transform t = listPoints.transform.Find(name);
		GameObject o = t != null ? t.gameObject : null;
		
		// A missing match is only logged, and the view push and tint are skipped.
		if(o == null){
			Debug.Log("Non è stato trovato il riferimento dell'oggetto " + name);
		}else{
			nav.PushDisableView(o);
			gameObject.transform.GetChild(0).GetComponent<UISprite>().color= clickedColor;
		}
	}
}
