using ca.NorsaVik.CoverFlow;
using UnityEngine;

/// <summary>
/// A cover of the cover flow: shows its sprite and keeps the preview it belongs to.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class CViewCover : BaseController
{
    public GameObject Preview;

    public Sprite Cover
    {
        get { return GetComponent<SpriteRenderer>().sprite; }
        set { GetComponent<SpriteRenderer>().sprite = value; }
    }

    /// <summary>Only the preview of the cover at the centre of the flow is shown.</summary>
    private void Update()
    {
        Preview.SetActive(Mathf.Abs(transform.localPosition.x) < Singleton<FlowView>.Instance.Spacing / 2);
    }
}
