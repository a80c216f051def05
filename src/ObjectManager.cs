using UnityEngine;
using System.Collections;
using System.IO;
using System;
using LitJson;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Questa classe raccoglie tutti gli oggetti del gioco, che siano scene, personaggi, oggetti o altro che serve al gioco.
/// Contiene altresi' funzioni di supporto di tipo generico.
/// Puoi considerarlo come il magazzino dei vari oggetti caricati.
/// E' una classe Singleton.
/// </summary>
public class ObjectManager : MonoBehaviour
{

	/// <summary>
	/// Address of the version-check file on the remote host.
	/// </summary>
	public const string URL_CHECK_VERSION = "http://www.storyhost.example/app.christmas/assets/check_version.json";
	public string linkAssetBundleDownload;

		public string idepisodio;
		public CDownload cDownload;
	public AssetBundle assetBundle;
	public AssetBundle assetMenu;
	public Version version;
	public bool isDebug = true;


	private static ObjectManager m_Instance = null;
		/// <summary>
		/// Kept across scene loads, so whatever is stored here outlives the scene that loaded it.
		/// </summary>
		void Awake ()
		{
				cDownload = new CDownload ();
				DontDestroyOnLoad (transform.gameObject);
		}
	
		/// <summary>
		/// Returns the object which contains all infos about game's objects (tipically used as a global variable manager).
		/// </summary>
		/// <returns>The object manager.</returns>
		public static ObjectManager Get ()
		{
				// The scene search runs only while nothing is cached. If no ObjectManager is in
				// the scene, this returns null and the next call searches again.
				if (m_Instance == null) {
						m_Instance = (ObjectManager)FindObjectOfType (typeof(ObjectManager));
				}
				return m_Instance;
		}


	public delegate void myCallback(WWW www);

	// carica il file da locale (restiuisce un oggetto WWW)
	public IEnumerator LoadLocalFile(string name, myCallback callback){
		string fileName = "file://" + Path.Combine(Application.persistentDataPath, name);
		WWW www = new WWW(fileName);

		yield return www;

		callback(www);
	}

	public Texture2D LoadLocalFileSync(string name){
		// carico il file dalla cartella locale
		byte[] bytes = File.ReadAllBytes( Path.Combine(Application.persistentDataPath, name) );


		// ricavo le dimensioni dell'immagine
		float width, height;
		// The size read here is only logged. The texture takes its real size from LoadImage.
		GetPNGTextureSize(bytes, out width, out height);

		// creo il texture2D
		Texture2D tex = new Texture2D(100, 100, TextureFormat.RGBA32, true);
		
		// assegno la texture all'immagine scaricata
		tex.LoadImage(bytes);
		// Compresses the texture in high-quality mode once the image data is in.
		tex.Compress(true);


		return tex;


	}

	public WWW LoadWWWLocalFileSync(string name){

		string localPath = "file://" + Path.Combine(Application.persistentDataPath, name);
		WWW bundle = new WWW(localPath);
		
		while (!bundle.isDone);
		
		if (!string.IsNullOrEmpty(bundle.error))
		{
			Debug.LogError("Unable to open the asset bundle : " + bundle.error);
		}

		return bundle;

	}

	//For LanguageSelection Flags
	public WWW LoadLocalFileSync(string name, out Texture dest){
		dest = new Texture2D( 4, 4, TextureFormat.DXT1, false );
		
		
		WWW www = LoadWWWLocalFileSync (name);
		
		return www;
	}


	private void GetPNGTextureSize(byte[] bytes, out float width, out float height){
		width = -1;
		height = -1;
		byte[] pngheader = new byte[]{137,80,78,71,13,10,26,10};



		// Files of 30 bytes or fewer skip the check, and width and height stay -1.
		if (bytes.Length > 30){
			//the png signature is in the first 8 bytes, dims are range [16-23]
			for (int i=0;i<pngheader.Length;i++){
				if (bytes[i] != pngheader[i]){
					Debug.LogWarning("Error! Texture os NOT png format!");
					return;
				}
			}
			
			// PNG stores width big-endian in bytes 16-19 and height in bytes 20-23. For example,
			// bytes 0,0,2,128 give 640.
			width = bytes[16] <<24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
			height = bytes[20] <<24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
			
			Debug.Log("Loaded texture size: width = " + width + "; height = " + height);
		}
	}

	// ritorna la larghezza assoluta in pixel ottenuta con il ratio
	public float getWidth(){
		float ratio = getRatio ();
		float absWidth = Screen.width * ratio;
		
		// Rounds up, so 540.2 becomes 541.
		return Mathf.Ceil(absWidth);
	}

	// ritorna l'altezza assoluta in pixel ottenuta con il ratio
	public float getHeight(){
		float ratio = getRatio ();
		float absHeight = Screen.height * ratio;
		
		return Mathf.Ceil(absHeight);
	}

	public float getRatio(){
		UIRoot uiRoot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot> ();
		// Converts screen pixels to UIRoot units. For example, activeHeight 720 on a 1440-pixel
		// screen gives 0.5, so a 1080-pixel width becomes 540.
		float ratio = (float)uiRoot.activeHeight / Screen.height;
		
		return ratio;
	}
}
