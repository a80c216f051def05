/*
 * Keeps a UITexture as wide as its enclosing UIPanel, with the height following a fixed 1.99
 * width-to-height ratio, in edit mode too. Update compares the panel width with the cached
 * widthTmp and resizes only when it changes.
 */
using UnityEngine;

[ExecuteInEditMode]

public class DimensionTexture : MonoBehaviour {
	private UITexture texture;
	private UIPanel panel;
	private float widthTmp;
	private OffsetPosition offsetPos;

	// Use this for initialization
	void Awake()
	{
		texture = gameObject.GetComponent<UITexture>();
		texture.aspectRatio = 1.99f;
		texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

		offsetPos = GetComponent<OffsetPosition>();
			
		if (offsetPos)
			offsetPos.Reposition();
	}
	
	// Use this for initialization
	void Start () {
		panel = NGUITools.FindInParents<UIPanel>(gameObject);
	}
	
	void FullScreen() {
		DebugConsole.Log("W "+ panel.width);
		texture.SetDimensions((int)panel.width, 0);
	}


	void Update()
	{
		// widthTmp starts at 0, so the first Update resizes unless the panel width is 0.
		if (panel.width != widthTmp) {
			changeWidth();
		}
	}
	
	void changeWidth()
	{
		texture.SetDimensions((int)panel.width, 0);
		widthTmp = panel.width;
	}
}
