/*
 * Switches its own GameObject on, off, or to the opposite of activeSelf.
 */
using UnityEngine;

public class Enable : MonoBehaviour {

	public void active() {
		gameObject.SetActive(true);
	}
	
	public void disable() {
		gameObject.SetActive(false);
	}
	
	public void toogle() {
		if (gameObject.activeSelf)
			disable();
		else
		    active();
	}
	
}
