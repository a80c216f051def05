/*
 * Controller that holds a list of CFrame controllers given through SetInfo and shows a texture on
 * its own UITexture, which Awake caches.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFrameContainer : BaseController {


    private List<CFrame> frames;
    Texture2D sprite;
	private UITexture texture;
	
	/* VARIABILI TEMPORANEE */
	private int currentFrame=0;

	/// <summary>
	/// Count reads the list stored by SetInfo, so SetInfo must be called before it.
	/// </summary>
	public int Count(){
		return frames.Count;
		
	}
		//METODI PER INIZIALIZZARE LE VARIABILI DI BASE///
		public void SetInfo(List<CFrame> frames)
		{
			this.frames = frames;

		}
		
		
		// DYNAMIC PROPERTY //
		public Texture2D Sprite
		{
			get { return sprite; }
			set
			{
				sprite = value;
				texture.mainTexture = value;
			}
		}


		
		
		public void Awake()
		{
			texture = GetComponent<UITexture>();
		}
}
