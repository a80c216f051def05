/*
 * On start, attaches a PlayVideoDesktop component to this same game object.
 */
using UnityEngine;

public class ManagerVideo : MonoBehaviour {

	public string nameVideo;

	void Start () {

		gameObject.AddComponent<PlayVideoDesktop>();
	
	}
	
	void Update () {

	}

}
