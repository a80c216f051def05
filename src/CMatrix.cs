using UnityEngine;

/// <summary>
/// Matrix tower controller: shows the title; the builder puts the levels under pageLevels.
/// </summary>
public class CMatrix : BaseController
{
    public UILabel title;
    public Transform pageLevels;

    public void SetInfo(string title)
    {
        this.title.text = title;
    }
}
